using UnityEngine;

/// <summary>
/// Moves a platform left at speed units per second and destroys it once it is fully past the left
/// camera edge.
/// </summary>
public class PlatformMover : MonoBehaviour
{
    public float speed;
    private bool isMoving = true; // Флаг, указывающий, можно ли двигать платформу

    void Update()
    {
        if (isMoving) // Платформа движется только если isMoving = true
        {
            // Двигаем платформу влево
            transform.Translate(Vector3.left * speed * Time.deltaTime);

            // Удаляем платформу, если она вышла за пределы экрана слева
            if (transform.position.x < -Camera.main.aspect * Camera.main.orthographicSize * 2f / 2f - transform.localScale.x / 2f)
            {
                Destroy(gameObject);
            }
        }
    }

    public void StopMovement()
    {
        // Stopped platforms are never destroyed, since the off-screen check runs only while
        // moving.
        isMoving = false; // Устанавливаем флаг в false, чтобы остановить движение платформы
    }
}
