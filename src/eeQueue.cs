using System.Collections.Generic;

/// <summary>
/// First-in first-out queue used by the object pool.
/// </summary>
public class eeQueue<T> {
    private readonly Queue<T> _items = new Queue<T>();

    public int Count {
        get { return _items.Count; }
    }

    public void Enqueue(T item) {
        _items.Enqueue(item);
    }

    /// <summary>
    /// Throws when the queue is empty, so callers check Count first.
    /// </summary>
    public T Dequeue() {
        return _items.Dequeue();
    }
}
