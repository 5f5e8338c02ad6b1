/*
 * Each constructor stores the LeaderboardBeh it is built for in @this. ShowLeaderboard and
 * FetchRank also keep the user name, and ShowLeaderboard keeps the App42 score list it is given.
 */
using GuessCard;

namespace App
{
    static partial class UiCallbacks
    {
        internal partial class CreateScoreItem
        {
            internal CreateScoreItem(LeaderboardBeh @this)
            {
                this.@this = @this;
            }
        }

        internal partial class ShowLeaderboard
        {
            /// <summary>
            /// The score list is kept as given, so it is the same object the caller passed in.
            /// </summary>
            internal ShowLeaderboard(LeaderboardBeh @this, string userName, com.shephertz.app42.paas.sdk.csharp.game.Game scoreList)
            {
                this.@this = @this;
                this.userName = userName;
                this.scoreList = scoreList;
            }
        }

        internal partial class FetchRank
        {
            internal FetchRank(LeaderboardBeh @this, string userName)
            {
                this.@this = @this;
                this.userName = userName;
            }
        }
    }
}
