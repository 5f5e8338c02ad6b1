/*
 * Creates a background sprite under this object and draws it at sorting order -2.
 */
using System;

using UnityEngine;

namespace GuessCard
{
    [Serializable]
    public class BackgroundBeh : MonoBehaviour
    {
        //UNITY EVENTS
        public void Awake()
        {
            UnityUtl.getSpriteRenderer(UnityUtl.CreateSpriteObject(Img.background, this.gameObject)).sortingOrder = -2;
        }
    }
}
