/*
 * Checks the enemy and wave rules by playing the example scene: enemies join the hive and walk in
 * to strike, crops draw enemies once enough of them chase the player, kills give points, death
 * rebuilds the scene, and a cleared wave makes the next round stronger. Each test loads a fresh
 * scene through Game.Start and steps frames with Game.Run or Engine.Frame. Times are counted at
 * the 60 frames a second that Game.Until assumes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void ASpawnedEnemyJoinsTheHiveWalksUpAndHits()
    {
        Player player = Game.Start();
        Hive hive = Game.Find<Hive>();
        Enemy enemy = Game.Find<Enemy>();
        Assert.Contains(enemy, hive.enemies);
        // The spawn points lie 25 ahead of the player, so a newly spawned enemy starts more than
        // 20 away.
        Assert.True(Vector3.Distance(enemy.transform.position, player.transform.position) > 20);
        Assert.True(Game.Until(() => player.health < 100, 30));
        // One strike at the scene's attack strength of 10 takes the player from 100 down to 90.
        Assert.Equal(90, player.health);
        Assert.Contains(hive.enemies, e => Vector3.Distance(e.transform.position, player.transform.position) < 2.5f);
    }

    [Fact]
    public void WithMoreThanFiveAgroEnemiesOthersGoForCrops()
    {
        Player player = Game.Start();
        Crop crop = Game.Plant();
        player.health = 1000;
        // With six enemies already counted as chasing the player, the next ones should empty the
        // planted crop within 28 seconds. The 1000 health keeps the player alive for that whole
        // time.
        Game.Find<Hive>().agroEnemies = 6;
        Assert.True(Game.Until(() => !crop.occupied, 28));
    }

    [Theory]
    [InlineData(0, 100)]
    [InlineData(-4.7f, 60)]
    public void AKilledEnemyLeavesAndGivesPoints(float aim, int points)
    {
        Player player = Game.Start();
        Hive hive = Game.Find<Hive>();
        Enemy enemy = Game.Find<Enemy>();
        Game.Run($"1 y={aim}");
        // Before each shot the enemy is put back 10 ahead, so it never closes in, and 12 frames
        // wait out the 0.2-second fire rate. At aim 0 the shot meets the head: two 85-point hits
        // kill and score 100. At -4.7 each torso hit takes 25, so four kill and score 60.
        for (int shot = 0; shot < 6 && hive.enemies.Contains(enemy); shot++)
        {
            enemy.transform.position = new Vector3(0, 0, 10);
            Game.Run("1 Mouse0", "12");
        }
        Assert.DoesNotContain(enemy, hive.enemies);
        Assert.Contains(Game.All<Transform>(), t => t.gameObject.name == "Kill Effect");
        Assert.Equal(points, player.points);
        Game.Run("20");
        Assert.Equal("$" + points, Game.Hud.pointsText.text);
    }

    [Fact]
    public void AHitHurtsThenGameOverThenTheSceneStartsAgain()
    {
        Player player = Game.Start(waves: false);
        // Two 30-point hits in the same frame leave 70, not 40.
        player.giveDamage(30);
        player.giveDamage(30);
        Game.Run("1");
        Assert.Equal(70, player.health);
        Assert.True(Game.Hud.hurtImage.color.a > 0);
        Game.Run("30");
        player.giveDamage(70);
        Game.Run("1");
        Menu menu = Game.Find<Menu>();
        Assert.True(menu.gameOverText.enabled);
        Assert.False(menu.hudPanel.activeInHierarchy);
        // The scene is rebuilt between about 1191 and 1211 frames after the fatal hit. The first
        // check still finds the same player, and after 20 more frames a full-health player has
        // replaced it.
        Game.Run("1190");
        Assert.Same(player, Game.Find<Player>());
        Game.Run("20");
        Assert.Equal(100, Game.Find<Player>().health);
    }

    [Theory]
    [InlineData(2, 2.3f)]
    [InlineData(4.9f, 5)]
    public void WhenAllAreDeadTheNextRoundComesStronger(float speed, float nextSpeed)
    {
        Game.Start();
        Waves waves = Game.Find<Waves>();
        Hive hive = Game.Find<Hive>();
        waves.enemy.GetComponent<NavMeshAgent>().speed = speed;
        var killed = new HashSet<Enemy>();
        int quiet = 0;
        // Each enemy is killed on the frame it appears, and quiet counts frames since the last
        // kill. A value of about 600 is the 10-second waveStartDelay before round 2 begins.
        for (int frame = 0; frame < 2400 && waves.round == 1; frame++, quiet++)
        {
            foreach (Enemy enemy in hive.enemies.ToArray())
            {
                Assert.Equal(25, enemy.transform.position.z, 0.1f);
                killed.Add(enemy);
                enemy.giveDamage(100);
                quiet = 0;
            }
            Engine.Frame();
        }
        Assert.Equal(3, killed.Count);
        Assert.InRange(quiet, 595, 605);
        Game.Run("1");
        Assert.Equal("Round 2", Game.Hud.roundTextBig.text);
        Assert.True(Game.Hud.roundTextBig.gameObject.activeInHierarchy);
        Enemy template = waves.enemy.GetComponent<Enemy>();
        // In round 2 health rises from 100 to 125, attack from 10 to 15 and spawn count from 3 to
        // 8. Speed rises by 0.3, but the 4.9 case expects 5 rather than 5.2.
        Assert.Equal(125, template.health);
        Assert.Equal(15, template.attackStrength);
        Assert.Equal(nextSpeed, waves.enemy.GetComponent<NavMeshAgent>().speed, 0.001f);
        Assert.Equal(8, waves.spawnPerWave);
    }
}
