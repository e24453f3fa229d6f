/*
 * Checks the farming loop by playing the example scene: watering, filling the can at the well,
 * buying seeds at the shops, planting, growing, withering and harvesting. Each test turns the view
 * toward a target with one mouse move and then holds keys for counted frames. Most tests run
 * without waves, so no enemy interferes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests
{
    [Fact]
    public void TheCanWatersAPlantedCropWithOneCharge()
    {
        Player player = Game.Start(waves: false);
        Crop crop = Game.Plant();
        // Switching to the can takes 32 frames. One click on the crop waters it and uses one of
        // the 10 charges.
        Game.Run("1 Q", "32", "1 Mouse0");
        Assert.True(crop.watered);
        Assert.Equal(9, player.wateringCanAmmo);
        // The view turns upward, away from the crop, so the click uses no charge.
        Game.Run("31 y=40", "1 Mouse0");
        Assert.Equal(9, player.wateringCanAmmo);
        player.wateringCanAmmo = 0;
        Game.Run("31", "1 Mouse0");
        Assert.Equal("Refill watering can at a well", Game.Hud.infoMessageText.text);
    }

    [Fact]
    public void HoldingSpaceAtTheWellFillsTheCan()
    {
        Player player = Game.Start(waves: false);
        player.wateringCanAmmo = 3;
        // A half turn faces the well 3 behind the player. Releasing Space after 60 frames fills
        // nothing.
        Game.Run("1 x=240", "60 Space", "1");
        Assert.Equal(3, player.wateringCanAmmo);
        // A 92-frame hold fills the can up to its full 10 charges and leaves the can equipped.
        Game.Run("92 Space");
        Assert.Equal(10, player.wateringCanAmmo);
        Assert.Equal(1, player.equipIndex);
    }

    [Fact]
    public void HoldingSpaceAtAShopUnlocksThenRefills()
    {
        Player player = Game.Start(waves: false);
        Shop shop = Game.All<Shop>().Single(s => s.productName == "Health Seeds");
        player.points = 150;
        // A quarter turn left faces Health Seeds at x -3. With 150 points the prompt offers to
        // unlock it for 100.
        Game.Run("1 x=-120", "1");
        Assert.Equal("Press & hold Space to unlock Health Seeds [Cost: 100]", Game.Hud.infoMessageText.text);
        Game.Run("45 Space");
        Assert.True(shop.unlocked);
        Assert.Equal(50, player.points);
        // The unlock takes 100 of the 150 points and adds 5 seeds to the starting 2.
        Assert.Equal(7, player.seedCount);
        Assert.Equal("Purchased 5 Health Seeds", Game.Hud.infoMessageText.text);
        // The long hold right after the purchase buys nothing. The next 14-frame hold pays the
        // refill cost of 50, half of 100, for 5 more seeds.
        Game.Run("1", "170 Space", "10");
        Assert.Equal(7, player.seedCount);
        Game.Run("14 Space");
        Assert.Equal(0, player.points);
        Assert.Equal(12, player.seedCount);
    }

    [Fact]
    public void WithoutPointsOnlyTheCostShowsAndOtherSeedsAreDropped()
    {
        Player player = Game.Start(waves: false);
        Game.Run("1 x=120", "45 Space");
        // With no points only the price shows, and the seeds stay at 2.
        Assert.Equal("Ammo Seeds [Cost: 200]", Game.Hud.infoMessageText.text);
        Assert.Equal(2, player.seedCount);
        player.points = 200;
        Game.Run("1", "45 Space");
        Assert.Equal(1, player.seedType);
        // Buying ammo seeds replaces the two health seeds instead of adding to them, so the count
        // is 5, not 7.
        Assert.Equal(5, player.seedCount);
    }

    [Fact]
    public void HoldingSpaceOnAnEmptyPlotPlantsASeed()
    {
        Player player = Game.Start(waves: false);
        Crop crop = Game.Find<Crop>();
        // A pitch of about 27 degrees down from eye height meets the plot 3 ahead. A 60-frame hold
        // that is released plants nothing, while a 92-frame hold plants.
        Game.Run("1 y=-36", "60 Space", "1");
        Assert.False(crop.occupied);
        Game.Run("92 Space");
        Assert.True(crop.occupied);
        Assert.Equal(1, player.seedCount);
        Assert.Contains(crop, Game.Find<Hive>().crops);
        player.seedCount = 0;
        Game.Run("36 W");
        Assert.Equal("You need seeds to plant here", Game.Hud.infoMessageText.text);
    }

    [Fact]
    public void AWateredCropGrowsAStageEveryThirtySeconds()
    {
        Game.Start(waves: false);
        Crop crop = Game.Plant();
        Assert.Equal("Needs watering", Game.Hud.infoMessageText.text);
        Game.Run("1 Q", "32", "1 Mouse0", "1805");
        // After 1805 frames, about 30 seconds, the crop has reached stage two and needs water
        // again.
        Assert.True(crop.growthStage2.activeInHierarchy);
        Assert.False(crop.watered);
        Game.Run("1 Mouse0", "1805");
        Assert.True(crop.ready);
        Assert.True(crop.healthCrop.activeInHierarchy);
    }

    [Fact]
    public void ADryCropWithersAndLeavesTheHive()
    {
        Game.Start(waves: false);
        Crop crop = Game.Plant();
        // A dry crop is still planted at 6900 frames, about 115 seconds, and gone by 7220, about
        // 120 seconds.
        Game.Run("6900");
        Assert.True(crop.occupied);
        Game.Run("320");
        Assert.False(crop.occupied);
        Assert.DoesNotContain(crop, Game.Find<Hive>().crops);
    }

    [Theory]
    [InlineData(0, 110, 40)]
    [InlineData(1, 100, 65)]
    public void HarvestingAReadyCropGivesHealthOrAmmo(int seedType, int health, int reserve)
    {
        Player player = Game.Start(waves: false);
        player.seedType = seedType;
        Crop crop = Game.Plant();
        Game.Run("1 Q", "32", "1 Mouse0", "1805", "1 Mouse0", "1805", "32 Space");
        Assert.False(crop.occupied);
        Assert.Equal(health, player.health);
        Assert.Equal(reserve, player.gunReserveAmmo);
    }
}
