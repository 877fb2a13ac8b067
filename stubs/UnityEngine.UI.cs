// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the parts
// the scripts use. OnPointerClick is the engine's click, as a pointer on the button gives it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke() { listeners.ForEach(l => l()); }
        }

        public bool interactable = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>Only a shown, interactable button takes the click.</summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (gameObject.activeSelf && interactable) onClick.Invoke();
        }
    }

    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite overrideSprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
