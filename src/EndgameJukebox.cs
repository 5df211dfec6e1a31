/*
 * Plays the end-game audio through three sources: a win theme, background music, and one-shot
 * effects for the scratch and hit sounds. Other scripts reach it through Get, which finds and
 * caches the scene's instance.
 */
using UnityEngine;

public class EndgameJukebox : MonoBehaviour {

    public AudioSource winSource;

    public AudioSource musicSource;
    public AudioSource oneShotSource;

    public AudioClip hit;
    public AudioClip scratch;

  
    public static EndgameJukebox instance;

	public void Start () {

        // The stored music volume is read as a percentage and floored at 0.3; for example, 10
        // gives 0.3 and 80 gives 0.8.
        musicSource.volume = Mathf.Max (0.3f, SerialisationHelper.GetMusicVolume() / 100f);

	}

    public void PlayWinTheme()
    {
        winSource.Play();
    }

    public void DoScratch()
    {
        winSource.Stop();
       oneShotSource.PlayOneShot(scratch);
    }

    public void PlayHit()
    {
        oneShotSource.PlayOneShot(hit);
    }

    public static EndgameJukebox Get()
    {
        
        if (instance == null)
        {
            // Looked up once and cached in the static field; the result is null if no instance is
            // in the scene.
            instance = (EndgameJukebox)FindObjectOfType(typeof(EndgameJukebox));
        }

        return instance;
    }

    internal void SwitchToMain()
    {
        // Music starts 5.8 seconds into its clip rather than at the beginning.
        musicSource.time = 5.8f;
        musicSource.Play();
    }
}
