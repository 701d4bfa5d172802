/*
 * A toggled lighter that burns fuel while held and lets the player light a campfire. Use switches
 * between the in-use state (renderer and collider hidden, object active) and put away. While in
 * use, Update spends fuel over time and allows lighting only when the player's Interact target is
 * tagged Campfire, showing the key hint. Pressing campfireLightKey then sets that Campfire's
 * isWorking. Running out of fuel ends use and sets canUse to false.
 */
using UnityEngine;

public class Lighter : MonoBehaviour, IUse
{
    [Header("Lighter Settings")]
    public float fuelAmount = 100f;
    public float fuelConsumptionRate = 1f;
    public bool isInUse = false;
    public bool canUse = true;
    public bool canLightCampfire = false;
    public KeyCode campfireLightKey = KeyCode.F;
    private bool hintEnabled = false;
    

    [Header("General")]
    public Renderer lighterRenderer;

    [Header("References")]
    [SerializeField] private Interact interact;
    [SerializeField] private HintDisplay hintDisplay;
    
    
    public void Use()
    {   
        // Putting the lighter away takes the second branch and still works after canUse is false.
        if (canUse == true && isInUse == false)
        {
            if (gameObject.TryGetComponent<Collider>(out Collider handsColider) && lighterRenderer != null)
            {
                lighterRenderer.enabled = false;
                handsColider.enabled = false;
                gameObject.SetActive(true);
                isInUse = true;
            }
        }
        else if (isInUse == true)
        {   
            if (gameObject.TryGetComponent<Collider>(out Collider handsColider) && lighterRenderer != null)
            {
                lighterRenderer.enabled = true;
                handsColider.enabled = true;
                // An inactive object gets no Update, so fuel is spent only while in use.
                gameObject.SetActive(false);
                isInUse = false;
            }
        }
            
    }

    public void Update()
    {
        if (isInUse == true)
        {   
            // Overwritten below in the same frame by the target check.
            canLightCampfire = true;
            fuelAmount -= fuelConsumptionRate * Time.deltaTime;
            // Clamps at 0 and sets canUse to false, so Use can't start it again.
            if (fuelAmount <= 0)
            {
                fuelAmount = 0;
                isInUse = false;
                canUse = false;
            }

            // The null check must come before CompareTag.
            if (interact.itemToInteract != null && interact.itemToInteract.CompareTag("Campfire"))
            {   
                canLightCampfire = true;
                
                if (!hintEnabled)
                {   
                    // Shows the key name in brackets, such as "[F]".
                    hintDisplay.DisplayHint("[" + campfireLightKey + "]");
                    hintEnabled = true;
                }
            }
            else
            {
                canLightCampfire = false;
                
                if (hintEnabled)
                {
                    hintDisplay.HideHint();   
                    hintEnabled = false;
                }
            }
        }
        else
        {
            canLightCampfire = false;            
        }


        // canLightCampfire is true only when a Campfire-tagged target is set, so itemToInteract is
        // non-null here.
        if (Input.GetKeyDown(campfireLightKey) && canLightCampfire)
        {   
            // A Campfire-tagged target with no Campfire component is ignored.
            if (interact.itemToInteract.TryGetComponent<Campfire>(out Campfire campfire))
            {   
                campfire.isWorking = true;
            }
        }
    }

}
