/*
 * Pans the camera with the Move input and changes its orthographic size with the Zoom input,
 * clamped between the min and max sizes. Pan speed grows with zoom and is divided by time scale,
 * so panning keeps pace when the game is slowed.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CameraMovementManagerScript : MonoBehaviour
{
    Vector2 movementVector;

    [SerializeField]
    Camera myCamera;

    float camOrthoSize;

    [SerializeField]
    private float minCamOrthoSize = 5f;
    [SerializeField]
    private float maxCamOrthoSize = 20f;
    [SerializeField]
    private float camZoomSpeed = 0.02f;
    [SerializeField]
    private float cameraMovementSpeed = 1;

    PlayerControls playerControls;

    void Awake()
    {
        camOrthoSize = myCamera.orthographicSize;

        playerControls = new PlayerControls();

        // Speed is fixed when Move fires, using the zoom at that moment, so at size 15 the input
        // is doubled.
        playerControls.Gameplay.Move.performed += context => movementVector = context.ReadValue<Vector2>() * (camOrthoSize / 15 + 1);
        playerControls.Gameplay.Move.canceled += _ => movementVector = Vector2.zero;

        playerControls.Gameplay.Zoom.performed += context => zoom(context.ReadValue<Vector2>().y);
    }

    void OnEnable()
    {
        playerControls.Gameplay.Move.Enable();
        playerControls.Gameplay.Zoom.Enable();
    }

    void OnDisable()
    {
        playerControls.Gameplay.Move.Disable();
        playerControls.Gameplay.Zoom.Disable();
    }

    void Update()
    {
        // Time scale is floored at 0.1, so at scale 0.5 the speed doubles and at 0 it is ten
        // times, not infinite.
        myCamera.transform.Translate(movementVector * Time.deltaTime * cameraMovementSpeed * (1 / Mathf.Max(Time.timeScale, 0.1f)));
    }

    void zoom(float zoomValue)
    {
        // The step is proportional to the current size, and positive scroll shrinks it, e.g. 15 -
        // 120 * (15 / 15) * 0.02 = 12.6.
        camOrthoSize = Mathf.Max(minCamOrthoSize, Mathf.Min(maxCamOrthoSize, camOrthoSize + (-zoomValue) * (camOrthoSize / 15) * camZoomSpeed));
        myCamera.orthographicSize = camOrthoSize;
    }
}
