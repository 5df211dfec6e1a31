/*
 * Bundles a list of attacks with a list of tile matches so both travel together.
 */
using System.Collections.Generic;

public class MatchSet
{
    public List<Match> tileMatches;
    public IEnumerable<Attack> attackList;

    public MatchSet(IEnumerable<Attack> newAttackList, List<Match> newTileMatches)
    {
        tileMatches = newTileMatches;
        attackList = newAttackList;
    }

}
