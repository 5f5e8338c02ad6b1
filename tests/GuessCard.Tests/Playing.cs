using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game keeps its state in static fields, as the engine's scripts do: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's scenes, as a person does with the start command.
/// </summary>
static class Playing
{
    /// <summary>
    /// A fresh start, as a new run of the program: nothing stored, art mode, no card drawn yet, the start
    /// scene loaded. Gives what the run printed.
    /// </summary>
    public static StringWriter Start()
    {
        PlayerPrefs.DeleteAll();
        Scores.lastScore = 0;
        App.LogicStore.ArtCards = null;
        App.LogicStore.SoundCards = null;
        Engine.Reset();
        var output = new StringWriter();
        Engine.Out = output;
        Player.Start();
        GameConstants.isSound = false; // the start screen leaves it set
        return output;
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Player.Run(command);
    }

    /// <summary>
    /// The line of the screen that shows the object at that path.
    /// </summary>
    public static string Line(string path)
    {
        return Engine.Screen().Split('\n').FirstOrDefault(l => l == path || l.StartsWith(path + " "));
    }

    /// <summary>
    /// The small card that shows the name of the card in play, as a person finds it by its picture.
    /// </summary>
    public static string AnswerCard(bool right)
    {
        var name = CardDB.byId[Game.state.logic.cardId].Name;
        return Regex.Matches(Engine.Screen(), "^Answers/(card\\d)/Name \"([^\"]*)\"", RegexOptions.Multiline)
            .First(m => (m.Groups[2].Value == name) == right).Groups[1].Value;
    }
}
