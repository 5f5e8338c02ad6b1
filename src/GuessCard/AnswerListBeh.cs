/*
 * Finds one answer card component per answer index among children named "card" plus the index,
 * lays those cards out in two rows, and hides the whole list in speed mode. Whenever the logic
 * model's sc list changes, the names are handed out to the cards in order. Answer actions from the
 * game go to a callback object that receives this component.
 */
using System;

using UnityEngine;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using UniRx;

namespace GuessCard
{
    [Serializable]
    public class AnswerListBeh : MonoBehaviour
    {
        //INSPECTOR FIELDS
        [SerializeField] internal GameObject Zoom;

        //PUBLIC FIELDS
        internal FSharpList<CardSmallBeh> smallCards;

        //UNITY EVENTS
        public void Awake()
        {
            this.smallCards
                = ListModule.Map(FSharpFunc<int, CardSmallBeh>.FromConverter(i => UnityUtl.ofComp<CardSmallBeh>(UnityUtl.ofName(this.gameObject, "card" + i))), Utilities.range(GameConstants.getAnswerCount()));

            // The list of card objects is split into two rows before being arranged as a table.
            UnityUtl.table(Utilities.List.rows(2, ListModule.Map(FSharpFunc<CardSmallBeh, GameObject>.FromConverter(cb => cb.gameObject), this.smallCards)), 9, 1.4f);

            if (GameConstants.isSpeed) this.gameObject.SetActive(false);

            ReactUtl.bind(Game.logicChanges.DistinctUntilChanged(logic => logic.sc), this,
                FSharpFunc<Logic.Model, Microsoft.FSharp.Core.Unit>.FromConverter(logic => {
                    var names = logic.sc;
                    foreach (var card in this.smallCards)
                    {
                        // With fewer names than cards, the remaining cards keep their earlier
                        // content; surplus names are ignored.
                        if (names.IsEmpty) break;
                        card.Init(names.Head);
                        names = names.Tail;
                    }
                    // Null stands in for the F# unit result.
                    return null; }));

            ReactUtl.bind(Game.logicActions, this, new App.UiCallbacks.HandleAnswerAction(this));
        }
    }
}
