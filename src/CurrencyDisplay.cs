using UnityEngine;

/// <summary>
/// Row of amounts: gold, wood, stone and experience, each in its own text mesh.
/// </summary>
public class CurrencyDisplay : MonoBehaviour {
    public tk2dTextMesh goldMesh;
    public tk2dTextMesh woodMesh;
    public tk2dTextMesh stoneMesh;
    public tk2dTextMesh expMesh;

    public void SetValues(int gold, int wood, int stone, int exp, int gems) {
        SetAmount(goldMesh, gold);
        SetAmount(woodMesh, wood);
        SetAmount(stoneMesh, stone);
        SetAmount(expMesh, exp);
    }

    private void SetAmount(tk2dTextMesh mesh, int amount) {
        mesh.SetText(amount.ToString());
    }
}
