/*
 * Builds the Level for a scene. Without a LevelDescriptorToken it takes the first rank and up to
 * three incomplete objectives that rank IsAtLeast, lowest ObjectiveIndex first. With a token it
 * uses the token's objectives and rank and sets the type to DistanceSmash.
 */
using UnityEngine;
using System.Linq;


public class LevelLoader : MonoBehaviour
{

    public Level GetLevel(TileGenerator tileGenerator)
    {
        LevelDescriptorToken token = (LevelDescriptorToken)FindObjectOfType(typeof(LevelDescriptorToken));
        if (token == null)
        {
            Rank startLevelRank = ((Database)FindObjectOfType(typeof(Database))).AllRanks[0];

            var objectives =  this.FindObjectOfType<Database>().AllObjectives.Where(objective => startLevelRank.IsAtLeast(objective.AtRank)).
                Where(objective => !objective._isComplete).
                OrderBy(objective => objective.ObjectiveIndex).
                Take(3).
                ToList();
            
            return Level.GetDefault(tileGenerator, objectives, startLevelRank);
        }

        Level level = Level.GetDefault(tileGenerator, token._actual.LevelObjectives, token._actual.LevelRank);
        level.LevelType = LevelType.DistanceSmash;

        return level;
    }

}
