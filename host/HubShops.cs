// The hub's four item shops (blacksmith, armourer, jeweler, shieldmaker) as the scene's prefabs:
// one layout, wired to each shop's own fields.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// What every shop menu holds: its name, the current item, three upgrade panels, the progress
    /// bar, the building-upgrade and back buttons, and the particles shown on an upgrade.
    /// </summary>
    class ShopParts
    {
        /// <summary>
        /// Holds references to the parts Shop builds, so each shop menu can copy them into its own
        /// differently named fields.
        /// </summary>
        public tk2dTextMesh BuildingName, Descriptor;
        public WeaponInformationPanel Item;
        /// <summary>
        /// Panels are in the order of Shop's panel names: index 0 holds the first name.
        /// </summary>
        public UpgradePanel[] Panels = new UpgradePanel[3];
        public GeneralPurposeBar Bar;
        public FingerTappable Upgrade, Back;
        public GameObject Particles;
    }

    /// <summary>
    /// Builds the shared layout under t and returns its parts; panelNames must hold at least three
    /// names, or panelNames[i] throws IndexOutOfRangeException, and names past the third are
    /// unused.
    /// </summary>
    static ShopParts Shop(Transform t, params string[] panelNames)
    {
        var parts = new ShopParts();
        parts.BuildingName = Text("BuildingName", "", t, 0f, 350f, -1f);
        parts.Descriptor = Text("CurrentDescriptor", "", t, 0f, 300f, -1f);
        parts.Item = Add<WeaponInformationPanel>(Obj("CurrentItem", t, 0f, 240f, -1f));
        parts.Item.titleMesh = Text("ItemName", "", parts.Item.transform, 0f, 0f);
        parts.Item.detailMesh = Text("ItemStats", "", parts.Item.transform, 0f, -40f);
        for (int i = 0; i < 3; i++) {
            // Panels step down 120 units from y 90, to 90, -30 and -150; their 110-unit boxes
            // leave 10 units between them.
            GameObject go = Obj(panelNames[i], t, 0f, 90f - 120f * i, -1f);
            Box(go, 440f, 110f);
            Add<FingerTappable>(go);
            UpgradePanel panel = Add<UpgradePanel>(go);
            // Child names take the panel's name as prefix, such as WeaponTypeTitle, so the panels'
            // children stay distinct.
            panel.titleMesh = Text(panelNames[i] + "Title", "", go.transform, 0f, 30f);
            panel.levelMesh = Text(panelNames[i] + "Level", "", go.transform, -170f, 0f);
            panel.statusMesh = Text(panelNames[i] + "Status", "", go.transform, 100f, 0f);
            panel.costDisplay = Currency(panelNames[i] + "Cost", go.transform, 0f, -30f);
            parts.Panels[i] = panel;
        }
        // The progress bar sits at y -260, under the last panel's box, which reaches down to -205.
        parts.Bar = Add<GeneralPurposeBar>(Obj("UpgradeProgress", t, 0f, -260f, -1f));
        parts.Bar._backgroundSprite = Sprite("ProgressBackground", "BarBackground", parts.Bar.transform, 0f, 0f);
        // The bar sprite is half a unit in front of its background and scaled to 300 by 20.
        parts.Bar._barSprite = Sprite("ProgressBar", "Bar", parts.Bar.transform, 0f, 0f, -0.5f);
        parts.Bar._barSprite.scale = new Vector3(300f, 20f, 1f);
        parts.Upgrade = Button("UpgradeBuilding", "Upgrade", t, 100f, -340f);
        // Upgrade and back buttons share y -340, 100 units either side of centre.
        parts.Back = Button("Back", "Back", t, -100f, -340f);
        // Each call asks Engine.Prefab for UpgradeParticles and adds a sparkle, DestroyParticles
        // and a ParticleSystem whose particles live one second.
        parts.Particles = Engine.Prefab("UpgradeParticles");
        Sprite("Sparkle", "Sparkle", parts.Particles.transform, 0f, 0f);
        DestroyParticles destroy = Add<DestroyParticles>(parts.Particles);
        destroy.particles = Add<ParticleSystem>(parts.Particles);
        destroy.particles.startLifetime = 1f;
        return parts;
    }

    static BlacksmithGui BlacksmithMenu()
    {
        BlacksmithGui menu = Add<BlacksmithGui>(MenuRoot("BlacksmithGui"));
        // The three panels fill the type, material and sharpness fields in that order.
        ShopParts p = Shop(menu.transform, "WeaponType", "WeaponMaterial", "WeaponSharpness");
        menu.buildingNameMesh = p.BuildingName;
        menu.CurrentDescriptor = p.Descriptor;
        menu._currentWeaponPanel = p.Item;
        menu._weaponTypeUpgradePanel = p.Panels[0];
        menu._weaponMaterialUpgradePanel = p.Panels[1];
        menu._weaponSharpnessUpgradePanel = p.Panels[2];
        menu._upgradeProgessBar = p.Bar;
        menu._upgradeButton = p.Upgrade;
        // GetComponent reads only the upgrade button's own object, so its label must be a
        // tk2dTextMesh there.
        menu._upgradeButtonTextMesh = p.Upgrade.GetComponent<tk2dTextMesh>();
        menu._backButton = p.Back;
        menu.OnUpgradeParticlePrefab = p.Particles;
        menu._upgradeConfirmationPrefab = UpgradeConfirmationPrefab();
        return menu;
    }

    static ArmourerGui ArmourerMenu()
    {
        ArmourerGui menu = Add<ArmourerGui>(MenuRoot("ArmourerGui"));
        // Same wiring as the blacksmith, with panels for armour type, material and hardness.
        ShopParts p = Shop(menu.transform, "ArmourType", "ArmourMaterial", "ArmourHardness");
        menu.buildingNameMesh = p.BuildingName;
        menu.CurrentDescriptor = p.Descriptor;
        menu._currentArmourPanel = p.Item;
        menu._armourTypeUpgradePanel = p.Panels[0];
        menu._armourMaterialUpgradePanel = p.Panels[1];
        menu._armourHardnessUpgradePanel = p.Panels[2];
        menu._upgradeProgessBar = p.Bar;
        menu._upgradeButton = p.Upgrade;
        menu._upgradeButtonTextMesh = p.Upgrade.GetComponent<tk2dTextMesh>();
        menu._backButton = p.Back;
        menu.OnUpgradeParticlePrefab = p.Particles;
        menu._upgradeConfirmationPrefab = UpgradeConfirmationPrefab();
        return menu;
    }

    static JewelerGui JewelerMenu()
    {
        JewelerGui menu = Add<JewelerGui>(MenuRoot("JewelerGui"));
        // The staff-named panels fill the ring setting, material and decoration fields, in that
        // order.
        ShopParts p = Shop(menu.transform, "StaffGem", "StaffMaterial", "StaffQuality");
        menu.buildingNameMesh = p.BuildingName;
        menu.CurrentDescriptor = p.Descriptor;
        menu._currentRingPanel = p.Item;
        menu._ringSettingUpgradePanel = p.Panels[0];
        menu._ringMaterialUpgradePanel = p.Panels[1];
        menu._ringDecorationUpgradePanel = p.Panels[2];
        menu._upgradeProgessBar = p.Bar;
        menu._upgradeButton = p.Upgrade;
        menu._upgradeButtonTextMesh = p.Upgrade.GetComponent<tk2dTextMesh>();
        menu._backButton = p.Back;
        menu.OnUpgradeParticlePrefab = p.Particles;
        menu._upgradeConfirmationPrefab = UpgradeConfirmationPrefab();
        return menu;
    }

    static ShieldmakerGui ShieldmakerMenu()
    {
        ShieldmakerGui menu = Add<ShieldmakerGui>(MenuRoot("ShieldmakerGui"));
        // Same wiring, with panels for shield type, material and size.
        ShopParts p = Shop(menu.transform, "ShieldType", "ShieldMaterial", "ShieldSize");
        menu.buildingNameMesh = p.BuildingName;
        menu.CurrentDescriptor = p.Descriptor;
        menu._currentShieldPanel = p.Item;
        menu._shieldTypeUpgradePanel = p.Panels[0];
        menu._shieldMaterialUpgradePanel = p.Panels[1];
        menu._shieldSizeUpgradePanel = p.Panels[2];
        menu._upgradeProgessBar = p.Bar;
        menu._upgradeButton = p.Upgrade;
        menu._upgradeButtonTextMesh = p.Upgrade.GetComponent<tk2dTextMesh>();
        menu._backButton = p.Back;
        menu.OnUpgradeParticlePrefab = p.Particles;
        menu._upgradeConfirmationPrefab = UpgradeConfirmationPrefab();
        return menu;
    }
}
