using UnityEngine;

namespace RalnoVex.Match3.Assets {
}

public partial class LevelSelectGui {
    /// <summary>
    /// The Shop button loads the portrait hub straight away, as SceneReload loads its scene.
    /// </summary>
    private void DoShop() {
        Application.LoadLevel("NewOverworld");
    }
}
