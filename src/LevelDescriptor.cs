/*
 * Holds a level's setup: a name, parallel key and value lists that Start turns into a lookup, the
 * objectives, the rank and the level type. Create builds one from raw lists. CloneTo copies the
 * name, items and type into another descriptor and wraps it in a LevelDescriptorToken GameObject
 * that LevelLoader later finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDescriptor : ScriptableObject
{
    /// <summary>
    /// Parallel lists: ItemValues[i] belongs to ItemKeys[i].
    /// </summary>
    public List<string> ItemKeys;
    public List<float> ItemValues;

    public Dictionary<string, float> _levelItems = new Dictionary<string, float>();

    public string levelNumber; 
    public List<Objective> _levelObjectives;
    public Rank _levelRank;


    public LevelType LevelType;
    
    
    public Dictionary<string, float> LevelItems
    {
        get { return _levelItems; }
    }
    
    
    
    
    public string LevelNumber
    {
        get { return levelNumber; }
        set { levelNumber = value; }
    }
    
    public List<Objective> LevelObjectives 
    {
        get { return _levelObjectives; }
        set { _levelObjectives = value; }
    }
    
    public Rank LevelRank
    {
        get { return _levelRank; }
        set { _levelRank = value; }
    }


    public void Start()
    {
        // Rebuilds the lookup from the lists. ItemValues must be at least as long as ItemKeys, and
        // a repeated key makes Dictionary.Add throw.
        this._levelItems.Clear();
        for (int i = 0; i < ItemKeys.Count; i++)
            this._levelItems.Add(this.ItemKeys[i], this.ItemValues[i]);
    }
    
    
    internal GameObject CloneTo(LevelDescriptor memento)
    {
        memento.levelNumber = this.levelNumber;
        // The lists and the dictionary are shared with the memento by reference, not duplicated.
        memento.ItemKeys = this.ItemKeys;
        memento.ItemValues = this.ItemValues;
        memento._levelItems = this.LevelItems;
        memento.LevelType = this.LevelType;
        GameObject token = new GameObject("Level Token", typeof(LevelDescriptorToken));
        token.GetComponent<LevelDescriptorToken>()._actual = memento;
        return token;
    }


    public static LevelDescriptor Create(string levelName, List<string> itemKeys, List<float> itemValues, LevelType levelType)
    {
        // _levelItems stays empty until Start runs.
        LevelDescriptor descriptor = ScriptableObject.CreateInstance<LevelDescriptor>();
        descriptor.levelNumber = levelName;
        descriptor.LevelType = levelType;
        descriptor.ItemKeys = itemKeys;
        descriptor.ItemValues = itemValues;
        return descriptor;
    }
}
