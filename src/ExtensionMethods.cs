using UnityEngine;

/// <summary>
/// Extensions used across the game: scene lookups from any component, single-axis moves and
/// tk2d shortcuts.
/// </summary>
public static class ExtensionMethods {
    /// <summary>
    /// The first live object of type T in the scene, or null.
    /// </summary>
    public static T FindObjectOfType<T>(this Component self) where T : Object {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    public static void SetX(this Transform t, float x) {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    public static void SetY(this Transform t, float y) {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    public static void SetZ(this Transform t, float z) {
        t.position = new Vector3(t.position.x, t.position.y, z);
    }

    /// <summary>
    /// A copy of the vector with z replaced.
    /// </summary>
    public static Vector3 SetZ(this Vector3 v, float z) {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// A copy of the vector moved onto the given depth layer (see LayerHelp).
    /// </summary>
    public static Vector3 OnLayer(this Vector3 v, float layerZ) {
        return new Vector3(v.x, v.y, layerZ);
    }

    /// <summary>
    /// Sets the text and commits it, since tk2d text meshes rebuild only on Commit.
    /// </summary>
    public static void SetText(this tk2dTextMesh mesh, string text) {
        mesh.text = text;
        mesh.Commit();
    }

    public static void SetSpriteTo(this tk2dBaseSprite sprite, string spriteName) {
        sprite.SetSprite(spriteName);
    }
}
