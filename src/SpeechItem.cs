/*
 * A text bubble that destroys its own GameObject lifetime seconds after Start, 4 by default.
 */
using System.Collections;
using UnityEngine;

public class SpeechItem : MonoBehaviour
{
	public tk2dTextMesh speechMesh;
	
	public float lifetime = 4.0f;
	
	// Use this for initialization
	void Start()
	{
		StartCoroutine(KillSelf());
	}

	public void SetText(string text)
	{
		speechMesh.SetText(text);
	}

	/// <summary>
	/// Lifetime is read when the wait begins, so changing it later has no effect.
	/// </summary>
	IEnumerator KillSelf()
	{
		yield return new WaitForSeconds(lifetime);
		
		Destroy(gameObject);
	}
}
