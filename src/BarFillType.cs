/// <summary>
/// The axis and direction along which a GeneralPurposeBar fills.
/// </summary>
public enum BarFillType {
    LeftToRight,
    BottomToTop
}
