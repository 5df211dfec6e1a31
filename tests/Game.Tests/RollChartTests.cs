/*
 * Tests the roll-chart helpers: building cumulative upper bounds from weights, and picking the
 * entry whose bucket a random roll falls in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RollChartTests : GameScene
{
    [Fact]
    public void ChartBoundsRunUpFromTheWeights()
    {
        // Bounds add up in order: 30, 30 + 70 = 100, 100 + 5 = 105, each kept with its value.
        var chart = Helpers.GenerateRollChart(new Dictionary<string, int> { { "A", 30 }, { "B", 70 }, { "C", 5 } });
        Assert.Equal(new[] { 30, 100, 105 }, chart.Keys.ToArray());
        Assert.Equal(new[] { "A", "B", "C" }, chart.Values.ToArray());
        // A zero weight is rejected.
        Assert.Throws<ArgumentException>(() => Helpers.GenerateRollChart(new Dictionary<string, int> { { "A", 30 }, { "B", 0 } }));
    }

    [Fact]
    public void RollPicksTheBucketTheRollFallsIn()
    {
        var common = InactiveInventoryItem.CreateInstance<InactiveInventoryItem>();
        var rare = InactiveInventoryItem.CreateInstance<InactiveInventoryItem>();
        var chart = new Dictionary<int, InactiveInventoryItem> { { 2, common }, { 3, rare } };
        // Random.Range(1, 3) gives 1 or 2: a 1 falls in [1, 2), a 2 in [2, 3).
        for (int seed = 0; seed < 4; seed++) {
            // Reseeding before the draw and again before the call makes the helper draw the same
            // number.
            UnityEngine.Random.seed = seed;
            int roll = UnityEngine.Random.Range(1, 3);
            UnityEngine.Random.seed = seed;
            Assert.Same(roll == 1 ? common : rare, Helpers.RollValueByChart(chart));
        }

        // An empty chart has nothing to pick and throws.
        Assert.Throws<InvalidOperationException>(() => Helpers.RollValueByChart(new Dictionary<int, InactiveInventoryItem>()));
    }
}
