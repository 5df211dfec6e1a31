/*
 * Shows a banner for an unlocked rank. The spawner calls InitTo to set the text and icon, Start
 * runs a timed iTween sequence, and the last tween's oncomplete leads to the object destroying
 * itself.
 */
using System.Collections;
using UnityEngine;

public class RankUpNotification : MonoBehaviour {

    public Vector3 startPosition;
    public Vector3 endPosition;

    public tk2dTextMesh unlockText;
    public tk2dSprite unlockSprite;


	// Use this for initialization
	void Start () {

        // In landscape the banner stops 20 units lower.
        if (!Locator.Portrait)
            endPosition += Vector3.down * 20;

        transform.position = startPosition;
        iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "time", 1.0f));

        iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1.5f, 1.5f, 1f), "delay", 1.0f, "time", 1.0f));


        transform.position = startPosition;
        // The return tween starts after 3 seconds, once the slide-in and the punch are over.
        // FinishedAnim then waits 2 more seconds, about 6 seconds in all.
        iTween.MoveTo(gameObject, iTween.Hash("position", startPosition, "delay", 3.0f, "time", 1.0f, "oncomplete", "FinishedAnim", "oncompletetarget", gameObject));


	}
   
    public void InitTo(Rank unlockedRank) {
        unlockText.SetText("Rank " + unlockedRank.RankName + "\nUnlocked");
        unlockSprite.SetSpriteTo(unlockedRank.SpriteName);
    }

    public void FinishedAnim() {
        StartCoroutine(DelayedDestroy());
    }

    private IEnumerator DelayedDestroy() {
        yield return new WaitForSeconds(2.0f);
        Destroy(gameObject);
    }
	
}
