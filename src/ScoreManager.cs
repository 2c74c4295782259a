/*
 * A coroutine adds one point each second and writes the total to a text label. isCounting,
 * wasCounting and countingRoutine together decide whether a resume restarts the count.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    private int score = 0;
    private bool isCounting = true;
    private Coroutine countingRoutine;
    private bool wasCounting; // whether the last StopCounting stopped a running count

    public void StartCounting()
    {
        
        isCounting = true;
        // Stopping the previous routine first keeps two coroutines from adding points at the same
        // time.
        if (countingRoutine != null) StopCoroutine(countingRoutine);
        countingRoutine = StartCoroutine(CountScore());
        Debug.Log("Counting scoreвавввв");
    }

    public void StopCounting()
    {
        wasCounting = isCounting;
        isCounting = false;
        // Stopping the coroutine ends it at once. With isCounting alone, one more point would
        // still be added after the current wait.
        if (countingRoutine != null) StopCoroutine(countingRoutine);
        
    }

    public void ResetScore()
    {
        score = 0;
        UpdateScoreText();
    }


    public void ResumeCounting()
    {
        // After game over, StopCounting has left isCounting false. A later pause therefore stores
        // wasCounting as false, and unpausing returns here. Each real resume starts a fresh
        // one-second wait.
        if (!wasCounting) return; // a pause after game over resumes nothing
        isCounting = true;
        if (countingRoutine != null) StopCoroutine(countingRoutine);
        countingRoutine = StartCoroutine(CountScore());
    }


    IEnumerator CountScore()
    {
        while (isCounting)
        {
            Debug.Log("Counting score...");
            yield return new WaitForSeconds(1f);
            score++;
            UpdateScoreText();
        }
    }

    void UpdateScoreText()
    {
        Debug.Log("Updating score text...");
        scoreText.text = "Your Score: " + score.ToString();
    }
}
