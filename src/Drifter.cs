/*
 * Gives its Rigidbody a random drift once at Start: x and y velocity each within ±half
 * initVelocityRange (10 gives −5 to 5), z velocity zero, and spin only about z.
 */
using UnityEngine;

public class Drifter : MonoBehaviour {

	void Start () {
		this.rigidbody.velocity = new Vector3(Random.Range(-initVelocityRange*0.5f,initVelocityRange*0.5f),
												  Random.Range(-initVelocityRange*0.5f,initVelocityRange*0.5f),											
                                              0);
												
		this.rigidbody.angularVelocity = new Vector3(0,0,
													 Random.Range(-initAngularVelocityRange*0.5f,initAngularVelocityRange*0.5f));
	}
	
	void Update () {
	}

	public float initVelocityRange = 10f;
	public float initAngularVelocityRange = 5f;
}
