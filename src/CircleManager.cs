/*
 * Spawns a temporary tinted circle at a point, scaled to a radius and destroyed after a given
 * time, unless drawing is switched off.
 */
using UnityEngine;

public class CircleManager : MonoBehaviour
{
    [SerializeField]
    GameObject circle;
    [SerializeField]
    bool drawingDisabled = false;

    public void drawCircle(Vector3 position, Color color, float radius = 1f, float time = 1f, float alpha = 0.4f)
    {
        if (drawingDisabled) return;

        GameObject newCircle = Instantiate(circle, position, Quaternion.identity);
        SpriteRenderer rendererComponent = newCircle.GetComponent<SpriteRenderer>();

        // Color is a struct, so overriding alpha leaves the caller's colour untouched.
        color.a = alpha;
        rendererComponent.color = color;

        // Scale is the diameter, so radius 1 gives scale 2.
        newCircle.transform.localScale = new Vector3(radius * 2, radius * 2, 1);
        Destroy(newCircle, time);
    }

    public void enableDrawing()
    {
        drawingDisabled = false;
    }

    public void disableDrawing()
    {
        drawingDisabled = true;
    }
}
