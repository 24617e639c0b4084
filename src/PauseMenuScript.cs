/*
 * Pauses and resumes the game from the Pause input or UI buttons by zeroing Time.timeScale,
 * showing the pause menu and freezing the highlighter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class PauseMenuScript : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject howToPlay;
    [SerializeField] private HighlighterScript highlighter;
    private PlayerControls playerControls;
    private bool isPaused;
    /// <summary>
    /// Holds the time scale captured by Pause and restored by Resume; it stays 0 until Pause has
    /// run once.
    /// </summary>
    private float regularSpeed;

    private void Awake()
    {
        playerControls = new PlayerControls();
        // The callback is registered once here; OnEnable and OnDisable only switch the action on
        // and off.
        playerControls.Gameplay.Pause.performed += _ => Toggle();
    }

    private void OnEnable()
    {
        playerControls.Gameplay.Pause.Enable();
    }

    private void OnDisable()
    {
        playerControls.Gameplay.Pause.Disable();
    }

    public void Toggle()
    {
        if (isPaused)
            Resume();
        else
            Pause();
    }

    public void Resume()
    {
        howToPlay.SetActive(false);
        pauseMenu.SetActive(false);
        highlighter.UnFreeze();
        Time.timeScale = regularSpeed;
        isPaused = false;
    }

    public void Pause()
    {
        pauseMenu.SetActive(true);
        highlighter.Freeze();
        regularSpeed = Time.timeScale;
        Time.timeScale = 0;
        isPaused = true;
    }

    public void ExitButtonFunction()
    {
        Debug.Log("QUIT");
        Application.Quit();
    }

    public void MainMenuButtonFunction()
    {
        // Resume runs first because Time.timeScale carries over to the loaded scene and would
        // otherwise stay at 0.
        Resume();
        SceneManager.LoadScene("Main menu");
    }
}
