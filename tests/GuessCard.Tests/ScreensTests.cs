/*
 * Checks each screen through the start command's scenes. These are the start screen's rank badges,
 * version and link, the help text and the scene each mode starts, and the score screen's top list
 * and cheer. They also cover the leaderboard's name check and posted score, a score post whose
 * board cannot be saved, and the test scene's picture swap and cutoff tween. Each test begins from
 * Playing.Start, so stored prefs and the last score start empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each screen as a person uses it, from the start command's scenes.
/// </summary>
public class ScreensTests
{
    [Fact]
    public void StartScreenShowsTheBadgesTheVersionAndTheLinkAndOpensHelpInTheModeChosen()
    {
        var output = Playing.Start();
        Assert.Equal("Start/ArtRank Sprites/Rank/5", Playing.Line("Start/ArtRank"));
        Assert.Equal("Start/Version \"1.0\"", Playing.Line("Start/Version"));

        // A score of speedLegendArt lifts the art badge from rank 5 to 0 when the start scene is
        // shown again, while the sound badge stays at 5.
        Scores.addScore(GameConstants.speedLegendArt);
        Playing.Run("scene 0", "show", "click Android", "click SoundSpeed");
        Assert.Contains("Start/ArtRank Sprites/Rank/0", output.ToString());
        Assert.Contains("Start/SoundRank Sprites/Rank/5", output.ToString());
        // Clicking Android opens a link, which the log prints as a url line.
        Assert.Contains("\nurl https://", output.ToString());
        Assert.EndsWith("scene 1\n", output.ToString());
        Assert.True(GameConstants.isSound);
    }

    [Fact]
    public void HelpShowsItsTextAndStartsTheModesScene()
    {
        var output = Playing.Start();
        Playing.Run("click ArtSpeed");
        Assert.StartsWith("Help/Text \"Click when you have recognized the card.", Playing.Line("Help/Text"));
        Playing.Run("click Start", "scene 0", "click SoundSpeed", "click Start");
        // Art help starts scene 2 and sound help scene 3; scene 0 and scene 1 come from the
        // commands in between.
        Assert.EndsWith("scene 2\nscene 0\nscene 1\nscene 3\n", output.ToString());
    }

    [Fact]
    public void ScoreScreenListsTheModesTopScoresAndCheersOnlyALastScoreThatMadeTheList()
    {
        var output = Playing.Start();
        // Six scores go in and only the top five are listed. The last score is still 0 from the
        // start and did not make the list, so the loss sound plays.
        foreach (var score in new[] { 900, 800, 700, 600, 500, 100 }) Scores.addScore(score);
        Playing.Run("scene 4");
        Assert.Contains("sound Sounds/Loss", output.ToString());
        var rows = Engine.Screen().Split('\n').Where(l => l.StartsWith("Scores/TopScore/Score")).ToArray();
        Assert.Equal(new[] { "900", "800", "700", "600", "500" }.Select(s => "Scores/TopScore/Score \"" + s + "\""), rows);
        Assert.Equal("Scores/TopScore/Rank Sprites/Rank/3", Playing.Line("Scores/TopScore/Rank"));

        // Adding 650, which ranks fourth, makes the screen cheer and mark that row green.
        Scores.addScore(650);
        Playing.Run("scene 4");
        Assert.Contains("sound Sounds/Victory", output.ToString());
        Assert.Contains("Scores/TopScore/Score \"650\" green", Engine.Screen());
        Assert.Equal("Scores/Button2 \"Leaders\"", Engine.Screen().Split('\n')[^3]);
        Playing.Run("click Restart");
        Assert.EndsWith("scene 2\n", output.ToString());

        Scores.lastScore = 0;
        // With a last score of 0 the Leaders button is hidden, so the click finds nothing and only
        // Menu acts.
        Playing.Run("scene 4", "show", "click Leaders", "click Menu");
        Assert.Contains("Scores/Button2 (off)", output.ToString());
        Assert.EndsWith("nothing to click: Leaders\nscene 0\n", output.ToString());
    }

    [Fact]
    public void LeaderboardSavesAGoodNamePostsTheLastScoreAndShowsTheTopListWithThePlayersEntry()
    {
        var output = Playing.Start();
        // Ten leaders at 5000 to 5009 fill the board above the player; the callback does nothing.
        for (var i = 0; i < 10; i++)
            Services.addScore("Leader" + i, 5000 + i, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>.FromConverter(u => u));
        Scores.lastScore = 120;
        // A two-letter name is refused: the scores panel stays hidden and no name is stored.
        Playing.Run("scene 5", "type UserName ab", "click Submit");
        Assert.Equal("Leaderboard/ScoresPanel (off)", Playing.Line("Leaderboard/ScoresPanel"));
        Assert.True(Microsoft.FSharp.Core.OptionModule.IsNone(Scores.getUserName()));

        // The longer name is stored as Marguerite. The board then lists 33 rows, three per entry:
        // the ten leaders from Leader9 down, then the player eleventh, in green.
        Playing.Run("type UserName Marguerite-Lune", "click Submit");
        Assert.Equal("Marguerite", Scores.getUserName().Value);
        var rows = Engine.Screen().Split('\n').Where(l => l.StartsWith("Leaderboard/ScoresPanel/ScoresControl/Score/")).ToArray();
        Assert.Equal(33, rows.Length);
        Assert.Equal("Leaderboard/ScoresPanel/ScoresControl/Score/Name \"Leader9\"", rows[1]);
        Assert.Equal(new[] { "Rank \"11\" green", "Name \"Marguerite\" green", "Score \"120\" green" },
            rows.Skip(30).Select(l => l.Substring("Leaderboard/ScoresPanel/ScoresControl/Score/".Length)));
        Assert.Equal("Leaderboard/ScoresPanel/Loading (off)", Playing.Line("Leaderboard/ScoresPanel/Loading"));

        Playing.Run("click Menu");
        Assert.EndsWith("scene 0\n", output.ToString());
    }

    [Fact]
    public void PostingAScoreCompletesEvenWhenTheBoardFailsToSaveIt()
    {
        Playing.Start();
        var completed = false;
        // Points the board at a file that cannot be written; the finally clears the variable again
        // so it does not reach later tests.
        System.Environment.SetEnvironmentVariable("APP42_BOARD", "/nonexistent/board.json");
        try
        {
            Services.addScore("Robin", 120, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>.FromConverter(u => { completed = true; return u; }));
        }
        finally { System.Environment.SetEnvironmentVariable("APP42_BOARD", null); }
        // The callback must run even though the save failed.
        Assert.True(completed);
    }

    [Fact]
    public void TestSceneSwapsInARandomCardPictureAndTweensTheCutoff()
    {
        Playing.Start();
        Playing.Run("scene 6", "click Picture");
        // The click swaps in one of the gc card pictures with the cutoff at 0.05; after 10 s the
        // tween has reached 0.50.
        Assert.Matches("^Picture Sprites/Card/gc\\d\\d scale 10.00 _CutoffX=0.05$", Playing.Line("Picture"));
        Playing.Run("wait 10");
        Assert.EndsWith("_CutoffX=0.50", Playing.Line("Picture"));
    }
}
