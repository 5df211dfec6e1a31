/*
 * Declares an empty ScriptableObject type, so instances can be stored as Unity assets.
 */
using UnityEngine;

public class BaseLootItem : ScriptableObject
{
}
