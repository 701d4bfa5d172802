/*
 * PlaySound plays the one assigned clip through the assigned audio source as a one-shot.
 */
using UnityEngine;

public class ImpulseSound : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clip;

    public void PlaySound()
    {
        audioSource.PlayOneShot(clip);
    }
}
