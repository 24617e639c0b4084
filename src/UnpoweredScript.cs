/*
 * Shows the unpowered icon while this component is disabled and hides it while enabled; a missing
 * icon is ignored.
 */
using UnityEngine;

public class UnpoweredScript : MonoBehaviour
{
    [SerializeField] private GameObject unpoweredIcon;

    private void OnEnable()
    {
        if (unpoweredIcon != null)
            unpoweredIcon.SetActive(false);
    }

    private void OnDisable()
    {
        if (unpoweredIcon != null)
            unpoweredIcon.SetActive(true);
    }
}
