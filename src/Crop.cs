/*
 * Runs one crop plot. plant() registers it in hive.crops and starts a 30-second tick. Each tick
 * either spends the water to advance a growth stage and add 15 health, or deals 10 damage if the
 * plot is dry. After two watered ticks the crop is ready and stops ticking, and harvest() then
 * kills it and pays the player by crop type. Any death through giveDamage clears the plot and
 * removes it from hive.crops.
 */
using System.Collections.Generic;
using UnityEngine;

public class Crop : MonoBehaviour
{
    public Hive hive;
    public Player player;
    public GameObject killEffect;
    public GameObject growthStage1;
    public GameObject growthStage2;
    public GameObject healthCrop;
    public GameObject ammoCrop;
    public GameObject groundNotWatered;
    public GameObject groundWatered;

    [Header("Properties")]
    public bool occupied;
    public bool watered;
    public bool ready;
    public int cropType;

    private int health;
    private int growthStage;
    private float tickDelta;

    private void Update()
    {
        if (occupied && growthStage < 2)
        {
            tickDelta -= Time.deltaTime;
            if (tickDelta <= 0)
            {
                // Each tick restarts the 30-second countdown, and water() also resets it, so a
                // watering always buys a full period.
                tickDelta = 30;
                if (watered)
                {
                    watered = false;
                    growthStage++;
                    // Traced from plant: health starts at 40, one watered tick gives stage 1 and
                    // 55, and a second gives stage 2, 70 and ready.
                    health += 15;
                    if (growthStage >= 2)
                    {
                        ready = true;
                    }
                }
                else
                {
                    giveDamage(10);
                }
                // The water was used up or never given, so the plot goes back to the dry ground
                // look.
                groundNotWatered.SetActive(true);
                groundWatered.SetActive(false);
                updateBillboard();
            }
        }
    }

    private void updateBillboard()
    {
        growthStage1.SetActive(false);
        growthStage2.SetActive(false);
        healthCrop.SetActive(false);
        ammoCrop.SetActive(false);
        if (occupied)
        {
            if (growthStage == 0)
            {
                growthStage1.SetActive(true);
            }
            else if (growthStage == 1)
            {
                growthStage2.SetActive(true);
            }
            if (ready)
            {
                if (cropType == 0)
                {
                    healthCrop.SetActive(true);
                }
                else if (cropType == 1)
                {
                    ammoCrop.SetActive(true);
                }
            }
        }
    }

    public void plant(int type)
    {
        occupied = true;
        health = 40;
        hive.crops.Add(this);
        watered = false;
        tickDelta = 30;
        growthStage = 0;
        ready = false;
        cropType = type;
        updateBillboard();
    }

    public void water()
    {
        if (occupied)
        {
            watered = true;
            groundNotWatered.SetActive(false);
            groundWatered.SetActive(true);
            tickDelta = 30;
        }
    }

    public void harvest()
    {
        if (ready)
        {
            // Damage equal to the remaining health drops it to exactly zero, so the plot is
            // cleared before the reward is paid.
            giveDamage(health);
            if (cropType == 0)
            {
                player.health += 10;
            }
            else if (cropType == 1)
            {
                player.gunReserveAmmo += 25;
            }
        }
    }

    public float distance(Vector3 to)
    {
        // Using the target's own height makes this a horizontal distance that ignores any vertical
        // offset.
        Vector3 flat = new Vector3(transform.position.x, to.y, transform.position.z);
        return Vector3.Distance(flat, to);
    }

    public void giveDamage(int strength)
    {
        health -= strength;
        // The effect spawns on every hit, lethal or not, and is destroyed after two seconds.
        GameObject kill = Instantiate(killEffect);
        kill.SetActive(true);
        kill.transform.position = transform.position;
        Destroy(kill, 2);
        if (health <= 0)
        {
            health = 0;
            occupied = false;
            ready = false;
            updateBillboard();
            groundNotWatered.SetActive(true);
            groundWatered.SetActive(false);
            hive.crops.Remove(this);
        }
    }
}
