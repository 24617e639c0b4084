/*
 * Gives the game one Gameplay set of input actions. Each action is created once with a fixed name,
 * a button or value type and one binding path. Callers subscribe to an action's events and enable
 * it before it responds.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions: map Gameplay, each action bound as a player uses it.
/// </summary>
public class PlayerControls
{
    public GameplayActions Gameplay { get; } = new GameplayActions();

    public class GameplayActions
    {
        /// <summary>
        /// Build and Select share the left mouse button, so one click performs both whenever both
        /// are enabled.
        /// </summary>
        public InputAction Build { get; } = new InputAction("Build", InputActionType.Button, "<Mouse>/leftButton");
        public InputAction Select { get; } = new InputAction("Select", InputActionType.Button, "<Mouse>/leftButton");
        public InputAction Unselect { get; } = new InputAction("Unselect", InputActionType.Button, "<Mouse>/rightButton");
        public InputAction HideUI { get; } = new InputAction("HideUI", InputActionType.Button, "<Keyboard>/h");
        public InputAction Pause { get; } = new InputAction("Pause", InputActionType.Button, "<Keyboard>/escape");
        public InputAction Move { get; } = new InputAction("Move", InputActionType.Value, "2DVector(<Keyboard>/w,<Keyboard>/a,<Keyboard>/s,<Keyboard>/d)");
        public InputAction Zoom { get; } = new InputAction("Zoom", InputActionType.Value, "<Mouse>/scroll");
    }
}
