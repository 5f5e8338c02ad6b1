using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using UnityEngine;

/// <summary>
/// The player's name and each mode's top scores, kept in PlayerPrefs. The list of the current mode
/// (GameConstants.getSoundName()) is stored under "Scores" + that name, as comma-separated numbers.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class Scores
{
  public static readonly string userNameKey = "userName";

  public static readonly int topCount = 5;

  /// <summary>
  /// The points of the last finished round; 0 until one ends.
  /// </summary>
  public static int lastScore;

  public static void saveString(string key, string value) {
    PlayerPrefs.SetString(key, value);
    PlayerPrefs.Save();
  }

  public static FSharpOption<string> getUserName() {
    return PlayerPrefs.HasKey(userNameKey) ? FSharpOption<string>.Some(PlayerPrefs.GetString(userNameKey)) : null;
  }

  public static bool hasLastScore() {
    return lastScore > 0;
  }

  static string scoresKey() {
    return "Scores" + GameConstants.getSoundName();
  }

  /// <summary>
  /// The current mode's top list, highest first.
  /// </summary>
  public static FSharpList<int> getScores() {
    var text = PlayerPrefs.GetString(scoresKey(), "");
    return ListModule.OfSeq(text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
  }

  public static void addScore(int score) {
    lastScore = score;
    var top = getScores().Concat(new[] { score }).OrderByDescending(s => s).Take(topCount);
    saveString(scoresKey(), string.Join(",", top));
  }

  /// <summary>
  /// The badge of a score: rankCount for no score, one step lower for each rankCount-th part of the
  /// mode's legend level, and 0 from that level up.
  /// </summary>
  public static int getRankImg(int score) {
    var legend = GameConstants.isSound ? GameConstants.speedLegendSound : GameConstants.speedLegendArt;
    return GameConstants.rankCount - Math.Min(GameConstants.rankCount, score * GameConstants.rankCount / legend);
  }
}
