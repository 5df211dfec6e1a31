using UnityEngine;

/// <summary>
/// Row of amounts: gold, wood, stone, experience and gems, each in its own text mesh.
/// </summary>
public class CurrencyDisplay : MonoBehaviour {
    public tk2dTextMesh goldMesh;
    public tk2dTextMesh woodMesh;
    public tk2dTextMesh stoneMesh;
    public tk2dTextMesh expMesh;
    public tk2dTextMesh gemsMesh;

    public void SetValues(int gold, int wood, int stone, int exp, int gems) {
        SetAmount(goldMesh, gold);
        SetAmount(woodMesh, wood);
        SetAmount(stoneMesh, stone);
        SetAmount(expMesh, exp);
        SetAmount(gemsMesh, gems);
    }

    /// <summary>
    /// A display built without one of the slots leaves that amount out.
    /// </summary>
    private void SetAmount(tk2dTextMesh mesh, int amount) {
        if (mesh == null) {
            return;
        }
        mesh.SetText(amount.ToString());
    }
}
