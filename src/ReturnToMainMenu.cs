using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// M reloads scene index 0, but only while the pause or game-over panel is showing.
/// </summary>
public class ReturnToMainMenu : MonoBehaviour
{
    public GameObject pausePanel; // Панель паузы
    public GameObject gameOverPanel; // Панель проигрыша

    void Update()
    {
        // Проверяем нажатие клавиши "M" только если одна из панелей активна
        if ((pausePanel != null && pausePanel.activeSelf) || (gameOverPanel != null && gameOverPanel.activeSelf))
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                Time.timeScale = 1; // a pause would otherwise carry over into the next game
                SceneManager.LoadScene(0);
            }
        }
    }
}
