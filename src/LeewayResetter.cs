/*
 * Clears the director's tutorialLeeway flag when an object named exactly Character or
 * StandardCharacter enters or stays in this trigger.
 */
using UnityEngine;

public class LeewayResetter : MonoBehaviour {

	public GameDirector theDirector;

	
	void Start () {
		theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
	}

	void OnTriggerEnter(Collider other) {
		if(other.name == "Character" || other.name == "StandardCharacter") {
			theDirector.tutorialLeeway = false;
		}
	}

	/// <summary>
	/// Stay also clears the flag if it becomes true again while a character is still inside.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(theDirector.tutorialLeeway == true) {
			if(other.name == "Character" || other.name == "StandardCharacter") {
				theDirector.tutorialLeeway = false;
			}
		}
	}
}
