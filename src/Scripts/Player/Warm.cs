/*
 * Each frame warmth rises at warmingRate per second while isWarming is set and otherwise falls at
 * coldRate, held within 0 and maxWarm; getWarm adds a lump capped at maxWarm.
 */
using UnityEngine;

public class Warm : MonoBehaviour
{
    [Header("Warm prefs")]
    public float warm = 50f;
    public float maxWarm = 100f;
    public float coldRate = 0.1f;
    public float warmingRate = 1f;

    [Header("Warm state")]
    public bool isWarming = false;

    private void Update()
    {
        float change = isWarming ? warmingRate : -coldRate;
        warm = Mathf.Clamp(warm + change * Time.deltaTime, 0f, maxWarm);
    }

    public void getWarm(float amount)
    {
        warm = Mathf.Min(warm + amount, maxWarm);
    }
}
