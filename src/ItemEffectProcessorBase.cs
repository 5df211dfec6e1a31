using UnityEngine;

/// <summary>
/// Base of the components that apply item effects in a level.
/// </summary>
public abstract class ItemEffectProcessorBase : MonoBehaviour {
}
