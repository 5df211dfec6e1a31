/*
 * Builds a row of four randomly typed tiles from the tile pool and lays them out in a line,
 * parented to this object, when it starts. Each TrackItem holds one such tile and an acquired
 * flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrackItem
{
    public BreakyTile breaky;
    public bool acquired;

    internal void InitToRandom(TileGenerator gen)
    {
        // Random.Range with ints excludes the upper bound, so every standard type has equal odds.
        var randomType = Helpers.GetStandardBlockTypes()[UnityEngine.Random.Range(0, Helpers.GetStandardBlockTypes().Length)];

        var randomBreaky = gen.GetByBreakyType(randomType);
        breaky.InitialiseForTrack(randomBreaky);
    }
}

public class Matchtrack : MonoBehaviour {
    public tk2dSprite[] trackItems;
    public List<TrackItem> trackList;
    public TilePool _theTilePool;
    public Database _theDatabase;
    public TileGenerator _tileGenerator;
    public Vector3 centerOffset;

    public void Start()
    {
        _theDatabase = ObjectBroker.Get().Database;
        GenerateNewMatchtrack();
        PlaceBreakies();
    }

    private void GenerateNewMatchtrack()
    {
        trackList = new List<TrackItem>();

        int loopLimit = 4;
        for (int x = 0; x < loopLimit; x++)
        {
            //create new tiles
            var newTrackItem = new TrackItem();
            // The tile is taken from the pool before InitToRandom, which sets it up from a
            // generator template.
            newTrackItem.breaky = _theTilePool.GetFromPool();
            newTrackItem.InitToRandom(_tileGenerator);
            trackList.Add(newTrackItem);
        }
    }

    private void PlaceBreakies()
    {
        float xOffset = 8.7f;
        // With 4 items and a spacing of 8.7, totalXDistance is 17.4, so the tiles sit at x -17.4,
        // -8.7, 0 and 8.7 relative to this object.
        float totalXDistance = xOffset * trackList.Count / 2; //total length half as long as tiles + half as long as padding
        for (int i = 0; i < trackList.Count; i++)
        {
            var tItem = trackList[i];
            tItem.breaky.transform.position = new Vector3(transform.position.x - totalXDistance + xOffset * i, transform.position.y, transform.position.z);
            tItem.breaky.transform.parent = transform;
        }
    }
}
