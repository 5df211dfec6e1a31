/*
 * Runs the end-of-game credits sequence. Start gates the return tap on whether the credits were
 * seen before, loads lifetime stats, orders the message templates left to right, builds a matching
 * list of header/value pairs, reports an achievement and starts DoEndgame. That coroutine plays
 * the jukebox intro. Then, for each template, it slides the header parent, waits and triggers the
 * template's animated reveal of the pair at the same index. After the last one it records the
 * credits as watched and enables the return tap.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class EndGameScript : MonoBehaviour
{



    /// <summary>
    /// Scene templates, sorted by x in Start; the i-th one shows messages[i].
    /// </summary>
    public List<EndgameMessage> messageTemplates;


    /// <summary>
    /// Header/value pairs built by LoadMessages in display order, matched to templates by index.
    /// </summary>
    public List< KeyValuePair<string, string>> messages;

    /// <summary>
    /// Slid left by each template's x position before that template's message plays.
    /// </summary>
    public Transform headerParent;

    public LifetimeStats stats;

    /// <summary>
    /// Its collider gates leaving the credits: it starts enabled only if the credits were watched
    /// before, and is enabled once the sequence finishes.
    /// </summary>
    public ReturnTap returnTap;

    
    void Start()
    {
      bool creditsWatched = SerialisationHelper.GetCreditsWatched();
      returnTap.collider.enabled = creditsWatched;

      // Stats must be loaded before LoadMessages, which reads them.
      stats = LifetimeStats.Get();

      // Orders templates left to right. The x difference is rounded to an int; for example, x of 2
      // and 9 give -7, so 2 sorts first.
      messageTemplates.Sort((l,r) =>  Convert.ToInt32(l.transform.position.x - r.transform.position.x  ));

      LoadMessages();

      // The check only logs. DoEndgame reads messages[i] for every template, so there must be at
      // least as many messages as templates.
      if (messages.Count != messageTemplates.Count)
      {
          Debug.LogError("I have " + messageTemplates.Count + " templates but " + messages.Count + "  messages");
      }

      var achieves = this.FindObjectOfType<Socialite>();
      // Reaching this scene reports the Freedom achievement with a value of 100.
      achieves.ReportAchievement("Freedom", 100);


      StartCoroutine(DoEndgame());

    }

    /// <summary>
    /// Timeline: the win theme plays for 4 seconds, then the scratch, 1 more second, then the main
    /// music. Each message then takes 2 seconds plus its animation time plus 1.
    /// </summary>
    IEnumerator DoEndgame(){

        
        EndgameJukebox.Get().PlayWinTheme();

        yield return new WaitForSeconds(4f);

        EndgameJukebox.Get().DoScratch();

        yield return new WaitForSeconds(1f);

        EndgameJukebox.Get().SwitchToMain();


        for (int i = 0 ; i < messageTemplates.Count; i ++){
           
            EndgameMessage nextTemplate = messageTemplates[i];

            // Shifts the header parent by the negative of this template's x over 1 second at
            // constant speed.
            iTween.MoveBy(headerParent.gameObject, iTween.Hash("x",-nextTemplate.transform.position.x,
                                                                "time",1f ,
                                                                "easetype" ,iTween.EaseType.linear)); 

        yield return new WaitForSeconds(2f);
            
            // With default template timings DoMessage returns 1.25, so the wait is 2.25 seconds.
            var waitTime = nextTemplate.DoMessage(messages[i].Key,  messages[i].Value) + 1f;

           yield return new WaitForSeconds(waitTime);

        }

        // Set only after the last message, so the credits count as watched only when they run to
        // the end.
        SerialisationHelper.SetCreditsWatched(1); 
        returnTap.collider.enabled = true;
 
    }

    void LoadMessages()
    {
        // Rebuilt from scratch on each call; the order of Add calls is the display order.
        messages = new List<KeyValuePair<string,string>>();

        // The value of this first pair is the marker EndgameMessage compares against to show its
        // logo instead of value text.
        messages.Add(new  KeyValuePair<string, string> ( "A Game\n By" , "FENVEZALogo"));
        
        messages.Add(new KeyValuePair<string, string>(  "Design, Art & Code" , "@OwenHartley")); 
         

        // TimeSpent is read as seconds; for example, 3725 formats as 01:02:05.
        messages.Add(new KeyValuePair<string, string>( "Time In Dungeon" , new System.TimeSpan(0,0,0, stats.TimeSpent.Value).ToString() ));
        messages.Add(new KeyValuePair<string, string>( "Monsters Killed",  "" + stats.MobsKilled.Value ));
        messages.Add(new KeyValuePair<string, string>( "Chests Opened", "" + stats.ChestsOpened.Value));
        messages.Add(new KeyValuePair<string, string>( "Best Score", "" + stats.FinalPoints.Value ));
        messages.Add(new KeyValuePair<string, string>("All time Score", ""  +  stats.TotalPoints ));

        // Credit lines; a newline inside a value splits it over two lines of text.
        messages.Add(new KeyValuePair<string, string>("Testing" ,"Tessa Morrow\nIrene Calder"));
        messages.Add(new KeyValuePair<string, string>("Felix Grant" , "Hugo Perrin\nOscar Lind"));
        messages.Add(new KeyValuePair<string, string>("Carl B-J" , "Dana Fisk\nPeter Vance"));
        messages.Add(new KeyValuePair<string, string>("Simon Ferris" , ""));

        messages.Add(new KeyValuePair<string, string>("Double Matches", "" + stats.DoubleStrikes.Value ));
        messages.Add(new KeyValuePair<string, string>("Triple Matches" ,"" +  stats.TripleStrikes.Value ));
        messages.Add(new KeyValuePair<string, string>("Highest Chain" , "" + stats.HighestChain.Value ));
        messages.Add(new KeyValuePair<string, string>("Boss Monsters Killed" , "" + stats.BossMobsKilled.Value ));

        messages.Add(new KeyValuePair<string, string>("Main Theme" , "Victor Hale" ));

        messages.Add(new KeyValuePair<string, string>( "Gold Found" , "" + stats.GoldGained.Value ));
        messages.Add(new KeyValuePair<string, string>("Wood Found" , "" + stats.WoodGained.Value));
        messages.Add(new KeyValuePair<string, string>( "Stone Found" ,  "" +stats.StoneGained.Value));

        messages.Add(new KeyValuePair<string, string>( "Experience Gained" , "" + stats.ExpGained.Value));
        

        messages.Add(new KeyValuePair<string, string>( "Four-In-A-Rows" , "" + stats.FourInARows.Value ));
        messages.Add(new KeyValuePair<string, string>( "Five-In-A-Rows" , "" + stats.FiveInARows.Value ));

        messages.Add(new KeyValuePair<string, string>( "Special Thanks" , "Ray Dunmore" ));

        messages.Add(new KeyValuePair<string, string>( "/r/gamedev" , "TIGSource Folks" ));

        messages.Add(new  KeyValuePair<string, string> ( "Thanks For Playing!" , ""));

        // The closing prompt says tap in portrait and click otherwise.
        if (Locator.Portrait == true)
        {
            messages.Add(new KeyValuePair<string, string>("Keep playing if", "you want\nTap to Return"));

        }
        else
        {
            messages.Add(new KeyValuePair<string, string>("Keep playing if", "you want\nClick to Return"));
        }
    }

}
