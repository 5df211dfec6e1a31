/*
 * Drives the match-three board through the test host and checks both the printed screen and the
 * components found in the scene. Each test lays tiles from rows of letters, top row first, with a
 * leading string of letters dealt as refills, then plays drags and waits. Grid cells count x from
 * the left and y up from the bottom row, ten world units apart, so cell (3, 2) sits at (0, -10)
 * and cell (0, 2) at (-30, -10).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : HostScene
{
    // Null tiles ("0") never match, so these boards hold only the runs each test sets up.
    static readonly string[] SlideBoard = {
        "0000000",
        "0000000",
        "0000000",
        "0000000",
        "000P00I",
        "P00I000",
        "P00I000" };
    static readonly string[] NullBoard = Enumerable.Repeat("0000000", 7).ToArray();

    public BoardTests()
    {
        FirstScene = "testbed";
    }

    /// <summary>
    /// Builds the board block as the screen prints it, each row indented two spaces and rows joined
    /// by newlines, so one Assert.Contains checks the whole board.
    /// </summary>
    static string Board(params string[] rows)
    {
        return string.Join("\n", rows.Select(row => "  " + row));
    }

    [Fact]
    public void SlidingARowIntoTwoMatchesBreaksRefillsAndCascadesIntoAChain()
    {
        Lay("MMMKKKSSSWBWBWB", SlideBoard);
        LevelStatTracker stats = Find<LevelStatTracker>();

        // Three cells left and four units on: the snap back to the cell still shows the previews.
        string screen = Play("drag 0,-10 -34 0", "show");
        Assert.Equal(4, screen.Split('\n').Count(line => line.Contains("[MatchEnd]")));
        Assert.Contains("LineBuffer(Clone) [", screen);

        screen = Play("wait 0.1", "show");
        Assert.Contains("Notification: \"Double Strike!\"", screen);
        Assert.NotEqual(new Vector3(0f, 0f, -100f), Camera.main.transform.position);
        Assert.False(Find<BoardInputManager>().inputEnabled);

        // Input is off until the cascade ends, so this drag moves nothing.
        Play("drag -30,30 0 -10");
        Assert.Null(Find<AlternateScroller>());

        screen = Play("wait 3", "show");
        Assert.Contains(Board("B00W000", "W00B000", "B00W000", "0000000", "0000000", "0000000", "0000000"), screen);
        Assert.Contains("Match2", screen);
        Assert.Contains("Match5", screen);
        Assert.Equal(5, stats.TotalMatches);
        Assert.Equal(2, stats.DoubleStrikes);
        Assert.Equal(5, stats.HighestChain);
        Assert.Equal(3, stats.SwordsMatched);
        Assert.True(Find<BoardInputManager>().inputEnabled);
    }

    [Fact]
    public void ReleasingWhereNoMatchFormsSlidesTheLineHome()
    {
        Lay("", SlideBoard);
        GridObject moved = Find<TheGrid>().GetGridItemAt(3, 2);

        string screen = Play("drag 0,-10 -44 0", "wait 1", "show");

        Assert.Contains(Board(SlideBoard), screen);
        Assert.Same(moved, Find<TheGrid>().GetGridItemAt(3, 2));
        Assert.Equal(new Vector3(0f, -10f, 0f), moved.transform.position);
        Assert.DoesNotContain("Match", screen);
        Assert.Null(Find<AlternateScroller>());
        Assert.True(Find<BoardInputManager>().inputEnabled);
    }

    [Fact]
    public void AShortSlantedDragLeavesEachTileInOneCellAndBreaksItsMatch()
    {
        // Ten null refills; when the bottom row moves one cell right, its P at x 2 lands under the
        // two P tiles at x 3 and makes the run, and the null refills leave a null board.
        Lay(new string('0', 10), "0000000", "0000000", "0000000", "0000000", "000P000", "000P000", "00P0000");
        TheGrid grid = Find<TheGrid>();

        // The row wraps one cell right and the crossing column's top tile wraps under the board.
        string screen = Play("drag 0,-30 5 2.5", "wait 3", "show");

        Assert.Contains(Board(NullBoard), screen);
        Assert.Contains("Match", screen);
        var cells = from x in Enumerable.Range(0, 7) from y in Enumerable.Range(0, 7) select (x, y, tile: grid.GetGridItemAt(x, y));
        Assert.All(cells, cell => Assert.Equal((cell.x, cell.y), (cell.tile.CurrentX, cell.tile.CurrentY)));
        Assert.Equal(49, cells.Select(cell => cell.tile).Distinct().Count());
    }

    [Fact]
    public void PuzzleSceneLaysTheBoardOutFromPuzzleDirectorsTileString()
    {
        FirstScene = "puzzle";
        Assert.Contains(Board("0P000K0", "PM00000", "0000000", "KK0000M", "000000P", "0000M0P", "000M000"), Play("show"));
    }

    [Fact]
    public void StartBoardsFillWithoutARunWhateverTheRolls()
    {
        Play();
        for (int i = 0; i < 200; i++) {
            Find<BoardLoader>().GenerateStartBoard(null);
            Assert.Empty(Find<MatchHelper>().GetAllMatches());
        }
    }

    [Fact]
    public void RunsTakeWildTilesOnEitherSideAndStopAtNullTiles()
    {
        // In the bottom row the X at x 2 joins the P pair on its left and the M pair on its right,
        // giving two runs of three that share it; XXKK gives a key run of four; the two S pairs
        // are split by a null tile and give none.
        Lay("", "0000000", "0000000", "0000000", "0000000", "SS0SS00", "XXKK000", "PPXMM00");

        List<Match> matches = Find<MatchHelper>().GetAllMatches();

        Assert.Equal(new[] { "Sword 3", "Ring 3", "Key 4" }, matches.Select(m => m.GetMatchType() + " " + m.matchedTiles.Count));

        // A wild inside a run of plain tiles makes one run, counted once, across and up.
        Lay("", "P000000", "P000000", "P000000", "X000000", "P000000", "P000000", "PPPXPPP");
        Assert.Equal(new[] { 7, 7 }, Find<MatchHelper>().GetAllMatches().Select(m => m.matchedTiles.Count));
    }

    [Fact]
    public void PotentialMatchesFindTheMatchingSlideAndStayCachedWhileAScrollerExists()
    {
        Lay("", "0000000", "0000000", "0000000", "0000000", "000P000", "P000000", "P000000");
        MatchHelper helper = Find<MatchHelper>();
        TheGrid grid = Find<TheGrid>();

        // The only slide that makes a run moves the P at (3, 2) to cell (0, 2), world (-30, -10),
        // onto the two P tiles below it, which become the passive objects.
        PotentialMatch potential = Assert.Single(helper.GetPotentialMatches());
        Assert.Same(grid.GetGridItemAt(3, 2), potential.activeObject);
        Assert.Equal(new Vector3(-30f, -10f, 0f), potential.targetPosition);
        Assert.Equal(2, potential.passiveObjects.Count);

        // A cell that holds no tile is passed over.
        BreakyTile tile = grid.GetGridItemAt(5, 5).breaky;
        grid.GetGridItemAt(5, 5).breaky = null;
        Assert.Same(grid.GetGridItemAt(3, 2), Assert.Single(helper.GetPotentialMatches()).activeObject);
        grid.GetGridItemAt(5, 5).breaky = tile;

        // With an AlternateScroller in the scene the helper keeps its earlier result, so the null
        // board laid next, which offers no match, still reports one.
        new GameObject("Scroller").AddComponent<AlternateScroller>();
        Lay("", NullBoard);
        Assert.Single(helper.GetPotentialMatches());
    }

    [Fact]
    public void RefillLetsTilesFallIntoHolesAndDropsNewOnesInOrderFromAbove()
    {
        Lay("XM", "00W0000", "00S0000", "00B0000", "00I0000", "00K0000", "00M0000", "00P0000");
        TheGrid grid = Find<TheGrid>();
        grid.RemoveTile(grid.GetGridItemAt(2, 1));
        grid.RemoveTile(grid.GetGridItemAt(2, 3));
        List<GridObject> arrived = null;

        // Column 2 lost its tiles at y 1 and y 3; the five left fall to y 0..4 and the refill
        // letters fill y 5 and y 6 in order, X then M. Right after the call the top new tile is at
        // y 50, two cells above its place, and the callback has not yet fired; it later gets the
        // six tiles that moved, four fallen and two new.
        grid.RefillColumns(new Dictionary<int, bool> { { 2, true } }, tiles => arrived = tiles);
        Assert.Equal(new Vector3(-10f, 50f, 0f), grid.GetGridItemAt(2, 6).transform.position);
        Assert.Null(arrived);

        string screen = Play("wait 1", "show");
        Assert.Contains(Board("00M0000", "00X0000", "00W0000", "00S0000", "00B0000", "00K0000", "00P0000"), screen);
        Assert.Equal(6, arrived.Count);
        Assert.All(arrived, tile => Assert.Equal(grid.GridSpaceToWorldSpace(tile.CurrentX, tile.CurrentY), tile.transform.position));
    }

    [Fact]
    public void MatchWindowKeepsTheBestTotalOfTheLastTenSeconds()
    {
        Lay(new string('0', 30), NullBoard);
        StandardMatchHandler handler = Find<StandardMatchHandler>();
        TheGrid grid = Find<TheGrid>();

        // Matches of 3, 4 and 5 tiles come at 0 s, 2 s and 11 s: at 2 s the window holds 3 + 4 =
        // 7, and at 11 s the 3 has aged out, leaving 4 + 5 = 9, the best.
        foreach (var (length, wait) in new[] { (3, "wait 2"), (4, "wait 9"), (5, "wait 1") }) {
            var match = new Match { matchedTiles = grid.GetRow(0).Take(length).ToList() };
            handler.HandleMatches(new MatchSet(new List<Attack>(), new List<Match> { match }));
            Play(wait);
        }

        Assert.Equal(9, handler.bestMatchesInWindow);
        Assert.Equal(9, Find<LevelStatTracker>().BestMatchesInTensconds);
    }
}
