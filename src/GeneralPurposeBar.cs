/*
 * Scales a tk2d sprite along one axis so that it fills in proportion to a value within a range,
 * and moves it so that its starting edge stays in place. RecalculateBounds records the sprite's
 * full-size scale, position and rendered length. SetBarPosition sizes the bar from those recorded
 * values, and records them itself on its first call. HideBars and ShowBars switch the bar and its
 * background on or off together.
 */
using System;
using UnityEngine;

public class GeneralPurposeBar : MonoBehaviour
{
    public float _startBarScale;
    public Vector3 _startBarPosition;
    public tk2dSprite _barSprite;
    public tk2dSprite _backgroundSprite;
    public float _startLength;
    /// <summary>
    /// Distance the recorded start position is moved back along the fill axis, to the left or
    /// downward, when RecalculateBounds captures it.
    /// </summary>
    public float magicfloat;
    public BarFillType barFillType;

    /// <summary>
    /// Set by the first SetBarPosition call once it has recaptured the start state; Start does not
    /// set it, so that first call measures the sprite again as it is at that moment.
    /// </summary>
    public bool doneBounds;

	void Awake ()
	{

	}

    void Start()
    {
        RecalculateBounds();
    }

    /// <summary>
    /// Treats the sprite's current size as the full bar, so it must run while the bar is still
    /// unscaled. Any fill type other than the two handled throws ArgumentOutOfRangeException.
    /// </summary>
    public void RecalculateBounds()
    {
        
        switch (barFillType)
        {
            case BarFillType.LeftToRight:
                _startBarScale = this._barSprite.scale.x;
                _startBarPosition = _barSprite.transform.localPosition + (Vector3.left * magicfloat);
                _startLength = _barSprite.renderer.bounds.max.x - _barSprite.renderer.bounds.min.x;
                break;
            case BarFillType.BottomToTop:
                _startBarScale = this._barSprite.scale.y;
                _startBarPosition = _barSprite.transform.localPosition + (Vector3.down * magicfloat);
                _startLength = _barSprite.renderer.bounds.max.y - _barSprite.renderer.bounds.min.y;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void SetBarPosition(float minimum, float maximum, float actual)
    {
        if (!doneBounds)
        {
            RecalculateBounds();
            doneBounds = true;
        }
        var currentActual = actual - minimum;
        var fullLength = maximum - minimum;

        // Fraction of the range reached: minimum 0, maximum 200 and actual 50 give 0.25, so a
        // start scale of 2 becomes 0.5. Nothing clamps this value, and equal minimum and maximum
        // make the float division yield Infinity or NaN rather than throw.
        var pointAlongLine = currentActual/fullLength;

        var newScale = _startBarScale*pointAlongLine;

        switch (barFillType)
        {
            case BarFillType.LeftToRight:
                _barSprite.scale = new Vector3(newScale, this._barSprite.scale.y, this._barSprite.scale.z);
                var currentLength = _barSprite.renderer.bounds.max.x - _barSprite.renderer.bounds.min.x;
                // Moving the sprite back by half the lost rendered length keeps the left edge
                // fixed for a sprite that shrinks about its centre; a start length of 10 and a
                // current length of 2.5 shift it 3.75 left.
                var lengthChange = _startLength - currentLength;

                _barSprite.transform.localPosition = new Vector3(this._startBarPosition.x - lengthChange * .5f, this._startBarPosition.y, this._startBarPosition.z);
                break;
            case BarFillType.BottomToTop:
                _barSprite.scale = new Vector3(this._barSprite.scale.x, newScale, this._barSprite.scale.z);
                var currentBotLength = _barSprite.renderer.bounds.max.y - _barSprite.renderer.bounds.min.y;
                var botLengthChange = _startLength - currentBotLength;

                // Same correction on the vertical axis, which keeps the bottom edge fixed.
                _barSprite.transform.localPosition = new Vector3(_startBarPosition.x, this._startBarPosition.y - botLengthChange * .5f, this._startBarPosition.z);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void SetBarPosition(int minimum, int maximum, int actual)
    {
        // Converts to float first so that the fraction is not truncated by integer division.
        SetBarPosition(Convert.ToSingle(minimum), Convert.ToSingle(maximum), Convert.ToSingle(actual));
    }

    /// <summary>
    /// Only the renderers are switched off, so the bar's scale and position survive until ShowBars.
    /// </summary>
    internal void HideBars()
    {
        this._barSprite.renderer.enabled = false;
        this._backgroundSprite.renderer.enabled = false;
    }

    internal void ShowBars()
    {
        this._barSprite.renderer.enabled = true;
        this._backgroundSprite.renderer.enabled = true;
    }
}
