/*
 * Holds a tile's grid column and row and animates it toward a world position with iTween. SeekTo
 * starts the tween and clears the in-position flag. iTween then calls AttainedPosition by name,
 * which sets the flag again, plays a click and runs the caller's callback.
 */
using System;
using UnityEngine;

public class GridObject : MonoBehaviour
{
    public int _currentX;
    public int _currentY;
    public float MoveTimeMin = .3f;
    public float MoveTimeMax = .5f;
    public string _gridObjectClassID;
    public BreakyTile breaky;
    public bool _inCorrectPosition = true;
    public event EventHandler HitCorrectPosition;

    public string GridObjectClassId
    {
        get
        {
            return _gridObjectClassID;
        }
    }

    public int CurrentX
    {
        get
        {
            return _currentX;
        }
        set
        {
            _currentX = value;
        }
    }

    public int CurrentY
    {
        get
        {
            return _currentY;
        }
        set
        {
            _currentY = value;
        }
    }

    public BreakyTile GetBreakyTile()
    {
        return this.breaky;
    }

    public bool SeekTo(Vector3 position, Action arrivedCallback)
    {
        var distance = Vector3.Distance(transform.position, position);
        // Distance divided by 50 is the blend factor between MoveTimeMin and MoveTimeMax, so
        // longer moves take longer.
        var timeToMove = Mathfx.Lerp(this.MoveTimeMin, this.MoveTimeMax, distance / 50.0f);

        if (transform.position == position)
        {
            Debug.Log(name + "already there, bugging out");
            // When the object is already at the target, the callback is never invoked, so callers
            // must handle the false return themselves.
            return false;
        }

        // Jitters the duration by up to ten percent either way, so a 0.4 second move takes between
        // 0.36 and 0.44 seconds.
        var actualTimeToMove = timeToMove * UnityEngine.Random.Range(0.9f, 1.1f);

        _inCorrectPosition = false;
        // Stopping any running tween first lets a new seek replace an earlier one, whose
        // oncomplete and callback then do not run.
        iTween.Stop(this.gameObject);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", position, "time", actualTimeToMove, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "AttainedPosition", "oncompletetarget", this.gameObject, "oncompleteparams", arrivedCallback));

        return true;
    }

    /// <summary>
    /// Must stay public and keep this exact name, because the tween's "oncomplete" entry reaches it
    /// by name. A null callback throws here.
    /// </summary>
    public void AttainedPosition(Action callback)
    {
        _inCorrectPosition = true;
        Jukebox.Get().PlayTileClick();
        callback.Invoke();
    }

    internal bool IsInCorrectPosition()
    {
        return _inCorrectPosition;
    }
}
