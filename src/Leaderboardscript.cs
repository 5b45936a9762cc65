/*
 * Collects (player id, score) pairs during a round. At the end it fills the banner rows in
 * descending score order. The singleton hides itself in Awake and is shown again by
 * GameManager.EndGame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Leaderboardscript : MonoBehaviour
{
    public static Leaderboardscript lb;
    [SerializeField]
    private Sprite[] playerImages;
    [SerializeField]
    private PlayerUIBar[] playerUIBar;

    private List<PlayerScore> playerInList = new List<PlayerScore>();

    private List<PlayerScore> sortedScore = new List<PlayerScore>();

    void Awake()
    {
        gameObject.SetActive(false);
        lb = this;
    }

    public void addToLeaderboard(int id, int score)
    {
        playerInList.Add(new PlayerScore
        {
            id = id,
            score = score
        });
    }
    public void GetHighestScore()
    {
        // Negating the score sorts highest first. OrderBy is stable, so tied players keep the
        // order in which they were added.
        sortedScore = playerInList.OrderBy(o => -o.score).ToList();
        SetLeaderboardBanner();
    }
    private void SetLeaderboardBanner()
    {
        // Rows beyond the number of entries are left as they were. The player id indexes
        // playerImages directly.
        for (int i = 0; i < playerUIBar.Length && i < sortedScore.Count; i++)
        {
            int position = i+1;

            playerUIBar[i].SetInfo(position.ToString(), sortedScore[i].score.ToString(), playerImages[sortedScore[i].id]);
        }
    }
    private struct PlayerScore
    {
        public int id;
        public int score;
    }

}
