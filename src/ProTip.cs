using System;

/// <summary>
/// A hint shown on the end-of-run screen.
/// </summary>
[Serializable]
public class ProTip {
    public string Tip;

    public static ProTip Create(string tip) {
        ProTip proTip = new ProTip();
        proTip.Tip = tip;
        return proTip;
    }
}
