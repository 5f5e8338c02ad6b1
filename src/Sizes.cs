using UnityEngine;

public static class Sizes
{
  public static float cardShift()
  {
    // Casual layouts shift cards left by 2.3 units; speed layouts keep them centred.
    return GameConstants.isSpeed ? 0 : -2.3f;
  }

  // How long an answer is shown, and the zoom after it, in seconds.
  public const double answerTime = 1.5;
  // How long a speed card takes to zoom out to the whole card, in seconds.
  public const float zoomingTime = 10f;
  // One clock tick, in ms.
  public const int timerStep = 100;
}
