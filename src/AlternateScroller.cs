/*
 * Drags one row and one column of grid objects together from a pointer position. GoWith caches the
 * start object's row and column, creates two wrap-around buffer sprites and makes the first
 * UpdatePosition call. Every later pointer or tween value goes through UpdatePosition, which
 * projects it onto the dominant axis, shifts and wraps the objects, renumbers their grid indices
 * and refreshes the match visuals. SeekToEnd and SeekHome tween the main object to its snapped
 * cell or back to its start, feed each value back into UpdatePosition and call the caller's
 * callback when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AlternateScroller : MonoBehaviour
{
    public GameObject scrollPointer;

    public tk2dSprite lineScollerMobPrefab;
    public tk2dSprite firstBuffer;
    public tk2dSprite secondBuffer;
    public GridObject mainObject;
    public List<GridObject> verticalObjects;
    public List<GridObject> verticalPlusObjects;
    public List<GridObject> horizontalObjects;
    public List<GridObject> horizontalPlusObjects;
    public TheGrid _gridToModify;
    public Dictionary<GridObject, Vector3> startPositions = new Dictionary<GridObject, Vector3>();
    public Vector3 startObjectPosition;
    private float gridXSize;
    private float gridYSize;
    private Vector3 theOrigin;
    /// <summary>
    /// Radius around the start position within which GetPeturbedX and GetPeturbedY add an offset;
    /// it is also the largest eased offset.
    /// </summary>
    private float moveTolerance = 8;
    public List<GridObject> currentLine;
    public MatchHelper _matchHelper;
    public Dictionary<Match, MatchVis> currentMatches = new Dictionary<Match, MatchVis>();
    public MatchVis _matchVisPrefab;
    public bool generallyHorizontal;
    /// <summary>
    /// Set by GetNewAnchorPosition: false when the dominant drag component is zero or positive,
    /// true when it is negative.
    /// </summary>
    private bool positive;
    /// <summary>
    /// When true, DoMatchHandling still queries matches but stores none, so HasValidMatches reports
    /// false.
    /// </summary>
    public bool invisible;
    public Action EndCallback;
    public Action homeCallback;
    /// <summary>
    /// Null while dragging freely. SeekHome and DoEndCallback set it to the last
    /// generallyHorizontal, and DoMatchHandling then uses it (true means horizontal) instead of the
    /// live axis.
    /// </summary>
    public bool? lockedDirection;

    internal void GoWith(Vector3 startPosition, GridObject startObject, Vector3 decisionPosition)
    {
        name = "LS" + Guid.NewGuid().ToString();
        _gridToModify = this.FindObjectOfType<TheGrid>();
        _matchHelper = this.FindObjectOfType<MatchHelper>();

        mainObject = startObject;

        // Wrap lengths for MoveItem: the grid span minus a fixed trim, measured from theOrigin,
        // which is the grid origin shifted back by half a cell.
        gridXSize = _gridToModify._cellSize.x * _gridToModify.XSize - 3.5f;
        gridYSize = _gridToModify._cellSize.y * _gridToModify.YSize - 4f;
        theOrigin = new Vector3(_gridToModify._gridOrigin.x - (_gridToModify._cellSize.x / 2), _gridToModify._gridOrigin.y - (_gridToModify._cellSize.y / 2), 0f);

        startObjectPosition = startObject.transform.position;
        // The first pair, with the main object removed, are the lines moved alongside it. The Plus
        // lists come from separate GetRow/GetColumn calls and are re-sorted on each update to
        // renumber indices.
        horizontalObjects = _gridToModify.GetRow(startObject.CurrentY);
        verticalObjects = _gridToModify.GetColumn(startObject.CurrentX);
        horizontalPlusObjects = _gridToModify.GetRow(startObject.CurrentY);
        verticalPlusObjects = _gridToModify.GetColumn(startObject.CurrentX);

        horizontalObjects.Remove(mainObject);
        verticalObjects.Remove(mainObject);

        startPositions[startObject] = startObject.transform.position;

        foreach( var point in horizontalObjects)
        {
            startPositions[point] = point.transform.position;
        }

        foreach (var point in verticalObjects)
        {
            startPositions[point] = point.transform.position;
        }


        // The buffers show copies of the line's end tiles just beyond each end (see PlaceBuffers).
        firstBuffer = (tk2dSprite)Instantiate(lineScollerMobPrefab);
        firstBuffer.transform.parent = this.transform;
        secondBuffer = (tk2dSprite)Instantiate(lineScollerMobPrefab);
        secondBuffer.transform.parent = this.transform;
         

        UpdatePosition(decisionPosition);
    }

    internal void UpdatePosition(Vector3 newPosition)
    {
        // Ties count as horizontal. The axis is recomputed on every call, including calls driven
        // by the seek tweens.
        this.generallyHorizontal = Mathf.Abs(newPosition.x - this.startObjectPosition.x) >= Mathf.Abs(newPosition.y - this.startObjectPosition.y);

        var newAnchorPosition = GetNewAnchorPosition(newPosition);
        var peturbedPosition = GetPeturbedPosition(this.generallyHorizontal, newAnchorPosition, newPosition, positive);

        // Within 3 units of the start on both axes, the raw pointer is used unchanged, so small
        // movements skip projection and perturbation.
        if( Mathf.Abs(startObjectPosition.x - newPosition.x) < 3
            && Mathf.Abs(startObjectPosition.y - newPosition.y) < 3)
        {
            peturbedPosition = newPosition;
        }

        var diffPosition = peturbedPosition - mainObject.transform.position;
        // Only the main object takes the full diff. The dragged line follows only the
        // dominant-axis component, and the crossing line follows only the other component.
        var diffPositionAlongX = generallyHorizontal ? new Vector3(peturbedPosition.x - mainObject.transform.position.x, 0f, 0f) : new Vector3(0f, peturbedPosition.y - mainObject.transform.position.y, 0f);
        var diffPositionAlongY = generallyHorizontal ? new Vector3(0f, peturbedPosition.y - mainObject.transform.position.y, 0f) : new Vector3(peturbedPosition.x - mainObject.transform.position.x, 0f, 0f);

        List<GridObject> alongX = generallyHorizontal ? horizontalObjects : verticalObjects;
        List<GridObject> alongY = generallyHorizontal ? verticalObjects : horizontalObjects;

        MoveItem(mainObject, diffPosition, generallyHorizontal);

        foreach (var item in alongX)
        {
            MoveItem(item, diffPositionAlongX, generallyHorizontal);
        }

        foreach (var item in alongY)
        {
            MoveItem(item, diffPositionAlongY, generallyHorizontal);
        }

        bool hasBeenModified = false;
        // Convert.ToInt32 rounds the float difference, so objects less than half a unit apart
        // compare as equal. The sorted order becomes the new CurrentX, with 0 at the smallest x,
        // and any changed index marks a reorder.
        horizontalPlusObjects.Sort((l, r) => Convert.ToInt32(l.transform.position.x - r.transform.position.x));

        for (int i = 0; i < horizontalPlusObjects.Count; i++)
        {
            if (horizontalPlusObjects[i].CurrentX != i)
            {
                hasBeenModified = true;
            }
            horizontalPlusObjects[i].CurrentX = i;
        }

        // Same renumbering on y, where CurrentY 0 is the lowest world y.
        verticalPlusObjects.Sort((l, r) => Convert.ToInt32(l.transform.position.y - r.transform.position.y));

        for (int i = 0; i < verticalPlusObjects.Count; i++)
        {
            if (verticalPlusObjects[i].CurrentY != i)
            {
                hasBeenModified = true;
            }
            verticalPlusObjects[i].CurrentY = i;
        }

        this.currentLine = generallyHorizontal ? horizontalPlusObjects : verticalPlusObjects;
        PlaceBuffers(generallyHorizontal);

        // Matches are recomputed only when some index changed; otherwise the existing visuals just
        // follow their tiles.
        if (hasBeenModified)
        {
            DoMatchHandling();
        }
        else
        {
            SyncMatchVis();
        }

    }

    /// <summary>
    /// Adds the eased X and Y offsets to the anchor. Then, on each axis, it falls back to the raw
    /// pointer coordinate when the pointer has moved from the start by less than the offset, so the
    /// offset never exceeds the real input displacement.
    /// </summary>
    private Vector3 GetPeturbedPosition(bool generallyHorizontal, Vector3 modifiedPosition, Vector3 inputPosition, bool up)
    {

        var xModifier = GetPeturbedX(modifiedPosition, inputPosition, up);
        var yModifier = GetPeturbedY(modifiedPosition, inputPosition, up);

        var peturbedVector = new Vector3(modifiedPosition.x + xModifier, modifiedPosition.y + yModifier, modifiedPosition.z);

        var inputMoved_X = Mathf.Abs(inputPosition.x - startObjectPosition.x) < Mathf.Abs(modifiedPosition.x - peturbedVector.x);
        var inputMoved_Y = Mathf.Abs(inputPosition.y - startObjectPosition.y) < Mathf.Abs(modifiedPosition.y - peturbedVector.y);

        return new Vector3(inputMoved_X ? inputPosition.x : peturbedVector.x, inputMoved_Y ? inputPosition.y : peturbedVector.y, modifiedPosition.z);
    }

    /// <summary>
    /// The anchor lies on the dominant axis, so one distance is zero, and both this method and
    /// GetPeturbedY reduce to percent = (8 - d) / 16 for anchor distance d. Example: d = 2 gives (4
    /// - 1) / 8 = 0.375 here and (3 - 0) / 8 = 0.375 in GetPeturbedY, while d = 0 gives 0.5.
    /// </summary>
    private float GetPeturbedX(Vector3 modifiedPosition, Vector3 inputPosition, bool up)
    {
        var yDistance = Mathf.Abs(modifiedPosition.y - startObjectPosition.y);
        var xDistance = Mathf.Abs(modifiedPosition.x - startObjectPosition.x);

        if (yDistance > moveTolerance) return 0f;
        if (xDistance >= moveTolerance) return 0f;

        //// INTERP MAGNITUDE
        var percentPoint1 = Mathf.Abs(moveTolerance - yDistance);
        percentPoint1 /= 2f;

        var percentPoint2 = moveTolerance - Mathf.Abs(moveTolerance - xDistance);
        percentPoint2 /= 2f;

        var percent = (percentPoint1 - percentPoint2) / moveTolerance;

        percentPoint1 = DoInterp(percent);

        //// INTERP DIRECTION
        if (inputPosition.x < startObjectPosition.x)
        {
            percentPoint1 *= -1;
        }

        return percentPoint1;

    }

    private float GetPeturbedY(Vector3 modifiedPosition, Vector3 inputPosition, bool up)
    {
        var yDistance = Mathf.Abs(modifiedPosition.y - startObjectPosition.y);
        var xDistance = Mathf.Abs(modifiedPosition.x - startObjectPosition.x);

        if (yDistance > moveTolerance) return 0f;
        if (xDistance >= moveTolerance) return 0f;

        //// INTERP MAGNITUDE
        var percentPoint1 = Mathf.Abs(moveTolerance - xDistance);
        percentPoint1 /= 2f;

        var percentPoint2 = moveTolerance - Mathf.Abs(moveTolerance - yDistance);
        percentPoint2 /= 2f;

        var percent = (percentPoint1 - percentPoint2) / moveTolerance;

        percentPoint1 = DoInterp(percent);

        //// INTERP DIRECTION
        if (inputPosition.y < startObjectPosition.y)
        {
            percentPoint1 *= -1;
        }

        return percentPoint1;
    }

    private float DoInterp(float percentPerturberance)
    {
        return Mathfx.Coserp(0, moveTolerance, percentPerturberance);
    }

    /// <summary>
    /// Needs a non-empty currentLine. The buffer before the first item shows the last item's
    /// sprite, and the buffer after the last shows the first's, each one cell away along the drag
    /// axis, which mirrors the wrap in MoveItem.
    /// </summary>
    private void PlaceBuffers(bool isHorizontal)
    {

        var first = this.currentLine[0];
        var last = this.currentLine[currentLine.Count - 1];

        var firstSprite = first.GetComponent<tk2dSprite>();
        var lastSprite = last.GetComponent<tk2dSprite>();

        if (this.firstBuffer.spriteId != lastSprite.spriteId)
        {
            this.firstBuffer.spriteId = lastSprite.spriteId;
        }
        if (this.secondBuffer.spriteId != firstSprite.spriteId)
        {
            this.secondBuffer.spriteId = firstSprite.spriteId;
        }

        var offset = isHorizontal ? Vector3.right * _gridToModify._cellSize.x : Vector3.up * _gridToModify._cellSize.y;
        firstBuffer.transform.position = first.transform.position - offset;
        secondBuffer.transform.position = last.transform.position + offset;
    }

    /// <summary>
    /// Translates an item and wraps each axis into the range from theOrigin to theOrigin plus the
    /// wrap length; negative offsets get 100 wrap lengths added before the modulo. Example: with
    /// gridXSize 66.5, realDiff.x = -5 gives 6645 % 66.5 = 61.5 past theOrigin.x.
    /// </summary>
    private void MoveItem(GridObject item, Vector3 positionDiff, bool mostlyHorizontal)
    {
        var realDiff = (item.transform.position + positionDiff) - theOrigin;

        float xPos = realDiff.x > 0 ? realDiff.x % gridXSize + theOrigin.x : (realDiff.x + gridXSize * 100) % gridXSize + theOrigin.x;
        float yPos = realDiff.y > 0 ? realDiff.y % gridYSize + theOrigin.y : (realDiff.y + gridYSize * 100) % gridYSize + theOrigin.y;

        item.transform.position = new Vector3(xPos, yPos, realDiff.z);


    }

    /// <summary>
    /// Projects the pointer onto the dominant axis through the start, at a distance of |major| -
    /// |minor| in the major direction. Example: from start (0,0), pointer (10,3) gives anchor (7,0)
    /// and pointer (-10,3) gives (-7,0).
    /// </summary>
    private Vector3 GetNewAnchorPosition(Vector3 newPosition)
    {
        float diff_X = newPosition.x - startObjectPosition.x;
        float diff_Y = newPosition.y - startObjectPosition.y;

        var modifiedPosition = Vector3.zero;

        bool isMostlyHorizontal = Mathf.Abs(diff_X) >= Mathf.Abs(diff_Y);
        if (isMostlyHorizontal)
        {
            if (diff_X >= 0f)
            {
                modifiedPosition = diff_Y > 0f ? new Vector3(startObjectPosition.x + (diff_X - diff_Y), startObjectPosition.y, startObjectPosition.z)
                    : new Vector3(startObjectPosition.x + (diff_X + diff_Y), startObjectPosition.y, startObjectPosition.z);
                this.positive = false;
            }
            if (diff_X < 0f)
            {
                modifiedPosition = diff_Y > 0f ? new Vector3(startObjectPosition.x + (diff_X + diff_Y), startObjectPosition.y, startObjectPosition.z)
                     : new Vector3(startObjectPosition.x + (diff_X - diff_Y), startObjectPosition.y, startObjectPosition.z);
                this.positive = true;
            }
        }
        else
        {
            if (diff_Y >= 0f)
            {
                modifiedPosition = diff_X > 0f ? new Vector3(startObjectPosition.x, startObjectPosition.y + (diff_Y - diff_X), startObjectPosition.z)
                   : new Vector3(startObjectPosition.x, startObjectPosition.y + (diff_Y + diff_X), startObjectPosition.z);
                this.positive = false;
            }
            if (diff_Y < 0f)
            {
                modifiedPosition = diff_X > 0f ? new Vector3(startObjectPosition.x, startObjectPosition.y + (diff_Y + diff_X), startObjectPosition.z)
                   : new Vector3(startObjectPosition.x, startObjectPosition.y + (diff_Y - diff_X), startObjectPosition.z);
                this.positive = true;
            }
        }

        return modifiedPosition;
    }

    /// <summary>
    /// Existing visuals are always removed first, so currentMatches holds at most the latest
    /// query's matches.
    /// </summary>
    private void DoMatchHandling()
    {
        ClearMatchVis();
        ScrollDirection scrollDirection = generallyHorizontal ? ScrollDirection.Horizontal : ScrollDirection.Vertical;
        if(lockedDirection.HasValue)
        {
            scrollDirection = lockedDirection.Value ? ScrollDirection.Horizontal : ScrollDirection.Vertical;
        }

        foreach(var item in currentLine)
        {
        }

        var matches = _matchHelper.GetTentativeMatches(currentLine, scrollDirection);

        if(invisible)
        {
            return;
        }

        foreach (var match in matches)
        { 
            var matchVis = (MatchVis)Instantiate(_matchVisPrefab);
            // Visuals run across the scroll axis, so a horizontal scroll yields vertical visuals
            // and a vertical scroll yields horizontal ones.
            matchVis.direction = scrollDirection == ScrollDirection.Horizontal
                ? ScrollDirection.Vertical : ScrollDirection.Horizontal;
            matchVis.matchPoints = match.matchedTiles.Select(elements => elements.transform.position).ToList();
            matchVis.init();
            currentMatches.Add(match, matchVis);
        }
    }

    /// <summary>
    /// Recycles every visual and then empties the map; ClearMatchVisOnly alone would leave the
    /// recycled visuals in currentMatches.
    /// </summary>
    private void ClearMatchVis()
    {
        ClearMatchVisOnly();
        currentMatches.Clear();
    }

    private void ClearMatchVisOnly()
    {
        foreach (var match in currentMatches.Values)
        {
            match.Recycle();
        }
    }

    /// <summary>
    /// Moves existing visuals to their tiles' current positions without querying matches again.
    /// </summary>
    internal void SyncMatchVis()
    {
        foreach (var match in currentMatches)
        {
            var vec3List = match.Key.matchedTiles.Select(point => point.transform.position).ToList();

            match.Value.UpdatePositions(vec3List);
        }
    }

    internal bool HasValidMatches()
    {
        return currentMatches.Count > 0;
    }

    /// <summary>
    /// Tweens a synthetic pointer from the main object's position to the world position of its
    /// current cell. iTween invokes SeekEndUpdate and DoEndCallback on this gameObject by name, so
    /// those names must not change.
    /// </summary>
    internal void SeekToEnd(Action OnSeekToEndComplete)
    {
        EndCallback = OnSeekToEndComplete;
        var target = _gridToModify.GridSpaceToWorldSpace(mainObject.CurrentX, mainObject.CurrentY);
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", mainObject.transform.position,
            "to", target,
            "speed", 100f,
            "onupdate", "SeekEndUpdate",
            "onupdatetarget", this.gameObject,
            "oncompletetarget", this.gameObject,
            "oncomplete", "DoEndCallback"
            ));
    }

    /// <summary>
    /// Locks the axis, computes matches for the final line and then clears them, so currentMatches
    /// is empty when EndCallback runs.
    /// </summary>
    public void DoEndCallback()
    {
        lockedDirection = generallyHorizontal;
        DoMatchHandling();
        ClearMatchVis();
        EndCallback();
    }

    /// <summary>
    /// Requires SeekHome to have set homeCallback first.
    /// </summary>
    public void SeekHomeComplete()
    {
        homeCallback();

    }

    public void SeekHomeUpdate(Vector3 updatedPosition)
    {
        UpdatePosition(updatedPosition);
    }

    public void SeekEndUpdate(Vector3 updatedPosition)
    {
        UpdatePosition(updatedPosition);
        SyncMatchVis();
    }

    /// <summary>
    /// Locks the axis before tweening, so the match direction stops following the axis recomputed
    /// from each tween value.
    /// </summary>
    internal void SeekHome(Action OnSeekHomeComplete)
    {
        lockedDirection = generallyHorizontal;
        homeCallback = OnSeekHomeComplete;
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", mainObject.transform.position,
            "to", startObjectPosition,
            "speed", 900f,
            "onupdate", "SeekHomeUpdate",
            "onupdatetarget", this.gameObject,
            "oncompletetarget", this.gameObject,
            "oncomplete", "SeekHomeComplete"
            ));
    }

    /// <summary>
    /// Returns the currentLine list itself, sorted along the last drag axis, not a copy.
    /// </summary>
    internal List<GridObject> GetActualItems()
    {
        return this.currentLine;
    }
}
