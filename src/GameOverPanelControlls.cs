/*
 * Shows the game-over state: disables player control, frees the cursor, stops time and displays
 * the time elapsed in the level. The restart button restores time before reloading the scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPanelControlls : MonoBehaviour
{
    [SerializeField] private TMP_Text _timeText;

    private void Start()
    {
        FPSController.instance.enabled = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        Time.timeScale = 0;

        // For example, 3725 s is shown as 01:02:05.
        int totalSeconds = Mathf.FloorToInt(Time.timeSinceLevelLoad);

        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds % 3600) / 60;
        int seconds = totalSeconds % 60;

        _timeText.text = $"{hours:00}:{minutes:00}:{seconds:00}";
    }

    public void RestartBtnClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
