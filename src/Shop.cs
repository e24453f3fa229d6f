/*
 * Holds shop product data set in the Inspector: costs, name, unlock flag, type and amount.
 */
using UnityEngine;

public class Shop : MonoBehaviour {

    [Header("Properties")]
    public int unlockCost;
    public int refillCost;
    public string productName;
    public bool unlocked;
    public int productType;
    public int giveAmount;
}
