/*
 * Moves its object by the movement input times speed per second, except while the player is dead;
 * Awake creates the shared input.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public static PlayerInputActions inputAction;

    public float speed;

    void Awake()
    {
        inputAction = new PlayerInputActions();
        inputAction.Enable();
    }

    void Update()
    {
        if (Player.Dead)
        {
            return;
        }
        transform.position += (Vector3)(inputAction.PlayerActions.Movement.ReadValue<Vector2>() * speed * Time.deltaTime);
    }
}
