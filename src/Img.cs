using Microsoft.FSharp.Core;

/// <summary>
/// Resources paths of the game's single sprites.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class Img
{
  public static string rank(int id) {
    return "Sprites/Rank/" + id;
  }

  public static readonly string background = "Sprites/Background";

  public static readonly string right = "Sprites/Right";

  public static readonly string error = "Sprites/Error";
}
