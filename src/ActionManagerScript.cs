/*
 * Places the selected building prefab on the grid cell under the mouse when the Build input fires.
 * It only builds if the pointer is not over UI, the cell is free and the cell lies inside a
 * building area. setBuilding stores the prefab and shows the EnergyHighlight layer, and
 * setBuildingToNull, also bound to Unselect, clears it and hides that layer again. Awake must
 * create the input actions before OnEnable can enable them.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class ActionManagerScript : MonoBehaviour
{
    PlayerControls playerControls;
    Transform building;

    [SerializeField]
    private LayerCullingManagerScript layerCullingManager;
    [SerializeField]
    private GameObject ui;

    public void setBuilding(Transform newBuilding)
    {
        building = newBuilding;

        layerCullingManager.Show("EnergyHighlight");
    }

    public void setBuildingToNull()
    {
        building = null;

        layerCullingManager.Hide("EnergyHighlight");
    }

    void toggleUI()
    {
        if (ui.activeSelf)
        {
            ui.SetActive(false);
        }
        else
        {
            ui.SetActive(true);
        }
    }

    void Awake()
    {
        playerControls = new PlayerControls();
        // Build does nothing until setBuilding has supplied a prefab, because performAction checks
        // building for null.
        playerControls.Gameplay.Build.performed += _ => performAction();
        playerControls.Gameplay.Unselect.performed += _ => setBuildingToNull();
        playerControls.Gameplay.HideUI.performed += _ => toggleUI();
    }

    void OnEnable()
    {
        playerControls.Gameplay.Build.Enable();
        playerControls.Gameplay.Unselect.Enable();
        playerControls.Gameplay.HideUI.Enable();
    }

    void OnDisable()
    {
        playerControls.Gameplay.Build.Disable();
        playerControls.Gameplay.Unselect.Disable();
        playerControls.Gameplay.HideUI.Disable();
    }



    void performAction()
    {
        // IsPointerOverGameObject keeps a click on a UI element from also placing a building
        // behind it.
        if(building != null && !EventSystem.current.IsPointerOverGameObject())
        {
            attemptToBuildAtCoursor();
        }
    }

    public static Vector3 getMouseGridPosition()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        // Rounding snaps to whole world units, e.g. (3.6, -1.4) becomes (4, -1), and z is 0 so the
        // probe and the new instance sit on the 2D plane.
        return new Vector3(Mathf.RoundToInt(mousePosition.x), Mathf.RoundToInt(mousePosition.y), 0);
    }

    private bool attemptToBuildAtCoursor()
    {
        Vector3 position = getMouseGridPosition();

        BoxCollider2D collider = building.GetComponent<BoxCollider2D>();
        LayerMask buildingLayerMask = LayerMask.GetMask("Buildings", "Enemies", "Ruins", "Holes");

        // The probe box is the prefab collider's size.
        Collider2D buildingCollider = Physics2D.OverlapBox(position, collider.size, 0, buildingLayerMask);

        LayerMask areaLayerMask = LayerMask.GetMask("BuildingAreas");

        // Both probes use the same box, and occupancy is checked first, so a cell that is both
        // occupied and inside an area gets the occupied warning.
        Collider2D areaCollider = Physics2D.OverlapBox(position, collider.size, 0, areaLayerMask);

        if (buildingCollider != null)
        {
            WarningSystem.displayWarning("Warning: This tile is already occupied");
            return false;
        }

        if (areaCollider != null)
        {
            Instantiate(building, position, Quaternion.identity);
            return true;
        }
        else
        {
            WarningSystem.displayWarning("Warning: This tile is not within building area");
            return false;
        }
    }
}
