using UnityEngine;

public class SceneReload : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
        // Loads on start; "testbed" must be a scene added to the build.
        Application.LoadLevel("testbed");

    }
}
