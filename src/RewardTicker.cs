/*
 * Shows a floating counter that rolls a reward type and a target, then counts up each frame, with
 * both speed and goal scaled by rankMulti. On reaching the goal it fires a resource-collected
 * event and plays a success animation. StopTicker ends the attempt early, playing a fail animation
 * if the goal was not reached. Update destroys the object only after a stop has been received and
 * the bounce animation has called back, so the spawner must call StopTicker for the ticker to go
 * away.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardTicker : MonoBehaviour
{
    public tk2dTextMesh amountMesh;
    public tk2dSprite amountSprite;

    /// <summary>
    /// Holds the fractional count. Only its floor is shown, and the count starts at 1.
    /// </summary>
    public float currentAmount;
    /// <summary>
    /// Holds the last value written to the text. Starting it at -1 forces the first Update to draw.
    /// </summary>
    public int currentDisplayAmount;

    public float goldIncrementPerSecond;
    public float resourceIncrementPerSecond;
    public float experienceIncrementPerSecond;

    /// <summary>
    /// Built in Start and keyed by resource type. Experience shares Gold's target chart object.
    /// </summary>
    public Dictionary<ResourceType, TickerDescriptor> tickerDescriptors; 

    public ResourceType thisTickerType;
    public TickerDescriptor thisTickerDescriptor;
    public TickerDescriptorTarget thisDescriptorTarget;

    /// <summary>
    /// Start adds 4 to the inspector value, so a setting of 0 gives a multiplier of 4.
    /// </summary>
    public int rankMulti;

    public EventPublisher _theEventPublisher;

    /// <summary>
    /// animating stops counting once a result animation starts. Destruction needs both
    /// animationDone and stopReceived.
    /// </summary>
    public bool animationDone;
    public bool stopReceived;
    public bool animating;

    // Use this for initialization
    void Start()
    {
        _theEventPublisher = ObjectBroker.Get().EventPublisher;

        rankMulti += 4;
        // The type chart is built from only a Gold entry and an Experience entry.
        var rollchart = new Dictionary<ResourceType, int>();
        rollchart.Add(ResourceType.Gold, 40);
        rollchart.Add(ResourceType.Experience, 20);
        var chart = Helpers.GenerateRollChart(rollchart);
        thisTickerType = Helpers.RollValueByChart(chart);

        // This call must come after the type roll and before the lookup below, because the
        // dictionary indexer throws KeyNotFoundException for a type that has no descriptor.
        GenerateTickerDescriptors();
        thisTickerDescriptor = tickerDescriptors[thisTickerType];
        thisDescriptorTarget = Helpers.RollValueByChart(thisTickerDescriptor.targetRollchart);
        amountSprite.SetSpriteTo(thisTickerDescriptor.iconName);
        amountSprite.scale = thisTickerDescriptor.iconScale * Vector3.one;
        amountMesh.color = thisTickerDescriptor.topColor;
        amountMesh.color2 = thisTickerDescriptor.bottomColor;
        amountMesh.Commit();

        iTween.PunchScale(gameObject,
            iTween.Hash("amount", new Vector3(2f, 2f, 1f), "time", 0.5f));

        currentAmount = 1.0f;
        currentDisplayAmount = -1;
    }

    /// <summary>
    /// All five resource types share the same target table. For example, with rankMulti 5 a roll of
    /// target 40 at 3 per second counts to 200 at 15 per second, which takes about 13 seconds.
    /// </summary>
    void GenerateTickerDescriptors()
    {
        tickerDescriptors = new Dictionary<ResourceType, TickerDescriptor>();
        tickerDescriptors[ResourceType.Wood] = new TickerDescriptor()
        {
            topColor = new Color(255f/255f, 181f/255f, 100f/255f),
            bottomColor = new Color(184f/255f, 125f/255f, 69f/255f),
            iconName = "Resource_Wood",
            iconScale = 0.25f,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget() {incrementPerSecond = 2f, target = 20}},
                {30, new TickerDescriptorTarget() {incrementPerSecond = 3f, target = 40}},
                {20, new TickerDescriptorTarget() {incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget() {incrementPerSecond = 4.2f, target = 70}},
            })
        };

        tickerDescriptors[ResourceType.Stone] = new TickerDescriptor()
        {
            topColor = new Color(178f/255f, 178f/255f, 178f/255f),
            bottomColor = new Color(148f/255f, 148f/255f, 148f/255f),
            iconName = "Resource_Rocks",
            iconScale = 0.25f,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget() {incrementPerSecond = 2f, target = 20}},
                {30, new TickerDescriptorTarget() {incrementPerSecond = 3f, target = 40}},
                {20, new TickerDescriptorTarget() {incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget() {incrementPerSecond = 4.2f, target = 70}},
            })
        };

        tickerDescriptors[ResourceType.Gems] = new TickerDescriptor()
        {
            topColor = new Color(223f/255f, 89f/255f, 1f),
            bottomColor = new Color(205f/255f, 69f/255f, 205f/255f),
            iconName = "CrystalIcon",
            iconScale = 1f,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget() {incrementPerSecond = 2f, target = 20}},
                {30, new TickerDescriptorTarget() {incrementPerSecond = 3f, target = 40}},
                {20, new TickerDescriptorTarget() {incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget() {incrementPerSecond = 4.2f, target = 70}},
            })
        };

        tickerDescriptors[ResourceType.Gold] = new TickerDescriptor()
        {
            topColor = new Color(1f, 217f/255f, 0),
            bottomColor = new Color(217f/255f, 189f/255f, 0f),
            iconName = "GoldIcon",
            iconScale = 1f,
            targetRollchart = Helpers.GenerateRollChart(new Dictionary<int, TickerDescriptorTarget>()
            {
                {40, new TickerDescriptorTarget() {incrementPerSecond = 2f, target = 20}},
                {30, new TickerDescriptorTarget() {incrementPerSecond = 3f, target = 40}},
                {20, new TickerDescriptorTarget() {incrementPerSecond = 3.6f, target = 50}},
                {10, new TickerDescriptorTarget() {incrementPerSecond = 4.2f, target = 70}},
            })
        };

        tickerDescriptors[ResourceType.Experience] = new TickerDescriptor()
        {
            topColor = new Color(120f/255f, 200f/255f, 1f),
            bottomColor = new Color(80f/255f, 150f/255f, 220f/255f),
            iconName = "ExperienceIcon",
            iconScale = 1f,
            targetRollchart = tickerDescriptors[ResourceType.Gold].targetRollchart
        };

    }

    // Update is called once per frame
    void Update()
    {
        // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
        // animating is already true by then, so it returns.
        if (animationDone && stopReceived)
        {
            Destroy(gameObject);
        }

        if (animating)
            return;

        // For example, with rankMulti 4 and the entry of 2 per second with target 20, the count
        // grows by 8 per second from 1 and reaches the goal of 80 after about 9.9 seconds.
        currentAmount += (thisDescriptorTarget.incrementPerSecond * rankMulti)*Time.deltaTime;

        int newCurrent = Mathf.FloorToInt(currentAmount);

        // The text is rebuilt only when the whole number changes.
        if (newCurrent != currentDisplayAmount) {
            currentDisplayAmount = newCurrent;
            amountMesh.SetText(newCurrent + "/" + (thisDescriptorTarget.target*rankMulti));
        }
            

        // This is checked every frame until DoTargetReached sets animating, which stops later
        // frames from reaching it.
        if (newCurrent >= (thisDescriptorTarget.target*rankMulti)) {
            DoTargetReached();
        }
    }

    private void DoTargetReached()
    {
        Debug.Log("Cool win bro");
        // This is set first so that Update stops counting and StopTicker only records the stop.
        animating = true;

        // The idle float is removed so that the Bouncedown added next drives the position. Its
        // callback marks the animation as done.
        Destroy(GetComponent<FloatBounce>());

        var downbounce = gameObject.AddComponent<Bouncedown>();
        downbounce.distanceUp = -2f;
        downbounce.timeToApex = 0.2f;
        downbounce.distanceDown = -60f;
        downbounce.callback = EndAnimationComplete;

        iTween.ScaleBy(gameObject, iTween.Hash("y", 1.6f, "delay", 0f, "time", 0.2f, "EaseType", iTween.EaseType.easeOutQuad));
        iTween.ScaleBy(gameObject, iTween.Hash("y", 0.6f, "delay", 0.2f, "time", 0.2f, "EaseType", iTween.EaseType.linear));

        var flasher = amountMesh.gameObject.AddComponent<FlashingText>();
        flasher.meshToFlash = amountMesh;
        flasher.startBaseColor = new Color(0f, 1f, 0f);
        flasher.startBottomBaseColor = new Color(0f, 0.7f, 0f);
        flasher.startSecondColor = new Color(0.5f, 1f, 0.5f);
        flasher.startBottomSecondColor = new Color(0.5f, 0.8f, 0.5f);
        flasher.endBaseColor = new Color(0f, 1f, 0f);
        flasher.endBottomBaseColor = new Color(0f, 0.7f, 0f);
        flasher.endSecondColor = new Color(0.5f, 1f, 0.5f);
        flasher.endBottomSecondColor = new Color(0.5f, 0.8f, 0.5f);
        flasher.flashInterval = 0.08f;
        flasher.flashDuration = 0.5f;
        // After the flashing, the icon and the text each fade over 0.1 seconds. Both fade
        // components are added to the sprite's object.
        flasher.callback = () => {
                                   // Fade both out
                                   var fadeSprite = amountSprite.gameObject.AddComponent<FadeSprite>();
                                    fadeSprite.spriteToFade = amountSprite;
                                    fadeSprite.fadeDuration = 0.1f;

                                   var fadeText = amountSprite.gameObject.AddComponent<FadeText>();
                                    fadeText.textToFade = amountMesh;
                                    fadeText.fadeDuration = 0.1f;
                               };

        // Reports the floored count, which can pass the goal when one frame's step is large. For
        // example, at 8 per second, a 0.5 second frame from 79.5 reports 83 against a goal of 80.
        _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(currentDisplayAmount, thisTickerType, RewardSource.Unspecified));

        Jukebox.Get().PlayPowerupSuccess();
    }

    public void StopTicker()
    {
        // The stop is recorded before the animating check, so a ticker already in its success
        // animation is still destroyed when that animation ends.
        stopReceived = true;

        if (animating)
            return;

        // Below the scaled goal the attempt fails. Otherwise the success path runs, which Update
        // would normally have taken already.
        if (currentDisplayAmount < thisDescriptorTarget.target*rankMulti) {
            DoFail();
        }
        else {
            Debug.LogError("What just happened eh?");
            DoTargetReached();
            return;
        }
    }

    void DoFail()
    {
        // Works like DoTargetReached, but with an upward bounce, red flashing and slower 0.2
        // second fades, and it fires no resource event.
        animating = true;

        Destroy(GetComponent<FloatBounce>());

        var upbounce = gameObject.AddComponent<Bouncedown>();
        upbounce.distanceUp = 3f;
        upbounce.timeToApex = 0.3f;
        upbounce.distanceDown = 50f;
        upbounce.callback = EndAnimationComplete;

        var flasher = amountMesh.gameObject.AddComponent<FlashingText>();
        flasher.meshToFlash = amountMesh;
        flasher.startBaseColor = new Color(1f, 0f, 0f);
        flasher.startBottomBaseColor = new Color(0.7f, 0f, 0f);
        flasher.startSecondColor = new Color(0.8f, 0f, 0f);
        flasher.startBottomSecondColor = new Color(0.5f, 0f, 0f);
        flasher.endBaseColor = new Color(0.8f, 0f, 0f);
        flasher.endBottomBaseColor = new Color(0.5f, 0f, 0f);
        flasher.endSecondColor = new Color(0.6f, 0f, 0f);
        flasher.endBottomSecondColor = new Color(0.3f, 0f, 0f);
        flasher.flashInterval = 0.1f;
        flasher.flashDuration = 0.6f;

        flasher.callback = () => {
            // Fade both out
            var fadeSprite = amountSprite.gameObject.AddComponent<FadeSprite>();
            fadeSprite.spriteToFade = amountSprite;
            fadeSprite.fadeDuration = 0.2f;

            var fadeText = amountSprite.gameObject.AddComponent<FadeText>();
            fadeText.textToFade = amountMesh;
            fadeText.fadeDuration = 0.2f;
        };

        Jukebox.Get().PlayPowerupFail();
    }

    /// <summary>
    /// This is the Bouncedown callback for both result paths. Update destroys the ticker once
    /// stopReceived is also true.
    /// </summary>
    void EndAnimationComplete() {
        animationDone = true;
    }
}

/// <summary>
/// Holds the look of one resource and the chart of its possible targets, keyed by the integers
/// given to Helpers.GenerateRollChart.
/// </summary>
[System.Serializable]
public class TickerDescriptor
{
    public string iconName;
    public Color topColor;
    public Color bottomColor;
    public float iconScale;
    public Dictionary<int, TickerDescriptorTarget> targetRollchart;
}

/// <summary>
/// Holds one rollable outcome, a per-second rate and a goal. RewardTicker multiplies both by
/// rankMulti.
/// </summary>
[System.Serializable]
public class TickerDescriptorTarget
{
    public float incrementPerSecond;
    public int target;
}
