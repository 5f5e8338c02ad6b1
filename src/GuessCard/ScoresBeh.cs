/*
 * End screen. It stops the card sound and plays victory if the last score is among the stored
 * scores, the loss clip otherwise. It then builds a stacked score list and a row of Menu, Leaders
 * and Restart buttons.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using Microsoft.FSharp.Collections;

    [Serializable]
    public class ScoresBeh : MonoBehaviour {
        public void Awake() {
            SoundManager.stopCard();

            var scores = Scores.getScores();
            var endSound = Utilities.List.contains<int>(Scores.lastScore).Invoke(scores) ?
                        SoundManager.victory : SoundManager.LossClip ;
            SoundManager.play(endSound);
            // One top-score item per stored score, stacked vertically 1.3 apart.
            var scoresObj = ListModule.Map<int, GameObject>(new App.UiCallbacks.CreateTopScoreItem(this), scores);
            UnityUtl.stackV(scoresObj, 1.3f);
            var menu = createButton("Menu", GameConstants.Scene.start);
            var leaders = createButton("Leaders", GameConstants.Scene.leaderboard);
            // Leaders is created but hidden when there is no last score, so the row keeps all
            // three buttons.
            leaders.SetActive(Scores.hasLastScore());
            // Restart reopens the mode just played, sound or art, by the global isSound flag.
            var restart = createButton("Restart", GameConstants.isSound ? GameConstants.Scene.sound : GameConstants.Scene.art);
            UnityUtl.stack(
                FSharpList<GameObject>.Cons(menu,
                    FSharpList<GameObject>.Cons(leaders,
                        FSharpList<GameObject>.Cons(restart, FSharpList<GameObject>.Empty))),
                5.5f);
        }

        /// <summary>
        /// Instantiates the button prefab under this object at y -4 with the given label, wired to
        /// load the given scene number.
        /// </summary>
        internal GameObject createButton(string text, int scene) {
            var button = UnityUtl.instantiateChild(gameObject, Prefab.Button);
            button.GetComponentInChildren<Text>().text = text;
            UnityUtl.SetLocalY(button, -4f);
            button.GetComponentInChildren<Button>().onClick.AddListener(new UnityAction(new App.UiCallbacks.LoadScene(scene).Invoke));
            return button;
        }
    }
}
