// The host's part of Unity: a fixed-step frame loop, typed commands turned into input (touches go
// to the FingerGestures stand-in as the plug-in would raise them), and the screen printed as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class HostSession
{
    public const float FrameTime = 1f / 30f;
    const int DragSteps = 10;
    readonly TextWriter output;

    public HostSession(TextWriter output, string firstScene)
    {
        this.output = output;
        Engine.SceneLoader = Scenes.Build;
        Engine.LoadLevelNow(firstScene);
        Frame();
        StartLoadedScene();
    }

    /// <summary>
    /// Runs one command; false after quit. A command whose words can't be read prints how it is
    /// written, and nothing runs.
    /// </summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return true;
        }
        string rest = line.Trim().Substring(words[0].Length).Trim();
        object[] args;
        try {
            args = Arguments(words, rest);
        } catch (Exception e) when (e is FormatException || e is ArgumentException) {
            output.WriteLine(Usage(words[0]));
            return true;
        }
        switch (words[0]) {
            case "tap": Tap(rest); break;
            case "drag": Drag((string)args[0], (float)args[1], (float)args[2]); break;
            case "key": Input.SetKeyDown((KeyCode)args[0]); Frame(); break;
            case "wheel": Wheel((string)args[0], (bool)args[1]); break;
            case "click": GUILayout.Click(rest); Frame(); break;
            case "wait": Wait((float)args[0]); break;
            case "show": Show(); break;
            case "quit": Engine.Quit(); return false;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
        StartLoadedScene();
        return true;
    }

    /// <summary>
    /// What the command takes, read from its words; throws where they can't be read.
    /// </summary>
    static object[] Arguments(string[] words, string rest)
    {
        switch (words[0]) {
            case "drag": return new object[] { string.Join(" ", words, 1, words.Length - 3), Number(words[words.Length - 2]), Number(words[words.Length - 1]) };
            case "key": return new object[] { Enum.Parse(typeof(KeyCode), rest, true) };
            case "wheel": return new object[] { string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1] == "up" };
            case "wait": return new object[] { Number(rest) };
            default: return null;
        }
    }

    static string Usage(string command)
    {
        switch (command) {
            case "drag": return "write it as: drag NAME DX DY, or drag X,Y DX DY";
            case "key": return "write it as: key KEY, a key's name such as Escape";
            case "wheel": return "write it as: wheel NAME up|down";
            default: return "write it as: wait SECONDS";
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    void Frame()
    {
        Engine.Step(FrameTime);
    }

    /// <summary>
    /// A scene loaded by the last frame starts before it is shown, as in Unity.
    /// </summary>
    void StartLoadedScene()
    {
        if (Time.timeSinceLevelLoad == 0f) {
            Frame();
        }
    }

    public void Wait(float seconds)
    {
        for (float waited = 0f; waited < seconds; waited += FrameTime) {
            Frame();
        }
    }

    /// <summary>
    /// The screen point of the named active object that takes touches; the one nearest the camera
    /// wins, as the game's own pick does. Where no object has that name, the point where that text
    /// is shown.
    /// </summary>
    Vector2? ScreenPointOf(string name)
    {
        Collider target = Engine.Objects
            .Where(o => o.name == name && o.activeInHierarchy)
            .Select(o => o.GetComponent<Collider>())
            .Where(c => c != null && c.enabled)
            .OrderBy(c => c.bounds.center.z)
            .FirstOrDefault();
        if (target == null) {
            GameObject shown = Engine.Objects.Any(o => o.name == name && o.activeInHierarchy) ? null
                : Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponents<tk2dTextMesh>().Any(t => t.text == name));
            if (shown != null) {
                return Camera.main.WorldToScreenPoint(shown.transform.position);
            }
            output.WriteLine("nothing named " + name + " to touch");
            return null;
        }
        return Camera.main.WorldToScreenPoint(target.bounds.center);
    }

    void Tap(string name)
    {
        Vector2? at = ScreenPointOf(name);
        if (at == null) {
            return;
        }
        Vector2 pos = at.Value;
        Input.SetMousePosition(pos);
        Input.SetMouseButton(0, true);
        FingerGestures.RaiseFingerDown(0, pos);
        Frame();
        Input.SetMouseButton(0, false);
        FingerGestures.RaiseFingerUp(0, pos, FrameTime);
        FingerGestures.RaiseTap(pos);
        Frame();
    }

    /// <summary>
    /// Drags from the named object, or from the world point "X,Y", by world units, over several
    /// frames.
    /// </summary>
    void Drag(string name, float dx, float dy)
    {
        string[] point = name.Split(',');
        float x, y;
        Vector2? at = point.Length == 2 && float.TryParse(point[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(point[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
            ? (Vector2)Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f))
            : ScreenPointOf(name);
        if (at == null) {
            return;
        }
        Vector3 start = at.Value;
        Vector3 worldStep = new Vector3(dx, dy, 0f) * (1f / DragSteps);
        Vector3 screenStep = Camera.main.WorldToScreenPoint(Camera.main.transform.position + worldStep) - Camera.main.WorldToScreenPoint(Camera.main.transform.position);
        Input.SetMousePosition(start);
        Input.SetMouseButton(0, true);
        FingerGestures.RaiseFingerDown(0, start);
        FingerGestures.RaiseFingerMoveBegin(0, start);
        FingerGestures.RaiseFingerDragBegin(0, start, start);
        Frame();
        Vector3 pos = start;
        for (int i = 0; i < DragSteps; i++) {
            pos = pos + screenStep;
            Input.SetMousePosition(pos);
            FingerGestures.RaiseFingerMove(0, pos);
            FingerGestures.RaiseFingerDragMove(0, pos, screenStep);
            Frame();
        }
        Input.SetMouseButton(0, false);
        FingerGestures.RaiseFingerMoveEnd(0, pos);
        FingerGestures.RaiseFingerDragEnd(0, pos);
        FingerGestures.RaiseFingerUp(0, pos, DragSteps * FrameTime);
        Frame();
    }

    void Wheel(string name, bool up)
    {
        Vector2? at = ScreenPointOf(name);
        if (at == null) {
            return;
        }
        Input.SetMousePosition(at.Value);
        Input.SetAxis("Mouse ScrollWheel", up ? 0.1f : -0.1f);
        Frame();
    }

    /// <summary>
    /// The scene, every active object that shows something (the board's tiles as rows of letters,
    /// top row first; pooled items parked in their pool left out), the GUI buttons, then what
    /// played and what was logged since the last show.
    /// </summary>
    public void Show()
    {
        output.WriteLine("scene " + Application.loadedLevelName);
        TheGrid grid = UnityEngine.Object.FindObjectOfType<TheGrid>();
        if (grid) {
            for (int y = grid.YSize - 1; y >= 0; y--) {
                output.WriteLine("  " + string.Concat(grid.GetRow(y).Select(tile => tile ? "PMKIBSWX0"[(int)tile.breaky.BlockType] : '.')));
            }
        }
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && !o.GetComponent<GridObject>()
            && !(o.transform.parent && o.transform.parent.GetComponent<ObjectPool>()))) {
            foreach (tk2dTextMesh text in o.GetComponents<tk2dTextMesh>().Where(t => t.color.a > 0f)) {
                Color c = text.color;
                string tint = c.Equals(Color.white) ? "" : string.Format(CultureInfo.InvariantCulture, " colour {0:0.#},{1:0.#},{2:0.#}", c.r, c.g, c.b);
                output.WriteLine("  " + o.name + ": \"" + text.text.Replace("\n", "\\n") + "\"" + tint);
            }
            foreach (tk2dBaseSprite sprite in o.GetComponents<tk2dBaseSprite>().Where(s => s.renderer.enabled)) {
                Vector3 p = o.transform.position;
                Color c = sprite.color;
                string scale = sprite.scale.x == 1f ? "" : string.Format(CultureInfo.InvariantCulture, " scale {0:0.#}", sprite.scale.x);
                string tint = c.Equals(Color.white) ? "" : string.Format(CultureInfo.InvariantCulture, " colour {0:0.#},{1:0.#},{2:0.#}", c.r, c.g, c.b);
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} [{1}]{2} at {3:0},{4:0}", o.name, sprite.spriteName, scale, p.x, p.y) + tint);
            }
            foreach (AudioSource source in o.GetComponents<AudioSource>()) {
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} sound volume {1:0.00}", o.name, source.volume));
            }
        }
        foreach (string button in GUILayout.Drawn) {
            output.WriteLine("  button \"" + button + "\"");
        }
        output.WriteLine("played: " + string.Join(", ", AudioSource.Played));
        AudioSource.Played.Clear();
        foreach (string entry in Debug.Logged) {
            output.WriteLine("log " + entry.Split('\n')[0]);
        }
        Debug.Logged.Clear();
    }
}
