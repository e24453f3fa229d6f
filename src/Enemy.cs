/*
 * Drives one enemy's behaviour each frame: it chases the player or a crop, attacks whatever is in
 * reach, and growls at random intervals. Every distance check ignores height by using the target's
 * x and z at the enemy's own y. The Hive is shared by all enemies and holds the list of enemies,
 * the crops and a count of enemies in the aggressive state. Each enemy raises and lowers that
 * count to cap how many chase the player at once, and some non-aggressive enemies switch to crops
 * instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    public Transform playerTransform;
    public GameObject killEffect;
    public NavMeshAgent navAgent;
    public Hive hive;
    public Player player;
    public AudioSource audioSource;
    public AudioClip[] growlSounds;
    public GameObject soundSpotPrefab;
    public AudioClip[] hitSounds;

    [Header("Properties")]
    public int health;
    public Vector2 attackDelayRange;
    public int attackStrength;
    public int pointsForKill;
    public int pointsForHeadshotKill;

    private float navDelta;
    private Crop targetCrop;
    /// <summary>
    /// True while this enemy is counted in hive.agroEnemies; every change to it is paired with an
    /// increment or decrement of that count.
    /// </summary>
    private bool agro;
    private float cropDelta;
    private float attackDelta;
    private float growlDelta;

    private void Start()
    {
        // Registers with the shared hive so the hive's enemy list stays current.
        hive.enemies.Add(this);
        navAgent.enabled = true;
    }

    private void OnDestroy()
    {
        hive.enemies.Remove(this);
        // Releases this enemy's slot in the shared aggressive count so a destroyed enemy doesn't
        // keep it raised.
        if (agro)
        {
            agro = false;
            hive.agroEnemies--;
        }
    }

    private void Update()
    {
        navigate();
        attack();
        noises();
    }

    private void noises()
    {
        growlDelta -= Time.deltaTime;
        if (growlDelta <= 0)
        {
            // Integer overload with an exclusive maximum, so the next growl comes after 5 to 9
            // whole seconds.
            growlDelta = Random.Range(5, 10);
            audioSource.clip = growlSounds[Random.Range(0, growlSounds.Length)];
            audioSource.Play();
        }
    }

    private void navigate()
    {
        Vector3 flat = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z);
        float distanceToPlayer = Vector3.Distance(transform.position, flat);
        navDelta -= Time.deltaTime;
        cropDelta -= Time.deltaTime;
        if (targetCrop != null)
        {
            Vector3 target = new Vector3(targetCrop.transform.position.x, transform.position.y, targetCrop.transform.position.z);
            navAgent.SetDestination(target);
            // The destination is still set this frame; the target is only dropped once the crop
            // reports it is no longer occupied.
            if (!targetCrop.occupied)
            {
                targetCrop = null;
            }
        }
        else
        {
            if (distanceToPlayer < 5)
            {
                // The upper check shortens a longer timer left over from a farther band, e.g.
                // navDelta 4 from the 30-unit band is above 0.4, so the enemy repaths at once when
                // the player comes within 5.
                if (navDelta <= 0 || navDelta > 0.4f)
                {
                    navDelta = 0.4f;
                    navAgent.SetDestination(flat);
                }
            }
            else if (distanceToPlayer < 15)
            {
                if (navDelta <= 0 || navDelta > 1)
                {
                    navDelta = 1;
                    // Integer ranges, so each axis is offset by -2 to 1 whole units.
                    Vector3 off = new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2));
                    navAgent.SetDestination(flat + off);
                }
            }
            else if (distanceToPlayer < 30)
            {
                if (navDelta <= 0 || navDelta > 5)
                {
                    navDelta = 5;
                    navAgent.SetDestination(flat);
                }
            }
            else
            {
                if (navDelta <= 0)
                {
                    navDelta = 10;
                    navAgent.SetDestination(flat);
                    // Only far from the player, when more than 5 are aggressive, this enemy gives
                    // up aggression with a 51 in 100 chance (0 to 50 of 0..99).
                    if (agro && hive.agroEnemies > 5 && Random.Range(0, 100) <= 50)
                    {
                        agro = false;
                        hive.agroEnemies--;
                    }
                }
            }
            // Caps aggressive enemies: a new one joins only while fewer than 8 are counted.
            if (!agro && distanceToPlayer < 15 && hive.agroEnemies < 8)
            {
                agro = true;
                hive.agroEnemies++;
            }
            // Crop raids come only from non-aggressive enemies, checked every 4 seconds, and need
            // more than 5 enemies already aggressive.
            if (!agro && cropDelta <= 0 && hive.agroEnemies > 5 && hive.crops.Count > 0)
            {
                cropDelta = 4;
                if (Random.Range(0, 100) <= 35)
                {
                    var cropsByDistance = from crop in hive.crops orderby crop.distance(transform.position) ascending select crop;
                    Crop[] nearestCrops = cropsByDistance.ToArray();
                    // Picks at random among the nearest up to 3 crops; with 2 crops the index is 0
                    // or 1.
                    targetCrop = nearestCrops[Random.Range(0, Mathf.Min(nearestCrops.Length, 3))];
                }
            }
        }
    }

    private void attack()
    {
        attackDelta -= Time.deltaTime;
        if (targetCrop != null)
        {
            Vector3 target = new Vector3(targetCrop.transform.position.x, transform.position.y, targetCrop.transform.position.z);
            if (Vector3.Distance(transform.position, target) < 3 && attackDelta <= 0)
            {
                attackDelta = Random.Range(attackDelayRange.x, attackDelayRange.y);
                // The delay is a float drawn between the x and y of attackDelayRange, so each hit
                // waits a random time.
                targetCrop.giveDamage(attackStrength);
            }
        }
        else
        {
            Vector3 flat = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z);
            if (Vector3.Distance(transform.position, flat) < 2.5f && attackDelta <= 0)
            {
                attackDelta = Random.Range(attackDelayRange.x, attackDelayRange.y);
                player.giveDamage(attackStrength);
            }
        }
    }

    public void giveDamage(int strength)
    {
        health -= strength;
        // Zeroing the timer forces a fresh path on the next Update.
        navDelta = 0;
        GameObject soundSpotObject = Instantiate(soundSpotPrefab);
        soundSpotObject.SetActive(true);
        soundSpotObject.transform.position = transform.position;
        SoundSpot soundSpot = soundSpotObject.GetComponent<SoundSpot>();
        soundSpot.audioSource.clip = hitSounds[Random.Range(0, hitSounds.Length)];
        soundSpot.audioSource.Play();
        if (targetCrop != null && Random.Range(0, 100) < 15)
        {
            targetCrop = null;
        }
        if (health <= 0)
        {
            health = 0;
            GameObject kill = Instantiate(killEffect);
            kill.SetActive(true);
            kill.transform.position = transform.position;
            // A killing hit with strength exactly 85 awards pointsForHeadshotKill; any other
            // killing strength awards pointsForKill.
            player.givePoints(strength == 85 ? pointsForHeadshotKill : pointsForKill);
            Destroy(kill, 2);
            Destroy(gameObject);
        }
    }
}
