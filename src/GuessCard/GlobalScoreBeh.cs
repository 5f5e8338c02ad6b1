/*
 * Fills one leaderboard row from a service score and colours every field green when the row's name
 * equals the stored user name, white otherwise.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class GlobalScoreBeh : MonoBehaviour {
        [SerializeField] internal Text Rank;
        [SerializeField] internal Text Name;
        [SerializeField] internal Text Score;

        public void init(Services.UserScore score) {
            // Reads the stored user name's Value, so it expects a name to have been saved first.
            var isSelf = string.Equals(score.userName, Scores.getUserName().Value);
            var color = isSelf ? Color.green : Color.white;
            Rank.text = score.userRank;
            Rank.color = color;
            Name.text = score.userName;
            Name.color = color;
            Score.text = score.userScore.ToString();
            Score.color = color;
        }
    }
}
