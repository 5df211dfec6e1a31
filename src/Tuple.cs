/// <summary>
/// The game's own pair of values, read through First and Second.
/// </summary>
public class Tuple<T1, T2> {
    private readonly T1 _first;
    private readonly T2 _second;

    public Tuple(T1 first, T2 second) {
        _first = first;
        _second = second;
    }

    public T1 First {
        get { return _first; }
    }

    public T2 Second {
        get { return _second; }
    }
}
