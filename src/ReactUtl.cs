/*
 * Subscribes to UniRx observables and ties each subscription to a component through AddTo, so the
 * subscription is disposed when that component's GameObject is destroyed. The overloads differ
 * only in what handles each emitted value: an F# function given the value, an observer, or an F#
 * function given a fixed value in place of the emitted one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using UniRx;
using UnityEngine;
using Unit = Microsoft.FSharp.Core.Unit;

[CompilationMapping(SourceConstructFlags.Module)]
public static class ReactUtl
{
    [CompilationArgumentCounts(new int[] { 1, 2 })]
    public static void bind<T>(UniRx.IObservable<T> m, Component gameObject, FSharpFunc<T, Unit> action)
    {
        // The F# function is wrapped in a closure object and then in a delegate, because Subscribe
        // takes an Action.
        ObservableExtensions.Subscribe<T>(m, new Action<T>(new ReactUtl.ActionBinder<T>(action).Invoke)).AddTo(gameObject);
    }
    [CompilationArgumentCounts(new int[] { 1, 2 })]
    public static void bind<T>(UniRx.IObservable<T> m, Component gameObject, UniRx.IObserver<T> observer)
    {
        m.Subscribe(observer).AddTo(gameObject);
    }
    [CompilationArgumentCounts(new int[] { 1, 3 })]
    public static void bind<T, A>(UniRx.IObservable<T> m, Component gameObject, A value, FSharpFunc<A, Unit> action)
    {
        // value is captured once, at bind time. Each emission calls action with that same value
        // and ignores what was emitted.
        ObservableExtensions.Subscribe<T>(m, new Action<T>(new ReactUtl.ValueActionBinder<T, A>(value, action).Invoke)).AddTo(gameObject);
    }
    [CompilationMapping(SourceConstructFlags.Closure)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    internal sealed class ActionBinder<T>
    {
        public FSharpFunc<T, Unit> action;
        public ActionBinder(FSharpFunc<T, Unit> action) { this.action = action; }
        internal void Invoke(T obj)
        {
            this.action.Invoke(obj);
        }
    }
    [CompilationMapping(SourceConstructFlags.Closure)]
    [Serializable]
    [SpecialName]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal sealed class ValueActionBinder<T, A>
    {
        public A value;
        public FSharpFunc<A, Unit> action;
        public ValueActionBinder(A value, FSharpFunc<A, Unit> action) { this.value = value; this.action = action; }
        internal void Invoke(T obj)
        {
            this.action.Invoke(this.value);
        }
    }
}
