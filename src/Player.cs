/*
 * Holds the player's state as a Unity object kept alive across scene loads: four pieces of
 * equipment, gold, wood, stone, experience, hit points and a find chance. Most property setters
 * and resource methods call FireUpdate, so listeners on statsUpdated can refresh whenever stats
 * change. Init builds the starting gear from element 0 of each upgrade list in the database.
 * Serialize and Deserialize turn this state into a "key=value;" string and back. The roll and
 * affordability methods pass raw values through a BattlefieldFilter before using them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Player : MonoBehaviour
{
    public static string sVersion = "Version";
    public static string sWeaponType = "WeaponType";
    public static string sWeaponMaterial = "WeaponMaterial";
    public static string sWeaponSharpness = "WeaponSharpness";
    public static string sArmourType = "ArmourType";
    public static string sArmourMaterial = "ArmourMaterial";
    public static string sArmourHardness = "ArmourHardness";
    public static string sRingDecoration = "RingDecoration";
    public static string sRingMaterial = "RingMaterial";
    public static string sRingSetting = "RingSetting";
    public static string sShieldType = "ShieldType";
    public static string sShieldMaterial = "ShieldMaterial";
    public static string sShieldSize = "ShieldSize";
    public static string sGold = "Gold";
    /// <summary>
    /// These key strings are used by both Serialize and Deserialize, so each value is read back
    /// under the same key it was written with.
    /// </summary>
    public static string sWood = "Stone";
    public static string sStone = "Wood";
    public static string sExp = "Exp";
    public static string sFindChance = "FindChance";

    public Weapon _weapon;
    public Armour _armour;
    public Ring _ring;
    public Shield _shield;
    public int _gold;
    public int _currentWood;
    public int _currentStone;
    public int _currentHitPoints;
    public int _totalHitPoints;
    public int _experience;
    public List<InactiveInventoryItem> _currentInventory;
    public float _findChance;
    public BattlefieldFilter filter;
    /// <summary>
    /// Makes Init run only once per instance; later calls return at once.
    /// </summary>
    private bool loaded;

    /// <summary>
    /// Raised by FireUpdate with this player as sender and null as the event args, so handlers
    /// cannot rely on the args.
    /// </summary>
    public event EventHandler statsUpdated;

    public Weapon Weapon
    {
        get { return _weapon; }
        set { _weapon = value; FireUpdate(); }
    }

    public Armour Armour
    {
        get { return _armour; }
        set { _armour = value; FireUpdate(); }
    }

    public Ring Ring
    {
        get { return _ring; }
        set { _ring = value; FireUpdate(); }
    }

    public Shield Shield
    {
        get { return _shield; }
        set { _shield = value; FireUpdate(); }
    }

    public int Gold
    {
        get { return _gold; }
        set { _gold = value; FireUpdate(); }
    }

    public int CurrentWood
    {
        get { return _currentWood; }
        set { _currentWood = value; FireUpdate(); }
    }

    public int CurrentStone
    {
        get { return _currentStone; }
        set { _currentStone = value; FireUpdate(); }
    }

    public int CurrentHitPoints
    {
        get { return _currentHitPoints; }
        set { _currentHitPoints = value; FireUpdate(); }
    }

    /// <summary>
    /// Unlike most setters here, this one does not call FireUpdate, so changing the maximum alone
    /// notifies no listeners.
    /// </summary>
    public int TotalHitPoints
    {
        get { return _totalHitPoints; }
        set { _totalHitPoints = value; }
    }

    public int Experience
    {
        get { return _experience; }
        set { _experience = value; FireUpdate(); }
    }

    public List<InactiveInventoryItem> CurrentInventory
    {
        get { return _currentInventory; }
        set { _currentInventory = value; }
    }

    /// <summary>
    /// The setter does not call FireUpdate, so changing the find chance raises no statsUpdated
    /// event.
    /// </summary>
    public float FindChance
    {
        get { return _findChance; }
        set
        {
            _findChance = value;
        }
    }

    void Start()
    {
        // Keeps the player object, and so its stats, from being destroyed when a new scene is
        // loaded.
        DontDestroyOnLoad(gameObject);
    }

    internal void Init()
    {
        if (loaded) return;
        loaded = true;

        // Each upgrade list must have at least one entry, because element 0 is the starting tier
        // of every piece of equipment.
        var database = ObjectBroker.Get().Database;
        _weapon = Weapon.Create(
            database.WeaponMaterialUpgrades[0],
            database.WeaponTypeUpgrades[0],
            database.WeaponSharpnessUpgrades[0]);
        _armour = Armour.Create(
            database.ArmourMaterialUpgrades[0],
            database.ArmourTypeUpgrades[0],
            database.ArmourHardnessUpgrades[0]);
        _ring = global::Ring.Create(
            database.RingMaterialUpgrades[0],
            database.RingSettingUpgrades[0],
            database.RingDecorationUpgrades[0]);
        _shield = global::Shield.Create(
            database.ShieldMaterialUpgrades[0],
            database.ShieldTypeUpgrades[0],
            database.ShieldSizeUpgrades[0]);

        // These writes go straight to the fields, so Init raises no statsUpdated event. Hit points
        // and experience are not set here.
        _gold = 0;
        _currentStone = 0;
        _currentWood = 0;
        _findChance = 15.0f;
    }

    protected virtual void FireUpdate()
    {
        if (statsUpdated != null)
            statsUpdated(this, null);
    }

    internal void AddGold(int amount)
    {
        // Goes through the Gold setter, so listeners are told about the change.
        Gold += amount;
    }

    internal static Player Get()
    {
        // Returns the first active Player Unity finds, or null if none exists.
        return (Player) FindObjectOfType(typeof (Player));
    }

    internal void TakeDamage(int amount)
    {
        // Nothing here stops hit points going below zero: 5 hit points minus 8 damage leaves -3.
        CurrentHitPoints = CurrentHitPoints - amount;
    }

    /// <summary>
    /// Healing is capped at TotalHitPoints. For example, with 40 of 50 and amount = 20, the result is
    /// 50.
    /// </summary>
    internal void HealFor(int amount)
    {
        CurrentHitPoints = Mathf.Min(_totalHitPoints, CurrentHitPoints + amount);
    }

    internal void RestoreAP(int p)
    {
    }

    public void AddExperience(int amount)
    {
        // Has the same effect as the Experience setter: add to the field, then fire one update.
        _experience += amount;
        FireUpdate();
    }

    public int GetExperienceLevel()
    {
        // Each of these three methods builds a new ExperienceLevel from the current experience, so
        // no level data is cached between calls.
        var level = new ExperienceLevel(_experience);
        return level.Level;
    }

    public int GetExperienceRequiredForCurrentLevel()
    {
        var level = new ExperienceLevel(_experience);
        return level.BottomBound;
    }

    public int GetExperienceRequiredForNextLevel()
    {
        var level = new ExperienceLevel(_experience);
        return level.UpperBound;
    }

    internal void RemoveMoney(int gold, int wood, int stone, int exp)
    {
        // Each line goes through a property setter, so one call raises statsUpdated four times. No
        // check stops a total from going negative.
        Gold -= gold;
        CurrentWood -= wood;
        CurrentStone -= stone;
        Experience -= exp;
    }

    internal void AddResource(ResourceType resourceType, int amount)
    {
        switch (resourceType)
        {
            case ResourceType.Wood:
                CurrentWood += amount;
                break;
            case ResourceType.Stone:
                CurrentStone += amount;
                break;
            case ResourceType.Gold:
                Gold += amount;
                break;
            case ResourceType.Experience:
                Experience += amount;
                break;
            // Score is accepted but changes nothing on the player. Any value not handled by a case
            // throws.
            case ResourceType.Score:
                break;
            default:
                throw new ArgumentOutOfRangeException("resourceType");
        }
    }

    internal bool CanAfford(Perk perk)
    {
        // Both costs must be met. With 100 experience and 40 gold, a perk costing 100 experience
        // and 50 gold is refused.
        return Experience >= perk.ExperienceCost && Gold >= perk.GoldCost;
    }

    internal int RollStaffDamage(BattlefieldFilter filter)
    {
        // Unity's integer Random.Range leaves out its upper bound, so the +1 lets the maximum be
        // rolled. With a range of 3 to 6, the roll is one of 3, 4, 5 or 6 before filtering.
        var damage = UnityEngine.Random.Range(Ring.GetMinDamage(), Ring.GetMaxDamage() + 1);
        damage = filter.WeaponDamage(damage);
        return damage;
    }

    internal int RollWeaponDamage(BattlefieldFilter filter)
    {
        var damage = UnityEngine.Random.Range(Weapon.GetMinDamage(), Weapon.GetMaxDamage() + 1);
        damage = filter.WeaponDamage(damage);
        return damage;
    }

    internal AttackSpecialEffect RollCriticalHit(BattlefieldFilter filter)
    {
        // The chance is read as a percentage. A filtered chance of 25 succeeds about a quarter of
        // the time, and a chance of 0 or less never does.
        if (UnityEngine.Random.Range(0f, 100f) < filter.CriticalStrikeChance(_weapon.GetCritChance()))
            return AttackSpecialEffect.CriticalHit;
        return AttackSpecialEffect.None;
    }

    internal AttackSpecialEffect RollSpecialEffect(BattlefieldFilter filter)
    {
        if (UnityEngine.Random.Range(0f, 100f) < filter.StaffEffectChance(_ring.GetSkillEffectBonus()))
        {
            // The upper bound is left out, so i is 2 or 3 and the two cases cover every result,
            // each with about even odds.
            int i = UnityEngine.Random.Range(2, 4);
            switch (i)
            {
                case 2:
                    return AttackSpecialEffect.Freeze;
                case 3:
                    return AttackSpecialEffect.Poison;
            }
        }
        return AttackSpecialEffect.None;
    }

    public string Serialize()
    {
        var sb = new StringBuilder();

        // The string holds only the version, the equipment upgrade levels, the four resources and
        // the find chance. Hit points and inventory are not written.
        sb.Append(sVersion + "=1;");

        sb.Append(sWeaponType + "=" + (_weapon.WeaponType.UpgradeLevel) + ";");
        sb.Append(sWeaponMaterial + "=" + (_weapon.Material.UpgradeLevel) + ";");
        sb.Append(sWeaponSharpness + "=" + (_weapon.Sharpness.UpgradeLevel) + ";");

        sb.Append(sArmourType + "=" + (_armour.ArmourType.UpgradeLevel) + ";");
        sb.Append(sArmourMaterial + "=" + (_armour.ArmourMaterial.UpgradeLevel) + ";");
        sb.Append(sArmourHardness + "=" + (_armour.ArmourHardness.UpgradeLevel) + ";");

        sb.Append(sRingDecoration + "=" + (_ring.RingDecoration.UpgradeLevel) + ";");
        sb.Append(sRingMaterial + "=" + (_ring.RingMaterial.UpgradeLevel) + ";");
        sb.Append(sRingSetting + "=" + (_ring.RingSetting.UpgradeLevel) + ";");

        sb.Append(sShieldMaterial + "=" + (_shield.ShieldMaterial.UpgradeLevel) + ";");
        sb.Append(sShieldType + "=" + (_shield.ShieldType.UpgradeLevel) + ";");
        sb.Append(sShieldSize + "=" + (_shield.ShieldSize.UpgradeLevel) + ";");

        sb.Append(sGold + "=" + (_gold) + ";");
        sb.Append(sWood + "=" + (_currentWood) + ";");
        sb.Append(sStone + "=" + (_currentStone) + ";");
        sb.Append(sExp + "=" + (_experience) + ";");

        sb.Append(sFindChance + "=" + (_findChance) + ";");

        return sb.ToString();
    }

    public void Save()
    {
        SerialisationHelper.SavePlayer(Serialize());
    }

    public static Player Deserialize(string fromString, Player playerPrefab)
    {
        var database = (Database)FindObjectOfType(typeof(Database));

        var player = (Player)Instantiate(playerPrefab);
        // RemoveEmptyEntries drops the empty piece after the final ';'. Each other piece must
        // contain '=' or kvp[1] throws. A repeated key makes Dictionary.Add throw. A missing key
        // makes a later lookup throw.
        var pairs = fromString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        var dictionary = new Dictionary<string, string>();

        foreach (var item in pairs)
        {
            var kvp = item.Split(new[] { '=' });
            dictionary.Add(kvp[0], kvp[1]);
        }

        // Deserialize reads each stored level as one-based: a saved level of 1 picks element 0,
        // the same tier Init uses, and a saved 0 would index -1 and throw.
        player._weapon =
            Weapon.Create(
                database.WeaponMaterialUpgrades[Convert.ToInt32(dictionary[sWeaponMaterial])-1],
                database.WeaponTypeUpgrades[Convert.ToInt32(dictionary[sWeaponType])-1],
                database.WeaponSharpnessUpgrades[Convert.ToInt32(dictionary[sWeaponSharpness])-1]);
        player._armour =
            Armour.Create(
                database.ArmourMaterialUpgrades[Convert.ToInt32(dictionary[sArmourMaterial])-1],
                database.ArmourTypeUpgrades[Convert.ToInt32(dictionary[sArmourType])-1],
                database.ArmourHardnessUpgrades[Convert.ToInt32(dictionary[sArmourHardness])-1]);

        player._ring =
            global::Ring.Create(
                database.RingMaterialUpgrades[Convert.ToInt32(dictionary[sRingMaterial])-1],
                database.RingSettingUpgrades[Convert.ToInt32(dictionary[sRingSetting])-1],
                database.RingDecorationUpgrades[Convert.ToInt32(dictionary[sRingDecoration])-1]);
        player._shield =
            global::Shield.Create(
                database.ShieldMaterialUpgrades[Convert.ToInt32(dictionary[sShieldMaterial])-1],
                database.ShieldTypeUpgrades[Convert.ToInt32(dictionary[sShieldType])-1],
                database.ShieldSizeUpgrades[Convert.ToInt32(dictionary[sShieldSize])-1]);
        // The fields are written directly, so no update fires while the new instance is being
        // filled.
        player._gold = Convert.ToInt32(dictionary[sGold]);
        player._currentStone = Convert.ToInt32(dictionary[sStone]);
        player._currentWood = Convert.ToInt32(dictionary[sWood]);
        player._experience = Convert.ToInt32(dictionary[sExp]);
        player.FindChance = Convert.ToSingle(dictionary[sFindChance]);

        return player;
    }

    /// <summary>
    /// Each upgrade family has its own cost function on the filter. Gold is compared with
    /// _goldCost, wood with NuggetCost, stone with ShardCost and experience with CrystalCost, and
    /// all four checks must pass. A null upgrade returns false.
    /// </summary>
    internal bool CanAffordUpgrade(Upgrade _upgrade)
    {
        if (_upgrade == null)
        {
            return false;
        }

        // The filter is looked up here, not taken from the filter field, so a BattlefieldFilter
        // must exist in the scene when this is called.
        var filter = this.FindObjectOfType<BattlefieldFilter>();

        if (
            (_upgrade is RingDecorationUpgrade)
            || (_upgrade is RingMaterialUpgrade)
            || (_upgrade is RingSettingUpgrade))
        {
            // For example, if the filter returns costs unchanged, a ring upgrade costing 50 gold
            // and 0 of the rest is affordable with 50 gold, whatever the other resources are.
            return
                Gold >= filter.StaffUpgradeCost(_upgrade._goldCost)
                && CurrentWood >= filter.StaffUpgradeCost(_upgrade.NuggetCost)
                && CurrentStone >= filter.StaffUpgradeCost(_upgrade.ShardCost)
                && Experience >= filter.StaffUpgradeCost(_upgrade.CrystalCost);
        }
        else if (
            (_upgrade is WeaponMaterialUpgrade)
            || (_upgrade is WeaponTypeUpgrade)
            || (_upgrade is WeaponSharpnessUpgrade))
        {
            return
                Gold >= filter.WeaponUpgradeCost(_upgrade._goldCost)
                && CurrentWood >= filter.WeaponUpgradeCost(_upgrade.NuggetCost)
                && CurrentStone >= filter.WeaponUpgradeCost(_upgrade.ShardCost)
                && Experience >= filter.WeaponUpgradeCost(_upgrade.CrystalCost);
        }
        else if (
            (_upgrade is ArmourMaterialUpgrade)
            || (_upgrade is ArmourHardnessUpgrade)
            || (_upgrade is ArmourTypeUpgrade))
        {
            return
                Gold >= filter.ArmourUpgradeCost(_upgrade._goldCost)
                && CurrentWood >= filter.ArmourUpgradeCost(_upgrade.NuggetCost)
                && CurrentStone >= filter.ArmourUpgradeCost(_upgrade.ShardCost)
                && Experience >= filter.ArmourUpgradeCost(_upgrade.CrystalCost);
        }
        else if (
            (_upgrade is ShieldMaterialUpgrade)
            || (_upgrade is ShieldSizeUpgrade)
            || (_upgrade is ShieldTypeUpgrade))
        {
            return
                Gold >= filter.ShieldUpgradeCost(_upgrade._goldCost)
                && CurrentWood >= filter.ShieldUpgradeCost(_upgrade.NuggetCost)
                && CurrentStone >= filter.ShieldUpgradeCost(_upgrade.ShardCost)
                && Experience >= filter.ShieldUpgradeCost(_upgrade.CrystalCost);
        }
        else
        {
            // An upgrade of an unhandled type is logged and then treated as affordable.
            Debug.LogError("Whut");
            return true;
        }
    }

    internal void HackSpeed(int p)
    {
    }

}
