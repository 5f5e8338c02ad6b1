// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events): plain components, no rendering or layout.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        string value = "";
        public int characterLimit { get; set; } // 0 = no limit

        /// <summary>
        /// Setting text here only truncates it to characterLimit; Unity's InputField also sends
        /// onValueChanged.
        /// </summary>
        public string text
        {
            get { return value; }
            set { this.value = characterLimit > 0 && value != null && value.Length > characterLimit ? value.Substring(0, characterLimit) : value ?? ""; }
        }
    }
}
