using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainerAlchemistTests : HostScene
{
    [Fact]
    public void FilterChangesAValueByTheActivePotionsAndAcquiredPerksOnThatValue()
    {
        Play("show");
        BattlefieldFilter filter = ObjectBroker.Get().BattlefieldFilter;
        Database database = ObjectBroker.Get().Database;
        Assert.Equal(new[] { 10, 1500, 5 }, new[] { filter.WeaponDamage(10), filter.BuildingUpgradeCost(1500), filter.ChainBoostTime() });
        Assert.Equal(25f, filter.CriticalStrikeChance(25f));

        SerialisationHelper.SetPotionActive(database.GetPotion("Potion of Might"), true);
        Assert.Equal(new[] { 12, 1500 }, new[] { filter.WeaponDamage(10), filter.BuildingUpgradeCost(1500) });
        Assert.Equal(20f, filter.CriticalStrikeChance(25f));

        database.SetPerkOwned(database.AllPerks.Find(p => p.PerkName == "Keen Eye"));
        Assert.Equal(22.5f, filter.CriticalStrikeChance(25f));

        SerialisationHelper.SetPotionActive(database.GetPotion("Potion of Might"), false);
        Assert.Equal(27.5f, filter.CriticalStrikeChance(25f));
        Assert.Equal(10, filter.WeaponDamage(10));
    }
}
