using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Space loads the scene named in SecondScene; the name must be in the build settings.
/// </summary>
public class SceneSwitcher : MonoBehaviour
{
    public string SecondScene; // Имя сцены, на которую нужно переключиться

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) // Проверка нажатия клавиши пробела
        {
            SceneManager.LoadScene(SecondScene); // Переключение на сцену
        }
    }
}
