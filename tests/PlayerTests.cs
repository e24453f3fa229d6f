/*
 * Checks movement, switching equipment, shooting and reloading by playing the example scene. Mouse
 * moves scale by the scene's sensitivity of 0.75, so x=120 turns 90 degrees. The 12-frame waits
 * match the 0.2-second fire rate.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WalksAlongTheCameraYawSlowerDuringAnActivity()
    {
        Player player = Game.Start(waves: false);
        Game.Run("60 W");
        // 60 frames at moveVelocity 5 move the player 5 units along the view's yaw.
        Game.Near(new Vector3(0, 0, 5), player.transform.position);
        Game.Run("1 x=120", "60 W");
        // After a 90-degree turn the same walk goes along +x. The camera stays 1.7 above the
        // player.
        Game.Near(new Vector3(5, 0, 5), player.transform.position);
        Game.Near(new Vector3(5, 1.7f, 5), Game.Find<Menu>().mainCamera.transform.position);
        Game.Run("1 Mouse0", "1 R", "30 W");
        // After a shot and R, a reload is under way, so 30 frames at moveActivityVelocity 2 cover
        // only 1 unit.
        Game.Near(new Vector3(6, 0, 5), player.transform.position);
    }

    [Fact]
    public void QSwitchesBetweenGunAndWateringCan()
    {
        Player player = Game.Start(waves: false);
        Game.Run("1 Q", "29");
        // Partway through a switch nothing is equipped, which reads as -1.
        Assert.Equal(-1, player.equipIndex);
        Game.Run("2");
        Assert.Equal(1, player.equipIndex);
        Assert.Equal("Watering Can", Game.Hud.equipmentNameText.text);
        Assert.Equal("IIIIIIIIII", Game.Hud.equipmentInfoText.text);
        // A second Q pressed 10 frames into a switch leaves the can equipped.
        Game.Run("1 Q", "10", "1 Q", "32");
        Assert.Equal(1, player.equipIndex);
        Game.Run("1 Q", "32");
        Assert.Equal(0, player.equipIndex);
        Assert.Equal("Pistol", Game.Hud.equipmentNameText.text);
    }

    [Theory]
    [InlineData(0, 15)]
    [InlineData(-4.7f, 75)]
    [InlineData(-10, 80)]
    public void AShotHurtsByTheHitboxItMeets(float aim, int health)
    {
        Player player = Game.Start();
        Enemy enemy = Game.Find<Enemy>();
        enemy.transform.position = new Vector3(0, 0, 10);
        Game.Run("1");
        Assert.Equal(Color.red, Game.Hud.crosshair.color);
        Game.Run($"1 y={aim} Mouse0");
        Assert.Equal(health, enemy.health);
        Assert.Equal(7, player.gunMagAmmo);
    }

    [Fact]
    public void AMissLeavesAnImpactSoundAndAnEmptyGunClicks()
    {
        Player player = Game.Start(waves: false);
        // A turn of 45 degrees right and 15 degrees down meets the ground about 6.3 away. The
        // bullet-impact sound spot appears there at y 0.
        Game.Run("1 x=60 y=-20 Mouse0", "1", "1 Mouse0");
        Assert.Equal(7, player.gunMagAmmo);
        Assert.Equal(Color.white, Game.Hud.crosshair.color);
        Assert.Contains(Game.All<SoundSpot>(), spot => spot.audioSource.clip == player.bulletImpactSound && spot.transform.position.y == 0);
        player.gunMagAmmo = 0;
        player.gunReserveAmmo = 0;
        Game.Run("12", "1 Mouse0");
        Assert.Equal(player.emptyGun, player.audioSource.clip);
        Assert.True(player.audioSource.isPlaying);
    }

    [Fact]
    public void RReloadsFromTheReserveAfterTheReloadTime()
    {
        Player player = Game.Start(waves: false);
        Game.Run("1 y=60");
        // Aiming 45 degrees up at the sky, six shots leave 2 rounds, and the reload prompt shows.
        for (int shot = 0; shot < 6; shot++)
            Game.Run("1 Mouse0", "12");
        Assert.True(Game.Hud.reloadText.gameObject.activeInHierarchy);
        Game.Run("1 R", "88");
        // After 89 frames the 1.5-second reload, 90 frames, is not yet done. Two frames later the
        // magazine is full and the reserve is down to 34.
        Assert.Equal(2, player.gunMagAmmo);
        Game.Run("2");
        Assert.Equal(8, player.gunMagAmmo);
        Assert.Equal(34, player.gunReserveAmmo);
    }

    [Fact]
    public void AReloadNeedsReserveAndIsCancelledByAShotOrQ()
    {
        Player player = Game.Start(waves: false);
        // A shot during a reload cancels it, so the magazine stays at 6.
        Game.Run("1 y=60 Mouse0", "12", "1 R", "30", "1 Mouse0", "100");
        Assert.Equal(6, player.gunMagAmmo);
        Game.Run("1 R", "30", "1 Q", "100", "1 Q", "32");
        Assert.Equal(6, player.gunMagAmmo);
        player.gunMagAmmo = 0;
        // Firing with an empty magazine starts a reload on its own.
        Game.Run("1 Mouse0", "95");
        Assert.Equal(8, player.gunMagAmmo);
        player.gunMagAmmo = 0;
        player.gunReserveAmmo = 0;
        Game.Run("1 R", "95");
        Assert.Equal(0, player.gunMagAmmo);
    }
}
