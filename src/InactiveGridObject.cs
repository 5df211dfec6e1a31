using System;
using UnityEngine;

/// <summary>
/// Data template of a grid object; CreateActive builds the live object from a prefab.
/// </summary>
public abstract class InactiveGridObject : ScriptableObject {

    /// <summary>
    /// The component type the live object carries.
    /// </summary>
    public abstract Type ActiveItemType { get; }

    public abstract GameObject CreateActive(GameObject prefab, EventPublisher publisher);
}
