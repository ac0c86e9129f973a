/*
 * Groups the movement, pick-up/put-down and action inputs under PlayerActions; Enable turns each
 * on, and Move keeps one shared instance that the example presses and releases.
 */
using UnityEngine.InputSystem;

// By hand, what Unity generates from the input actions asset
public class PlayerInputActions
{
    public PlayerActionsActions PlayerActions = new PlayerActionsActions();

    public void Enable()
    {
        PlayerActions.Movement.Enable();
        PlayerActions.PickUpPutDown.Enable();
        PlayerActions.Action.Enable();
    }

    public class PlayerActionsActions
    {
        public InputAction Movement = new InputAction();
        public InputAction PickUpPutDown = new InputAction();
        public InputAction Action = new InputAction();
    }
}
