/*
 * Runs a fuel-burning campfire that warms the player while it is lit and they are inside its
 * trigger sphere. Start sets the sphere radius and starts campfireTick, which waits tickTime,
 * burns fuel while isWorking, sets the player's Warm.isWarming, reapplies warmingRadius to the
 * collider and then starts the next tick. Trigger callbacks keep isPlayerInRange current. Update
 * shows an "[E]" hint when the player aims at the fire holding an item whose name matches
 * fuelType, and E feeds that item's Fuel amount through AddFuel.
 */
using TMPro;
using UnityEngine;

public class Campfire : MonoBehaviour
{
    /// <summary>
    /// Only itemName is compared, so any item with the same name counts as fuel.
    /// </summary>
    public ItemClass fuelType;

    [Header("Campfire prefs")]
    public float fuel = 1000f;
    /// <summary>
    /// Enforced only by AddFuel.
    /// </summary>
    public float maxFuel = 10000f;
    public float fuelConsumptionRate = 1f; 
    /// <summary>
    /// Tent overwrites this with fuel / fuelConsumptionRate, the number of ticks of fuel left.
    /// </summary>
    public float durability = 100f;
    
    public float warmingRate = 1f;
    /// <summary>
    /// Copied to the SphereCollider radius in Start and on every tick.
    /// </summary>
    public float warmingRadius = 5f;

    public float tickTime = 1f;
    [Header("Campfire state")]
    public bool isWorking = false;
    public bool isPlayerInRange = false;
    
    /// <summary>
    /// Ensures DisplayHint and HideHint run once per change instead of every frame.
    /// </summary>
    private bool hintEnabled = false;


    [Header("References")]
    [SerializeField] private GameObject campfireObject;
    [SerializeField] private Interact interact;
    [SerializeField] private Inventory inventory;
    [SerializeField] private Warm playerWarm;
    [SerializeField] private HintDisplay hintDisplay;

    /// <summary>
    /// Start needs a SphereCollider on this object; without one, setting its radius throws.
    /// </summary>
    private SphereCollider workRadius;
    
    private void Start()
    {  
        workRadius = GetComponent<SphereCollider>();  
        
        workRadius.radius = warmingRadius;

        StartCoroutine(campfireTick());
    }
    
    private System.Collections.IEnumerator campfireTick()
    {
        // Waits before burning, so the first fuel is spent tickTime after Start.
        yield return new WaitForSeconds(tickTime);
        
        if (isWorking)
        {
            fuel -= fuelConsumptionRate;
            // Fuel exactly 0 keeps the fire working; it stops on the next tick when the value goes
            // negative and is clamped (1 fuel, rate 1: tick one leaves 0, tick two stops it).
            if (fuel < 0f){
                fuel = 0f;
                isWorking = false;
            }            
        }

        if (isPlayerInRange && isWorking)
        {
            playerWarm.isWarming = true;
        }
        else if (!isPlayerInRange || !isWorking)
        {
            playerWarm.isWarming = false;
        }

        // Picks up radius changes made by RadiusBoost within one tick.
        workRadius.radius = warmingRadius;

        // Each tick starts the next one, which keeps the loop running.
        StartCoroutine(campfireTick());
    }
    
    /// <summary>
    /// Rejects the whole amount when it would exceed maxFuel: at 9500 of 10000, adding 600 returns
    /// false and changes nothing, while adding 500 succeeds.
    /// </summary>
    public bool AddFuel(float amount)
    {
        if (fuel + amount > maxFuel)
        {
            Debug.Log("[Campfire] Fuel overflow prevented");
            return false;
        }
        else
        {
            fuel += amount;
            return true;
        }
    }
    
    /// <summary>
    /// Adds and later subtracts the same amount, so overlapping boosts stack and each removes only
    /// its own share.
    /// </summary>
    public System.Collections.IEnumerator RadiusBoost(float amount, float duration)
    {
        warmingRadius += amount;
        yield return new WaitForSeconds(duration);
        warmingRadius -= amount;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInRange = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInRange = false;
        }
    }

    private void Update()
    {
        // The null check on mountedItem comes before itemName is read.
        if (interact.itemToInteract == this.gameObject && inventory.mountedItem != null && inventory.mountedItem.itemName == fuelType.itemName)
        {   
            if (!hintEnabled)
            {
                hintDisplay.DisplayHint("[E]");
                hintEnabled = true;
            }
            
            if (Input.GetKeyDown(KeyCode.E))
            {
                // A matching item with no Fuel component does nothing when E is pressed.
                if (inventory.mountedItem.TryGetComponent(out Fuel fuelItem))
                {
                    // Only a successful add applies the boost, deletes the item and shows the
                    // message. Rejected fuel stays in hand.
                    if (AddFuel(fuelItem.ammount))
                    {
                        // A boost needs both a positive radius and a positive time.
                        if (fuelItem.radiusBoost > 0f && fuelItem.boostTime > 0f)
                        {
                            StartCoroutine(RadiusBoost(fuelItem.radiusBoost, fuelItem.boostTime));  
                        }
                        
                        inventory.DeleteItem(inventory.mountedItem);
                        
                        StartCoroutine(hintDisplay.ShowTimedHint("Добавлено топливо: +" + fuelItem.ammount, 3f));
                    }
                }
               
            }
        }
        else
        {   
            // Hides the hint once the player looks away or stops holding fuel.
            if (hintEnabled)
            {
                hintDisplay.HideHint();
                hintEnabled = false;
            }
        }
    }
}
