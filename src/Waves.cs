/*
 * Spawns enemy clones in waves at random spawn points and raises their stats between waves. Each
 * frame, Update first spawns one enemy once the delays have run out, the wave is active and
 * hive.enemies holds fewer than 15. It then ends the wave once spawnPerWave clones exist and
 * hive.enemies is empty. After waveStartDelay, it starts the next round. Scaling edits the enemy
 * template itself, so every later clone inherits the raised stats.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class Waves : MonoBehaviour {
    public Transform[] spawnPoints;
    public GameObject enemy;
    public Hive hive;
    public HUD hud;

    [Header("Properties")]
    public int spawnPerWave;
    public Vector2 spawnDelayRange;
    public float waveStartDelay;
    public int round;

    private float spawnDelay;
    private int spawnIndex;
    private float waveStartDelta;
    /// <summary>
    /// Starts true and waveStartDelta starts at zero, so the first wave spawns at once.
    /// </summary>
    private bool waveStart = true;

    void Start() {
        hud.newRound();
    }

    void Update() {
        waveStartDelta -= Time.deltaTime;
        spawnDelay -= Time.deltaTime;
        if(waveStartDelta <= 0 && hive.enemies.Count < 15 && waveStart && spawnDelay <= 0 && spawnIndex < spawnPerWave) {
            spawnDelay = UnityEngine.Random.Range(spawnDelayRange.x, spawnDelayRange.y);
            Vector3 pos = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)].position;
            pos.y = enemy.transform.position.y;
            GameObject enemyObject = Instantiate(enemy);
            enemyObject.SetActive(true);
            enemyObject.transform.position = pos;
            spawnIndex++;
        }

        if(spawnIndex >= spawnPerWave && hive.enemies.Count <= 0) {
            spawnIndex = 0;
            waveStart = false;
            waveStartDelta = waveStartDelay;
        }

        if(!waveStart && waveStartDelta <= 0) {
            waveStart = true;
            round++;
            Enemy enemyScript = enemy.GetComponent<Enemy>();
            enemyScript.health += 25;
            enemyScript.attackStrength += 5;
            NavMeshAgent navMeshAgent = enemy.GetComponent<NavMeshAgent>();
            // Speed rises 0.3 per round up to 5; for example, 4.9 becomes 5.
            navMeshAgent.speed = Mathf.Min(navMeshAgent.speed + 0.3f, 5);
            spawnPerWave += 5;
            hud.newRound();
        }
    }
}
