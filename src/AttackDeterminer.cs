/*
 * Sweeps an accuracy marker back and forth between 5 and 90 at TickSpeed units per second and
 * mirrors it onto a CompletionBar each frame. The hit, crit and speed values are exposed through
 * plain properties.
 */
using UnityEngine;

public class AttackDeterminer : MonoBehaviour {
    private const float _minValue = 5f;
    private const float _maxValue = 90f;

    public float _hitChance;
    public float _critChance;
    public float _tickSpeed;

    public GameObject _missImage;
    public GameObject _hitImage;
    public GameObject _critImage;
    public CompletionBar _accuracyBar;

    public float _currentPosition;

    public bool _increasing = true;
	
    public float HitChance
    {
        get
        {
            return _hitChance;
        }
        set
        {
            _hitChance = value;
        }
    }

    public float CritChance
    {
        get
        {
            return _critChance;
        }
        set
        {
            _critChance = value;
        }
    }

    public float TickSpeed
    {
        get
        {
            return _tickSpeed;
        }
        set
        {
            _tickSpeed = value;
        }
    }

	void Start () {
        // The bar's range matches the bounds the sweep bounces between.
        _accuracyBar.MinValue = _minValue;
        _accuracyBar.MaxValue = _maxValue;
        _accuracyBar.CurrentValue = _currentPosition;
	}
	
	// Update is called once per frame
	void Update () {
        // The bar is set before the move, so it shows the position from the end of the previous
        // frame.
        _accuracyBar.CurrentValue = _currentPosition;


        if (_increasing)
        {
            _currentPosition += TickSpeed * Time.deltaTime;
            if(_currentPosition > _maxValue)
            {
                // Overshoot past the top is reflected back, so 92 becomes 88, and the direction
                // flips.
                _currentPosition = _maxValue - (_currentPosition - _maxValue);
                _increasing = false;
            }
        }
        else
        {
            _currentPosition -= TickSpeed * Time.deltaTime;
            if (_currentPosition < _minValue)
            {
                // Undershoot past the bottom is reflected back, so 4 becomes 6.
                _currentPosition = _minValue + (_minValue - _currentPosition);
                _increasing = true;
            }
        }
	}
}
