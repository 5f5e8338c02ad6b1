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

  // Game mode: speed is the game the start screen offers. A property, not a const, so that the
  // casual branches are not unreachable code.
  public static bool isSpeed
  {
    get { return true; }
  }

  // Consts, not static readonly fields: App.GameState's static fields read some of them when
  // they start, whatever the order of initialisation.
  public const int answerCount = 6;
  public const int answerCountSpeed = 6;
  // Length of a speed game, in ms.
  public const int speedGameTime = 60000;
  // Zoom runs from 1 (the card zoomed in most) to maxZoom (the whole card); CardBeh.setZoom's two
  // scales meet at zoom50.
  public const float maxZoom = 10f;
  public const float zoom50 = 5f;
  // The card box, in world units.
  public const float cardW = 4.6f;
  public const float cardH = 6.4f;
  public const int rankCount = 5;
  public const string version = "1.0";

  // Scene indexes, in the order of the build settings.
  public static class Scene
  {
    public const int start = 0;
    public const int help = 1;
    public const int art = 2;
    public const int sound = 3;
    public const int score = 4;
    public const int leaderboard = 5;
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
