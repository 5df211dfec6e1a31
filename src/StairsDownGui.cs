/*
 * A dialog that appears on a stairs-down tile. Descend publishes the player-dismissed-level-end
 * event and leaves the dialog in place. Ignore reports that the special tile at TileX and TileY
 * has been handled, then destroys the dialog. OnDestroy removes both tap subscriptions.
 */
using UnityEngine;

public class StairsDownGui : GameGuiBase
{
    public EventPublisher _eventPublisher;

    public FingerTappable IgnoreButton;
    public FingerTappable DescendButton;

    private void Start()
    {
        _eventPublisher = (EventPublisher)FindObjectOfType(typeof(EventPublisher));
        IgnoreButton.OnTap += IgnoreButton_OnTap;
        DescendButton.OnTap += DescendButton_OnTap;
    }

    void DescendButton_OnTap(object sender, System.EventArgs e)
    {
        // The dialog stays in place here; unlike Ignore, this handler does not destroy it.
        _eventPublisher.FirePlayerDismissedLevelEnd();
    }

    void IgnoreButton_OnTap(object sender, System.EventArgs e)
    {
        _eventPublisher.FireSpecialTileHandled(TileX, TileY);
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        IgnoreButton.OnTap -= IgnoreButton_OnTap;
        DescendButton.OnTap -= DescendButton_OnTap;
    }
}
