/*
 * Provides static access to on-screen warnings. Start caches the WarningSystemScript on the object
 * named WarningSystem, and both displayWarning overloads forward to it. Calls made before that or
 * while the application is quitting are silently dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningSystem : MonoBehaviour
{
    private static WarningSystemScript warningSystem;

    private void Start()
    {
        warningSystem = GameObject.Find("WarningSystem").GetComponent<WarningSystemScript>();
    }

    public static void displayWarning(string warningText, float warningTime = 5)
    {
        if (warningSystem != null && !QuitCheckerScript.AppIsQuitting)
            warningSystem.displayWarning(warningText, warningTime);
    }

    public static void displayWarning(string warningText, Color warningColor, float warningTime = 5)
    {
        if (warningSystem != null && !QuitCheckerScript.AppIsQuitting)
            warningSystem.displayWarning(warningText, warningColor, warningTime);
    }
}
