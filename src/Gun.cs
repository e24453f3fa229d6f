/*
 * Inspector data for one weapon: name, magazine size, fire rate and reload time.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    [Header("Properties")]
    public string gunName;
    public int magSize;
    public float fireRate;
    public float reloadTime;
}
