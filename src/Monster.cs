/*
 * Character variant that rumbles both controller motors. When its hitbox reaches a player while
 * pac power is off, it gains 10 points, records the caught player's id and score, and destroys
 * that player. At 30 points or more it records itself and ends the game.
 */
using UnityEngine;

public class Monster : Character
{
    protected override void SetVibration(float motorLevel, float updateDelay)
    {
        player.SetVibration(0, motorLevel, updateDelay);
        player.SetVibration(1, motorLevel, updateDelay);
    }
    public void Hitbox(GameObject hit)
    {
        if (!GameManager.gm.gameData.pacPowerIsActive)
        {

            IncreaseScore(10);
            Debug.Log(hit.name);
            Character caught = hit.GetComponent<Character>();
            Leaderboardscript.lb.addToLeaderboard(caught.playerId, caught.score);
            Destroy(hit);
            if (score >= 30)
            {
                Leaderboardscript.lb.addToLeaderboard(this.playerId, score);
                GameManager.gm.EndGame();
            }

        }
    }
}
