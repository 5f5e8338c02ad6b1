/*
 * Builds shared reactive streams once, in the static constructor: the game change stream is
 * projected into logic and timer models, logic changes are deduplicated and filtered, and logic
 * actions are pulled out of game actions. The subjects and current model are static, so every
 * caller shares them.
 */
using System;
using UnityEngine;
using Microsoft.FSharp.Core;
using UniRx;


namespace App
{
    static class ReactiveStreams
    {

        internal static readonly Game.Model InitialGameModel;
        internal static readonly Subject<Game.Model> GameChangesSubject;
        internal static readonly UniRx.IObservable<Logic.Model> LogicModels;
        internal static readonly UniRx.IObservable<Timer.Model> TimerModels;
        internal static readonly UniRx.IObservable<Logic.Model> DistinctLogicModels;
        internal static readonly Subject<Game.Action> GameActionsSubject;
        internal static readonly UniRx.IObservable<Logic.Action> LogicActions;
        internal static  Game.Model CurrentGameModel;
        internal static  int Version;

        static ReactiveStreams()
        {
            InitialGameModel = new Game.Model(Logic.defaultState, Timer.defaultModel);
            GameChangesSubject = new Subject<Game.Model>();
            LogicModels = UniRx.Observable.Select<Game.Model, Logic.Model>(Game.changes, new Game.LogicModelSelector().Invoke);
            TimerModels = UniRx.Observable.Select<Game.Model, Timer.Model>(Game.changes, new Game.TimerModelSelector().Invoke);
            // Consecutive logic models whose selected event compares equal are dropped before the
            // predicate filters them. For example, three models in a row with the same event yield
            // only the first.
            DistinctLogicModels = UniRx.Observable.Where<Logic.Model>(UniRx.Observable.DistinctUntilChanged<Logic.Model, Logic.Event>(Game.logicChanges, new Game.LogicEventSelector().Invoke), new Game.RightOrErrorPredicate().Invoke);
            GameActionsSubject = new Subject<Game.Action>();
            // Runs in three stages: each game action is mapped to an optional logic action, only
            // options that hold a value are kept, then the value is unwrapped. Game actions with
            // no logic part are skipped.
            LogicActions = UniRx.Observable.Select<FSharpOption<Logic.Action>, Logic.Action>(UniRx.Observable.Where<FSharpOption<Logic.Action>>(UniRx.Observable.Select<Game.Action, FSharpOption<Logic.Action>>(Game.actions, new Game.LogicActionExtractor().Invoke), new Game.HasValuePredicate().Invoke), new Game.OptionValueGetter().Invoke);
            CurrentGameModel = Game.defaultModel;
        }
    }
}
