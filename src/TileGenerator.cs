/*
 * Makes the active tiles for the grid. A tile's template comes from tileList, a scripted string
 * consumed one character per tile while it is non-empty. Otherwise it comes from a weighted roll
 * over a chart whose keys are cumulative upper bounds. CreateNewTile then instantiates the
 * template through its prefab, gives it a unique name and sets its move-time range. Templates are
 * the database's breaky tiles, which both the letter codes and GetByBreakyType address by index 0
 * to 8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileGenerator : MonoBehaviour {

	public List<InactiveGridObject> _allObjects;
	public EventPublisher thePublisher;
	public float TileMinSpeed = 0.3f;
	public float TileMaxSpeed = 0.5f;
	public GameDirector _theDirector;
	public Database theDatabase;

	public string tileList;

	public GameObject _prefabMob;

	public GameObject _prefabStairsDown;
	public GameObject _prefabBubblingPotion;
	public GameObject _prefabShop;

	public GameObject _prefabSpecialTile;
	public GameObject _prefabResourceTile;
	public GameObject _prefabBreaky;

	void Awake() {
		_allObjects = new List<InactiveGridObject>();

		theDatabase = ObjectBroker.Get().Database;
		_theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;

		// _allObjects ends up holding only the database's breaky tiles, so GetByActiveType can
		// find only their active types.
		CreateBreakys();
	}



	private void CreateBreakys() {
		foreach (InactiveBreakyTile breakyTile in theDatabase.AllBreakyTiles) {
			_allObjects.Add(breakyTile);
		}
	}

	public InactiveGridObject GetByActiveType(Type classID) {
		// Returns the first template whose active type equals classID; a type that is not present
		// throws ArgumentOutOfRangeException.
		var found = _allObjects.Where(m => m.ActiveItemType == classID);
		if (found.Count() == 0) {
			throw new ArgumentOutOfRangeException("No grid object called " + classID);
		}
		return found.First();
	}

	internal GridObject CreateNewTile(Dictionary<float, InactiveGridObject> gridChart) {
		// A non-empty tileList overrides the chart entirely, and the chart is ignored until every
		// scripted tile is used.
		if (tileList.Length > 0) {
			return DoTutorialTile();
		}

		return CreateNewTile(RollGridObjectByChart(gridChart));
}

	public InactiveGridObject RollGridObjectByChart(Dictionary<float, InactiveGridObject> rollChart) {
		// Example: keys 0.5, 0.8 and 1.0 give a roll between 0 and 1.0. A roll of 0.6 fails the
		// 0.5 band, then meets 0.5 <= 0.6 < 0.8 and picks the 0.8 entry. An empty chart makes Max
		// throw.
		float theRoll = UnityEngine.Random.Range(0f, rollChart.Keys.Max());
		float lowerLimit = 0f;
		InactiveGridObject toReturn = null;
		// Keys are walked in the dictionary's enumeration order, which must be ascending for the
		// bands to follow one another.
		foreach (float key in rollChart.Keys) {
			if (theRoll >= lowerLimit && theRoll < key) {
				toReturn = rollChart[key];
				break;
			}
			lowerLimit = key;
		}
		if (toReturn == null) {
			throw new System.NotFiniteNumberException("Could not generate a tile");
		}
		return toReturn;
	}

	/// <summary>
	/// Each letter picks the same AllBreakyTiles index that GetByBreakyType uses; for example, K
	/// and BlockType.Key both give index 2.
	/// </summary>
	private GridObject DoTutorialTile() {
		string nextTile = tileList.Substring(0, 1);
		// The first character is removed before it is matched, so an unknown character is still
		// consumed.
		tileList = tileList.Substring(1, tileList.Length - 1);

		if (nextTile == "P") {
			return CreateNewTile(theDatabase.AllBreakyTiles[0]);
		}

		if (nextTile == "M") {
			return CreateNewTile(theDatabase.AllBreakyTiles[1]);
		}

		if (nextTile == "K") {
			return CreateNewTile(theDatabase.AllBreakyTiles[2]);
		}
		if (nextTile == "I") {
			return CreateNewTile(theDatabase.AllBreakyTiles[3]);
		}
		if (nextTile == "B") {
			return CreateNewTile(theDatabase.AllBreakyTiles[4]);
		}
		if (nextTile == "S") {
			return CreateNewTile(theDatabase.AllBreakyTiles[5]);
		}
		if (nextTile == "W") {
			return CreateNewTile(theDatabase.AllBreakyTiles[6]);
		}
		if (nextTile == "X") {
			return CreateNewTile(theDatabase.AllBreakyTiles[7]);
		}
		if (nextTile == "0") {
			return CreateNewTile(theDatabase.AllBreakyTiles[8]);
		}

		Debug.LogError("How the hell am i here");
		return null;
	}

	internal GridObject CreateNewTile(InactiveGridObject templateItem) {
		GameObject prefab = GetPrefabFor(templateItem);

		GameObject itemAsGameObject = templateItem.CreateActive(prefab, thePublisher);
		itemAsGameObject.name = CreateRandomishName();
		GridObject itemAsGridObject = itemAsGameObject.GetComponent<GridObject>();

		itemAsGridObject.MoveTimeMin = TileMinSpeed;
		itemAsGridObject.MoveTimeMax = TileMaxSpeed;

		return itemAsGridObject;
	}

	private GameObject GetPrefabFor(InactiveGridObject templateItem) {
		// Only breaky templates have a prefab; any other template type throws.
		if (templateItem is InactiveBreakyTile) {
			return _prefabBreaky;
		}
		else {
			throw new Exception("No prefab for " + templateItem);
		}
	}


	private string CreateRandomishName() {
		return "zzMob_" + Guid.NewGuid();
	}

	internal InactiveBreakyTile GetByBreakyType(BlockType blockType) {
		// A count other than nine only logs an error; the lookups below still run and can go out
		// of range.
		if (theDatabase.AllBreakyTiles.Count != 9) {
			Debug.LogError("Wrong amount of breakies. somethign is very wrong");
		}
		if (blockType == BlockType.Sword) {
			return theDatabase.AllBreakyTiles[0];
		} else if (blockType == BlockType.Ring) {
			return theDatabase.AllBreakyTiles[1];
		} else if (blockType == BlockType.Key) {
			return theDatabase.AllBreakyTiles[2];
		} else if (blockType == BlockType.Item) {
			return theDatabase.AllBreakyTiles[3];
		} else if (blockType ==  BlockType.Boots) {
			return theDatabase.AllBreakyTiles[4];
		} else if (blockType == BlockType.Stone) {
			return theDatabase.AllBreakyTiles[5];
		} else if (blockType == BlockType.Wood) {
			return theDatabase.AllBreakyTiles[6];
		} else if (blockType == BlockType.Wild) {
			return theDatabase.AllBreakyTiles[7];
		} else if (blockType == BlockType.Null) {
			return theDatabase.AllBreakyTiles[8];
		}
		return null;
	}
}
