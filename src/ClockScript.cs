using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// this function is responsible for showing the game timer top right of the screen
/// </summary>
public class ClockScript : MonoBehaviour
{
    public Text gameTimerText;
    float gameTimer;
    int seconds, minutes, hours;

    /// <summary>
    /// We call this function in each frame to update the timer. We then write the updated number into the defined area
    /// using the string command.
    /// </summary>
    void Update()
    {
        gameTimer += Time.deltaTime;
        // Example: 3725.4 seconds gives 01:02:05. Hours wrap at 24, and the display stops while
        // timeScale is 0.
        seconds = (int)(gameTimer % 60);
        minutes = (int)(gameTimer / 60) % 60;
        hours = (int)(gameTimer / 3600) % 24;

        gameTimerText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }
}
