/*
 * On each left mouse release, shows a random card sprite, resets the material's _CutoffX to 0.05
 * and scales the object by 10. On the first release only, it starts a 10-second InQuad tween that
 * raises _CutoffX to 0.5.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using Microsoft.FSharp.Core;

using System;

using UnityEngine;

namespace GuessCard
{
    [Serializable]
    public class TestController : MonoBehaviour
    {
        //PUBLIC FIELDS
        FSharpOption<TweenerCore<float, float, FloatOptions>> tween = FSharpOption<TweenerCore<float, float, FloatOptions>>.None;
        FSharpOption<Tweener> tween2 = FSharpOption<Tweener>.None;

        //UNITY EVENTS
        public void Update()
        {
            // clicks is created anew on every frame, so its count never goes past 1.
            FSharpRef<int> clicks = Operators.Ref(0);
            if (Input.GetMouseButtonUp(0))
            {
                clicks.Value = clicks.Value + 1;

                SpriteRenderer sp = this.GetComponent<SpriteRenderer>();

                // The sprite is loaded from Sprites/Card/ plus the card Id, and Resources.Load
                // gives null if no such resource exists.
                sp.sprite = Resources.Load<Sprite>("Sprites/Card/" + Utilities.RandomHelpers.getRandom<CardDB.Card>(CardDB.all).Id);

                Material mat = sp.material;

                mat.SetFloat("_CutoffX", 0.05f);

                // 0.5 / 0.05 gives a scale of 10.
                UnityUtl.setScale(this.gameObject, .5f / .05f);

                float t = 10f;

                // tween stays Some after the first click, so later clicks change the sprite and
                // reset the cutoff without starting a new tween.
                if (FSharpOption<TweenerCore<float, float, FloatOptions>>.get_IsNone(tween))
                tween = FSharpOption<TweenerCore<float, float, FloatOptions>>.Some(DOTween.To(() => mat.GetFloat("_CutoffX"), i => mat.SetFloat("_CutoffX", i), 0.5f, t).SetEase(Ease.InQuad).SetTarget(mat));
            }
        }
    }
}
