/*
 * Drives the character's hulk look. DoHulkTween feeds a 0-to-1 value into UpdateScale and starts
 * looping colour flashes and footstep shakes; ExitHulkMode runs the value back to 0 and stops both
 * loops. UpdateScale turns the value, through HulkCurve, into sprite scale and sizeMod, and
 * SetHomePosition raises the character by sizeMod.
 */
using System.Collections;
using UnityEngine;

public class SmashInGameCharacter : InGameCharacterBase
{
	public AnimationCurve HulkCurve;
	
	public ShakeController _theShakeController;
	
	public GameObject RoomParent;
	
	internal void DoHulkTween ()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from",0f,"to",1f,"time",1f,"delay",0f,
				"onupdatetarget",gameObject,"onupdate","UpdateScale",
				"easetype", iTween.EaseType.easeInCubic));
		
		
		
		// The animation runs at 4 fps during hulk mode; ExitHulkMode puts it back to 8.
		animationComponent.fpsOverride = 4;
		
		// Started by name so ExitHulkMode can stop them with StopCoroutine and the same string;
		// Unity's string form only stops coroutines that were started by string.
		StartCoroutine("HulkColors");
		StartCoroutine("HulkFootsteps");
	}
	
	public IEnumerator HulkFootsteps()
	{
		// Loops until stopped, shaking the room parent every 0.25 seconds.
		while(true)
		{
			_theShakeController.RequestShake(Vector3.up,1.5f,0.15f,false,RoomParent);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public IEnumerator HulkColors()
	{
		while(true)
		{
			// Alternates two yellow tints every 0.1 seconds; ExitHulkMode restores white.
			animationComponent.color = new Color(1, 1, 0.25f);
			yield return new WaitForSeconds(0.1f);
			animationComponent.color = new Color(0.78f, 0.78f, 0.23f);
			yield return new WaitForSeconds(0.1f);

		}
	}
	
	internal void ExitHulkMode()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",1f,"delay",0f,
				"onupdatetarget",gameObject,"onupdate","UpdateScale",
				"easetype", iTween.EaseType.easeInCubic));
		
		
		animationComponent.fpsOverride = 8;
		StopCoroutine("HulkColors");
		animationComponent.color = Color.white;
		StopCoroutine("HulkFootsteps");
	}
	
	/// <summary>
	/// The tween value goes through HulkCurve. A curve value of 0.5 gives a scale of 4 + 1 = 5 and
	/// a sizeMod of 1.88; a value of 1 gives 6 and 3.76.
	/// </summary>
	public void UpdateScale(float newScale)
	{
		float scaleVal = this.HulkCurve.Evaluate(newScale);
		
		float newAbsScale = 4.0f + (scaleVal * 2.0f);
		
		sizeMod = scaleVal * 3.76f;
		
		animationComponent.scale= Vector3.one * newAbsScale;
	}
	
	public override void SetHomePosition(Vector3 newHomePosition)
	{
		
		base.SetHomePosition(newHomePosition);
		
		// The base class keeps the unraised home, while the transform gets the raised position.
		Vector3 _actualHomePosition = newHomePosition + (Vector3.up * sizeMod);
		
		transform.position =  _actualHomePosition;
	}
	
	public float sizeMod;
	
}
