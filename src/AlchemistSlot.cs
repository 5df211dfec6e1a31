/*
 * Drives one potion slot. Start resolves the named potion from the database and then takes one of
 * two paths: it shows the potion and restores its saved active state, or it shows the required
 * rank's sprite with a "Locked" label. SetActive swaps the background between glowing and plain
 * sprites and saves the state through SerialisationHelper.
 */
using UnityEngine;

public class AlchemistSlot : MonoBehaviour {
    public string _potionRepresentedName;
    public Potion _potionRepresented;
    public Database _theDatabase;
    public Player _thePlayer;

    public tk2dSprite slotSprite;
    public tk2dSprite slotBackground;
    public tk2dTextMesh slotTextMesh;

    public bool isAvailable;

    public bool PotionIsActive;
     
	// Use this for initialization
	void Start () {
        _theDatabase = ObjectBroker.Get().Database;
        _thePlayer = ObjectBroker.Get().ThePlayer;

        _potionRepresented = _theDatabase.GetPotion(_potionRepresentedName);

        // The slot is unlocked when the highest available rank is at least the potion's required
        // rank; only this branch sets isAvailable to true.
        if (_theDatabase.GetHighestAvailableRank().IsAtLeast(_potionRepresented.RankRequired))
        {
            slotSprite.SetSpriteTo(_potionRepresented.SpriteName);
            slotSprite.scale = new Vector3(2.5f, 2.5f, 1f);

            slotTextMesh.SetText(string.Empty);
            isAvailable = true;

            PotionIsActive = SerialisationHelper.IsPotionActive( _potionRepresented.PotionName );

            // Re-applying the saved value makes the background sprite match it. SetActive reads
            // _potionRepresented, so it needs Start to have run first.
            this.SetActive(PotionIsActive);
        }
        else
        {
            slotSprite.SetSpriteTo(_potionRepresented.RankRequired.SpriteName);
            slotSprite.transform.Translate(0f, 3.2f, 0f, Space.World);
            slotSprite.scale = new Vector3(3f, 3f, 1f);
            slotTextMesh.SetText("Locked");
            isAvailable = false;
        }


	}
	
	// Update is called once per frame
	void Update () {
	
	}

    internal void SetActive(bool isActive)
    {
        var sprite = isActive ? "GenericSquareButtonDownGlow" : "GenericSquareButtonDown";
        slotBackground.SetSpriteTo(sprite);
        PotionIsActive = isActive;
        if (isActive)
        {
            SerialisationHelper.SetPotionActive(_potionRepresented, true);
        }
        else
        {
            SerialisationHelper.SetPotionActive(_potionRepresented, false);
        }

    }
}
