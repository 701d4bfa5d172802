/*
 * Has two roles. The scene-manager instance keeps worldItems along with the campfire and TimeCycle
 * references that Tent saves and loads. An item instance with willBeCollected registers its
 * ItemClass with the referenced manager in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCollector : MonoBehaviour
{
    [Header("General (only 4 sceene manager)")] 
    public bool isSceenManager = false;
    public List<ItemClass> worldItems = new List<ItemClass>();
    public GameObject campfire;
    public TimeCycle cycle;

    [Header("Item (only 4 items)")]
    public bool willBeCollected = false; 
    private ItemClass itemClass;
    [SerializeField] private ItemCollector sceeneManagerRef;
     

    private void Start()
    {
        if (isSceenManager == true)
        {
            // The manager never registers itself.
            return;
        }
        else if (TryGetComponent<ItemClass>(out ItemClass item))
        {
            this.itemClass = item;

            if (this.willBeCollected == true)
            {
                 // Needs sceeneManagerRef assigned, and needs that collector to have
                 // isSceenManager set or the call is ignored.
                 sceeneManagerRef.collectItem(itemClass);
            }
        }
        
        
    }

    public void collectItem(ItemClass item)
    {
        // Only the manager keeps the list; other instances ignore the call.
        if (isSceenManager == false)
        {
            return;
        }
        else if (item != null)
        {
            // No duplicate check is made, so the same item can appear twice.
            worldItems.Add(item);
        }
    }

    public void forgetItem(ItemClass item)
    {   
        ItemClass itemToRemove = null;

        if (isSceenManager == false)
        {
            return;
        }
        else
        {   
            // Matches by reference, and Remove drops only one entry, so a duplicated item needs
            // one call per copy.
            foreach (ItemClass wItem in worldItems)
            {
                if (wItem == item)
                {
                    itemToRemove = wItem;
                } 
            }
       
            if (itemToRemove != null)
            {
                worldItems.Remove(itemToRemove);
            }
            else
            {
                // An unknown item is only logged.
                Debug.Log("[ItemCollector] No item found (SceenManager)");
            }
        }

    }
}
