/*
 * Static analytics entry points; both method bodies are empty.
 */
using UnityEngine;

public static class Analytics
{
    public static void Initialise()
    {
    }

    public static void LogEvent(string page, string category, string action, string opt_label, int opt_value)
    {
    }
}
