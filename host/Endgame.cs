// The credits scene, EndgameScene, as the host's scene loader builds it.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// As many message templates as EndGameScript has messages, one screen width apart on the
    /// header row, so each slide of the row brings the next one to the middle.
    /// </summary>
    const int EndgameMessages = 26;

    static void Endgame()
    {
        // The camera sits 100 units in front, and an orthographic size of half the screen height
        // makes one world unit one pixel, so the messages' spacing of Screen.width units is
        // exactly one screen.
        GameObject cameraObject = Obj("Main Camera", null, 0f, 0f, -100f);
        // The tag lets Camera.main find this camera, which the host's touch and drag helpers use
        // to turn world points into screen points.
        cameraObject.tag = "MainCamera";
        Add<Camera>(cameraObject).orthographicSize = Screen.height / 2f;
        Add<OverworldInputManager>(Obj("OverworldInputManager", null, 0f, 0f));
        Add<ShakeController>(Obj("ShakeController", null, 0f, 0f));
        Add<Socialite>(Obj("Socialite", null, 0f, 0f));

        // Three sources are made: the win theme, the endgame theme, and one left without a clip
        // for short sounds; the hit and scratch clips are held by the jukebox itself, not by any
        // source.
        EndgameJukebox jukebox = Add<EndgameJukebox>(Obj("EndgameJukebox", null, 0f, 0f));
        jukebox.winSource = Add<AudioSource>(Obj("WinMusic", jukebox.transform, 0f, 0f));
        jukebox.winSource.clip = Clip("WinTheme");
        jukebox.musicSource = Add<AudioSource>(Obj("Music", jukebox.transform, 0f, 0f));
        jukebox.musicSource.clip = Clip("EndgameTheme");
        jukebox.oneShotSource = Add<AudioSource>(Obj("Sounds", jukebox.transform, 0f, 0f));
        jukebox.hit = Clip("Hit");
        jukebox.scratch = Clip("Scratch");

        EndGameScript script = Add<EndGameScript>(Obj("EndGameScript", null, 0f, 0f));
        script.headerParent = Obj("HeaderParent", null, 0f, 0f).transform;
        script.messageTemplates = new List<EndgameMessage>();
        // Message i+1 goes to index i, so on a screen 480 wide the third message sits at x 960,
        // and list order matches left-to-right order.
        for (int i = 0; i < EndgameMessages; i++) {
            EndgameMessage message = Add<EndgameMessage>(Obj("Message" + (i + 1), script.headerParent, Screen.width * i, 0f));
            Transform t = message.transform;
            message.mobSprite = Sprite("Mob" + (i + 1), "Mob", t, 0f, 150f);
            message.headerTextMesh = Text("Header" + (i + 1), "", t, 0f, 40f);
            message.valueTextMesh = Text("Value" + (i + 1), "", t, 0f, -40f);
            message.logoSprite = Sprite("Logo" + (i + 1), "Logo", t, 0f, -40f);
            // The logo shares the value text's spot at y -40 and starts hidden.
            message.logoSprite.gameObject.active = false;
            script.messageTemplates.Add(message);
        }

        GameObject tap = Obj("ReturnTap", null, 0f, 0f, 10f);
        // The box covers the whole screen, so a tap anywhere reaches ReturnTap; at z 10 it lies
        // behind the messages.
        Box(tap, Screen.width, Screen.height);
        script.returnTap = Add<ReturnTap>(tap);
        script.returnTap.tappable = Add<FingerTappable>(tap);
        script.returnTap.transitionPrefab = TransitionPrefab();
    }
}
