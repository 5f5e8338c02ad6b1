/*
 * Sets the help text on the help screen and wires the Start button to LoadSceneBySound.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    [Serializable]
    public class HelpBeh : MonoBehaviour {
        [SerializeField] internal Button Start;
        [SerializeField] internal TextMesh Text;

        public void Awake() {
            var helpText = "Click when you have recognized the card.\nThe faster you click the more score you get.";
            Text.text = helpText;
            Start.onClick.AddListener(new UnityAction(new App.UiCallbacks.LoadSceneBySound().Invoke));
        }
    }
}
