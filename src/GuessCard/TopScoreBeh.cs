/*
 * Shows one top-score entry: the rank sprite loaded from Resources for that score, and the number.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;

    [Serializable]
    public class TopScoreBeh : MonoBehaviour {
        [SerializeField] internal SpriteRenderer Rank;
        [SerializeField] internal TextMesh Score;
        
        public void init(int score)
        {
            var rankImg = Scores.getRankImg(score);
            Rank.sprite = Resources.Load<Sprite>(Img.rank(rankImg));

            Score.text = score.ToString();
            // Any entry equal to the last score turns green, so equal scores are all highlighted.
            Score.color = score == Scores.lastScore ? 
                    Color.green : Color.white;
        }
    }
}
