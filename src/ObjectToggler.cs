/*
 * Flips this object's active state based on its own activeSelf.
 */
using UnityEngine;

public class ObjectToggler : MonoBehaviour
{
    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
