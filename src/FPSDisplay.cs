/*
 * Shows frames per second as the mean of 21 per-frame rates, using unscaled time so it keeps
 * updating while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    private int frames = 0;
    private float time = 0;

    [SerializeField]Text text;



    // Update is called once per frame
    void Update() {
        if(frames > 20) {
            text.text = (time / frames).ToString("F0") + " FPS";
            time = 0;
            frames = 0;
        }

        time += 1 / Time.unscaledDeltaTime;
        frames++;
    }
}
