/*
 * Start screen setup. It initialises the atlas and keeps the app running in the background. It
 * draws the art and sound rank sprites, binds both mode buttons, points the Android button at a
 * store link and shows the version.
 */
namespace GuessCard
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;

    [Serializable]
    public class StartBeh : MonoBehaviour
    {        
        [SerializeField] internal Button ArtSpeed;
        [SerializeField] internal Button SoundSpeed;
        [SerializeField] internal Button Android;
        [SerializeField] internal SpriteRenderer ArtRank;
        [SerializeField] internal SpriteRenderer SoundRank;
        [SerializeField] internal TextMesh Version;

        public void Awake()
        {   
            // Runs first in Awake, before any callback here that may read sprites.
            Atlas.init();
            Application.runInBackground = true;
            // ShowRankSprite reads the global isSound flag, so it is set to false for the art rank
            // and true for the sound rank; it is left true afterwards.
            FSharpFunc<SpriteRenderer,Unit> rankf = new App.UiCallbacks.ShowRankSprite();
            GameConstants.isSound = false;
            rankf.Invoke(ArtRank);
            GameConstants.isSound = true;
            rankf.Invoke(SoundRank);

            // Each pair holds a mode button and the isSound value it stands for, passed to
            // SoundToggleBinder.
            var modeButtons = FSharpList<Tuple<Button,bool>>.Cons(
                new Tuple<Button,bool>(ArtSpeed,false),
                FSharpList<Tuple<Button,bool>>.Cons(
                    new Tuple<Button,bool>(SoundSpeed,true),
                    FSharpList<Tuple<Button,bool>>.Empty));
            ListModule.Iterate<Tuple<Button,bool>>(new App.UiCallbacks.SoundToggleBinder(), modeButtons);

            // The link depends on whether the build runs on Android.
            var androidUrl =
                        UnityUtl.isAndroid ?
                        "https://play.google.com/store/apps/developer?id=VelviLia"
                        : "https://play.google.com/store/apps/details?id=com.velvilia.guesscard";

            Android.onClick.AddListener(new UnityAction(new App.UiCallbacks.OpenUrl(androidUrl).Invoke));
            Version.text = GameConstants.version;
        }
    }
}
