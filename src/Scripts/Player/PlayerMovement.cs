/*
 * Moves the player across the ground plane with W, A, S and D, relative to its flattened facing,
 * at speed, or at runSpeed while LeftShift is held and stamina is above zero, draining
 * runStaminaCost per second.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Movement prefs")]
    public float speed = 3f;
    public float runSpeed = 6f;
    public float runStaminaCost = 10f;

    [Header("References")]
    [SerializeField] private Stamina stamina;

    private void Update()
    {
        Vector3 forward = new Vector3(transform.forward.x, 0f, transform.forward.z).normalized;
        // Forward turned a quarter to the right seen from above: (0, 0, 1) gives (1, 0, 0).
        Vector3 right = new Vector3(forward.z, 0f, -forward.x);
        Vector3 direction = Vector3.zero;

        if (Input.GetKey(KeyCode.W)) direction += forward;
        if (Input.GetKey(KeyCode.S)) direction -= forward;
        if (Input.GetKey(KeyCode.D)) direction += right;
        if (Input.GetKey(KeyCode.A)) direction -= right;

        if (direction.magnitude == 0f)
        {
            return;
        }

        bool running = Input.GetKey(KeyCode.LeftShift) && stamina.stamina > 0f;
        if (running)
        {
            stamina.stamina = Mathf.Max(stamina.stamina - runStaminaCost * Time.deltaTime, 0f);
        }

        transform.position += direction.normalized * (running ? runSpeed : speed) * Time.deltaTime;
    }
}
