/*
 * Scene singleton that owns the round's GameData. Start creates the data and hands it to GameUI.
 * Update ends the round 60 s after its start and drains pac power while it is active. Other
 * scripts call in to add score, fill pac power and end the game. gm is set in Awake but gameData
 * only in Start, so nothing should read gm.gameData before Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager gm;
    public ScoreText scoreTextPrefab;
    public GameUI gameUI;
    public GameData gameData;

    void Awake()
    {
        gm = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        gameData = new GameData();
        gameUI.SetGameData(gameData);
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameData.isPlaying)
            return;


        if(gameData.isPlaying && Time.time > 10 && Time.time > gameData.GameStartTime + 60)
        {
            EndGame();
        }
        if (gm.gameData.pacPowerIsActive)
        {
            if (gameData.PacPower > 0)
            {
                // Draining 0.2 per second empties a full meter in 5 s. Once it reaches zero, the
                // power is switched off on a later frame.
                gameData.PacPower -= 0.2f * Time.deltaTime;
            }
            else
            {
                gm.gameData.pacPowerIsActive = false;
                gameData.PacPower = 0;
            }
        }
    }
    public void IncreaseScore(int value, Vector3 worldPos)
    {
        var scoreTextInstance = Instantiate(scoreTextPrefab, worldPos, Quaternion.identity);
        scoreTextInstance.SetScore(value);
        gameData.IncreaseScore(value);
        gameUI.UpdateScore();        
    }

    public void IncreasePacmanPower(float amount)
    {
        gameData.PacPower += amount;
        // The power starts when the meter reaches 1. Because the setter clamps, anything added
        // beyond 1 is lost.
        if (gameData.PacPower >= 1)
        {
            this.StartPacPower();
        }
    }

    private void StartPacPower()
    {
        print("PAC POWA!");
        gm.gameData.pacPowerIsActive = true;
    }

    public void EndGame()
    {
        gameData.isPlaying = false;
        Leaderboardscript.lb.gameObject.SetActive(true);
        Leaderboardscript.lb.GetHighestScore();
        // After 10 s, scene index 1 is reloaded, which builds a fresh GameData.
        StartCoroutine(ReloadAfterDelay());
    }

    private IEnumerator ReloadAfterDelay()
    {
        yield return new WaitForSeconds(10);
        SceneManager.LoadScene(1);
    }
}
