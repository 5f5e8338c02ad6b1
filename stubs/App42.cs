// Stand-in for the App42 SDK (com.shephertz.app42.paas.sdk.csharp), the online leaderboard service, which is not rebuilt:
// boards keep each user's best score, rank by value, highest first, and answer through the callback at once.
// They live in memory, or in the JSON file that the environment variable APP42_BOARD names; a save that can't
// write that file fails through OnException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception ex);
    }

    public class ServiceAPI
    {
        public ServiceAPI(string apiKey, string secretKey) { }

        public ScoreBoardService BuildScoreBoardService() { return new ScoreBoardService(); }

        public GameService BuildGameService() { return new GameService(); }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class GameService { }

    public class Game
    {
        readonly List<Score> scores;

        internal Game(List<Score> scores) { this.scores = scores; }

        public IList<Score> GetScoreList() { return scores; }

        public class Score
        {
            public string userName;
            public double value;
            public string rank;
        }
    }

    public class ScoreBoardService
    {
        static readonly Dictionary<string, Dictionary<string, double>> memory = new Dictionary<string, Dictionary<string, double>>();

        static string BoardFile { get { return Environment.GetEnvironmentVariable("APP42_BOARD"); } }

        static Dictionary<string, Dictionary<string, double>> Load()
        {
            var file = BoardFile;
            if (string.IsNullOrEmpty(file)) return memory;
            return File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, double>>>(File.ReadAllText(file))
                : new Dictionary<string, Dictionary<string, double>>();
        }

        static void Store(Dictionary<string, Dictionary<string, double>> boards)
        {
            if (!string.IsNullOrEmpty(BoardFile)) File.WriteAllText(BoardFile, JsonSerializer.Serialize(boards));
        }

        /// <summary>The board's entries, highest first, each with its place.</summary>
        static List<Game.Score> Ranked(string gameName)
        {
            Dictionary<string, double> board;
            if (!Load().TryGetValue(gameName, out board)) return new List<Game.Score>();
            return board.OrderByDescending(e => e.Value)
                .Select((e, i) => new Game.Score { userName = e.Key, value = e.Value, rank = (i + 1).ToString() })
                .ToList();
        }

        public void SaveUserScore(string gameName, string userName, double score, App42CallBack callBack)
        {
            var boards = Load();
            Dictionary<string, double> board;
            if (!boards.TryGetValue(gameName, out board)) boards[gameName] = board = new Dictionary<string, double>();
            double best;
            if (!board.TryGetValue(userName, out best) || score > best) board[userName] = score;
            try { Store(boards); }
            catch (Exception ex) { callBack.OnException(ex); return; }
            callBack.OnSuccess(new Game(new List<Game.Score> { new Game.Score { userName = userName, value = score } }));
        }

        public void GetTopNRankings(string gameName, int max, App42CallBack callBack)
        {
            callBack.OnSuccess(new Game(Ranked(gameName).Take(max).ToList()));
        }

        public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
        {
            var entry = Ranked(gameName).Where(s => s.userName == userName).ToList();
            if (entry.Count == 0)
                callBack.OnException(new Exception("No score of " + userName + " on the board " + gameName));
            else
                callBack.OnSuccess(new Game(entry));
        }
    }
}
