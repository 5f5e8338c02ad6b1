/*
 * Shows one small answer card and turns a mouse click on it into an answer action for the game
 * logic. Init must run with an id that is a key in CardDB.byId; it fills the sprite, name and cost
 * from that entry.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UniRx;
    using UniRx.Triggers;

    using static ReactUtl;

    [Serializable]
    public class CardSmallBeh : MonoBehaviour {
        [SerializeField] internal SpriteRenderer Image;
        [SerializeField] internal TextMesh Name;
        [SerializeField] internal TextMesh Cost;
        internal string cardId;

        public void Awake() {
            // Each mouse-down becomes a Logic.Action built by NewAnswerAction, which is handed
            // this component, and is passed to UpdateLogic.
            bind<Logic.Action>(this.OnMouseDownAsObservable().Select(new Func<UniRx.Unit, Logic.Action>(new App.UiCallbacks.NewAnswerAction(this).Invoke)),
                    this, new App.UiCallbacks.UpdateLogic());
        }

        public void Init(string id) {
            // The id is stored on the component that NewAnswerAction receives.
            cardId = id;
            var card = CardDB.byId[id];
            Image.sprite = Atlas.getCardSmallSprite(id);
            Name.text = card.Name;
            Cost.text = card.Cost.ToString();
        }
    }
}
