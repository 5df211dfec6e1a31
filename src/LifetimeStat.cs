using System;

/// <summary>
/// One all-time counter, saved under Key.
/// </summary>
[Serializable]
public class LifetimeStat {
    public string Key;
    public int Value;

    public LifetimeStat(string key) {
        Key = key;
    }
}
