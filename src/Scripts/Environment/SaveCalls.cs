/*
 * Forced load and save calls taking the player and scene manager objects.
 */
using UnityEngine;

public interface SaveCalls
{
    void ForceLoadData(GameObject player, GameObject sceneManager);
    void ForceSaveData(GameObject player, GameObject sceneManager);
}
