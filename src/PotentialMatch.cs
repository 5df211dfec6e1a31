using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A match one slide away: activeObject would move to targetPosition and join passiveObjects.
/// </summary>
[Serializable]
public class PotentialMatch {
    public GridObject activeObject;
    public List<GridObject> passiveObjects;
    public Vector3 targetPosition;
}
