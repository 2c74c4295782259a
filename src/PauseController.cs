/*
 * Escape toggles the pause. The pause panel's active state is the only pause flag: each toggle
 * flips it, sets the time scale to 0 or 1, and stops or resumes the ScoreManager's count.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public GameObject pausePanel; // Панель с UI для меню паузы
    public ScoreManager scoreManager; // Ссылка на ScoreManager

    void Start()
    {
        pausePanel.SetActive(false); // Скрываем панель при старте
        // This replaces any reference set in the Inspector with a ScoreManager found in the scene.
        // If none exists it is null, and each toggle logs a warning instead.
        scoreManager = FindObjectOfType<ScoreManager>(); // Находим ScoreManager
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }

    private void TogglePause()
    {
        bool isPaused = !pausePanel.activeSelf;
        pausePanel.SetActive(isPaused); // Включаем/выключаем панель
        // A time scale of 0 halts the platforms' deltaTime-based movement and holds the scaled
        // WaitForSeconds delays in the spawner and score coroutines.
        Time.timeScale = isPaused ? 0 : 1; // Останавливаем/возобновляем время
        Debug.Log("Game paused: " + isPaused);

        if (isPaused)
        {
            if (scoreManager != null)
            {
                scoreManager.StopCounting(); // Останавливаем счёт
                Debug.Log("Score counting stopped.");
            }
            else
            {
                Debug.LogWarning("ScoreManager not found!");
            }
            
        }
        else
        {
           if (scoreManager != null)
            {
                scoreManager.ResumeCounting(); // Возобновляем счёт
                Debug.Log("Score counting resumed.");
            }
            else
            {
                Debug.LogWarning("ScoreManager not found!");
            } // Возобновляем счёт
        }
    }
}
