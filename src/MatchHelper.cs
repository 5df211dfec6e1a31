/*
 * Finds lines of three or more like tiles on the grid: those present now, and those that scrolling
 * a row or column by a step would make. RecalculateMatches walks every row and then every column
 * for runs, and CreateMatch turns the two ends of each run into a Match once they are at least two
 * cells apart. ScanPotentialMatches rotates each line one step at a time and writes the shifted
 * positions into the tiles' own CurrentX or CurrentY. GetTentativeMatches then looks across the
 * line for runs that would form. Results are cached in currentMatches and currentPotentialMatches,
 * which TeaseMatchesFor reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class is responsible for scanning the current game state to see if there are any matches (or potential matches that could be made).
/// </summary>
public class MatchHelper : MonoBehaviour
{
    /// <summary>
    /// Last result of GetAllMatches, replaced whole on each call.
    /// </summary>
    [SerializeField]
    public List<Match> currentMatches;
    public PotentialMatchVis potentialMatchVisPrefab;
    public List<GameObject> currentPotentialMatchVises;


    /// <summary>
    /// Last result of ScanPotentialMatches. TeaseMatchesFor reads it as it stands, so it is only as
    /// fresh as the last GetPotentialMatches call that rescanned.
    /// </summary>
    [SerializeField]
    public List<PotentialMatch> currentPotentialMatches = new List<PotentialMatch>();
    /// <summary>
    /// Grid that every scan reads. The bounds of its _gridArray set the scan ranges: dimension 0
    /// for x and dimension 1 for y.
    /// </summary>
    public TheGrid _gridToManiplate;
    /// <summary>
    /// Prefab cloned once for each teased tile by TeaseMatchesFor.
    /// </summary>
    public ParticleSystem matchParticles ;

    public void Start()
    {
       
    }

    public List<PotentialMatch> GetPotentialMatches()
    {
        // While an AlternateScroller is found in the scene, the cached list is returned unchanged.
        // Otherwise the grid is scanned again and the cache is replaced.
        if (this.FindObjectOfType<AlternateScroller>() != null)
        {
            return currentPotentialMatches;
        }
        currentPotentialMatches = ScanPotentialMatches();
        return currentPotentialMatches;
    }

    public void TeaseMatchesFor(BlockType blockType)
    {
        // Collects every tile of the given BlockType that takes part in a cached potential match,
        // whether as the moved tile or as one it lines up with. The set gives a tile found in two
        // matches only one effect.
        var activeBreakies = new HashSet<BreakyTile>();
        
        foreach (var item in currentPotentialMatches)
        {
            foreach (var passive in item.passiveObjects)
            {
                if (passive.breaky.BlockType == blockType)
                {
                    if (!activeBreakies.Contains(passive.breaky))
                    {
                        activeBreakies.Add(passive.breaky);
                    }
                }
            }
            if (item.activeObject.breaky.BlockType == blockType)
            {
                if (!activeBreakies.Contains(item.activeObject.breaky))
                {
                    activeBreakies.Add(item.activeObject.breaky);
                }
            }
        }
        
        foreach (var item in activeBreakies)
        {
            // Each effect spawns at the tile's position moved onto the slide-hint layer. The
            // clones are not kept here.
            ParticleSystem newCircle = (ParticleSystem)Instantiate(matchParticles, item.transform.position.OnLayer(LayerHelp.SlideHintLayer), Quaternion.identity);
        }
    }

    private void DoTease(GridObject go)
    {
    }

    public List<Match> GetAllMatches()
    {
        currentMatches = RecalculateMatches();
        return currentMatches;
    }

    private List<Match> RecalculateMatches()
    {
        var matches = new List<Match>();
        var checkStack = new eeStack<GridObjectBehaviour>();

        // Row pass: from each start cell the run is extended to the right, then x jumps past the
        // run as worked out below, so one run is not reported again from its inner cells.
        for (int y = 0; y <= _gridToManiplate._gridArray.GetUpperBound(1); y++)
        {
            for (int x = 0; x <= _gridToManiplate._gridArray.GetUpperBound(0); x++)
            {
                var currentlyTesting = _gridToManiplate.GetGridItemAt(x, y).breaky;

                // A cell with no breaky starts no run.
                if (currentlyTesting == null)
                { continue; }

                // Stays null unless at least one neighbour joins; otherwise it holds the last tile
                // added, which is the far end of the run.
                GridObjectBehaviour destinationTile = null;
                var ourType = currentlyTesting.TileName;
                // checkStack holds every tile of the run, start tile first, for the skip count
                // after the run.
                checkStack.Push(currentlyTesting);

                for (int i = x; i + 1 <= _gridToManiplate._gridArray.GetUpperBound(0); i++)
                {
                    var nextTile = _gridToManiplate.GetGridItemAt((i + 1), y).breaky;

                    // A run that starts on wild tiles takes the type of the first plain tile it
                    // reaches, so W W R R counts as four reds. Wilds after that join a run of any
                    // type.
                    if (ourType == "WildBreaky" && nextTile != null && nextTile.TileName != "WildBreaky")
                    {
                        ourType = nextTile.TileName; //lulz
                    }

                    if (nextTile != null)
                    {
                        if (nextTile.TileName == ourType || nextTile.TileName == "WildBreaky")
                        {
                            // A NullBreaky neighbour ends the run without joining it. It can only
                            // reach this test when the run's own type is NullBreaky, whether from
                            // the start tile or taken over by a wild.
                            if (nextTile.TileName == "NullBreaky")
                            { break; } //He must've left a hole there! Stop.

                            destinationTile = nextTile;
                            checkStack.Push(nextTile);
                        }
                        else
                        {
                            break; //if it's a different type tile, stop.
                        }
                    }
                    else
                    {
                        break; //if we hit the end of the array, stop.
                    }
                }

                // Called even for short runs. CreateMatch returns null unless the ends are two or
                // more cells apart, i.e. at least three tiles.
                var newHorizontalMatch = CreateMatch(currentlyTesting, destinationTile);

                if (newHorizontalMatch != null)
                {
                    matches.Add(newHorizontalMatch);
                }

                // The tiles are popped from the end of the run. The first non-wild tile popped
                // stops the loop with wildHits set to the number of tiles before it; a run of
                // wilds alone counts all its tiles but one. Together with the loop's own x++, this
                // restarts the scan just after a run that ends on a plain tile, even one with a
                // wild inside. For R R R, wildHits is 2, so the next scan starts three cells on.
                // For R R W W, wildHits is 1, so the next scan restarts on the first W and the
                // trailing wilds can also join the run that follows.
                var wildHits = -1;
                while (checkStack.Count != 0)
                {
                    var tile = checkStack.Pop();

                    if (tile.TileName == "WildBreaky")
                    {
                      
                            wildHits++;

                       
                    }
                    else
                    {
                        wildHits = checkStack.Count;
                        break;
                    }

                }
                
                // Drops whatever the pop loop left, so the next start cell begins with an empty
                // stack.
                checkStack.Clear();
                x += wildHits;
            }
        }

        //now vertical
        for (int x = 0; x <= _gridToManiplate._gridArray.GetUpperBound(0); x++)
        {
            // Column pass mirrors the row pass, extending each run upward in y and jumping y past
            // it the same way. A tile in both a row run and a column run ends up in two Match
            // objects, since nothing here merges them.
            for (int y = 0; y <= _gridToManiplate._gridArray.GetUpperBound(1); y++)
            {
                var currentlyTesting = _gridToManiplate.GetGridItemAt(x, y).breaky;

                if (currentlyTesting == null)
                { continue; }

                GridObjectBehaviour destinationTile = null;
                checkStack.Push(currentlyTesting);

                var ourType = currentlyTesting.TileName;

                for (int j = y; j + 1 <= _gridToManiplate._gridArray.GetUpperBound(1); j++)
                {
                    var nextTile = _gridToManiplate.GetGridItemAt(x, (j + 1)).breaky;
                    if (ourType == "WildBreaky" && nextTile != null && nextTile.TileName != "WildBreaky")
                    {
                        ourType = nextTile.TileName; //lulz
                    }

                    if (nextTile != null)
                    {
                        if (nextTile.TileName == ourType || nextTile.TileName == "WildBreaky")
                        {
                            if (nextTile.TileName == "NullBreaky")
                            { break; }

                            destinationTile = nextTile;
                            checkStack.Push(nextTile);
                        }
                        else
                        {
                            break; //if it's a different type tile, stop.
                        }
                    }
                    else
                    {
                        break; //if we hit the end of the array, stop.
                    }

                }

                var newVerticalMatch = CreateMatch(currentlyTesting, destinationTile);

                if (newVerticalMatch != null)
                {
                    matches.Add(newVerticalMatch);
                }

                var wildHits = -1;
                while (checkStack.Count != 0)
                {
                    var tile = checkStack.Pop();

                    if (tile.TileName == "WildBreaky")
                    {
                     
                            wildHits++;

                

                    }
                    else
                    {
                        wildHits = checkStack.Count;
                        break;
                    }
                    
                }

                checkStack.Clear();
                y += wildHits;
            }
        }



        return matches;
    }

    private Match CreateMatch(GridObjectBehaviour sourceTile, GridObjectBehaviour destinationTile, List<GridObject> substitutes = null, GridObject originalTile = null)
    {
        // Builds a Match only when both tiles share a column or a row and are at least two cells
        // apart; in every other case the result is null. Cells are read from source to destination
        // counting upward, so callers pass the end with the lower coordinate first. Each cell
        // comes from DoSubstitute, so tiles of a shifted line stand in for the grid's own at their
        // rewritten coordinates.
        Match potentialMatch = null;

        if (sourceTile == null) { return null; }
        if (destinationTile == null) { return null; }

        var sourceObject = sourceTile.Griddy;
        var destinationObject = destinationTile.Griddy;

        if (sourceObject.CurrentX == destinationObject.CurrentX)
        {
            // Example: source at (2,5) and destination at (2,7) differ by 2 in y, giving a
            // vertical match of the cells (2,5), (2,6) and (2,7).
            if (Mathf.Abs(sourceObject.CurrentY - destinationObject.CurrentY) >= 2)
            {
                //we have a vertical match!
                potentialMatch = new Match();

                var vertList = new List<GridObject>();
                for (int y = sourceObject.CurrentY; y <= destinationObject.CurrentY; y++)
                {
                    var ourGridTile = DoSubstitute(sourceObject.CurrentX, y, substitutes);
                    vertList.Add(ourGridTile);
                    potentialMatch.Direction = ScrollDirection.Vertical;
                    potentialMatch.matchedTiles = vertList;
                    potentialMatch.OriginalTile = originalTile;
                }

            }
        }
        if (sourceObject.CurrentY == destinationObject.CurrentY)
        {
            if (Mathf.Abs(sourceObject.CurrentX - destinationObject.CurrentX) >= 2)
            {
                //we have a horizontal match!
               
                potentialMatch = new Match();

                var horizList = new List<GridObject>();

                for (int x = sourceObject.CurrentX; x <= destinationObject.CurrentX; x++)
                {
                    var ourGridTile = DoSubstitute(x, sourceObject.CurrentY, substitutes);  
                    horizList.Add(ourGridTile);
                    potentialMatch.Direction = ScrollDirection.Horizontal;
                    potentialMatch.matchedTiles = horizList;
                    potentialMatch.OriginalTile = originalTile;
                }

            }
        }

        return potentialMatch;
    }

    private GridObject DoSubstitute(int x, int y, List<GridObject> substitutes)
    {
        if (substitutes == null) { return _gridToManiplate.GetGridItemAt(x, y); }

        // A substitute whose current coordinates equal (x, y) wins over the tile the grid holds
        // there. If several qualify, the first in list order is taken.
        var subMaybe = substitutes.Where(sub => sub.CurrentX == x).Where(sub => sub.CurrentY == y).FirstOrDefault();

        return subMaybe ?? _gridToManiplate.GetGridItemAt(x, y);
    }
    internal List<Match> GetTentativeMatches(List<GridObject> fakeLine, ScrollDirection direction)
    {
        // fakeLine is a row or column whose tiles already carry their shifted coordinates. For a
        // horizontal shift each tile is checked up and down its column; for a vertical shift, left
        // and right along its row. Neighbours come from the real grid. Each side keeps its own
        // type, myType for one side and mySubTypeA for the other, so a wild moved tile can take a
        // different type on each side.
        var partialMatches = new List<Match>();

        if (direction == ScrollDirection.Horizontal)
        {
            for (int i = 0; i < fakeLine.Count; i++)
            {
                var myUpMost = fakeLine[i].breaky;
                var myDownMost = fakeLine[i].breaky;
                var mine = fakeLine[i].breaky;
                if (mine == null)
                { continue; }

                var myY = mine.Griddy.CurrentY;
                var myX = mine.Griddy.CurrentX;

                var myType = mine.BlockType;
                var mySubTypeA = mine.BlockType;
                // Up side: extends while tiles share the type or are wild. myUpMost ends on the
                // farthest tile joined, or stays as the moved tile if none joins.
                for (int k = 1; (myY + k <= _gridToManiplate._gridArray.GetUpperBound(1)); k++)
                {
                    var up = _gridToManiplate.GetGridItemAt(myX, (myY + k)).breaky;
                    if (myType == BlockType.Wild && up != null && up.BlockType != BlockType.Wild)
                    {
                        myType = up.BlockType; //lulz
                    }

                    if (up != null)
                    {
                        if (up.BlockType == myType || up.BlockType == BlockType.Wild)
                        {
                            if (up.BlockType == BlockType.Null)
                            { break; }
                            myUpMost = up;
                        }
                        else break;
                    }
                    else break;
                }

                // Down side, with its own type, so a wild moved tile that met red above can meet
                // blue below.
                for (int k = 1; (myY - k >= 0); k++)
                {
                    var down = _gridToManiplate.GetGridItemAt(myX, (myY - k)).breaky;
                    if (mySubTypeA == BlockType.Wild && down != null && down.BlockType != BlockType.Wild)
                    {
                        mySubTypeA = down.BlockType; //lulz
                    }
                    if (down != null)
                    {
                        if (down.BlockType == mySubTypeA || down.BlockType == BlockType.Wild)
                        {
                            if (down.BlockType == BlockType.Null)
                            { break; }
                            myDownMost = down;
                        }
                        else break;
                    }
                    else break;
                }
                
                //breakies aren't the same, but one of them is wild, so it's a match
                if (myType == mySubTypeA || myType == BlockType.Wild || mySubTypeA == BlockType.Wild)
                {
                    // When both sides ended on one type, or one side never left wild, the two
                    // sides join into one line through the moved tile. Example: a red moved tile
                    // with two reds above and a blue below gives downMost as the moved tile and
                    // upMost two cells up, which makes a three-tile vertical match.
                    var newPotentialMatch = CreateMatch(myDownMost, myUpMost, fakeLine, mine.Griddy);
                    if (newPotentialMatch != null)
                    {
                        partialMatches.Add(newPotentialMatch);
                    }
                }
                else
                {
                    //add up to down
                    var newPotentialMatch = CreateMatch(myDownMost, mine, fakeLine, mine.Griddy);//create match at original location

                    // Otherwise each side is tried on its own, with the moved tile as one end.
                    // Either side, both sides or neither may reach three tiles.
                    var upMostMatch = CreateMatch(mine, myUpMost, fakeLine, mine.Griddy);
                    //add down to up
                    if (newPotentialMatch != null)
                    {
                        partialMatches.Add(newPotentialMatch);
                    }
                    if (upMostMatch != null)
                    {
                        //And the other direction
                        partialMatches.Add(upMostMatch);
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < fakeLine.Count; i++)
            {
                var myUpMost = fakeLine[i].breaky;
                var myDownMost = fakeLine[i].breaky;
                var mine = fakeLine[i].breaky;
                if (mine == null)
                { continue; }

                var myY = mine.Griddy.CurrentY;
                var myX = mine.Griddy.CurrentX;

                var myType = mine.BlockType;
                var mySubTypeA = mine.BlockType;

                // Vertical shift: myDownMost gathers the run to the right (higher x) and myUpMost
                // the run to the left, so CreateMatch below still gets the lower x first.
                for (int k = 1; (myX + k <= _gridToManiplate._gridArray.GetUpperBound(0)); k++)
                {
                    var right = _gridToManiplate.GetGridItemAt((myX + k), myY).breaky;
                    if (myType == BlockType.Wild && right != null && right.BlockType != BlockType.Wild)
                    {
                        myType = right.BlockType; //lulz
                    }

                    if (right != null)
                    {
                        if (right.BlockType == myType || right.BlockType == BlockType.Wild)
                        {
                            if (right.BlockType == BlockType.Null)
                            { break; }
                            myDownMost = right;
                        }
                        else break;
                    }
                    else break;
                }

                for (int k = 1; (myX - k >= 0); k++)
                {
                    var left = _gridToManiplate.GetGridItemAt((myX - k), myY).breaky;

                    if (mySubTypeA == BlockType.Wild && left != null && left.BlockType != BlockType.Wild)
                    {
                        mySubTypeA = left.BlockType; //lulz
                    }

                    if (left != null)
                    {
                        if (left.BlockType == mySubTypeA || left.BlockType == BlockType.Wild)
                        {
                            if (left.BlockType == BlockType.Null)
                            { break; }
                            myUpMost = left;
                        }
                        else break;
                    }
                    else break;
                }

                //breakies aren't the same, but one of them is wild, so it's a match
                if (myType == mySubTypeA || myType == BlockType.Wild || mySubTypeA == BlockType.Wild)
                {
                    var newPotentialMatch = CreateMatch(myUpMost, myDownMost, fakeLine, mine.Griddy);
                    if (newPotentialMatch != null)
                    {
                        partialMatches.Add(newPotentialMatch);
                    }
                }
                else
                {
                    // Each side on its own. A side that is too short gives null and is left out.
                    var newPotentialMatch = CreateMatch(myUpMost, mine, fakeLine, mine.Griddy);//create match at original location


                    var downMostMatch = CreateMatch(mine, myDownMost, fakeLine, mine.Griddy);

                    if (newPotentialMatch != null)
                    {
                        partialMatches.Add(newPotentialMatch);
                    }

                    if (downMostMatch != null)
                    {
                        partialMatches.Add(downMostMatch);
                    }

                }
            }
        }
        return partialMatches;

    }

    /// <summary>
    /// Returns the current matches that contain at least one of the given objects.
    /// </summary>
    /// <param name="eligibleObjects"></param>
    internal MatchSet GetMatchesContaining(List<GridObject> eligibleObjects)
    {
        // Recalculates every match first, so currentMatches is refreshed as a side effect. The
        // attack list handed on is always empty here.
        var matches = GetAllMatches();

        var attacks = new List<Attack>();
        var tileMatches = new List<Match>();

        foreach (var match in matches)
        {
            if (match.ContainsOneOf(eligibleObjects))
            {
                tileMatches.Add(match);
            }
        }

        return new MatchSet(attacks, tileMatches);
    }

    private List<PotentialMatch> ScanPotentialMatches()
    {
        var potentialMatchList = new List<PotentialMatch>();

        for (int y = 0; y <= _gridToManiplate._gridArray.GetUpperBound(1); y++)
        {
            // The same row list goes to DoScan once per cell, and each call rotates it one step
            // further. A row of n tiles is therefore tried at every shift from one to n places,
            // the last being the order it came in.
            var tilesInRow = _gridToManiplate.GetRow(y);

            for (int x = 0; x <= _gridToManiplate._gridArray.GetUpperBound(0); x++)
            {
                DoScan(potentialMatchList, tilesInRow, ScrollDirection.Horizontal);
            }
        }

        for (int x = 0; x <= _gridToManiplate._gridArray.GetUpperBound(0); x++)
        {
            // Columns are treated the same way, with one list per column rotated in place.
            var tilesInColumn = _gridToManiplate.GetColumn(x);
            for (int y = 0; y <= _gridToManiplate._gridArray.GetUpperBound(1); y++)
            {
                DoScan(potentialMatchList, tilesInColumn, ScrollDirection.Vertical);
            }
        }

        return potentialMatchList;
    }
    private void DoScan(List<PotentialMatch> matchList, List<GridObject> tilesInRow, ScrollDirection direction)
    {
        // Rotates the line one step toward index 0, with the first tile wrapping to the end.
        // [A,B,C,D] becomes [B,C,D,A], so after UpdateListOrder B sits at 0 and A at 3. The list
        // is changed in place, and the rotation builds up over calls.
        var first = tilesInRow[0];
        tilesInRow.RemoveAt(0);
        tilesInRow.Add(first);
       
        UpdateListOrder(direction, tilesInRow);

        // The search runs with the tiles at these shifted coordinates.
        var tentativeMatches = GetTentativeMatches(tilesInRow, direction);
        foreach (var match in tentativeMatches)
        {
            //we could technically get *two* matches in some cases - so discount the middle-man if there are
            var passiveObjects = match.matchedTiles;
            // passiveObjects is the same list as match.matchedTiles, so this removal edits the
            // match itself. Only the other tiles of the match remain as passive ones.
            passiveObjects.Remove(match.OriginalTile);
            // targetPosition is the moved tile's shifted cell, converted by GridSpaceToWorldSpace.
            var newPotentialMatch = new PotentialMatch
            {
                activeObject = match.OriginalTile,
                passiveObjects = passiveObjects,
                targetPosition = _gridToManiplate.GridSpaceToWorldSpace(match.OriginalTile.CurrentX, match.OriginalTile.CurrentY)
            };
            matchList.Add(newPotentialMatch);
        }
    }

    /// <summary>
    /// Give each tile its index in the list as its position along the scroll axis.
    /// </summary>
    private void UpdateListOrder(ScrollDirection LineScrollDirection, List<GridObject> containedItems)
    {
        // The writes land on the tile objects themselves, so the tiles keep these coordinates
        // until another call rewrites them.
        for (int itemRow = 0; itemRow < containedItems.Count; itemRow++)
        {
            var tile = containedItems[itemRow];
            if (LineScrollDirection == ScrollDirection.Horizontal)
            {
                tile.CurrentX = itemRow;
            } 
            else
            {
                tile.CurrentY = itemRow;
            }
        }
    }
}
