// The start: builds the two scenes from the game's scripts, as the scene files would, and plays them
// from typed keys: each input line is a step of 0.1 s, and a line of what the screen shows follows it.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // Invariant culture makes the F1 positions in Screen always use a dot as the decimal
        // separator, so the printed lines and the tests' string comparisons do not change with the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Boot();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Step(line);
            Console.WriteLine(Screen());
        }
    }

    public static void Boot()
    {
        // Time.timeScale is static and outlives a scene or a test, and a run that ended paused can
        // leave it at 0.
        Time.timeScale = 1;
        // Index 0 is the menu, so LoadScene(0) below builds it.
        SceneManager.scenes = new() { ("MainMenu", BuildMainMenu), ("Game", BuildGame) };
        SceneManager.LoadScene(0);
        // LoadScene only queues the index, and the frame builds the scene at its end. With 0
        // seconds, deltaTime is 0, so no time passes and physics is skipped. The menu's Start then
        // runs on the first Step.
        Engine.Frame(0);
    }

    /// <summary>Five frames of 0.02 s; the keys named on the line go down in the first.</summary>
    public static void Step(string line)
    {
        // A word that is not a KeyCode becomes null and is dropped by OfType, so a typo never
        // throws. Matching ignores case, so "space" works too.
        var keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(k => Enum.TryParse(k, true, out KeyCode key) ? key : (KeyCode?)null).OfType<KeyCode>().ToArray();
        // Frame replaces the held keys on every call, so each named key counts as pressed just
        // once per step, and the four plain frames that follow hold none.
        Engine.Frame(0.02f, keys);
        for (int i = 1; i < 5; i++) Engine.Frame(0.02f);
    }

    /// <summary>
    /// The score text leads, and each active object follows with its position. With no active
    /// TextMeshProUGUI, as in the menu, FindObjectOfType gives null, which OfType&lt;string&gt;
    /// removes.
    /// </summary>
    public static string Screen() =>
        string.Join(" | ", Engine.objects.Where(o => o.activeSelf).Select(o => $"{o.name} ({o.transform.position.x:F1}, {o.transform.position.y:F1})")
            .Prepend(UnityEngine.Object.FindObjectOfType<TextMeshProUGUI>()?.text).OfType<string>());

    static void BuildMainMenu()
    {
        new GameObject("MainMenu").AddComponent<SceneSwitcher>().SecondScene = "Game";
    }

    static void BuildGame()
    {
        // The camera's size of 5 and aspect of 16/9 put the left screen edge at x = -80/9 ≈ -8.89,
        // the edge the tests check against.
        new GameObject("Main Camera").AddComponent<Camera>();

        var gameOverPanel = Hidden("GameOverPanel");
        var player = new GameObject("Player");
        player.transform.position = new Vector3(-6, -2.75f, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<PlayerController>().gameOverPanel = gameOverPanel;

        var platform = Hidden("Platform"); // the prefab: never shown, only copied
        platform.tag = "Platform";
        // Instantiate gives each copy a fresh, active GameObject with this tag and scale, so
        // copies show and collide even though the prefab stays hidden.
        platform.transform.localScale = new Vector3(1, 0.5f, 1);
        platform.AddComponent<Collider2D>();

        var manager = new GameObject("GameManager");
        manager.AddComponent<PlatformSpawner>().platformPrefab = platform;
        var scoreText = manager.AddComponent<TextMeshProUGUI>();
        scoreText.text = "Your Score: 0";
        manager.AddComponent<ScoreManager>().scoreText = scoreText;
        var pausePanel = Hidden("PausePanel");
        manager.AddComponent<PauseController>().pausePanel = pausePanel;
        var returnToMainMenu = manager.AddComponent<ReturnToMainMenu>();
        returnToMainMenu.pausePanel = pausePanel;
        returnToMainMenu.gameOverPanel = gameOverPanel;

        // Both boundaries are triggers 40 wide. With the player's height of 1, a trigger overlaps
        // once the player's centre is within 1 of y = ±6, that is, above 5 or below -5.
        foreach (var y in new[] { 6f, -6f })
        {
            var boundary = new GameObject(y > 0 ? "TopBoundary" : "BottomBoundary") { tag = "ScreenBoundary" };
            boundary.transform.position = new Vector3(0, y, 0);
            boundary.transform.localScale = new Vector3(40, 1, 1);
            boundary.AddComponent<Collider2D>().isTrigger = true;
        }
    }

    /// <summary>
    /// Inactive objects are skipped by FindObjectsOfType, and so by Start, Update, physics and
    /// Screen, until something activates them.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }
}
