using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical list of rows stacked downward from the list's origin. Drags and wheel ticks scroll it,
/// rows outside the visible window are hidden, and a tap selects a row.
/// </summary>
public class ScrollingList : MonoBehaviour {
    public List<ScrollingListItem> items = new List<ScrollingListItem>();
    public ScrollingListItem selectedItem;

    /// <summary>
    /// Height of the visible window below the list's origin, in world units.
    /// </summary>
    public float viewHeight = 300f;

    /// <summary>
    /// How far the rows are scrolled up, in world units; 0 shows the first row at the top.
    /// </summary>
    public float scrollOffset;

    public float snapTime = 0.15f;

    public event EventHandler<EventArgs<ScrollingListItem>> SelectedItemChanged;

    private bool snapping;
    private float snapFrom;
    private float snapTo;
    private float snapElapsed;

    /// <summary>
    /// Takes the rows in the given order; keepPosition keeps the scroll, otherwise it returns to
    /// the top.
    /// </summary>
    public void LoadItems(List<ScrollingListItem> newItems, bool keepPosition) {
        items = newItems;
        snapping = false;
        if (!keepPosition) {
            scrollOffset = 0f;
        }
        scrollOffset = ClampOffset(scrollOffset);
        Layout();
    }

    /// <summary>
    /// Scrolls by the vertical part of a drag given in screen pixels. With ratchet set, crossing
    /// onto another top row plays the hub's ratchet click.
    /// </summary>
    public void MoveBy(Vector2 delta, bool ratchet) {
        snapping = false;
        Vector3 worldDelta = Camera.main.ScreenToWorldPoint(delta) - Camera.main.ScreenToWorldPoint(Vector3.zero);
        int topBefore = TopIndex();
        scrollOffset = ClampOffset(scrollOffset + worldDelta.y);
        Layout();
        if (ratchet && TopIndex() != topBefore) {
            OverworldJukebox.Get().PlayListRatchet();
        }
    }

    /// <summary>
    /// One wheel tick moves to the previous (up) or next row boundary.
    /// </summary>
    public void DoSingleTick(bool up) {
        snapping = false;
        float target = scrollOffset;
        float top = 0f;
        foreach (ScrollingListItem item in items) {
            if (up && top < scrollOffset - 0.001f) {
                target = top;
            }
            if (!up && top > scrollOffset + 0.001f) {
                target = top;
                break;
            }
            top += item.GetYSize();
        }
        target = ClampOffset(target);
        if (target == scrollOffset) {
            return;
        }
        scrollOffset = target;
        Layout();
        OverworldJukebox.Get().PlayListRatchet();
    }

    /// <summary>
    /// After a drag the list eases to the nearest row boundary.
    /// </summary>
    public void DragEnd() {
        float nearest = 0f;
        float top = 0f;
        foreach (ScrollingListItem item in items) {
            if (Mathf.Abs(top - scrollOffset) < Mathf.Abs(nearest - scrollOffset)) {
                nearest = top;
            }
            top += item.GetYSize();
        }
        snapFrom = scrollOffset;
        snapTo = ClampOffset(nearest);
        snapElapsed = 0f;
        snapping = true;
    }

    /// <summary>
    /// A finger on the list stops an easing in progress.
    /// </summary>
    public void FingerDown() {
        snapping = false;
    }

    /// <summary>
    /// Selects the row whose object was tapped and raises SelectedItemChanged; a tap on anything
    /// that is not one of the rows is ignored.
    /// </summary>
    public void ItemPicked(GameObject picked) {
        foreach (ScrollingListItem item in items) {
            if (item.gameObject != picked) {
                continue;
            }
            if (selectedItem != null) {
                selectedItem.Deselect();
            }
            selectedItem = item;
            item.Select();
            if (SelectedItemChanged != null) {
                SelectedItemChanged(this, new EventArgs<ScrollingListItem>(item));
            }
            return;
        }
    }

    public void Deselect() {
        if (selectedItem != null) {
            selectedItem.Deselect();
            selectedItem = null;
        }
    }

    void Update() {
        if (!snapping) {
            return;
        }
        snapElapsed += Time.deltaTime;
        float fraction = Mathf.Min(snapElapsed / snapTime, 1f);
        scrollOffset = snapFrom + (snapTo - snapFrom) * fraction;
        Layout();
        if (fraction >= 1f) {
            snapping = false;
        }
    }

    /// <summary>
    /// Rows are centred on their slot; only rows wholly inside the window stay active, so hidden
    /// rows cannot be tapped.
    /// </summary>
    private void Layout() {
        float top = 0f;
        foreach (ScrollingListItem item in items) {
            float size = item.GetYSize();
            Vector3 local = item.transform.localPosition;
            item.transform.localPosition = new Vector3(local.x, scrollOffset - top - size / 2f, local.z);
            bool visible = top - scrollOffset >= -0.001f && top + size - scrollOffset <= viewHeight + 0.001f;
            item.gameObject.SetActiveRecursively(visible);
            top += size;
        }
    }

    private float ClampOffset(float offset) {
        float total = 0f;
        foreach (ScrollingListItem item in items) {
            total += item.GetYSize();
        }
        return Mathf.Max(0f, Mathf.Min(offset, total - viewHeight));
    }

    /// <summary>
    /// Index of the row at the top of the window.
    /// </summary>
    private int TopIndex() {
        float top = 0f;
        for (int i = 0; i < items.Count; i++) {
            top += items[i].GetYSize();
            if (top > scrollOffset + 0.001f) {
                return i;
            }
        }
        return items.Count - 1;
    }
}
