/*
 * Drives the answer timer bar. In sound casual mode it hides its child and binds nothing.
 * Otherwise a reusable DOTween shrinks the bar's width to zero over the maximum interval, and a
 * sampled Update stream sends Tick actions.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using DG.Tweening;
    using DG.Tweening.Core;
    using UniRx;
    using UniRx.Triggers;

    using static ReactUtl;
    using static UnityUtl;

    [Serializable]
    public class TimerBeh : MonoBehaviour {
        public void Awake() {
            if (GameConstants.isSoundCasual()) {
                findChild(this.gameObject).SetActive(false);
                return;
            }
            var rTransform = this.gameObject.GetComponent<RectTransform>();
            // Duration is milliseconds over 1000, so a 5000 maximum interval gives 5 seconds.
            // AutoKill is off so the same tween can be restarted later.
            var tweener = DOTween
                .To(new DOSetter<float>(new App.UiCallbacks.SetRectWidth(rTransform).Invoke),
                        rTransform.sizeDelta.x, 0f, Timer.getMaxInterval() / 1000f).SetEase(Ease.Linear).SetTarget(rTransform)
                .SetAutoKill(false);
            if (!GameConstants.isSpeed) {
                // Outside speed mode the bar restarts whenever the level or card id changes, and a
                // right or wrong answer sends Timer.Action.Stop.
                bind<Logic.Model>(Game.logicChanges.DistinctUntilChanged(new Func<Logic.Model, Tuple<float, string>>(new App.UiCallbacks.GetLevelAndCardId().Invoke)),
                        this, new App.UiCallbacks.RestartTween(tweener));
                bind<Logic.Model, Timer.Action>(Game.rightError,
                        this, Timer.Action.Stop, new App.UiCallbacks.UpdateTimer());
            }
            // Update frames are sampled every timerStep milliseconds, so ticks come at most that
            // often, whatever the frame rate.
            bind<UniRx.Unit, Timer.Action>(this.UpdateAsObservable().Sample(TimeSpan.FromMilliseconds(Sizes.timerStep)),
                    this, Timer.Action.Tick, new App.UiCallbacks.UpdateTimerAction()); 
        }
    }
}
