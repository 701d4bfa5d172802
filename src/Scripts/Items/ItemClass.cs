/*
 * Describes an inventory item: a name that other scripts compare as a string, weight and slot
 * cost, and flags for use and pickup.
 */
using UnityEngine;

public class ItemClass : MonoBehaviour
{
    [Header("This item prefs")]
    public string itemName;
    public bool canBeUsed;
    public GameObject itemPrefab;
    public float weight = 1f;    
    public int slotsRequired = 1;

    public bool isInInventory = false;
    
    [Header("Whole items prefs")]
    public bool canBePickedUp = true;
}
