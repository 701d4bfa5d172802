/*
 * Serves two roles. On an item it marks a target through canBeInteracted and item. On the player
 * it casts a ray each frame from the screen centre up to interactionDistance, and stores the hit
 * object in itemToInteract and canInteract for other scripts to poll.
 */
using UnityEngine;

public class Interact : MonoBehaviour
{   
    public bool canBeInteracted = false;
    [Header("Interact prefs (if on item)")]
    public GameObject item;

    [Header("Interact prefs (if on player)")]
    public GameObject player;
    public float interactionDistance = 2f;
    public GameObject itemToInteract;
    public bool canInteract = false;

    [Header("Reference")]
    bool willWork = true;

    private void Start()
    {
        // Setting both roles disables Update for good.
        if (item != null && player != null)
        {
            Debug.LogError("[Interact] It can be only item or player, not both");
            willWork = false;
        }

        if (item != null)
        {
            // A missing collider is only logged; the ray can't hit the item.
            if (!item.TryGetComponent<Collider>(out _))
            {
                Debug.LogError("[Interact] Item " + item.name + " to interact must have a collider");
            }
        }


    }

    void Update()
    {
        if (willWork)
        {   
            if (player != null)
            {                
                // Integer division: a width of 1921 gives 960.
                Vector3 screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0); 

                Ray ray = Camera.main.ScreenPointToRay(screenCenter);
                RaycastHit hit;

                // The hit object needs its own Interact with canBeInteracted set and item
                // assigned. itemToInteract is the collider's object, not target.item.
                if (Physics.Raycast(ray, out hit, interactionDistance) && hit.collider.TryGetComponent<Interact>(out Interact target) && target.canBeInteracted && target.item != null)
                {
                    this.canInteract = true;
                    this.itemToInteract = hit.collider.gameObject;
                }
                else
                {   
                    this.canInteract = false;
                    // Cleared on a miss, so readers see null when nothing is aimed at.
                    this.itemToInteract = null;

                }
            }
        }
    }
}
