// The host's scene loader: what Unity's scene files held, built in code from the game's own
// components. Prefabs are inactive templates (Engine.Prefab); inspector fields are wired here as a
// scene file would; missing art is a blank sprite name. World units are screen pixels.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public static void Build(string name)
    {
        switch (name) {
            case "NewOverworld": Hub(); break;
            case "EndgameScene": Endgame(); break;
            case "testbed": Testbed(); break;
            case "puzzle": Puzzle(); break;
            case "room": MobRoom(); break;
            case "levelselect": Add<LevelSelectGui>(Obj("LevelSelectGui", null, 0f, 0f)); break;
            case "scenereload": Add<SceneReload>(Obj("SceneReload", null, 0f, 0f)); break;
            case "explosion": Explosion(); break;
            default: Debug.LogError("This host builds no scene named " + name); break;
        }
    }

    static GameObject Obj(string name, Transform parent, float x, float y, float z = 0f)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static tk2dSprite Sprite(string name, string spriteName, Transform parent, float x, float y, float z = 0f)
    {
        tk2dSprite sprite = Add<tk2dSprite>(Obj(name, parent, x, y, z));
        sprite.SetSprite(spriteName);
        return sprite;
    }

    static tk2dTextMesh Text(string name, string text, Transform parent, float x, float y, float z = 0f)
    {
        tk2dTextMesh mesh = Add<tk2dTextMesh>(Obj(name, parent, x, y, z));
        mesh.text = text;
        mesh.Commit();
        return mesh;
    }

    static Collider Box(GameObject go, float width, float height)
    {
        Collider box = Add<Collider>(go);
        box.size = new Vector3(width, height, 1f);
        return box;
    }

    /// <summary>
    /// A touchable button with its label on the same object.
    /// </summary>
    static FingerTappable Button(string name, string label, Transform parent, float x, float y, float z = -1f)
    {
        tk2dTextMesh mesh = Text(name, label, parent, x, y, z);
        Box(mesh.gameObject, 120f, 50f);
        return Add<FingerTappable>(mesh.gameObject);
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static CurrencyDisplay Currency(string name, Transform parent, float x, float y)
    {
        CurrencyDisplay display = Add<CurrencyDisplay>(Obj(name, parent, x, y, -1f));
        display.goldMesh = Text("Gold", "", display.transform, -90f, 0f);
        display.woodMesh = Text("Wood", "", display.transform, -30f, 0f);
        display.stoneMesh = Text("Stone", "", display.transform, 30f, 0f);
        display.expMesh = Text("Exp", "", display.transform, 90f, 0f);
        return display;
    }

    /// <summary>
    /// What every scene holds: camera, broker, events, the database, the battlefield filter and the
    /// game's start, which makes the hero once.
    /// </summary>
    static void Common()
    {
        GameObject cameraObject = Obj("Main Camera", null, 0f, 0f, -100f);
        cameraObject.tag = "MainCamera";
        Add<Camera>(cameraObject).orthographicSize = Screen.height / 2f;
        Add<Database>(Obj("Database", null, 0f, 0f));
        Add<ObjectBroker>(Obj("ObjectBroker", null, 0f, 0f));
        Add<EventPublisher>(Obj("EventPublisher", null, 0f, 0f));
        Add<BattlefieldFilter>(Obj("BattlefieldFilter", null, 0f, 0f));
        GameObject hero = Engine.Prefab("Hero");
        Player heroPrefab = Add<Player>(hero);
        heroPrefab._currentHitPoints = heroPrefab._totalHitPoints = 100;
        Add<PlayerLoader>(Obj("PlayerLoader", null, 0f, 0f)).playerPrefab = heroPrefab;
    }

    static LevelTransition TransitionPrefab()
    {
        LevelTransition transition = Add<LevelTransition>(Engine.Prefab("LevelTransition"));
        Sprite("Cover", "Transition", transition.transform, 0f, 0f);
        return transition;
    }
}
