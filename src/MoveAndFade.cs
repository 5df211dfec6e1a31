/*
 * Plays a floating text label: Go sets the text, puts the object at startPos and eases it to
 * endPos over 1.5 s. From 0.5 s in, iTween calls DoFade with alpha falling from 1 to 0, so the
 * move and the fade both end at 1.5 s, when KillAnimation destroys the object.
 */
using UnityEngine;

public class MoveAndFade : MonoBehaviour {

	public tk2dTextMesh text;

	void Start () {
	}
	
	void Update () {
	
	}

	internal void Go(UnityEngine.Vector3 startPos, UnityEngine.Vector3 endPos, string newText) {
		text = gameObject.GetComponent<tk2dTextMesh>();
		text.SetText(newText);
		transform.position = startPos;
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", endPos,
			"time", 1.5f,
			"easetype", iTween.EaseType.easeOutCirc
		));

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 1f,
			"delay", 0.5f,
			"onupdatetarget", gameObject,
			"onupdate", "DoFade", 
			"easetype", iTween.EaseType.easeOutCubic,
			"oncomplete", "KillAnimation",
			"oncompletetarget", gameObject	
		));
	}

	public void DoFade(float currentFade) {
		text.color = new UnityEngine.Color(text.color.r, text.color.g, text.color.b, currentFade);
		text.Commit();
	}

	public void KillAnimation() {
		Destroy(gameObject);
	}
}
