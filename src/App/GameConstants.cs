using UnityEngine;
using Microsoft.FSharp.Core;

public static partial class GameConstants
{
  public static bool isSound
  {
    get { return App.GameState.soundEnabled; }
    set { App.GameState.soundEnabled = value; }
  }

  // Card preferences
  public static float cardAspect
  {
    get { return App.GameState.aspectRatio; }
  }

  // Time settings
  public static int speedLegendArt
  {
    get { return App.GameState.speedArtLevel; }
  }

  public static int speedLegendSound
  {
    get { return App.GameState.speedSoundLevel; }
  }

  public static string getSoundName()
  {
    return isSound ? "Sound" : "Art";
  }

  public static bool isSoundCasual()
  {
    return isSound && !isSpeed;
  }

  public static int getAnswerCount()
  {
    return isSpeed ? answerCountSpeed : answerCount;
  }
}

namespace App
{
  internal static class GameState
  {
    /// <summary>
    /// Art mode is the default until isSound is set.
    /// </summary>
    internal static bool soundEnabled = false;
    /// <summary>
    /// Integer division truncates before multiplying. For example, 10000 ms gives 80 * (10000 /
    /// 3000) = 80 * 3 = 240, not 266.
    /// </summary>
    internal static readonly int speedArtLevel = 80 * (GameConstants.speedGameTime / (3 * 1000));
    /// <summary>
    /// Same truncation with a 2-second step. For example, 10000 ms gives 80 * 5 = 400.
    /// </summary>
    internal static readonly int speedSoundLevel = 80 * (GameConstants.speedGameTime / (2 * 1000));
    internal static readonly float aspectRatio = GameConstants.cardW / GameConstants.cardH;
  }
}
