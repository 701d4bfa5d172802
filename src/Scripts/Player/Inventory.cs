/*
 * Keeps the player's items and the one in hand. Each frame, E picks up the ItemClass on
 * interact.itemToInteract if its canBePickedUp is set, keys 1 to 9 put the item at that list
 * position in hand, and Mouse0 calls Use on the hand item's IUse component. PickUp adds the item's
 * weight to currentLoad, deactivates its object and passes it to sceneManager.forgetItem;
 * DeleteItem reverses the list, hand and load changes and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    [Header("Inventory prefs")]
    public int slots = 4;
    public float capacity = 10f;

    [Header("Inventory state")]
    public List<ItemClass> items = new List<ItemClass>();
    public ItemClass mountedItem;
    public float currentLoad = 0f;
    public bool overloaded = false;
    public List<Backpack> backpackOnNow = new List<Backpack>();

    [Header("References")]
    [SerializeField] private Interact interact;
    [SerializeField] private ItemCollector sceneManager;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && interact.itemToInteract != null && interact.itemToInteract.TryGetComponent<ItemClass>(out ItemClass item) && item.canBePickedUp)
        {
            PickUp(item);
        }

        for (int i = 0; i < 9; i++)
        {
            // Alpha1 + i relies on the digit codes being consecutive; a digit past the item count
            // is ignored.
            if (Input.GetKeyDown(KeyCode.Alpha1 + i) && i < items.Count)
            {
                mountedItem = items[i];
                Debug.Log("[Inventory] In hands: " + mountedItem.itemName);
            }
        }

        if (Input.GetKeyDown(KeyCode.Mouse0) && mountedItem != null && mountedItem.TryGetComponent<IUse>(out IUse usable))
        {
            usable.Use();
        }
    }

    private void PickUp(ItemClass item)
    {
        int usedSlots = 0;
        foreach (ItemClass held in items)
        {
            usedSlots += held.slotsRequired;
        }

        // Room counts slotsRequired, not items: 4 slots holding two 2-slot items refuse any more;
        // weight never refuses, it only sets overloaded.
        if (usedSlots + item.slotsRequired > slots)
        {
            Debug.Log("[Inventory] No room for " + item.itemName);
            return;
        }

        items.Add(item);
        item.isInInventory = true;
        currentLoad += item.weight;
        overloaded = currentLoad > capacity;
        item.gameObject.SetActive(false);
        sceneManager.forgetItem(item);
        Debug.Log("[Inventory] Picked up: " + item.itemName);
    }

    public void DeleteItem(ItemClass item)
    {
        items.Remove(item);
        if (mountedItem == item)
        {
            mountedItem = null;
        }

        currentLoad -= item.weight;
        overloaded = currentLoad > capacity;
        Destroy(item.gameObject);
    }
}
