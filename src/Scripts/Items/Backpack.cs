/*
 * A pickup backpack: pressing E while aiming at it adds it to the inventory's backpackOnNow list,
 * raises the slot count and capacity, and then hides it.
 */
using UnityEngine;

public class Backpack : MonoBehaviour
{
    [Header("Backpack prefs")]
    public int backpackSlots = 0;
    public float backpackCapacity = 0f;
    [HideInInspector]
    public bool isMounted = false;

    [Header("References")]
    [SerializeField] private Inventory inventory;
    [SerializeField] private Interact interact;

    public void mountBackpack()
    {
        // Every call adds the backpack and its bonuses again.
        inventory.backpackOnNow.Add(this);
        inventory.slots += backpackSlots;
        inventory.capacity += backpackCapacity;

        isMounted = true;
    }

    private void Update()
    {   
        if (interact.itemToInteract == this.gameObject)
        {   
            if (Input.GetKeyDown(KeyCode.E))
            {   
                mountBackpack();
            }
        }

        // Unity stops calling Update on an inactive object, so this branch runs once after
        // mounting.
        if (isMounted)
        {
            gameObject.SetActive(false);
            gameObject.transform.position = inventory.gameObject.transform.position;
        }
    }
}
