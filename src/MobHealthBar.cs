/*
 * Shows health by scaling a sprite's x in proportion to current over max health and moving it to
 * make up for the lost width. init must run first, while the bar is at full size, to record its
 * starting scale, position and width.
 */
using UnityEngine;

public class MobHealthBar : MonoBehaviour
{
    public tk2dSprite _healthSprite;
    public float _startHealthScale;
    public Vector3 _startHealthPosition;
    public float _startMinBounds;
    public float _startMaxBounds;
    public float _startLength;


    public void init()
    {
        _startHealthScale = _healthSprite.scale.x;
        _startHealthPosition = _healthSprite.transform.localPosition;
        _startMinBounds = _healthSprite.renderer.bounds.min.x;
        _startMaxBounds = _healthSprite.renderer.bounds.max.x;
        _startLength = _startMaxBounds - _startMinBounds;

    }

    public void SetHealth(int currentHealth, int maxHealth)
    {
        // Mathf.Lerp clamps the fraction to 0..1, so health above max or below zero shows a full
        // or an empty bar. A zero maxHealth divides floats by zero rather than throwing.
        float thisPc = (currentHealth * 1.0f) / (maxHealth * 1.0f);
        float temphealthscale = Mathf.Lerp(0, _startHealthScale, thisPc);
        _healthSprite.scale = new Vector3(temphealthscale, _healthSprite.scale.y, _healthSprite.scale.z);

        // Example: 30 of 60 health gives half the starting scale. If the starting width was 4,
        // deadLen is 2 and the bar moves 1 to the left.
        var curLen = _healthSprite.renderer.bounds.max.x - _healthSprite.renderer.bounds.min.x;
        float deadLen = _startLength - curLen;
        // The bar is then moved back by half the width it lost, measured from its world bounds,
        // so its left edge stays put.
        _healthSprite.transform.localPosition = new Vector3(_startHealthPosition.x - deadLen * 0.5f, _startHealthPosition.y, _startHealthPosition.z);
    }

}
