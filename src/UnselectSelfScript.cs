/*
 * Deactivates its own GameObject on the Unselect input. That deactivation runs OnDisable, which
 * turns the action off until the object is enabled again.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class UnselectSelfScript : MonoBehaviour
{
    private PlayerControls playerControls;

    private void Awake()
    {
        playerControls = new PlayerControls();

        playerControls.Gameplay.Unselect.performed += _ => this.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        playerControls.Gameplay.Unselect.Enable();
    }

    private void OnDisable()
    {
        playerControls.Gameplay.Unselect.Disable();
    }
}
