/*
 * Holds one round's shared state: the team score, the start time captured when it is built, the
 * playing flag and the pac power meter. The meter's setter clamps it to 0–1.
 */
using UnityEngine;

public class GameData
{
    public int score;

    public bool[] hasBeenMonster;

    readonly float gameStartTime;
    public float GameStartTime => gameStartTime;

    public bool isPlaying = true;

    float pacPower;

    public float PacPower
    {
        get { return pacPower; }
        set { pacPower = Mathf.Clamp01(value);
        
        }
    }

    public bool pacPowerIsActive;

    public GameData()
    {
        gameStartTime = Time.time;
    }

    public void IncreaseScore(int value)
    {
        score += value;
    }
}
