/*
 * Applies the inspector time scale on enable; setSpeed applies any other value.
 */
using UnityEngine;

public class TimeSpeedScript : MonoBehaviour
{
    [SerializeField] float timeSpeed = 1;

    private void OnEnable()
    {
        Time.timeScale = timeSpeed;
    }

    public void setSpeed(float speed)
    {
        Time.timeScale = speed;
    }
}
