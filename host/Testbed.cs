// The dungeon scene, testbed, as the host's scene loader builds it: for now only the LevelLoader and
// what shows the level it gives; the board's scene is built on it.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static void Testbed()
    {
        Common();
        TestbedLevelDisplay display = Add<TestbedLevelDisplay>(Obj("LevelDisplay", null, 0f, 0f));
        display.levelLoader = Add<LevelLoader>(Obj("LevelLoader", null, 0f, 0f));
        display.rankMesh = Text("LevelRank", "", display.transform, 0f, 300f);
        display.objectivesMesh = Text("LevelObjectives", "", display.transform, 0f, 250f);
    }
}

/// <summary>
/// Shows the rank and objectives of the level LevelLoader gives, as the board's director reads them.
/// </summary>
public class TestbedLevelDisplay : MonoBehaviour
{
    public LevelLoader levelLoader;
    public tk2dTextMesh rankMesh;
    public tk2dTextMesh objectivesMesh;

    void Start()
    {
        Level level = levelLoader.GetLevel(null);
        rankMesh.SetText(level.levelRank.RankName);
        objectivesMesh.SetText(string.Join(", ", level.levelObjectives.Select(o => o.ObjectiveName)));
    }
}
