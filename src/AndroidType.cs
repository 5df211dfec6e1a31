/// <summary>
/// Known Android screen sizes, named height by width; names start with an underscore because
/// they start with digits.
/// </summary>
public enum AndroidType {
    _800By480,
    _854By480,
    _480By320,
    _960By540,
    _1024By600,
    _1280By800,
    _Unknown
}
