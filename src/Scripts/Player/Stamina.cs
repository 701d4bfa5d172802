/*
 * Holds stamina, which PlayerMovement drains while running; staminaIncrease adds to it, capped at
 * maxStamina.
 */
using UnityEngine;

public class Stamina : MonoBehaviour
{
    [Header("Stamina prefs")]
    public float stamina = 100f;
    public float maxStamina = 100f;

    public void staminaIncrease(float amount)
    {
        stamina = Mathf.Min(stamina + amount, maxStamina);
    }
}
