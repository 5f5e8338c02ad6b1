/*
 * Drives whole speed rounds with Playing's commands and checks the printed log and the screen
 * lines after each step. The help screen's Start opens the mode's scene, and Play reveals five
 * answer cards. A right answer scores and a wrong one does not, and the clock ends the round on
 * the score screen, where the score tops the list. The second test checks that Menu leaves a round
 * for the start scene and records no score.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A speed round from the help screen to the score screen, as a person plays it.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// The number is the scene each mode loads; only the sound scene adds the card's sound line to
    /// the log.
    /// </summary>
    [Theory]
    [InlineData("ArtSpeed", 2)]
    [InlineData("SoundSpeed", 3)]
    public void ASpeedRoundRunsFromHelpToTheScoreScreen(string mode, int scene)
    {
        var output = Playing.Start();
        Playing.Run("click " + mode, "click Start", "wait 2");
        var card = Game.state.logic.cardId;
        var cardSound = scene == GameConstants.Scene.sound ? "sound Sounds/Card/" + card + "\n" : "";
        Assert.EndsWith("scene " + scene + "\n" + cardSound, output.ToString());
        Assert.Equal("Answers (off)", Playing.Line("Answers"));
        Assert.Matches("^Card Sprites/Atlas/cards\\d\\[\\d+,\\d+,46,64\\] scale 6\\.\\d\\d$", Playing.Line("Card"));

        Playing.Run("click Play");
        // Play stops the card's sound, so a stop line follows the sound line, and in art mode both
        // are empty.
        Assert.EndsWith("scene " + scene + "\n" + cardSound + cardSound.Replace("sound ", "stop "), output.ToString());
        Assert.Matches("^Answers/card5/Name \"[A-Z][a-z]+ [A-Z][a-z]+\"$", Playing.Line("Answers/card5/Name"));
        Assert.Matches("^Answers/card5/Cost \"\\d\"$", Playing.Line("Answers/card5/Cost"));
        Assert.Equal("Card/Mask/Face (off)", Playing.Line("Card/Mask/Face"));

        Playing.Run("click " + Playing.AnswerCard(true));
        var points = Game.state.logic.score;
        // Points depend on how far the card had zoomed when it was answered, so only a range is
        // checked.
        Assert.InRange(points, 70, 80);
        Assert.EndsWith("sound Sounds/Right\n", output.ToString());
        Assert.Equal("Play/New Game Object Sprites/Right", Playing.Line("Play/New Game Object"));
        Assert.Equal("Score \"" + points + "\"", Playing.Line("Score"));

        var first = Game.state.logic.cardId;
        // After answerTime the face shows again and a different card is dealt.
        Playing.Run("wait " + Sizes.answerTime);
        Assert.Equal("Card/Mask/Face", Playing.Line("Card/Mask/Face"));
        Assert.NotEqual(first, Game.state.logic.cardId);
        Assert.Equal("Play", Playing.Line("Play"));

        Playing.Run("wait 1", "click Play");
        Playing.Run("click " + Playing.AnswerCard(false));
        Assert.EndsWith("sound Sounds/Error\n", output.ToString());
        Assert.Equal("Score \"" + points + "\"", Playing.Line("Score"));
        Assert.InRange(GameObject.Find("Timer").GetComponent<RectTransform>().sizeDelta.x, 9.2f, 9.3f); // 10 * (1 - 4.6 s / 60 s)

        // About 4.6 s have passed here, so 54 more stay under the 60 s round and 2 more run past
        // it.
        Playing.Run("wait 54");
        Assert.DoesNotContain("scene 4", output.ToString());
        Playing.Run("wait 2");
        Assert.Contains("scene 4\n", output.ToString());
        Assert.Equal(points, Scores.lastScore);
        Assert.Equal(GameConstants.Scene.sound == scene, GameConstants.isSound);
        Assert.Equal(new[] { points }, Scores.getScores());
        Assert.Contains("Scores/TopScore/Score \"" + points + "\" green", Engine.Screen());
    }

    [Fact]
    public void MenuGoesBackToStartDuringARound()
    {
        var output = Playing.Start();
        // The 60 s wait would run the clock out if the round were still going, yet the log ends at
        // scene 0 with no score scene.
        Playing.Run("click ArtSpeed", "click Start", "wait 3", "click Menu", "wait 60");
        Assert.EndsWith("scene 2\nscene 0\n", output.ToString());
        Assert.Equal(0, Scores.lastScore);
    }
}
