// Stand-in for 2D Toolkit (tk2d): sprites with an id from one shared name table, colour and
// scale (kept in step with the Renderer's size, so renderer.bounds follows the scale), the
// animated sprite's fps override, text meshes with text, two colours and Commit, and font data.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
    /// <summary>
    /// Sprite names by id, shared by every sprite; id 0 is the blank sprite.
    /// </summary>
    private static readonly List<string> spriteNames = new List<string> { "" };

    public int spriteId;
    public Color color = Color.white;

    [SerializeField]
    private Vector3 _scale = Vector3.one;

    public Vector3 scale {
        get { return _scale; }
        set {
            _scale = value;
            SyncRendererSize();
        }
    }

    /// <summary>
    /// The name of the current spriteId.
    /// </summary>
    public string spriteName {
        get { return spriteNames[spriteId]; }
    }

    /// <summary>
    /// Shows the sprite of that name, giving an unknown name the next free id.
    /// </summary>
    public void SetSprite(string spriteName) {
        int id = spriteNames.IndexOf(spriteName);
        if (id < 0) {
            spriteNames.Add(spriteName);
            id = spriteNames.Count - 1;
        }
        spriteId = id;
    }

    protected virtual void Awake() {
        SyncRendererSize();
    }

    /// <summary>
    /// The sprite's renderer (added if missing, as tk2d requires one) takes the scale as its size.
    /// </summary>
    private void SyncRendererSize() {
        var spriteRenderer = renderer;
        if (!spriteRenderer) {
            spriteRenderer = gameObject.AddComponent<Renderer>();
        }
        spriteRenderer.size = _scale;
    }
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dAnimatedSprite : tk2dSprite {
    public int fpsOverride;
}

public class tk2dTextMesh : MonoBehaviour {
    [SerializeField]
    private string _text = "";

    public Color color = Color.white;
    public Color color2 = Color.white;

    public string text {
        get { return _text; }
        set {
            _text = value;
        }
    }

    public void Commit() {
    }
}

public class tk2dFontData : MonoBehaviour {
}
