/*
 * One leaderboard row. SetInfo writes the rank text, score text and player icon that
 * Leaderboardscript passes for each ranked entry.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUIBar : MonoBehaviour
{
    [SerializeField]
    private TMP_Text position;
    [SerializeField]
    private TMP_Text score;
    [SerializeField]
    private Image icon;
    
    public void SetInfo(string pos, string lscore, Sprite licon )
    {
        icon.sprite = licon;
        position.SetText(pos);
        score.SetText(lscore);
    }
}
