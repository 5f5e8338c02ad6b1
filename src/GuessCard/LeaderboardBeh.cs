/*
 * Leaderboard screen: if no user name is stored, it shows only the name form; otherwise it posts
 * the last score and shows the scores panel. The Menu button always returns to the start scene.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using Microsoft.FSharp.Core;

    [Serializable]
    public class LeaderboardBeh : MonoBehaviour {
        [SerializeField] internal GameObject UserNamePanel;
        [SerializeField] internal GameObject ScoresPanel;
        [SerializeField] internal GameObject ScoresControl;
        [SerializeField] internal GameObject Loading;

        public void Awake(){
            GameObject.Find("Menu").GetComponent<Button>().onClick.AddListener(new UnityAction(new App.UiCallbacks.ReturnToStart().Invoke));
            
            var userName = Scores.getUserName();
            if (OptionModule.IsNone(userName)) {
                ScoresPanel.SetActive(false);
                // Objects are found by name in the scene, so the scene must contain UserName,
                // Submit and Menu.
                var inputField = GameObject.Find("UserName").GetComponent<InputField>();
                inputField.characterLimit = 10;
                // SubmitName receives this component and the field, so the submit step can use
                // both.
                GameObject.Find("Submit").GetComponent<Button>().onClick.AddListener(new UnityAction(new App.UiCallbacks.SubmitName(this, inputField).Invoke));
            } else {
                postAndShow();
            }
        }

        /// <summary>
        /// Expects a stored user name. It swaps the name panel for the scores panel and shows
        /// Loading before the request. Services.addScore gets a FetchTop callback holding this
        /// component and the name.
        /// </summary>
        internal void postAndShow() {
            UserNamePanel.SetActive(false);
            ScoresPanel.SetActive(true);
            var name = Scores.getUserName().Value;
            Loading.SetActive(true);

            Services.addScore(name, Scores.lastScore, new App.UiCallbacks.FetchTop(this, name));
        }
    }
}
