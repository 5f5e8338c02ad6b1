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
            Game.Model h = new Game.Model(Logic.defaultState, Timer.defaultModel);
            InitialGameModel = h;
            // A Subject keeps no replay buffer, so subscribers only see values pushed after they
            // subscribe.
            Subject<Game.Model> i = new Subject<Game.Model>();
            GameChangesSubject = i;
            UniRx.IObservable<Logic.Model> l = UniRx.Observable.Select<Game.Model, Logic.Model>(Game.changes, new Game.LogicModelSelector().Invoke);
            LogicModels = l;
            UniRx.IObservable<Timer.Model> m = UniRx.Observable.Select<Game.Model, Timer.Model>(Game.changes, new Game.TimerModelSelector().Invoke);
            TimerModels = m;
            // Drops consecutive rule states whose selected event equals the previous one, then
            // keeps only those passing the predicate. The order matters, because the comparison
            // runs on every state, including those the filter removes.
            UniRx.IObservable<Logic.Model> n = UniRx.Observable.Where<Logic.Model>(UniRx.Observable.DistinctUntilChanged<Logic.Model, Logic.Event>(Game.logicChanges, new Game.LogicEventSelector().Invoke), new Game.RightOrErrorPredicate().Invoke);
            DistinctLogicModels = n;
            Subject<Game.Action> o = new Subject<Game.Action>();
            GameActionsSubject = o;
            // Maps each game action to an optional rule action, keeps only those with a value and
            // unwraps them, so game actions with no rule part never reach LogicActions.
            UniRx.IObservable<Logic.Action> p = UniRx.Observable.Select<FSharpOption<Logic.Action>, Logic.Action>(UniRx.Observable.Where<FSharpOption<Logic.Action>>(UniRx.Observable.Select<Game.Action, FSharpOption<Logic.Action>>(Game.actions, new Game.LogicActionExtractor().Invoke), new Game.HasValuePredicate().Invoke), new Game.OptionValueGetter().Invoke);
            LogicActions = p;
            CurrentGameModel = Game.defaultModel;
        }
    }
}
