/*
 * Shows the info panel of a building clicked on the grid, unless the pointer is over UI or a build
 * choice is active. The panel is the ActiveInfoCommunicator child under the building's OtherParts
 * child. Only one panel is shown at a time, and it is kept in activeCommunicator so the next click
 * can hide it.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class UIStatusManagerScript : MonoBehaviour
{
    private PlayerControls playerControls;
    private Transform activeCommunicator;
    private bool isToBuildSelected;

    private void Awake()
    {
        playerControls = new PlayerControls();
        isToBuildSelected = false;

        // The Unselect input only clears the build flag; it does not hide the open info panel.
        playerControls.Gameplay.Unselect.performed += _ => setIsToBuildSelected(false);

        playerControls.Gameplay.Select.performed += _ => selectBuildingToGetInfo();
    }

    private void OnEnable()
    {
        playerControls.Gameplay.Unselect.Enable();
        playerControls.Gameplay.Select.Enable();
    }

    private void OnDisable()
    {
        playerControls.Gameplay.Unselect.Disable();
        playerControls.Gameplay.Select.Disable();
    }

    public void setIsToBuildSelected(bool newValue)
    {
        isToBuildSelected = newValue;
    }

    private bool getIsToBuildSelected()
    {
        return isToBuildSelected;
    }

    private void unselect()
    {
        if (activeCommunicator != null)
        {
            activeCommunicator.gameObject.SetActive(false);
            activeCommunicator = null;
        }
    }

    private void selectBuildingToGetInfo()
    {
        if (!EventSystem.current.IsPointerOverGameObject() && !isToBuildSelected)
        {
            // The old panel is hidden before the lookup, so clicking empty ground or a building
            // without that child leaves no panel shown.
            unselect();
            Collider2D buildingCollider = Physics2D.OverlapPoint(ActionManagerScript.getMouseGridPosition(), LayerMask.GetMask("Buildings"));
            if (buildingCollider != null)
            {
                Transform otherParts = buildingCollider.transform.Find("OtherParts");
                if (otherParts != null)
                    activeCommunicator = otherParts.Find("ActiveInfoCommunicator");

                if (activeCommunicator != null)
                    activeCommunicator.gameObject.SetActive(true);
            }
        }
    }
}
