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
            // Sorting order -2 keeps the background drawn behind sprites left at the default order
            // 0.
            UnityUtl.SpRenOfIGFS(UnityUtl.ofImg(this.gameObject, Img.background)).sortingOrder = -2;
        }
    }
}
