/*
 * Turns mouse clicks on this object into a logic action chosen by game mode. It also reacts to
 * right or error results by disabling the collider, playing the matching sound and showing the
 * matching image. After Sizes.answerTime seconds it hides the image, re-enables the collider and
 * sends Next. The collider is shared by both handlers, so clicks are blocked while feedback shows.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
namespace GuessCard
{
    [Serializable]
    public class MainClickBeh : MonoBehaviour
    {
        //PUBLIC FIELDS
        internal FSharpMap<Logic.Event, GameObject> imgs;

        //UNITY EVENTS
        public void Awake()
        {
            // Only Right and Error are keys here and in imgs, so rightError must carry only those
            // events or the map lookup throws.
            var snds = MapModule.OfList(ListModule.OfArray(new[] { 
                new Tuple<Logic.Event, AudioClip>(Logic.Event.Right, SoundManager.right), 
                new Tuple<Logic.Event, AudioClip>(Logic.Event.Error, SoundManager.error) 
            }));

            // OnMouseDown needs this collider, and it is captured by the feedback closures below.
            var col = this.gameObject.GetComponent<Collider2D>();

            // clickAction is evaluated once here, so every click sends the action picked at Awake:
            // StopZooming in speed mode, Next in sound mode, otherwise Zoom.
            ReactUtl.bind(this.gameObject.OnMouseDownAsObservable(), this, this.clickAction(),
                FSharpFunc<Logic.Action, Microsoft.FSharp.Core.Unit>.FromConverter(action => { Game.updateLogic(action); return null; }));
            
            //----------------------- 

            this.imgs = MapModule.OfList(ListModule.OfArray(new[] { 
                new Tuple<Logic.Event, GameObject>(Logic.Event.Right, UnityUtl.CreateSpriteObject(Img.right, this.gameObject)),
                new Tuple<Logic.Event, GameObject>(Logic.Event.Error, UnityUtl.CreateSpriteObject(Img.error, this.gameObject))
            }));

            // Both feedback images start hidden.
            MapModule.Iterate(FSharpFunc<Logic.Event, FSharpFunc<GameObject, Microsoft.FSharp.Core.Unit>>.FromConverter(
                e => FSharpFunc<GameObject, Microsoft.FSharp.Core.Unit>.FromConverter(img => { img.SetActive(false); return null; })), this.imgs);

            ReactUtl.bind(
                Game.rightError.Select(model => {
                    // Disabling the collider stops clicks until the delayed handler turns it back
                    // on.
                    col.enabled = false;
                    AudioSource.PlayClipAtPoint(snds[model.evt], this.transform.position);
                    var img = this.imgs[model.evt];
                    img.SetActive(true);
                    return img; })
                .Delay(TimeSpan.FromSeconds(Sizes.answerTime)),
                this,
                FSharpFunc<GameObject, Microsoft.FSharp.Core.Unit>.FromConverter(img => {
                    img.SetActive(false);
                    col.enabled = true;
                    // Next is sent only after the delay, so the feedback stays on screen before
                    // the logic moves on.
                    Game.updateLogic(Logic.Action.Next);
                    return null; }));
        }

        //OTHER EVENTS

        Logic.Action clickAction() { if (GameConstants.isSpeed) return Logic.Action.StopZooming; else if (GameConstants.isSound) return Logic.Action.Next; else return Logic.Action.Zoom; }
    }
}
