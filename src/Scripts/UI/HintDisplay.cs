/*
 * Shows a hint by setting the text and activating the text's object, and hides it by deactivating
 * that object; ShowTimedHint, run as a coroutine, shows the hint, waits the given seconds, then
 * hides it.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class HintDisplay : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private TextMeshProUGUI hintText;

    public void DisplayHint(string text)
    {
        hintText.text = text;
        hintText.gameObject.SetActive(true);
    }

    public void HideHint()
    {
        hintText.gameObject.SetActive(false);
    }

    public IEnumerator ShowTimedHint(string text, float seconds)
    {
        DisplayHint(text);
        yield return new WaitForSeconds(seconds);
        HideHint();
    }
}
