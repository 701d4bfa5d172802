/*
 * Holds the values a Campfire reads when this item is fed to it: fuel amount and an optional
 * radius boost with its duration.
 */
using UnityEngine;

public class Fuel : MonoBehaviour
{
    [Header("Fuel prefs")]
    public float ammount = 1f;
    public float radiusBoost = 0f;
    public float boostTime = 0f;
    public bool canBurn = true;

}
