/*
 * Runs the day and night clock. elapsedTime wraps over cycleLenght, which is the day length plus
 * the night length. The first dayLenght seconds count as day and the rest as night. Each frame it
 * sets isDay, counts half days in dayCount, eases the sun's intensity toward a target and rotates
 * the sun across the sky.
 */
using UnityEngine;

public class TimeCycle : MonoBehaviour
{
    [Header("Time Cycle prefs")]
    public float dayLenght = 300f;
    public float nightLenght = 420f;
    /// <summary>
    /// Seconds into the current cycle, kept in the range from 0 up to cycleLenght.
    /// </summary>
    public float elapsedTime;
    public bool isInProgress = true;
    public bool isDay = true;
    /// <summary>
    /// Gains 0.5 at each day or night change, so a full day and night adds 1.
    /// </summary>
    public float dayCount;
    [HideInInspector]
    public float cycleLenght;

    [Header("Sun")]
    public float sunriseAngle = 0f;
    public float sunsetAngle = 190f;
    public float dayIntensivity = 0.8f;
    public float nightIntensivity = 0.2f;
    public float intensityChangeTime = 10f;
    public float sunYaw = 15f;
    [Header("References")]
    [SerializeField] private Light sun;

    
    private bool lastDayState = true;


    private void Start()
    {
        // Computed in Start; the defaults give 300 + 420 = 720.
        cycleLenght = dayLenght + nightLenght;
    }


    private void Update()
    {
        if (isInProgress)
        {   
            // At 719.9 with a 0.2 frame, the value wraps to 0.1, the start of the day.
            elapsedTime = (elapsedTime + Time.deltaTime) % cycleLenght;
        }

        
        // lastDayState is saved before isDay is updated, so a change is counted on the frame after
        // it happens.
        if (lastDayState != isDay)
        {
            dayCount += 0.5f;
        }

        float sunAngle;

        // With the defaults, (0.8 - 0.2) / 10 = 0.06 per second, so a full fade takes 10 seconds.
        float intensityChangeRate = Mathf.Abs(dayIntensivity - nightIntensivity) / intensityChangeTime;

        lastDayState = isDay;
        if (elapsedTime < dayLenght)
        {
            isDay = true;

            sun.intensity = Mathf.MoveTowards(sun.intensity, dayIntensivity, intensityChangeRate * Time.deltaTime); // Sun becomes bright

            // Day runs from 0 to 190 degrees: elapsed 150 of 300 gives 95.
            sunAngle = Mathf.Lerp(sunriseAngle, sunsetAngle, elapsedTime / dayLenght); // Go to sunset
        }
        else
        {
            isDay = false;

            sun.intensity = Mathf.MoveTowards(sun.intensity, nightIntensivity, intensityChangeRate * Time.deltaTime); // Sun becomes dark
            
            // Night runs from 190 to 360 degrees: elapsed 510 gives (510 - 300) / 420 = 0.5, so
            // about 275.
            sunAngle = Mathf.Lerp(sunsetAngle, 360f, (elapsedTime - dayLenght) / nightLenght); // Go to sunrise
        }

        sun.transform.rotation = Quaternion.Euler(sunAngle, sunYaw, 0f); // Rotate the sun
    }

}
