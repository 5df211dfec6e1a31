/*
 * Holds one dungeon's name, description, difficulty level and list of level descriptors as a
 * ScriptableObject asset. Instances made in code come from Create, which fills the fields
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;


[SerializeField ]
public class Dungeon : ScriptableObject{

    //for displaying in a list
    public string _dungeonName;

   
    public string _dungeonDescription;

    
    public int _dungeonDifficultyLevel;

    public List<LevelDescriptor> _dungeonLevels;


    public string DungeonName
    {
        get { return _dungeonName; }
    }

    public string DungeonDescription
    {
 	    get { return  _dungeonDescription;}
    }

    public static Dungeon Create(string newName, string desciption, int difficulty, List<LevelDescriptor> dungeonLevels) {

        // ScriptableObjects are made through CreateInstance rather than new. The passed level list
        // is stored as the same reference, so later changes to that list show up here.
        Dungeon newDungeon = Dungeon.CreateInstance<Dungeon>();
        newDungeon._dungeonName = newName;
        newDungeon._dungeonDifficultyLevel = difficulty;
        newDungeon._dungeonLevels = dungeonLevels;
        
        newDungeon._dungeonDescription = desciption;

        return newDungeon;
    }

}
