/*
 * Checks the menu by playing the example scene. The game opens paused behind a fade, Escape
 * toggles the pause until the game is over, the slider sets mouse-look sensitivity, and the menu
 * buttons restart or quit.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpensPausedBehindAFiveSecondFade()
    {
        Game.Load();
        Game.Run("1");
        Menu menu = Game.Find<Menu>();
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.menuPanel.activeInHierarchy);
        Assert.True(menu.beginSound.isPlaying);
        // While the game is paused, holding W does not move the player. The fade is still on after
        // 360 frames and off by 363.
        Game.Run("359 W");
        Assert.True(menu.fadeImage.enabled);
        Game.Run("3 W");
        Assert.False(menu.fadeImage.enabled);
        Assert.Equal(Vector3.zero, Game.Find<Player>().transform.position);
    }

    [Fact]
    public void EscapePausesAndResumesUntilTheGameIsOver()
    {
        Game.Load();
        Game.Run("365", "1 Escape", "1");
        Menu menu = Game.Find<Menu>();
        Assert.Equal(1, Time.timeScale);
        Assert.False(menu.menuPanel.activeInHierarchy);
        Assert.False(Cursor.visible);
        Game.Run("1 Escape", "1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.menuPanel.activeInHierarchy);
        Assert.True(Cursor.visible);
        Game.Run("1 resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        // Once the player is dead, Escape no longer pauses the game.
        Game.Find<Player>().giveDamage(100);
        Game.Run("1 Escape", "1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(menu.menuPanel.activeInHierarchy);
    }

    [Fact]
    public void TheSliderSetsTheSensitivityOfMouseLook()
    {
        Game.Load();
        Game.Run("365", "1 slider=2");
        Assert.Equal("Sensitivity 2", Game.Find<Menu>().sensitivityText.text);
        // Each slider step is 0.15 of sensitivity, so slider 2 gives 0.3 and the starting slider
        // value of 5 gives the scene's 0.75.
        Assert.Equal(0.3f, Game.Find<Settings>().mouseLookSensitivity, 5);
        Game.Run("1 Escape", "1", "1 x=100");
        Transform camera = Game.Find<Menu>().mainCamera.transform;
        // A mouse move of x=100 at 0.3 turns the view 30 degrees.
        Assert.Equal(30, camera.eulerAngles.y, 0.01f);
        Game.Run("1 y=1000");
        // Positive y turns the view up. Pitch stops at 89 degrees either way, which reads as 271
        // looking up and 89 looking down.
        Assert.Equal(271, camera.eulerAngles.x, 0.01f);
        Game.Run("1 y=-2000");
        Assert.Equal(89, camera.eulerAngles.x, 0.01f);
    }

    [Fact]
    public void RestartBuildsTheSceneAgainAndExitQuits()
    {
        Player first = Game.Start();
        Game.Run("30 W", "1 restart");
        Player player = Game.Find<Player>();
        Assert.NotSame(first, player);
        Assert.Equal(Vector3.zero, player.transform.position);
        Game.Run("1 exit");
        Assert.True(Engine.quit);
    }
}
