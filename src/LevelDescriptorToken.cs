/*
 * A component that carries a descriptor so LevelLoader can find it by type.
 */
using UnityEngine;

public class LevelDescriptorToken : MonoBehaviour {

	
	public LevelDescriptor _actual;
}
