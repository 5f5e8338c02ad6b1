/*
 * Checks the speed round's rules straight through Game.updateLogic and Game.updateModel, with no
 * screen involved. The tests cover scoring by the zoom at the stop, and only the first answer on a
 * card counting. They also cover Next clearing the event so rightError sees each right answer,
 * dealing that covers the whole pool without repeats, and the tick that ends the round. The
 * constructor runs Playing.Start, so each test begins from a fresh start.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Xunit;

/// <summary>
/// The rules of a speed round, through Game.updateLogic and Game.updateModel as the behaviours call them.
/// </summary>
public class RulesTests
{
    public RulesTests()
    {
        Playing.Start();
    }

    /// <summary>
    /// Sets the zoom the card stopped at, then stops zooming; the model then holds that zoom as
    /// startZoom and maxZoom as endZoom.
    /// </summary>
    static Logic.Model Stop(float zoom)
    {
        Game.updateLogic(Logic.Action.NewZoomValue(zoom));
        Game.updateLogic(Logic.Action.StopZooming);
        return Game.state.logic;
    }

    [Fact]
    public void AnswersScoreBySpeedAndOnlyTheFirstCounts()
    {
        Game.updateLogic(Logic.Action.Start);
        var card = Stop(4f);
        Assert.Equal(4f, card.startZoom);
        Assert.Equal(GameConstants.maxZoom, card.endZoom);

        Game.updateLogic(Logic.Action.NewAnswer(card.cardId));
        Assert.Equal(Logic.Event.Right, Game.state.logic.evt);
        Assert.Equal(66, Game.state.logic.score); // 100 * (10 - 4) / 9, rounded down

        var other = card.sc.First(id => id != card.cardId);
        // A second answer and a second stop on the same card change nothing: the event, score and
        // startZoom keep their first values.
        Game.updateLogic(Logic.Action.NewAnswer(other));
        Game.updateLogic(Logic.Action.StopZooming);
        Assert.Equal(Logic.Event.Right, Game.state.logic.evt);
        Assert.Equal(66, Game.state.logic.score);
        Assert.Equal(4f, Game.state.logic.startZoom);

        Game.updateLogic(Logic.Action.Next);
        var next = Stop(2f);
        Game.updateLogic(Logic.Action.NewAnswer(next.sc.First(id => id != next.cardId)));
        Assert.Equal(Logic.Event.Error, Game.state.logic.evt);
        Assert.Equal(66, Game.state.logic.score);

        // Start begins a new round, so the score goes back to 0.
        Game.updateLogic(Logic.Action.Start);
        Assert.Equal(0, Game.state.logic.score);
    }

    [Fact]
    public void NextLetsTwoRightAnswersInARowBothReachRightError()
    {
        var seen = new List<Logic.Event>();
        var subscription = Game.rightError.Subscribe(m => seen.Add(m.evt));
        Game.updateLogic(Logic.Action.Start);
        Game.updateLogic(Logic.Action.NewAnswer(Game.state.logic.cardId));
        // Next clears the event to None, which lets the second right answer reach rightError as
        // well.
        Game.updateLogic(Logic.Action.Next);
        Assert.Equal(Logic.Event.None, Game.state.logic.evt);
        Game.updateLogic(Logic.Action.NewAnswer(Game.state.logic.cardId));
        subscription.Dispose();
        Assert.Equal(new[] { Logic.Event.Right, Logic.Event.Right }, seen);
    }

    [Fact]
    public void DealingOffersTheCardAmongOthersAndRepeatsNoneUntilThePoolIsUsedUp()
    {
        var pool = Atlas.cardIds;
        var dealt = new List<string>();
        Game.updateLogic(Logic.Action.Start);
        for (var i = 0; i < pool.Length; i++)
        {
            var card = Game.state.logic;
            dealt.Add(card.cardId);
            Assert.Equal(GameConstants.getAnswerCount(), card.sc.Distinct().Count());
            Assert.Contains(card.cardId, card.sc);
            Assert.Equal(Logic.Event.None, card.evt);
            Game.updateLogic(Logic.Action.Next);
        }
        // Sorted, the dealt list equals the pool only if each id came up exactly once in
        // pool.Length deals.
        Assert.Equal(pool.OrderBy(id => id), dealt.OrderBy(id => id));
    }

    [Fact]
    public void TheTickThatRunsTheClockOutEndsTheRoundAndStopsTheClock()
    {
        Game.updateLogic(Logic.Action.Start);
        Game.updateTimer(Timer.Action.Start);
        // Ticks while the elapsed steps stay below speedGameTime, leaving the final tick to
        // updateModel below.
        for (var ms = Sizes.timerStep; ms < GameConstants.speedGameTime; ms += Sizes.timerStep)
            Game.updateTimer(Timer.Action.Tick);
        Assert.Equal(Logic.Event.None, Game.state.logic.evt);

        var ended = Game.updateModel(Game.state, Game.Action.NewTimer(Timer.Action.Tick));
        Assert.True(ended.logic.evt.IsComplete);
        Assert.False(ended.timer.isGameTimeOut);
        // A tick after the end leaves the timer unchanged, so the clock has stopped.
        Assert.Equal(ended.timer, Game.updateModel(ended, Game.Action.NewTimer(Timer.Action.Tick)).timer);
    }
}
