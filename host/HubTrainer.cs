// The trainer's and the alchemist's menus in the hub, as the host's scene loader builds them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    const float PerkRowHeight = 80f;

    static readonly string[] PotionNames = {
        "Potion of Thrift", "Potion of Might", "Potion of Precision", "Potion of Sorcery", "Potion of Haste",
        "Potion of Steel", "Potion of Warding", "Potion of Bulwark", "Potion of Gems" };

    /// <summary>
    /// The perk list shows three rows below its top; the buttons sit under it.
    /// </summary>
    static NewTrainerGui TrainerMenu()
    {
        NewTrainerGui menu = Add<NewTrainerGui>(MenuRoot("TrainerGui"));
        Transform t = menu.transform;
        menu.buildingNameMesh = Text("TrainerName", "", t, 0f, 340f, -1f);
        menu._scrollingPerkList = Add<ScrollingList>(Obj("PerkList", t, 0f, 300f, -1f));
        menu._scrollingPerkList.viewHeight = 3 * PerkRowHeight;
        menu._perkHeaderPrefab = PerkHeaderPrefab();
        menu._trainButton = Button("Train", "Train", t, 0f, -30f);
        menu._trainButtonTextMesh = menu._trainButton.GetComponent<tk2dTextMesh>();
        menu._upgradeButton = Button("UpgradeTrainer", "Upgrade", t, 0f, -120f);
        menu._upgradeButtonTextMesh = menu._upgradeButton.GetComponent<tk2dTextMesh>();
        menu._backButton = Button("Back", "Back", t, 0f, -210f);
        menu._upgradeConfirmationPrefab = UpgradeConfirmationPrefab();
        return menu;
    }

    /// <summary>
    /// A row, touched anywhere on it. The template sits at z -7: a row keeps that depth when the
    /// trainer moves it under the list, so it lies in front of the menu's backdrop.
    /// </summary>
    static PerkHeader PerkHeaderPrefab()
    {
        PerkHeader header = Add<PerkHeader>(Engine.Prefab("PerkHeader"));
        Transform t = header.transform;
        t.localPosition = new Vector3(0f, 0f, -7f);
        Box(header.gameObject, 440f, PerkRowHeight);
        header._theBackgroundImage = Sprite("PerkRow", "PerkRow", t, 0f, 0f, 1f);
        header._theBackgroundImage.scale = new Vector3(440f, PerkRowHeight, 1f);
        header._nameMesh = Text("PerkName", "", t, -100f, 15f, -1f);
        header._descriptionMesh = Text("PerkDescription", "", t, -100f, -15f, -1f);
        header._costMesh = Text("PerkCost", "", t, 130f, 15f, -1f);
        header._statusMesh = Text("PerkStatus", "", t, 130f, -15f, -1f);
        return header;
    }

    /// <summary>
    /// Nine slots in three rows, one per potion, each a touchable background with the potion's
    /// icon and a label.
    /// </summary>
    static AlchemistGui AlchemistMenu()
    {
        AlchemistGui menu = Add<AlchemistGui>(MenuRoot("AlchemistGui"));
        Transform t = menu.transform;
        menu._potionNameMesh = Text("PotionName", "", t, 0f, 330f, -1f);
        menu._potionPositiveMesh = Text("PotionPositive", "", t, 0f, 280f, -1f);
        menu._potionNegativeMesh = Text("PotionNegative", "", t, 0f, 230f, -1f);
        menu.slots = new List<AlchemistSlot>();
        for (int i = 0; i < PotionNames.Length; i++) {
            string name = "Slot" + (i + 1);
            tk2dSprite background = Sprite(name, "GenericSquareButtonDown", t, -120f + 120f * (i % 3), 130f - 120f * (i / 3), -1f);
            Box(background.gameObject, 100f, 100f);
            Add<FingerTappable>(background.gameObject);
            AlchemistSlot slot = Add<AlchemistSlot>(background.gameObject);
            slot._potionRepresentedName = PotionNames[i];
            slot.slotBackground = background;
            slot.slotSprite = Sprite(name + "Icon", "", background.transform, 0f, 10f, -1f);
            slot.slotTextMesh = Text(name + "Label", "", background.transform, 0f, -35f, -1f);
            menu.slots.Add(slot);
        }
        menu.activateButton = Button("Activate", "Activate", t, 0f, -250f);
        menu._activateTextMesh = menu.activateButton.GetComponent<tk2dTextMesh>();
        menu.backButton = Button("Back", "Back", t, 0f, -330f);
        return menu;
    }
}
