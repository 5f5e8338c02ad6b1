// Stand-in for UniRx's engine side (UniRx's UnityEngineBridge): AddTo on a component, the mouse-down and update triggers, and a scheduler on the engine's frames.
using System;
using UnityEngine;

namespace UniRx
{
    public static class ComponentDisposableExtensions
    {
        // Disposes the subscription when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var go = component.gameObject;
            var trigger = go.GetComponent<DestroyTrigger>() ?? go.AddComponent<DestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }

    internal sealed class DestroyTrigger : MonoBehaviour, IHiddenComponent
    {
        internal readonly CompositeDisposable disposables = new CompositeDisposable();
        void OnDestroy() { disposables.Dispose(); }
    }

    // Game time and the engine's frames: Schedule(dueTime, ...) runs in the first frame whose time has reached it.
    internal sealed class FrameScheduler : IScheduler
    {
        public DateTimeOffset Now { get { return Engine.Now; } }
        public IDisposable Schedule(Action action) { action(); return Disposable.Empty; }
        public IDisposable Schedule(TimeSpan dueTime, Action action) { return Engine.Schedule(dueTime, action); }
    }
}

namespace UniRx.Triggers
{
    internal abstract class UnitTrigger : MonoBehaviour, IHiddenComponent
    {
        internal readonly Subject<Unit> subject = new Subject<Unit>();
        void OnDestroy() { subject.OnCompleted(); }
    }

    internal sealed class MouseDownTrigger : UnitTrigger
    {
        void OnMouseDown() { subject.OnNext(Unit.Default); }
    }

    internal sealed class UpdateTrigger : UnitTrigger
    {
        void Update() { subject.OnNext(Unit.Default); }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnMouseDownAsObservable(this Component component)
        {
            return component.gameObject.OnMouseDownAsObservable();
        }

        public static IObservable<Unit> OnMouseDownAsObservable(this GameObject gameObject)
        {
            return (gameObject.GetComponent<MouseDownTrigger>() ?? gameObject.AddComponent<MouseDownTrigger>()).subject;
        }

        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            var go = component.gameObject;
            return (go.GetComponent<UpdateTrigger>() ?? go.AddComponent<UpdateTrigger>()).subject;
        }
    }
}
