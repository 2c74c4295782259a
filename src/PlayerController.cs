/*
 * A left click flips the sign of the player's Rigidbody2D gravity, but only while the player
 * touches a Platform-tagged collider. Entering a ScreenBoundary trigger ends the run: every
 * platform stops, the spawner's coroutines and the score count stop, and the game-over panel
 * appears.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb;
    private float strongGravity = 4f;
    private bool canChangeGravity;
    private bool gameOver = false;

    public GameObject gameOverPanel;

    private PlatformMover platformMover; // Ссылка на компонент PlatformMover
    private ScoreManager scoreManager;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Gravity starts at 4, pulling downward. Each flip negates it, 4 to -4 and back, so its
        // strength stays the same.
        rb.gravityScale = strongGravity; 

        platformMover = FindObjectOfType<PlatformMover>();
        scoreManager = FindObjectOfType<ScoreManager>();
        scoreManager.StartCounting();

        gameOverPanel.SetActive(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && canChangeGravity && !gameOver)
        {
            InvertGravity();
        }
    }

    void InvertGravity()
    {
        rb.gravityScale = -rb.gravityScale; // Отразить гравитацию
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Platform"))
        {
            canChangeGravity = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Platform"))
        {
            canChangeGravity = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("ScreenBoundary") && !gameOver)
        {
                Debug.Log("Game Over");
                // This is set before the cleanup so that later boundary triggers and clicks are
                // ignored.
                gameOver = true;

                // Остановка всех платформ
                var platforms = FindObjectsOfType<PlatformMover>();
                // Platforms are halted through their own flag rather than the time scale, so
                // Time.timeScale stays 1 after game over.
                foreach (var platform in platforms)
                {
                    platform.StopMovement();
                }
                FindObjectOfType<PlatformSpawner>().StopAllCoroutines(); // and no new ones come

                 // Остановка счета
                scoreManager.StopCounting();

                // Показать панель "Game Over"
                gameOverPanel.SetActive(true);        
        }
    }
}
