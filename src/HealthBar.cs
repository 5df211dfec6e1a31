/*
 * Shows the player's hit points as "current/total" text and as a sprite bar scaled horizontally.
 * Start records the bar's full size and subscribes to the player's statsUpdated event, and each
 * update rescales the bar and moves it to keep its left edge fixed. OnDestroy removes the
 * subscription.
 */
using System;
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public tk2dTextMesh _healthText;
    public tk2dSprite _healthSprite;
    public float _startHealthScale;
    public Vector3 _startHealthPosition;
    public float _startMinBounds;
    public float _startMaxBounds;
    public float _startLength;
    public Player _thePlayer;

    private void Start()
    {
        _thePlayer = Player.Get();
        _thePlayer.statsUpdated += _thePlayer_statsUpdated;

        _startHealthScale = _healthSprite.scale.x;
        _startHealthPosition = _healthSprite.transform.position;
        _startMinBounds = _healthSprite.renderer.bounds.min.x;
        _startMaxBounds = _healthSprite.renderer.bounds.max.x;
        _startLength = _startMaxBounds - _startMinBounds;
        UpdateStats((Player) FindObjectOfType(typeof (Player)));
    }

    void _thePlayer_statsUpdated(object sender, EventArgs e)
    {
        // A sender that is not a Player becomes null here, and UpdateStats then throws.
        UpdateStats(sender as Player);
    }

    private void UpdateStats(Player player)
    {
        _healthText.SetText(string.Format ("{0}/{1}", player.CurrentHitPoints, player.TotalHitPoints));

        // For 30 of 120 hit points this is 0.25. Mathf.Lerp clamps it to between 0 and 1, so
        // overhealing cannot stretch the bar past its start scale.
        var percentLeft = ((player.CurrentHitPoints*1.0f)/player.TotalHitPoints)*1.0f;
        var newScale = Mathf.Lerp(0, _startHealthScale, percentLeft);

        _healthSprite.scale = new Vector3(newScale, this._healthSprite.scale.y, this._healthSprite.scale.z);
        var currentLength = _healthSprite.renderer.bounds.max.x - _healthSprite.renderer.bounds.min.x;
        var lengthChange = _startLength - currentLength;

        // Works in world position, not local position, so the bar must not move in the world after
        // Start has recorded its start position.
        _healthSprite.transform.position = new Vector3(this._startHealthPosition.x - lengthChange * .5f, this._startHealthPosition.y, this._startHealthPosition.z);
    }

    private void OnDestroy()
    {
        // Without this removal the Player would keep calling into a destroyed component.
        _thePlayer.statsUpdated -= _thePlayer_statsUpdated;
    }
}
