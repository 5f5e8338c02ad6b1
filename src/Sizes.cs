using UnityEngine;

public static class Sizes
{
  public static float cardShift()
  {
    // Casual layouts shift cards left by 2.3 units; speed layouts keep them centred.
    return GameConstants.isSpeed ? 0 : -2.3f;
  }
}
