using UnityEngine;

public class Room : MonoBehaviour
{
    public tk2dSprite _backgroundSprite;

    public Transform[] componentLocations;
    public Transform doorLocation;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// Every room reports the same fixed size, and the spacing in SetRoomPositions depends on it.
    /// </summary>
    internal float GetSize()
    {
        return 64.16666f;
    }
}
