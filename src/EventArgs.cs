/// <summary>
/// Event arguments carrying a single value, for EventHandler&lt;EventArgs&lt;T&gt;&gt; events.
/// </summary>
public class EventArgs<T> : System.EventArgs {
    private readonly T _theValue;

    public EventArgs(T value) {
        _theValue = value;
    }

    public T TheValue {
        get { return _theValue; }
    }
}
