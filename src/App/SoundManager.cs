/*
 * Plays game sounds through two audio sources that persist across scenes: one for overlapping
 * one-shot effects, and one for a single card clip whose playing time is measured. SoundManager's
 * properties forward to SoundAssets, whose static constructor runs on the first access to any of
 * them. It loads the four feedback clips, creates both host objects and their sources, and keeps
 * the sources across scene loads. playCard stamps a start time that stopCard turns into an elapsed
 * millisecond count.
 */
using UnityEngine;
using System;
using App;

public static class SoundManager{
    public static AudioClip LoadSound(string name){       
        // Paths are relative to a Resources folder, so "Right" resolves to Sounds/Right;
        // Resources.Load returns null when no clip is found there.
        return Resources.Load<AudioClip>("Sounds/"+name);
    }
    public static AudioClip loadCard(string id){
        return LoadSound("Card/"+id);
    }
    public static AudioClip error { get { return SoundAssets.ErrorSound; } }

    public static AudioClip right { get { return SoundAssets.RightSound; } }
    public static AudioClip victory { get { return SoundAssets.VictorySound; } }
    public static AudioClip LossClip { get { return SoundAssets.LossSound; } }

    public static GameObject gameObject { get { return SoundAssets.OneShotHostObject; } }
    public static AudioSource audioSource { get { return SoundAssets.OneShotAudioSource; } }

    public static GameObject cardGameObject { get { return SoundAssets.CardHostObject; } }
    public static AudioSource cardAudioSource { get { return SoundAssets.CardAudioSource; } }
    public static DateTime startTime {
        get { return SoundAssets.CardStartTime; }
        set { SoundAssets.CardStartTime = value; }
    }
    public static int cardTime {
        get { return SoundAssets.CardElapsedMs; }
        set { SoundAssets.CardElapsedMs = value; }
    }
    public static void play(AudioClip clip){
        // PlayOneShot lets several clips overlap on this one source without changing its assigned
        // clip.
        audioSource.PlayOneShot(clip);
    }
    /// <summary>
    /// Plays the card's sound on the card source; stopCard measures from here.
    /// </summary>
    public static void playCard(string id){
        startTime = DateTime.Now;
        // Assigning a new clip replaces any card clip still playing, and Play starts it from the
        // beginning.
        cardAudioSource.clip = loadCard(id);
        cardAudioSource.Play();
    }
    public static void stopCard(){
        // The cast truncates to whole milliseconds: a start at 10:00:00.000 and a stop at
        // 10:00:01.2507 give 1250. Without an earlier playCard, the count runs from when
        // SoundAssets was initialized.
        cardTime = (int)(DateTime.Now - startTime).TotalMilliseconds;
        cardAudioSource.Stop();
    }

}

namespace App {
    internal static class SoundAssets{
        internal static readonly AudioClip ErrorSound;
        internal static readonly AudioClip RightSound;
        internal static readonly AudioClip VictorySound;
        internal static readonly AudioClip LossSound;
        internal static readonly GameObject OneShotHostObject;
        internal static readonly AudioSource OneShotAudioSource;
        internal static readonly GameObject CardHostObject;
        internal static readonly AudioSource CardAudioSource;
        internal static DateTime CardStartTime;
        internal static int CardElapsedMs;

        static SoundAssets(){
            ErrorSound = SoundManager.LoadSound("Error");
            RightSound = SoundManager.LoadSound("Right");
            VictorySound = SoundManager.LoadSound("Victory");
            LossSound = SoundManager.LoadSound("Loss");

            OneShotHostObject = new GameObject("One shot audio");
            // The getter reads the field assigned just above, so the host object must be created
            // first or AddComponent would be called on null; the same order holds for the card
            // source below.
            OneShotAudioSource = SoundManager.gameObject.AddComponent<AudioSource>();
            UnityEngine.Object.DontDestroyOnLoad(SoundManager.audioSource);

            CardHostObject = new GameObject("card audio");
            CardAudioSource = SoundManager.cardGameObject.AddComponent<AudioSource>();
            UnityEngine.Object.DontDestroyOnLoad(SoundManager.cardAudioSource);

            CardStartTime = DateTime.Now;
            CardElapsedMs = 0;
        }
    }
}
