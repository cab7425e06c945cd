// Stand-in for the Unity engine: the UI and event-system pieces the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// Empty here, so a click runs nothing unless a subclass overrides it; Unity's EventTrigger
        /// runs the entries registered for PointerClick.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke()
            {
                foreach (var call in listeners.ToArray())
                {
                    try { call(); }
                    catch (Exception e) { Engine.Fail(e); }
                }
            }
        }

        public bool interactable = true;
        public ColorBlock colors;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click runs onClick only while the button is active and interactable.</summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (!destroyed && enabled && gameObject.activeInHierarchy && interactable) onClick.Invoke();
        }
    }
}
