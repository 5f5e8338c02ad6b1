/*
 * Wires the child button to load the start scene and places this object 0.4 left of the
 * camera-width x position.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    [Serializable]
    public class MenuButtonBeh : MonoBehaviour {
        public void Awake() {
            GetComponentInChildren<Button>().onClick.AddListener(new UnityAction(new App.UiCallbacks.LoadStartScene().Invoke));
            UnityUtl.SetLocalX(gameObject, UnityUtl.cameraWidth() - 0.4f);
        }
    }
}
