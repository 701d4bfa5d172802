/*
 * Turns inventory items into a spawned coffee. While the player aims at the machine, Update counts
 * every inventory item whose itemName matches requiredItem. On E, with enough matches and no order
 * in progress, it deletes the first requiredItemQuantity matches and starts MakeCoffe. MakeCoffe
 * plays a sound, waits timeToMakeCoffe, spawns the prefab at the spawn point and clears isBusy.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoffeMachine : MonoBehaviour
{
    public GameObject coffeSpawnPoint;
    public GameObject coffePrefab;
    public ItemClass requiredItem;

    [Header("Coffe Machine prefs")]
    public float timeToMakeCoffe = 5f;
    public int requiredItemQuantity = 1;
    [HideInInspector]
    public bool isBusy = false;

    [Header("References")]
    [SerializeField] private Inventory inventory;
    [SerializeField] private Interact interact;
    [SerializeField] private ImpulseSound impulseSound;
    
    public System.Collections.IEnumerator MakeCoffe()
    {
        Debug.Log("Making coffe...");
        impulseSound.PlaySound();
        yield return new WaitForSeconds(timeToMakeCoffe);
        // Takes both position and rotation from the spawn point.
        Instantiate(coffePrefab, coffeSpawnPoint.transform.position, coffeSpawnPoint.transform.rotation);
        isBusy = false;
    }  

    private void Update()
    {
        if (interact.itemToInteract == this.gameObject)
        {
            int itemAmount = 0;

            // Holds the matching items in inventory order, so deletion removes the earliest ones.
            List<ItemClass> requiredItems = new List<ItemClass>();
            foreach (var item in inventory.items)
            {
                if (item.itemName == requiredItem.itemName)
                {
                     itemAmount += 1;
                     requiredItems.Add(item);
                }
            }
         
            // With a quantity of 2 and three matches, the first two matches are deleted and one
            // stays.
            if (Input.GetKeyDown(KeyCode.E) && itemAmount >= requiredItemQuantity && !isBusy)
            {
                // Set before the wait, so a repeat press during brewing is ignored.
                isBusy = true;

                for (int i = 0; i < requiredItemQuantity; i++)
                {
                    inventory.DeleteItem(requiredItems[i]);   
                }

                StartCoroutine(MakeCoffe());
            }
        }
    }
}
