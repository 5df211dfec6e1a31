using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a FingerGestures drag that begins on a tile into a slide of its row or column through an
/// AlternateScroller. On release the line snaps into place and its matches go to the director, or
/// it slides back home when it would match nothing. Input stays off from DisableInput to
/// EnableInput.
/// </summary>
public class BoardInputManager : MonoBehaviour {

    public AlternateScroller scrollerPrefab;
    public AlternateScroller currentScroller;
    public TheGrid _theGrid;
    public MatchHelper _matchHelper;
    public EventPublisher _theEventPublisher;
    public bool inputEnabled = true;

    /// <summary>
    /// From the finger to the centre of the tile it grabbed, so the tile does not jump under it.
    /// </summary>
    private Vector3 grabOffset;

    /// <summary>
    /// The cell of the tile the drag grabbed; the slid line goes back into its row or column.
    /// </summary>
    private int grabbedX;
    private int grabbedY;

    void Start() {
        _theEventPublisher.DisableInput += _theEventPublisher_DisableInput;
        _theEventPublisher.EnableInput += _theEventPublisher_EnableInput;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    /// <summary>
    /// FingerGestures events are static, so they must be removed here.
    /// </summary>
    void OnDestroy() {
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

    void _theEventPublisher_DisableInput(object sender, EventArgs e) {
        inputEnabled = false;
    }

    /// <summary>
    /// Input comes back after a slide home or at the end of a cascade; the potential matches are
    /// scanned again then, so their cache follows the board.
    /// </summary>
    void _theEventPublisher_EnableInput(object sender, EventArgs e) {
        inputEnabled = true;
        _matchHelper.GetPotentialMatches();
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos) {
        if (!inputEnabled || currentScroller != null) {
            return;
        }
        GridObject tile = TileAt(ToWorld(startPos));
        if (tile == null) {
            return;
        }
        grabOffset = tile.transform.position - ToWorld(startPos);
        grabbedX = tile.CurrentX;
        grabbedY = tile.CurrentY;
        currentScroller = (AlternateScroller)Instantiate(scrollerPrefab);
        currentScroller.GoWith(tile.transform.position, tile, ToWorld(fingerPos) + grabOffset);
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta) {
        if (inputEnabled && currentScroller != null) {
            currentScroller.UpdatePosition(ToWorld(fingerPos) + grabOffset);
        }
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos) {
        if (!inputEnabled || currentScroller == null) {
            return;
        }
        _theEventPublisher.FireDisableInput();
        if (currentScroller.HasValidMatches()) {
            currentScroller.SeekToEnd(ScrollerAtEnd);
        } else {
            currentScroller.SeekHome(ScrollerAtHome);
        }
    }

    /// <summary>
    /// The crossing line only followed the drag's wiggle, so its tiles go back to the cells the
    /// grid holds them in; the grid then takes the slid line, in the scroller's order, in the
    /// grabbed tile's row or column. The matches it makes go to the director, whose match handling
    /// enables input again when the cascade ends.
    /// </summary>
    void ScrollerAtEnd() {
        List<GridObject> line = currentScroller.GetActualItems();
        bool horizontal = currentScroller.generallyHorizontal;
        for (int i = 0; i < (horizontal ? _theGrid.YSize : _theGrid.XSize); i++) {
            int x = horizontal ? grabbedX : i;
            int y = horizontal ? i : grabbedY;
            _theGrid.PlaceTile(_theGrid.GetGridItemAt(x, y), x, y);
        }
        for (int i = 0; i < line.Count; i++) {
            _theGrid.PlaceTile(line[i], horizontal ? i : grabbedX, horizontal ? grabbedY : i);
        }
        MatchSet matches = _matchHelper.GetMatchesContaining(line);
        RemoveScroller();
        ObjectBroker.Get().GameDirector.HandleMatches(matches);
    }

    void ScrollerAtHome() {
        RemoveScroller();
        _theEventPublisher.FireEnableInput();
    }

    void RemoveScroller() {
        Destroy(currentScroller.gameObject);
        currentScroller = null;
    }

    private Vector3 ToWorld(Vector2 screenPosition) {
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
    }

    /// <summary>
    /// The tile whose cell holds the point, or null off the board.
    /// </summary>
    private GridObject TileAt(Vector3 worldPosition) {
        int x = Mathf.RoundToInt((worldPosition.x - _theGrid._gridOrigin.x) / _theGrid._cellSize.x);
        int y = Mathf.RoundToInt((worldPosition.y - _theGrid._gridOrigin.y) / _theGrid._cellSize.y);
        if (x < 0 || y < 0 || x >= _theGrid.XSize || y >= _theGrid.YSize) {
            return null;
        }
        return _theGrid.GetGridItemAt(x, y);
    }
}
