/*
 * Menu button handlers: one quits the application, the other loads the scene whose name the button
 * passes in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour{    
    public void ExitButtonFunction() {
        Debug.Log("QUIT");
        Application.Quit();
    }



    public void SelectScene(string SceneName) {
		SceneManager.LoadScene(SceneName);
    }
}
