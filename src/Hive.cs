/*
 * Holds shared enemy, crop and aggressive-count state that every Enemy updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hive : MonoBehaviour
{
    public int agroEnemies = 0;
    public List<Enemy> enemies = new List<Enemy>();
    public List<Crop> crops = new List<Crop>();
}
