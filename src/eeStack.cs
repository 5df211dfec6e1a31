using System.Collections.Generic;

/// <summary>
/// Last-in first-out stack used by the match search.
/// </summary>
public class eeStack<T> {
    private readonly Stack<T> _items = new Stack<T>();

    public int Count {
        get { return _items.Count; }
    }

    public void Push(T item) {
        _items.Push(item);
    }

    /// <summary>
    /// Throws when the stack is empty, so callers check Count first.
    /// </summary>
    public T Pop() {
        return _items.Pop();
    }

    public void Clear() {
        _items.Clear();
    }
}
