using UnityEngine;

/// <summary>
/// This script contains a static bool that is set to true when the game is quit.
/// This is used to prevent the game from trying to save when it is quit.
/// </summary>
public class QuitCheckerScript : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads and can be read from any script without a
    /// reference to this component.
    /// </summary>
    public static bool AppIsQuitting = false;

    private void Start()
    {
        // A static survives domain state in the editor when domain reload is off, so a previous
        // quit could leave it true.
        AppIsQuitting = false; // To make sure it is false
    }

    private void OnApplicationQuit()
    {
        AppIsQuitting = true;
    }
}
