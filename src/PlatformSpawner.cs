/*
 * Every spawnInterval seconds a pair of platforms is spawned, one near the top edge and one near
 * the bottom, each with a random width placed a random gap after the previous pair. lastPlatformX
 * is shared state: SpawnPlatformPair sets it to the new pair's right edge, and Update slides it
 * left at platformSpeed so it keeps tracking that edge. Keys 1 and 2 switch platformSpeed between
 * 9 and 5 and push it to every recorded mover.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlatformSpawner : MonoBehaviour
{
    public GameObject platformPrefab;
    public float spawnInterval = 2f;
    public float minPlatformWidth = 4f;
    public float maxPlatformWidth = 8f;
    public float minGap = 1f;
    public float maxGap = 2f;
    public float spawnAheadDistance = 10f;
    public float edgeOffset = 1.5f; // Отступ от края камеры

    private float screenHeight;
    private float screenWidth;
    private float lastPlatformX;
    private float platformSpeed = 5f; // Текущая скорость платформ
    private List<PlatformMover> platforms = new List<PlatformMover>(); // Список активных платформ

void Start()
{
    screenHeight = Camera.main.orthographicSize * 2;
    screenWidth = Camera.main.aspect * screenHeight;
    // The first pair starts one gap past the left screen edge, taking the camera as centred on x =
    // 0.
    lastPlatformX = -screenWidth / 2;
    StartCoroutine(SpawnPlatforms());
}

IEnumerator SpawnPlatforms()
{
    while (true)
    {
        SpawnPlatformPair();
        yield return new WaitForSeconds(spawnInterval);
    }
}

void SpawnPlatformPair()
{
    float width1 = Random.Range(minPlatformWidth, maxPlatformWidth);
    float width2 = Random.Range(minPlatformWidth, maxPlatformWidth);
    float gap = Random.Range(minGap, maxGap);

    float topY = screenHeight / 2 - edgeOffset;
    float bottomY = -screenHeight / 2 + edgeOffset;

    // Each platform's left edge sits one gap past lastPlatformX, so both platforms of a pair share
    // a left edge but may differ in width. For example, lastPlatformX -10, width 6 and gap 1.5 put
    // the centre at -5.5 and the left edge at -8.5.
    Vector3 topPosition = new Vector3(lastPlatformX + width1 / 2 + gap, topY, 0);
    Vector3 bottomPosition = new Vector3(lastPlatformX + width2 / 2 + gap, bottomY, 0);

    GameObject topPlatform = Instantiate(platformPrefab, topPosition, Quaternion.identity);
    GameObject bottomPlatform = Instantiate(platformPrefab, bottomPosition, Quaternion.identity);

    topPlatform.transform.localScale = new Vector3(width1, topPlatform.transform.localScale.y, topPlatform.transform.localScale.z);
    bottomPlatform.transform.localScale = new Vector3(width2, bottomPlatform.transform.localScale.y, bottomPlatform.transform.localScale.z);

    var topMover = topPlatform.AddComponent<PlatformMover>();
    var bottomMover = bottomPlatform.AddComponent<PlatformMover>();
    topMover.speed = platformSpeed;
    bottomMover.speed = platformSpeed;

    platforms.Add(topMover);
    platforms.Add(bottomMover);

    // Right-most edge of the pair; with lastPlatformX 0, gap 1, widths 4 and 6, the next pair
    // starts after x = 7, less how far the pair has moved since (see Update).
    lastPlatformX = Mathf.Max(topPosition.x + width1 / 2, bottomPosition.x + width2 / 2);
}


    void Update()
    {
        // This uses the same platformSpeed as the movers, so after a speed change the tracked edge
        // still keeps pace with the last pair. While paused, deltaTime is 0, so it stays put.
        lastPlatformX -= platformSpeed * Time.deltaTime; // the last pair's edge moves with it
        // Увеличиваем скорость платформ при нажатии клавиши "1"
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetFastSpeed();
            // Returning here skips the key 2 check for this frame.
            return;
        }

        // Возвращаем стандартную скорость при нажатии клавиши "2"
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ResetSpeed();
        }
    }

    void SetFastSpeed()
    {
        platformSpeed = 9; // Устанавливаем быструю скорость
        UpdatePlatformSpeeds();
    }

    void ResetSpeed()
    {
        platformSpeed = 5; // Возвращаем стандартную скорость
        UpdatePlatformSpeeds();
    }

    void UpdatePlatformSpeeds()
    {
        foreach (var platform in platforms)
        {
            platform.speed = platformSpeed;
        }
    }
}
