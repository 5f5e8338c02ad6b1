/*
 * Updates the score text through ShowScoreText only when the score in the logic model changes.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UniRx;

    using static ReactUtl;

    [Serializable]
    public class ScoreBeh : MonoBehaviour {
        [SerializeField] internal TextMesh Score;

        public void Awake() {
            bind<Logic.Model>(Game.logicChanges.DistinctUntilChanged(new Func<Logic.Model, int>(new App.UiCallbacks.GetScore().Invoke)),
                    this, new App.UiCallbacks.ShowScoreText(this));
        }
    }
}
