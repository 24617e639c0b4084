/*
 * Shows one warning text at a time and hides it after warningTime seconds; the overload without a
 * color uses ResourceData.noneColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningSystemScript : MonoBehaviour
{
    [SerializeField] private Text warning;

    public void displayWarning(string warningText, float warningTime)
    {
        // Dropping the previous pending hideWarning keeps an older timer from hiding this newer
        // warning early.
        CancelInvoke();

        warning.gameObject.SetActive(true);
        warning.text = warningText;
        warning.color = ResourceData.noneColor;
        Invoke("hideWarning", warningTime);
    }

    public void displayWarning(string warningText, Color warningColor, float warningTime)
    {
        CancelInvoke();

        warning.gameObject.SetActive(true);
        warning.text = warningText;
        warning.color = warningColor;
        Invoke("hideWarning", warningTime);
    }

    private void hideWarning()
    {
        warning.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
