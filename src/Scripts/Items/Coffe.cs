/*
 * A single-use coffee that grants a timed speed boost plus optional stamina and warmth. Use hides
 * this renderer and the collider of itemClass's object, activates that object, blocks reuse and
 * starts useItem. useItem waits useTime with a sound, multiplies the walk and run speeds, applies
 * stamina and warmth, and waits for duration. It then resets the speeds to the values taken in
 * Start, restores visibility and deletes the item from the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coffe : MonoBehaviour, IUse
{
    [Header("Effect prefs")]
    public float speedBoost = 1.5f;
    public float duration = 5f;
    public bool regenStamina = true;
    public float staminaRegenAmount = 20f;
    public bool warmPlayer = true;
    public float warmthAmount = 100f;

    [Header("Using prefs")]
    public float useTime = 2f;
    public bool canBeUsed = true;

    [Header("References")]
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private Stamina stamina;
    [SerializeField] private Warm warm;
    [SerializeField] private Inventory inventory;
    [SerializeField] private ItemClass itemClass;
    [SerializeField] private ImpulseSound impulseSound;
    

    /// <summary>
    /// Captured once in Start, then written back after the boost.
    /// </summary>
    private float defaultWalkSpeed;
    private float defaultRunSpeed;


    private void Start()
    {   

        defaultWalkSpeed = playerMovement.speed;
        defaultRunSpeed = playerMovement.runSpeed;

        // Replaces any assigned itemClass with the one on this object.
        if (TryGetComponent<ItemClass>(out ItemClass item))
        {
            this.itemClass = item;
        }
        else
        {
            Debug.LogError("ItemClass component not found on " + gameObject.name);
        }
        
    }

    public void Use()
    {
        // If the collider or renderer is missing, Use does nothing.
        if (canBeUsed == true && itemClass.gameObject.TryGetComponent<Collider>(out Collider handsColider) && TryGetComponent<Renderer>(out Renderer thisRenderer))
        {
            thisRenderer.enabled = false;
            handsColider.enabled = false;
            itemClass.gameObject.SetActive(true);
            // Never set back to true here, which makes the coffee single-use.
            canBeUsed = false;

            StartCoroutine(useItem(handsColider, thisRenderer));
        }   
    }
    public System.Collections.IEnumerator useItem(Collider handsColider, Renderer thisRenderer)
    {     
        // A useTime of 0 or less skips both the sound and the wait.
        if (useTime > 0)
        {   impulseSound.PlaySound();
           yield return new WaitForSeconds(useTime);
        }

        // Speed 4 with a 1.5 boost becomes 6.
        playerMovement.speed *= speedBoost;
        playerMovement.runSpeed *= speedBoost;
        
        if (regenStamina)
        {
            stamina.staminaIncrease(staminaRegenAmount);
        }

        if (warmPlayer)
        {
            warm.getWarm(warmthAmount);
        }

        yield return new WaitForSeconds(duration);

        // Resets to the Start values rather than dividing, so other speed changes made during the
        // boost are overwritten.
        playerMovement.speed = defaultWalkSpeed;
        playerMovement.runSpeed = defaultRunSpeed;

        itemClass.gameObject.SetActive(false);

        handsColider.enabled = true;
        thisRenderer.enabled = true;

        inventory.DeleteItem(itemClass);
    }

}
