using System.Collections.Generic;

/// <summary>
/// One run's set-up: the tile generator, the objectives to meet, the rank and the type of level.
/// </summary>
public class Level {
    public TileGenerator tileGenerator;
    public List<Objective> levelObjectives;
    public Rank levelRank;
    public LevelType LevelType;

    public static Level GetDefault(TileGenerator tileGenerator, List<Objective> objectives, Rank rank) {
        Level level = new Level();
        level.tileGenerator = tileGenerator;
        level.levelObjectives = objectives;
        level.levelRank = rank;
        level.LevelType = LevelType.DistanceSmash;
        return level;
    }
}
