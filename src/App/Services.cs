/*
 * Wraps the App42 score board so that callers can pass F# functions as callbacks. Each request
 * names its board after the current mode through GameConstants.getSoundName, and wraps the handler
 * in a GameCallback, whose OnSuccess passes the response on as a Game. addScore wraps a unit
 * completion in a CompletionHandler, so that the completion runs on success, on failure, or at
 * once when the save is skipped. The clients are static readonly fields of ServiceHolder, which
 * are built once when that class is first used.
 */
using UnityEngine;
using System.Collections;
using Microsoft.FSharp.Core;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;

public static class Services
{
  public static ServiceAPI serviceAPI
  {
    get { return App.ServiceHolder.apiClient; }
  }

  public static ScoreBoardService scoreBoard
  {
    get { return App.ServiceHolder.scoreBoardClient; }
  }

  public static GameService gameService
  {
    get { return App.ServiceHolder.gameClient; }
  }

  public static App42CallBack callback(FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit> f)
  {
    return new GameCallback(f);
  }

  /// <summary>
  /// Only positive scores are sent. For zero or a negative score, cb runs at once and no request is
  /// made, so callers get the same continuation whatever the score.
  /// </summary>
  public static void addScore(string name, int score, FSharpFunc<Unit, Unit> cb)
  {
    if (score > 0)
      scoreBoard.SaveUserScore(
        GameConstants.getSoundName(),
        name,
        score,
        callback(new CompletionHandler(cb)));
    else
      cb.Invoke(null);
  }

  /// <summary>
  /// The argument order differs from the constructor's, which takes name, score, rank;
  /// newScore("2", "a", 40) gives name "a", score 40 and rank "2".
  /// </summary>
  public static UserScore newScore(string rank, string name, int score)
  {
    return new UserScore(name, score, rank);
  }

  /// <summary>
  /// The top list of the current mode's board.
  /// </summary>
  public static void getTop(FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit> handler)
  {
    // The 10 asks for the ten best entries of the "Sound" or "Art" board.
    scoreBoard.GetTopNRankings(GameConstants.getSoundName(), 10, callback(handler));
  }

  /// <summary>
  /// The user's own entry on the current mode's board.
  /// </summary>
  public static void getRank(string userName, FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit> handler)
  {
    scoreBoard.GetUserRanking(GameConstants.getSoundName(), userName, callback(handler));
  }

  [System.Serializable()]
  sealed public class UserScore : System.IEquatable<UserScore>, System.Collections.IStructuralEquatable, System.IComparable<UserScore>, System.IComparable, System.Collections.IStructuralComparable
  {
    internal string userName;
    internal int userScore;
    internal string userRank;

    public string name
    {
      get { return userName; }
    }

    public int score
    {
      get { return userScore; }
    }

    public string rank
    {
      get { return userRank; }
    }

    public UserScore(string name, int score, string rank)
    {
      userName = name;
      userScore = score;
      userRank = rank;
    }

    /// <summary>
    /// Sorts by name in ordinal order, then by score ascending, then by rank in ordinal order. A
    /// null argument sorts first, because any instance compares greater than it. With equal names,
    /// scores 40 and 50 give -1.
    /// </summary>
    public int CompareTo(UserScore obj)
    {
      if (obj == null)
        return 1;
      int result = string.CompareOrdinal(userName, obj.userName);
      if (result != 0)
        return result;
      result = userScore < obj.userScore ? -1 : (userScore > obj.userScore ? 1 : 0);
      if (result != 0)
        return result;
      return string.CompareOrdinal(userRank, obj.userRank);
    }

    public int CompareTo(object obj)
    {
      return CompareTo((UserScore)obj);
    }

    public int CompareTo(object obj, System.Collections.IComparer comp)
    {
      return CompareTo((UserScore)obj);
    }

    /// <summary>
    /// Mixes rank, then score, then name into the hash, and ignores comp. Instances that Equals
    /// calls equal share all three values, so they hash alike.
    /// </summary>
    public int GetHashCode(System.Collections.IEqualityComparer comp)
    {
      int hash = 0;
      hash = -1640531527 + ((userRank == null ? 0 : userRank.GetHashCode()) + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + (userScore + ((hash << 6) + (hash >> 2)));
      hash = -1640531527 + ((userName == null ? 0 : userName.GetHashCode()) + ((hash << 6) + (hash >> 2)));
      return hash;
    }

    public override int GetHashCode()
    {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals(object obj, System.Collections.IEqualityComparer comp)
    {
      return Equals(obj as UserScore);
    }

    /// <summary>
    /// Compares all three fields with ordinal string equality, so it agrees with CompareTo
    /// returning 0.
    /// </summary>
    public bool Equals(UserScore obj)
    {
      if (obj == null)
        return false;
      return string.Equals(userName, obj.userName)
        && userScore == obj.userScore
        && string.Equals(userRank, obj.userRank);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as UserScore);
    }
  }

  [System.Serializable()]
  internal sealed class GameCallback : App42CallBack
  {
    public FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit> handler;

    internal GameCallback(FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit> handler)
    {
      this.handler = handler;
    }

    void App42CallBack.OnSuccess(object response)
    {
      handler.Invoke((com.shephertz.app42.paas.sdk.csharp.game.Game)response);
    }

    /// <summary>
    /// On failure the message is logged; a completion passed to addScore still runs, other
    /// handlers are not invoked.
    /// </summary>
    void App42CallBack.OnException(System.Exception ex)
    {
      UnityUtl.LogWithTimestamp(ex.Message);
      // The type test tells addScore's wrapped completion apart from the handlers of getTop and
      // getRank. Without it, a failed save would leave its caller waiting.
      if (handler is CompletionHandler)
        handler.Invoke(null);
    }
  }

  [System.Serializable()]
  internal class CompletionHandler : FSharpFunc<com.shephertz.app42.paas.sdk.csharp.game.Game, Unit>
  {
    public FSharpFunc<Unit, Unit> completion;

    internal CompletionHandler(FSharpFunc<Unit, Unit> completion)
    {
      this.completion = completion;
    }

    /// <summary>
    /// The Game result is dropped, and the completion gets null, which is how F# represents unit.
    /// </summary>
    public override Unit Invoke(com.shephertz.app42.paas.sdk.csharp.game.Game game)
    {
      return completion.Invoke(null);
    }
  }
}

namespace App
{
  internal static class ServiceHolder
  {
    internal static readonly ServiceAPI apiClient = new ServiceAPI("<APP42_API_KEY>", "<APP42_SECRET_KEY>");
    /// <summary>
    /// Static readonly fields start in the order they are written, and Services.serviceAPI reads
    /// apiClient back. This line and the next need apiClient to come first, or they would build
    /// from null.
    /// </summary>
    internal static readonly ScoreBoardService scoreBoardClient = Services.serviceAPI.BuildScoreBoardService();
    internal static readonly GameService gameClient = Services.serviceAPI.BuildGameService();
  }
}
