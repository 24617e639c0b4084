/*
 * Moves this object to the grid cell under the mouse each frame, except while Freeze is in effect
 * and until UnFreeze is called.
 */
using UnityEngine;

public class HighlighterScript : MonoBehaviour
{
    private bool isFrozen = false;

    void Update()
    {
        if(!isFrozen)
        {
            gameObject.transform.position = ActionManagerScript.getMouseGridPosition();
        }
    }

    public void Freeze()
    {
        isFrozen = true;
    }
    
    public void UnFreeze()
    {
        isFrozen = false;
    }
}
