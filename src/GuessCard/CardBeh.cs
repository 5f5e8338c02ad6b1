/*
 * Sizes a card image to the card box and drives its zoom tween and on-screen position from the
 * game's reactive streams. Awake binds Game.logicChanges and Game.logicActions to callbacks that
 * apply the card model, the zoom value, new zoom runs or a stop. The binding used depends on
 * GameConstants.isSpeed. startZooming keeps one DOTween tweener in a field and replaces it on each
 * run. setZoom turns a zoom value into a scale plus an offset toward the corner chosen by the
 * corner index. That offset uses the RectTransform size that updateImgScale has already set.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using DG.Tweening.Core;
    using UniRx;

    using static ReactUtl;
    using static UnityUtl;

    [Serializable]
    public class CardBeh : MonoBehaviour { 
        /// <summary>
        /// Index into Logic.corners, whose pair gives the x and y multipliers for the shift applied
        /// in setZoom.
        /// </summary>
        internal int corner;
        /// <summary>
        /// Current zoom tween, held so that starting a new one can kill it first.
        /// </summary>
        internal Tweener tweener;
        [SerializeField] internal RectTransform Mask;
        [SerializeField] internal RectTransform Border;

        /// <summary>
        /// Fits the sprite into the cardW by cardH box while keeping its aspect ratio. A sprite
        /// wider than cardAspect is limited by width, any other sprite by height. For example, a 2
        /// by 1 sprite with cardAspect below 2 gets scale cardW / 2 and ends cardW wide. The mask
        /// copies that size and the border is 0.1 larger in each direction.
        /// </summary>
        public void updateImgScale(Image img) {
            var spriteSize = img.sprite.bounds.size;
            var w = spriteSize.x;
            var h = spriteSize.y;
            var scale = w / h > GameConstants.cardAspect ?
                        GameConstants.cardW / w : GameConstants.cardH / h;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(w * scale, h * scale);
            Mask.sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
            Border.sizeDelta = new Vector2(Mask.sizeDelta.x + 0.1f, Mask.sizeDelta.y + 0.1f);
        }

        public void startZooming(float beginZoom, float endZoom, float time) {
            // The exact float compare means only calls lasting answerTime, the casual path, get
            // OutExpo; speed zooming runs linearly.
            var ease = time == (float)Sizes.answerTime ? Ease.OutExpo : Ease.Linear;
            // Kill(false) stops the old tween where it is without jumping it to its end value, so
            // two tweens never write the zoom at once.
            if (!Utilities.isNull<Tweener>(tweener))
                tweener.Kill(false);
            tweener = DOTween.To(new DOSetter<float>(new App.UiCallbacks.SetZoomValue().Invoke), beginZoom, endZoom, time).SetEase(ease);
        }

        public void startSpeedZooming() {
            startZooming(1f, GameConstants.maxZoom, Sizes.zoomingTime);
        }

        public void startCasualZooming(Logic.Model s) {
            startZooming(s.startZoom, s.endZoom, (float)Sizes.answerTime);
        }

        public void cardUpdate(Logic.Model s) {
            if (GameConstants.isSpeed)
                startSpeedZooming();
            else
                startCasualZooming(s);
        }

        public void Awake() {
            // The card model is applied only when the sprite's card name changes, and zoom only
            // when the zoom value changes.
            bind<Logic.Model>(Game.logicChanges.DistinctUntilChanged(new Func<Logic.Model, string>(new App.UiCallbacks.GetCardNameForSprite().Invoke)),
                    this, new App.UiCallbacks.ApplyCardModel(this));

            bind<Logic.Model>(Game.logicChanges.DistinctUntilChanged(new Func<Logic.Model, float>(new App.UiCallbacks.GetZoomValue().Invoke)),
                    this, new App.UiCallbacks.ApplyZoom(this));

            // Casual mode starts a new zoom each time the zoom level changes; speed mode reactivates
            // and zooms on every right or wrong answer.
            if (!GameConstants.isSpeed){
                bind<Logic.Model>(Game.logicChanges.DistinctUntilChanged(new Func<Logic.Model, float>(new App.UiCallbacks.GetZoomLevel().Invoke)),
                    this, new App.UiCallbacks.StartCasualZoomingHandler(this));
            } else {
                bind<Logic.Model>(Game.rightError, this, new App.UiCallbacks.ActivateAndZoom(this));
            }
            // Any action matching IsStopZoomingEvent deactivates the card and kills its tween, in
            // both modes.
            bind<Logic.Action>(Game.logicActions.Where(new Func<Logic.Action, bool>(new App.UiCallbacks.IsStopZoomingEvent().Invoke)),
                    this, new App.UiCallbacks.DeactivateAndKill(this));
        }

        internal void setActive(bool b) {
            // Toggles the object reached by applying findChild twice from this object, not this
            // object itself.
            findChild(findChild(gameObject)).SetActive(b);
        }

        internal void setZoom(float zoom) {
            // Above zoom50 the scale falls linearly from 2 at zoom50 to 1 at maxZoom. At or below
            // it the scale is 12 - 2 * zoom; zoom 4 gives 4.
            var scale = zoom > GameConstants.zoom50 ?
                        1f + (GameConstants.maxZoom - zoom) / (GameConstants.maxZoom - GameConstants.zoom50)
                        : 12f - zoom * 2f;
            setScale(gameObject, scale);
            var rect = gameObject.GetComponent<RectTransform>();
            var w = rect.sizeDelta.x;
            var h = rect.sizeDelta.y;
            var offset = Logic.corners[corner];
            // Shift is (scale - 1) / 2 below 2 and scale / 4 from 2 upward. Both give 0.5 at scale
            // 2, so the offset does not jump; scale 1.5 gives 0.25 and scale 4 gives 1.
            var shift = scale < 2f ? (scale - 1f) / 2f : scale / 4f;
            SetLocalXY(gameObject, offset.Item1 * w * shift, offset.Item2 * h * shift);
        }
    }
}
