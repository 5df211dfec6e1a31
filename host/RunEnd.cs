// The end of a dungeon run in testbed: the stairs prompt, which no code creates, so the scene holds
// it; the input manager that turns touches into its buttons' taps; and the end screen's prefab in
// ObjectBroker's slot, with the objective panel, rank-up banner and transition it makes.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void RunEnd(ObjectBroker broker)
    {
        Add<OverworldInputManager>(Obj("OverworldInputManager", null, 0f, 0f));
        StairsDownGui stairs = Add<StairsDownGui>(Sprite("StairsDownGui", "StairsDown", null, 0f, -150f, -5f).gameObject);
        stairs.DescendButton = Button("Descend", "Descend", stairs.transform, 80f, -50f);
        stairs.IgnoreButton = Button("Ignore", "Ignore", stairs.transform, -80f, -50f);
        broker._levelCompleteNotification = LevelCompletePrefab();
    }

    /// <summary>
    /// In front of the run, with a backdrop that keeps touches from the board and the prompt. Each
    /// panel shows 200 units above its slot.
    /// </summary>
    static LevelCompleteNotification LevelCompletePrefab()
    {
        LevelCompleteNotification screen = Add<LevelCompleteNotification>(MenuRoot("LevelCompleteNotification"));
        screen.transform.position = new Vector3(0f, 0f, -20f);
        Transform t = screen.transform;
        screen._scoreMesh = Text("FinalScore", "", t, 0f, 300f, -1f);
        screen.proTipText = Text("ProTip", "", t, 0f, -260f, -1f);
        screen._OKButton = Button("OK", "OK", t, 100f, -330f);
        screen.runAgainButton = Button("RunAgain", "Run Again", t, -100f, -330f);
        screen.objectivePanelPrefab = ObjectivePanelPrefab();
        screen.thisPanels = new List<ObjectivePanel>();
        screen.objectivePanelPositions = new Vector3[3];
        for (int i = 0; i < 3; i++) {
            screen.objectivePanelPositions[i] = new Vector3(0f, -20f - 90f * i, -22f);
        }
        RankUpNotification rankUp = Add<RankUpNotification>(Engine.Prefab("RankUpNotification"));
        rankUp.startPosition = new Vector3(0f, 500f, -30f);
        rankUp.endPosition = new Vector3(0f, 240f, -30f);
        rankUp.unlockText = Text("RankUnlocked", "", rankUp.transform, 0f, 0f);
        rankUp.unlockSprite = Sprite("RankUnlockedIcon", "", rankUp.transform, -120f, 0f);
        screen.rankUpNotificationPrefab = rankUp;
        screen.levelTransitionPrefab = TransitionPrefab();
        return screen;
    }
}
