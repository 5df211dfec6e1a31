/*
 * When its tappable is tapped, spawns a level transition from a prefab that returns to the
 * overworld scene matching the screen orientation.
 */
using System;
using UnityEngine;

public class ReturnTap : MonoBehaviour
{
    public LevelTransition transitionPrefab;

    public FingerTappable tappable;

    private bool doingTransition;

    void Start()
    {
        tappable.OnTap += tappable_OnTap;
    }

    void tappable_OnTap(object sender, EventArgs e)
    {
        // The flag is never cleared, so only the first tap spawns a transition.
        if (doingTransition)
            return;
        doingTransition = true;
        LevelTransition transition = (LevelTransition)Instantiate(transitionPrefab);

        if (Locator.Portrait) {
            transition.TransitionToLevelDown("NewOverworld");
        } else {
            transition.TransitionToLevelDown("NewOverworldLandscape");
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
