using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the list of Dungeon assets that can be chosen from.
/// </summary>
public class DungeonRegistry : MonoBehaviour {


    public List<Dungeon> _allDungeons;
    
	// Use this for initialization
	void Start () {

        CreateDungeons();


	}

    

    void CreateDungeons()
    {
        
    }

    // Update is called once per frame
    void Update () {
	
	}
}
