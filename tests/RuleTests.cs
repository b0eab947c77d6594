using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    public RuleTests()
    {
        Application.persistentDataPath = Path.GetTempPath();
        GameSetting.GetInstance().reset();
        GameSetting.GetInstance().refreshGameSetting();
    }

    [Fact]
    public void BuyAmmoTakesThePriceAndAddsTheRoundsOrRefuses()
    {
        GameSetting setting = GameSetting.GetInstance();
        UserWeapon weapon = setting.mainWeapon;
        Resource price = weapon.buyAmmoResource();
        int ammo = weapon.ammo;
        setting.playerConfiguration.resource = new Resource(price.gold, price.cash);

        Assert.True(setting.buyAmmo(weapon));
        Assert.Equal(ammo + weapon.ammoPerBuy, weapon.ammo);
        Assert.Equal(0, setting.playerConfiguration.resource.cash);

        Assert.False(setting.buyAmmo(weapon));
        Assert.Equal(ammo + weapon.ammoPerBuy, weapon.ammo);
    }
}
