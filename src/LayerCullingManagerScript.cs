/*
 * Shows, hides or flips a named layer in the main camera's culling mask, and logs a message when
 * no such layer exists. EnergyHighlight starts hidden.
 */
using UnityEngine;

public class LayerCullingManagerScript : MonoBehaviour
{
    public void Start()
    {
        Hide("EnergyHighlight");
    }

    public void Show(string layerName)
    {
        if (LayerMask.NameToLayer(layerName) > -1)
        { 
            // Shift binds tighter than | and ^, so only that layer's bit changes, e.g. layer 8
            // sets bit value 256.
            Camera.main.cullingMask = Camera.main.cullingMask | 1 << LayerMask.NameToLayer(layerName);
        }
        else
        {
            Debug.Log("There is no such layer");
        }
    }

    public void Hide(string layerName)
    {
        if (LayerMask.NameToLayer(layerName) > -1)
        {
            Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << LayerMask.NameToLayer(layerName));
        }
        else
        {
            Debug.Log("There is no such layer");
        }
    }

    public void Toggle(string layerName)
    {
        if (LayerMask.NameToLayer(layerName) > -1)
        {
            Camera.main.cullingMask = Camera.main.cullingMask ^ 1 << LayerMask.NameToLayer(layerName);
        }
        else
        {
            Debug.Log("There is no such layer");
        }
    }
}
