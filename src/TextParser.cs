using System;

/// <summary>
/// Returns the texts between prefix and suffix one by one, searching forward from the last suffix.
/// For example, "&lt;b&gt;x&lt;/b&gt;&lt;b&gt;y&lt;/b&gt;" with "&lt;b&gt;" and "&lt;/b&gt;" gives
/// "x", then "y", then null.
/// </summary>
public class TextParser
{
    private string sourceString; // the original string to parse

    private int afterCharacter; // the index from which the next search starts

    public string prefix;
    // if we search for < tag>this text</tag> then prefix = <tag>
    // then after a prefix is found, we search for suffix
    public string suffix;
    // if we search for < tag>this text</tag> then suffix = </tag>

    public int callCount;

    public TextParser(string sourceString, string prefix, string suffix)
    {

        this.sourceString = sourceString;

        this.prefix = prefix;

        this.suffix = suffix;

        afterCharacter = 0;

    }

    public string GetNext()
    {
        // Each parser allows at most 500 calls. After that it pauses the editor and returns null,
        // so a loop that calls until null always stops.
        callCount++;
        if (callCount > 500)
        {
            UnityEngine.Debug.Log("I've run 500 times, somethign is probably wrong");
            UnityEngine.Debug.Break();
            return null;
        }

        int prefixStart = sourceString.IndexOf(prefix, afterCharacter);
        int newStart = prefixStart + prefix.Length;

        if (prefixStart == -1)
        {
            return null;
        }
        int nextIdx = sourceString.IndexOf(suffix, newStart);

        // The next search starts at the suffix, not after it.
        afterCharacter = nextIdx;

        if (afterCharacter == -1)
        {
            UnityEngine.Debug.Log("No matching end tag this time! whut!??");
            // A missing suffix moves the search to the end of the string, so every later call
            // returns null.
            afterCharacter = sourceString.Length;
            return null;
        }
        return sourceString.Substring(newStart, nextIdx - newStart);
    }
}
