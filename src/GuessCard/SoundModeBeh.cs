/*
 * Plays the card's sound each time the card name in the logic model changes and stops it on any
 * action matching IsStopZooming.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UniRx;

    using static ReactUtl;

    [Serializable]
    public class SoundModeBeh : MonoBehaviour {
        public void Awake() {
            bind<Logic.Model>(Game.logicChanges.DistinctUntilChanged(new Func<Logic.Model, string>(new App.UiCallbacks.GetCardName().Invoke)),
                    this, new App.UiCallbacks.PlayCardSound());

            bind<Logic.Action>(Game.logicActions.Where(new Func<Logic.Action, bool>(new App.UiCallbacks.IsStopZooming().Invoke)),
                    this, new App.UiCallbacks.StopCardSound());
        }
    }
}
