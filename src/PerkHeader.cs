using UnityEngine;

/// <summary>
/// One perk row in the trainer's list: its name, what it does, its costs, whether it is trained,
/// greyed when the hero lacks the experience.
/// </summary>
public class PerkHeader : ScrollingListItem {
    public Perk _underlyingPerk;
    public tk2dTextMesh _nameMesh;
    public tk2dTextMesh _descriptionMesh;
    public tk2dTextMesh _costMesh;
    public tk2dTextMesh _statusMesh;
    public tk2dSprite _theBackgroundImage;

    public Perk UnderlyingPerk {
        get { return _underlyingPerk; }
        set { _underlyingPerk = value; }
    }

    public void Init(bool affordable) {
        _nameMesh.SetText(UnderlyingPerk.PerkName);
        _descriptionMesh.SetText(UnderlyingPerk.Description);
        _costMesh.SetText(UnderlyingPerk.ExperienceCost + " Exp " + UnderlyingPerk.GoldCost + " Gold");
        _costMesh.color = (affordable || UnderlyingPerk.Aquired) ? Color.white : Color.grey;
        _costMesh.Commit();
        _statusMesh.SetText(UnderlyingPerk.Aquired ? "Trained" : string.Empty);
    }

    /// <summary>
    /// Row height taken from the background's bounds, as DungeonListItem does.
    /// </summary>
    public override float GetYSize() {
        return Mathf.Abs(_theBackgroundImage.renderer.bounds.max.y - _theBackgroundImage.renderer.bounds.min.y);
    }

    public override void Select() {
        _theBackgroundImage.color = Color.green;
    }

    public override void Deselect() {
        _theBackgroundImage.color = Color.white;
    }
}
