/*
 * Lets the player sleep through the night and saves or loads player and environment state with
 * EasyFileSave. Start loads saved data. Update allows sleep only at night, and E on the tent
 * starts Sleep. Sleep shows a UI, waits skipTime, charges the campfire and the player's warmth for
 * the rest of the cycle through campfireDCalc, rolls an event, jumps the clock to toSkipTime and
 * then saves. ForceLoadData and ForceSaveData use matching keys in the player_data and
 * enviroment_data stores. They reach the campfire and world items through the scene manager's
 * ItemCollector.
 */
using System;
using System.Collections;
using TigerForge;
using UnityEngine;

public class Tent : MonoBehaviour, SaveCalls
{
    /// <summary>
    /// Keeps a second sleep from starting and freezes canSleep while the clock jumps.
    /// </summary>
    private bool isSleeping = false;

    [Header("Tent prefs")]
    public float toSkipTime;
    /// <summary>
    /// Real seconds the sleep UI stays up.
    /// </summary>
    public float skipTime;
    /// <summary>
    /// Percent chance, compared against a roll from 0 to 100.
    /// </summary>
    [Range(0, 100)]public float eventChance;
    public bool canSleep = false;
    
    [Header("Save")]
    private EasyFileSave savePD;
    private EasyFileSave saveED;
    private EasyFileSave saveWD;

    [Header("References")]
    [SerializeField] private TimeCycle cycle;
    public GameObject player;
    public GameObject scenemanager;

    [Header("UI")]
    [SerializeField] private GameObject whileSleepUi;



    private void Awake()
    {
        // Created in Awake so they exist before Start loads.
        savePD = new EasyFileSave("player_data");
        saveED = new EasyFileSave("enviroment_data");
        saveWD = new EasyFileSave("world_data");
    }

    private void Start()
    {
        ForceLoadData(player, scenemanager);
    }

    public IEnumerator Sleep()
    {
        isSleeping = true;
        whileSleepUi.SetActive(true);
        yield return new WaitForSeconds(skipTime);
        
        // Runs before the clock jump, so it charges the time left in the current cycle.
        campfireDCalc(player, scenemanager);

        // The increase stays in the field. Starting at 10 with dayCount 3, the chance is 16 on the
        // first sleep and 22 on the next.
        eventChance += cycle.dayCount * 2f;
        // A chance of 100 or more always triggers; the result is only logged.
        if (UnityEngine.Random.Range(0f, 100f) <= eventChance)
        {
            Debug.Log("Something happened during sleep...");
        }
        else
        {
            Debug.Log("You slept well and nothing bad happened");
        }

        cycle.elapsedTime = toSkipTime;
        // The cycle counts the morning two frames on: save it with the morning
        yield return null;
        yield return null;
        ForceSaveData(player, scenemanager);
        whileSleepUi.SetActive(false);
        isSleeping = false;
    }
    
    /// <summary>
    /// Spends campfire fuel for the rest of the cycle and chills the player for any time not
    /// covered. With a 720 cycle, elapsed 500, rate 1 and fuel 100, timeLeft is 220 and durability
    /// is 100. Fuel becomes 0 and warmth drops by 120 × coldRate. With fuel 300, fuel becomes 80
    /// and warmth is unchanged.
    /// </summary>
    public void campfireDCalc(GameObject player, GameObject sceneManager)
    {   
        // Without an ItemCollector on the scene manager, neither fuel nor warmth changes.
        if (sceneManager.TryGetComponent<ItemCollector>(out ItemCollector itemCollector))
        {   
            Campfire campfire = itemCollector.campfire.GetComponent<Campfire>();
         
            if (campfire.isWorking)
            {
                campfire.durability = campfire.fuel / campfire.fuelConsumptionRate;              
            
                float timeLeft = cycle.cycleLenght - cycle.elapsedTime;
                if (campfire.durability < timeLeft)
                {
                   campfire.fuel = 0f;

                    if (player.TryGetComponent<Warm>(out Warm playerWarm))
                    {   
                        // The absolute difference equals the unwarmed time, timeLeft minus
                        // durability.
                        playerWarm.warm -= Mathf.Abs(campfire.durability - timeLeft) * playerWarm.coldRate;
                    }

                }
                else if (campfire.durability >= timeLeft)
                {
                   campfire.fuel = campfire.fuel - timeLeft * campfire.fuelConsumptionRate;
                }
            }
            else 
            {
                // An unlit fire gives no cover, so the whole remaining time is charged.
                if (player.TryGetComponent<Warm>(out Warm playerWarm))
                {   
                    playerWarm.warm -= (cycle.cycleLenght - cycle.elapsedTime) * playerWarm.coldRate;
                }
            }

        }
        
    }

    public void ForceLoadData(GameObject player, GameObject sceneManager)
    {
        // Runs only if both stores load; otherwise the scene keeps its current values.
        if(savePD.Load() && saveED.Load()){
            
            if (player.TryGetComponent<Warm>(out Warm playerWarm) && player.TryGetComponent<Inventory>(out Inventory playerInventory) && player.TryGetComponent<Transform>(out Transform transform))
            {
                playerWarm.warm = savePD.GetFloat("warm");
                // Lists are replaced whole, not merged.
                playerInventory.items = savePD.GetList<ItemClass>("items");
                playerInventory.overloaded = savePD.GetBool("overload");
                playerInventory.backpackOnNow = savePD.GetList<Backpack>("backpack");
                playerInventory.currentLoad = savePD.GetFloat("currentLoad");
                player.transform.position = savePD.GetUnityVector3("position");
             
            }
            Debug.Log("Player data succesfully loaded");

            if (sceneManager.TryGetComponent<ItemCollector>(out ItemCollector itemCollector))
            {   
                Campfire campfire = itemCollector.campfire.GetComponent<Campfire>();
                
                campfire.fuel = saveED.GetFloat("campfire_fuel");
                campfire.warmingRadius = saveED.GetFloat("campfire_radius");
                campfire.isWorking = saveED.GetBool("campfire_isWorking");

                itemCollector.worldItems = saveED.GetList<ItemClass>("items_list");

                // Restored into this tent's cycle, while ForceSaveData reads itemCollector.cycle.
                // Both must be the same TimeCycle for the values to round-trip.
                cycle.elapsedTime = saveED.GetFloat("time_timeInSec");
                cycle.dayCount =  saveED.GetFloat("time_dayCount");
            }
            Debug.Log("Enviroment data succesfully loaded");
        }
    }

    public void ForceSaveData(GameObject player, GameObject sceneManager)
    {
        // Every GameObject has a Transform, so only Warm and Inventory can fail this check.
        if (player.TryGetComponent<Warm>(out Warm playerWarm) && player.TryGetComponent<Inventory>(out Inventory playerInventory) && player.TryGetComponent<Transform>(out Transform transform))
        {
            savePD.Add("warm", playerWarm.warm);
            savePD.Add("items", playerInventory.items);
            savePD.Add("overload", playerInventory.overloaded);
            savePD.Add("backpack", playerInventory.backpackOnNow);
            savePD.Add("currentLoad", playerInventory.currentLoad);
            savePD.Add("position", transform.position);
        }
        // Saves even if the player components were missing.
        savePD.Save();
        Debug.Log("Player data succesfully saved");

        if (sceneManager.TryGetComponent<ItemCollector>(out ItemCollector itemCollector))
        {   
            Campfire campfire = itemCollector.campfire.GetComponent<Campfire>();
            
            saveED.Add("campfire_fuel", campfire.fuel);
            saveED.Add("campfire_radius", campfire.warmingRadius);
            saveED.Add("campfire_isWorking", campfire.isWorking);

            saveED.Add("items_list", itemCollector.worldItems);

            saveED.Add("time_timeInSec", itemCollector.cycle.elapsedTime);
            saveED.Add("time_dayCount", itemCollector.cycle.dayCount);
        }
        saveED.Save();
        Debug.Log("Enviroment data succesfully saved");
    }

    private void Update()
    {   
        // While sleeping, canSleep keeps its value even if isDay flips.
        if ((cycle.isDay == false) && (!isSleeping))
        {
            canSleep = true;
        }
        else if (cycle.isDay == true && !isSleeping)
        {
            canSleep = false;
        }

        if (player.TryGetComponent<Interact>(out Interact playerInteract))
        {
            if (playerInteract.canInteract && playerInteract.itemToInteract == gameObject)
            {
                // E at night while already asleep matches neither branch and does nothing.
                if (Input.GetKeyDown(KeyCode.E) && canSleep == true && !isSleeping)
                {
                    Debug.Log("Sleeping...");
                    StartCoroutine(Sleep());
                }
                else if (Input.GetKeyDown(KeyCode.E) && canSleep == false)
                {
                    Debug.Log("You can't sleep during the day");
                }
            }
        }
    }
}
