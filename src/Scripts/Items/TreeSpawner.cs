/*
 * Scatters count copies of a prefab on ground-tagged surfaces within radius of the spawner. Each
 * try picks a random direction and distance, casts a ray downward from rayHeight above, and places
 * a tree at the hit point with optional random yaw and scale. Misses and hits on other tags use up
 * a try, and tries are capped at 20 per requested tree. Context menu entries run Spawn and destroy
 * the children of the parent transform.
 */
using UnityEngine;

public class TreeSpawner : MonoBehaviour
{
    [Header("What to spawn")]
    public GameObject treePrefab;
    public int count = 20;

    [Header("Where to spawn")]
    public float radius = 15f;
    public float rayHeight = 200f;
    public string groundTag = "Ground";

    [Header("Optional")]
    public Transform parent;

    [Header("Random look")]
    public Vector2 scaleRange = new Vector2(0.9f, 1.2f);
    public bool randomYaw = true;

    [Header("Density / clustering")]
    [Tooltip("Чем меньше - тем кучнее (точки чаще рядом с центром). 1 = равномерно.")]
    [Range(0.1f, 1f)] public float clusterFactor = 0.45f;
    public LayerMask groundMask = ~0;

    public void Spawn()
    {
        if (treePrefab == null) return;

        int placed = 0;
        int tries = 0;
        // 20 trees allow up to 400 tries, so Spawn ends even when little ground is found.
        int maxTries = count * 20;

        while (placed < count && tries < maxTries)
        {
            tries++;

            // random point inside circle
            Vector2 d = Random.insideUnitCircle;

            // дистрибуция с центром
            float distance = Mathf.Pow(Random.value, clusterFactor) * radius;

            // Only the direction of d is used; the distance comes from the power curve above. A
            // roll of 0.25 with a factor of 0.45 gives about 0.54, which is about 8.0 units at
            // radius 15.
            Vector2 offset = d.normalized * distance;

            // raycast start
            Vector3 rayStart = transform.position + new Vector3(offset.x, rayHeight, offset.y);

            // The ray covers twice rayHeight, finding ground from rayHeight above the spawner's
            // height down to rayHeight below it.
            if (Physics.Raycast(rayStart, Vector3.down, out RaycastHit hit, rayHeight * 2f, groundMask))
            {
                // Ground on the mask but without groundTag uses up a try and places nothing.
                if (!hit.collider.CompareTag(groundTag))
                    continue;

                // rotation
                Quaternion rot = randomYaw ? Quaternion.Euler(0f, Random.Range(0f, 360f), 0f) : Quaternion.identity;

                // spawn
                GameObject obj = Instantiate(treePrefab, hit.point, rot, parent);

                // scale
                float s = Random.Range(scaleRange.x, scaleRange.y);
                // Multiplies the prefab's own scale, so 0.9 to 1.2 is relative to it.
                obj.transform.localScale *= s;

                placed++;
            }
        }

        // placed is below count when tries ran out.
        Debug.Log("[TreeSpawner] Spawned: " + placed + "/" + count + ", tries: " + tries);
    }

    [ContextMenu("Spawn Trees")]
    void SpawnFromContext() => Spawn();

    [ContextMenu("Clear Spawned (children)")]
    void ClearChildren()
    {
        // With no parent set, this clears the spawner's own children.
        Transform t = parent != null ? parent : transform;
        // Runs backward because DestroyImmediate removes each child at once, which would shift the
        // indices ahead.
        for (int i = t.childCount - 1; i >= 0; i--)
            DestroyImmediate(t.GetChild(i).gameObject);
    }
}
