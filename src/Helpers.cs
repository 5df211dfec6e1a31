/*
 * Static helpers for snapping positions to a pixel grid, converting between world units and
 * pixels, weighted random rolls, word wrapping, min and max over points, easing, and screen-size
 * checks. The pixel-grid helpers use a fixed step in portrait and 160 divided by the screen height
 * otherwise. Weighted rolls take two steps: GenerateRollChart turns weights into cumulative upper
 * bounds, and a RollValueByChart overload picks an entry from that chart.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public static class Helpers {
	public static float PixelSize = 0.002083333f;
	public static float FourPixelSize = 0.3333333f;

	public static float LandscapePixelSize = 0.20833333f;
	public static float FourLandscapePixelSize = 0.20833333f;
	
	public static Vector3 RoundPlacement(Vector3 position){
		// In landscape the step depends on screen height: a height of 800 gives 0.2, so x = 1.07
		// becomes round(5.35) × 0.2 = 1.0.
		float FullscreenRatio = 160f / Screen.height;
		float pixelSizeToUse = Locator.Portrait ? PixelSize : FullscreenRatio;

		return new Vector3(
		Mathf.Round(position.x / pixelSizeToUse) * pixelSizeToUse,
		Mathf.Round(position.y / pixelSizeToUse) * pixelSizeToUse,
		Mathf.Round(position.z / pixelSizeToUse) * pixelSizeToUse);
	}

    public static int WorldToPixelSize(float worldSize)
    {
        float FullscreenRatio = 160f / Screen.height;
        float pixelSizeToUse = Locator.Portrait ? PixelSize : FullscreenRatio;
        // Multiplies by step × 200; with a step of 0.2 that factor is 40, so 0.5 world units
        // become 20 pixels. Convert.ToInt32 rounds halves to the nearest even integer.
        return Convert.ToInt32(worldSize*(pixelSizeToUse*200f));
    }

    public static float PixelToWorldSize(int pixelSize)
    {
        float FullscreenRatio = 160f / Screen.height;
        float pixelSizeToUse = Locator.Portrait ? PixelSize : FullscreenRatio;
        // Inverse of WorldToPixelSize, dividing by the same step × 200 factor.
        return pixelSize/(pixelSizeToUse*200f);
    }

	/// <summary>
	/// Only x is snapped; y and z pass through unchanged.
	/// </summary>
	public static Vector3 RoundPlacementFour(Vector3 position){
		float FullscreenRatio = 160f / Screen.height;
		float pixelSizeToUse = Locator.Portrait ? FourPixelSize : FullscreenRatio;
		return new Vector3(
            Mathf.Round(position.x / pixelSizeToUse) * pixelSizeToUse,
			position.y,
			position.z);
	}

	/// <summary>
	/// Places the object at the world origin.
	/// </summary>
	public static void CenterOnScreen(this GameObject objectToCentre, Camera cameraToUse){
		objectToCentre.transform.position = Vector3.zero;
	}

    /// <summary>
    /// Turns weights into cumulative upper bounds in enumeration order: {A: 3, B: 2} becomes {3: A,
    /// 5: B}. A zero weight repeats a bound, and Add then throws ArgumentException.
    /// </summary>
    public static Dictionary<int, T> GenerateRollChart<T>(Dictionary<T, int> options)
    {
        var returnResult = new Dictionary<int, T>(new WrappedIntComparer());
        var currentRoll = 0;

        foreach (var pair in options)
        {
            var nextBound = currentRoll + pair.Value;
            returnResult.Add(nextBound, pair.Key);
            currentRoll = nextBound;
        }

        return returnResult;
    }

    /// <summary>
    /// Same as the overload above, but here the keys are the weights and the values are the items.
    /// </summary>
    public static Dictionary<int, T> GenerateRollChart<T>(Dictionary<int, T> options)
    {
        var returnResult = new Dictionary<int, T>(new WrappedIntComparer());
        var currentRoll = 0;

        foreach (var pair in options)
        {
            var nextBound = currentRoll + pair.Key;
            returnResult.Add(nextBound, pair.Value);
            currentRoll = nextBound;
        }

        return returnResult;
    }

    public static BaseLootItem RollValueByChart(Dictionary<int, InactiveInventoryItem> rollChart)
    {
        // Random.Range with int arguments excludes the maximum. For the chart {3: A, 5: B} the
        // roll is 1 to 4: 1 and 2 fall in [1, 3) and pick A, while 3 and 4 fall in [3, 5) and pick
        // B. An empty chart makes Max throw InvalidOperationException.
        var actualRoll = UnityEngine.Random.Range(1, rollChart.Keys.Max());
        var previousNumber = 1;
        InactiveInventoryItem returnValue = null;
        // Buckets are matched in key enumeration order, each from the previous bound up to, but
        // not including, its own key.
        foreach (var number in rollChart.Keys)
        {
            if (actualRoll >= previousNumber && actualRoll < number)
            {
                returnValue = rollChart[number];
                break;
            }

            previousNumber = number;
        }

        if (returnValue == null)
        {
            throw new NotFiniteNumberException("Could not generate a roll");
        }

        return returnValue;
    }

    public static BaseLootItem RollValueByChart(Dictionary<int, RoomChestLoot> rollChart)
    {
        var actualRoll = UnityEngine.Random.Range(1, rollChart.Keys.Max());
        var previousNumber = 1;
        RoomChestLoot returnValue = null;
        foreach (var number in rollChart.Keys)
        {
            if (actualRoll >= previousNumber && actualRoll < number)
            {
                returnValue = rollChart[number];
                break;
            }

            previousNumber = number;
        }

        if (returnValue == null)
        {
            throw new NotFiniteNumberException("Could not generate a roll");
        }

        return returnValue;
    }

    public static ResourceType RollValueByChart(Dictionary<int, ResourceType> rollChart)
    {
        var actualRoll = UnityEngine.Random.Range(1, rollChart.Keys.Max());
        var previousNumber = 1;
        // Wood is only a placeholder; returnValueSet records whether a bucket actually matched,
        // since an enum value cannot be null.
        var returnValue = ResourceType.Wood;
        var returnValueSet = false;
        foreach (var number in rollChart.Keys)
        {
            if (actualRoll >= previousNumber && actualRoll < number)
            {
                returnValue = rollChart[number];
                returnValueSet = true;
                break;
            }

            previousNumber = number;
        }

        if (!returnValueSet)
        {
            throw new NotFiniteNumberException("Could not generate a roll");
        }

        return returnValue;
    }

    public static TickerDescriptorTarget RollValueByChart(Dictionary<int, TickerDescriptorTarget> rollChart)
    {
        var actualRoll = UnityEngine.Random.Range(1, rollChart.Keys.Max());
        var previousNumber = 1;
        TickerDescriptorTarget returnValue = null;
        // The separate flag lets a chart entry whose value is null still count as a match.
        var returnValueSet = false;
        foreach (var number in rollChart.Keys)
        {
            if (actualRoll >= previousNumber && actualRoll < number)
            {
                returnValue = rollChart[number];
                returnValueSet = true;
                break;
            }

            previousNumber = number;
        }

        if (!returnValueSet)
        {
            throw new NotFiniteNumberException("Could not generate a roll");
        }

        return returnValue;
    }

    public static Reward RollValueByChart(Dictionary<int, Reward> rollChart)
    {
        var actualRoll = UnityEngine.Random.Range(1, rollChart.Keys.Max());
        var previousNumber = 1;
        Reward returnValue = null;
        var returnValueSet = false;
        foreach (var number in rollChart.Keys)
        {
            if (actualRoll >= previousNumber && actualRoll < number)
            {
                returnValue = rollChart[number];
                returnValueSet = true;
                break;
            }

            previousNumber = number;
        }

        if (!returnValueSet)
        {
            throw new NotFiniteNumberException("Could not generate a roll");
        }

        return returnValue;
    }

	/// <summary>
	/// Wraps text at the last space within the first maxLength characters and recurses on the
	/// remainder. "hello world foo" with maxLength 8 becomes "hello", "world" and "foo" on separate
	/// lines. Text with no space in that window is returned unchanged.
	/// </summary>
	public static string SplitText(string text, int maxLength)
	{
		if (text.Length > maxLength)
		{
			var sub = text.Substring(0, maxLength);
			var lastSpace = sub.LastIndexOf(" ");

			if (lastSpace==-1)
			{
				return text;
			}

			var first = text.Substring(0, lastSpace);
			// Takes everything after the space; its length is the total minus the first part and
			// the space itself.
			var second = text.Substring(lastSpace + 1, text.Length - first.Length - 1);
			if (second.Length>maxLength)
			{
				second = SplitText(second, maxLength);
			}
			return first + System.Environment.NewLine + second;
		}

		return text;
	}

    internal static float Lowest(List<Vector3> matchPoints, bool YNotX)
    {
        // With an empty list the sentinel 99999 is returned as if it were a real value.
        float lowest = 99999f;
        foreach (var point in matchPoints)
        {
            var compare = YNotX ? point.y : point.x;
            if (compare < lowest)
            {
                lowest = compare;
            }
        }
        return lowest;
    }

    internal static float Highest(List<Vector3> matchPoints, bool YNotX)
    {
        // With an empty list the sentinel -99999 is returned.
        float highest = -99999f;
        foreach (var point in matchPoints)
        {
            var compare = YNotX ? point.y : point.x;
            if (compare > highest)
            {
                highest = compare;
            }
        }
        return highest;
    }

    public static float EaseInSine(float start, float end, float value)
    {
        // After this line, end holds the span. A value of 0 gives cos 0 = 1, which returns start;
        // a value of 1 gives cos(π/2) = 0, which returns end; the curve starts slowly.
        end -= start;
        return -end * Mathf.Cos(value / 1f * (Mathf.PI / 2)) + end + start;
    }

    private static float EaseOutSine(float start, float end, float value)
    {
        Debug.Log(start + "-" + end + " by " + value);
        // Linear despite its name; Mathf.Lerp clamps the value to between 0 and 1.
        return Mathf.Lerp(start, end, value);
    }

    internal static AndroidType GetAndroidType()
    {
        // Matches exact height and width pairs in portrait order; any other size, including the
        // same dimensions swapped, returns _Unknown.
        if (Screen.height == 800 && Screen.width == 480)
        {
            return AndroidType._800By480;
        }

        if (Screen.height == 854 && Screen.width == 480)
        {
            return AndroidType._854By480;
        }

        if (Screen.height == 480 && Screen.width == 320)
        {
            return AndroidType._480By320;
        }

        if (Screen.height == 960 && Screen.width == 540)
        {
            return AndroidType._960By540;
        }

        if (Screen.height == 960 && Screen.width == 540)
        {
            return AndroidType._960By540;
        }

        if (Screen.height == 1024 && Screen.width == 600)
        {
            return AndroidType._1024By600;
        }

        if (Screen.height == 1280 && Screen.width == 800)
        {
            return AndroidType._1280By800;
        }

        return AndroidType._Unknown;
    }

    internal static BlockType[] GetStandardBlockTypes()
    {
        // Builds a new array on every call, so callers can modify it without affecting one
        // another.
        return new BlockType[]
        {
            BlockType.Stone,
            BlockType.Wood,
            BlockType.Boots,
            BlockType.Key,
            BlockType.Sword,
            BlockType.Ring,
            BlockType.Item
        };
    }
}

/// <summary>
/// Compares ints by plain equality and hashes them by their own hash code, for the roll-chart
/// dictionaries.
/// </summary>
public class WrappedIntComparer : IEqualityComparer<int>
{
    public bool Equals(int x, int y)
    {
        return x == y;
    }

    public int GetHashCode(int obj)
    {
        return obj.GetHashCode();
    }
}
