/*
 * Shows the team score, with a short punch animation on each change, and the whole seconds since
 * the round began. It waits until SetGameData supplies the shared GameData.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class GameUI : MonoBehaviour
{
    public TMP_Text scoreText;
    public TMP_Text timeText;
    
    GameData gameData;

    public void SetGameData(GameData gameData)
    {
        this.gameData = gameData;
        UpdateScore();
    }

    public void UpdateScore()
    {
        scoreText.SetText("Score: " + gameData.score);
        // DOKill(true) completes the previous punch first, so quick score changes don't leave the
        // text offset.
        scoreText.transform.DOKill(true);
        scoreText.transform.DOPunchPosition(Vector3.up*10, duration: 0.2f, vibrato:10, elasticity: 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameData == null)
        {
            return;
        }
        UpdateTime();
    }

    void UpdateTime()
    {
        timeText.SetText(Mathf.FloorToInt(Time.time - gameData.GameStartTime).ToString());
    }
}
