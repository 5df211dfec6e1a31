using UnityEngine;

/// <summary>
/// Passes each resolved match on to the game: the interaction controller breaks obstacles of the
/// matched type, the director gains time for the matched tiles, and matches of four or more are
/// reported as long matches.
/// </summary>
public class SkillManager : MonoBehaviour {

    public void HandleMatch(Match match, MatchSource source) {
        int count = match.matchedTiles.Count;

        ObjectBroker.Get().InteractionController.NotifyMatch(match.GetMatchType(), count, source);
        ObjectBroker.Get().GameDirector.BoostTime(count, true);

        if (count >= 4) {
            ObjectBroker.Get().EventPublisher.FireLongMatch(count);
        }
    }
}
