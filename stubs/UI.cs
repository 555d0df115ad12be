// Stand-in for the Unity UI package (UnityEngine.UI), its EventSystem, and TextMeshPro's text
// components. Boxes on screen are a RectTransform's position and sizeDelta; a left click over an
// interactable Button or Toggle acts as the input module does. Plain re-implementation; not the
// packages themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public sealed class Canvas : Behaviour { }

    /// <summary>Walks the UI objects in drawing order and sends clicks and pointer enter/exit.</summary>
    internal static class UIEvents
    {
        static List<GameObject> hovered = new List<GameObject>();

        static bool Group(GameObject go, Func<CanvasGroup, bool> test)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.go.components.OfType<CanvasGroup>()) if (g.enabled && !test(g)) return false;
            }
            return true;
        }

        /// <summary>Active objects in drawing order: roots as made, each followed by its children.</summary>
        internal static List<GameObject> DrawOrder()
        {
            var order = new List<GameObject>();
            void Walk(Transform t)
            {
                if (!t.go.activeFlag) return;
                order.Add(t.go);
                foreach (Transform c in t.children) Walk(c);
            }
            foreach (GameObject root in Engine.Live().Where(g => g.transform.parent == null)) Walk(root.transform);
            return order;
        }

        internal static List<GameObject> Hits(Vector2 point)
        {
            var hits = new List<GameObject>();
            foreach (GameObject g in DrawOrder())
            {
                if (!(g.transform is RectTransform rt) || !rt.Contains(point)) continue;
                if (!g.components.OfType<UI.Graphic>().Any(x => x.enabled && x.raycastTarget)) continue;
                if (Group(g, c => c.blocksRaycasts)) hits.Add(g);
            }
            hits.Reverse();
            return hits;
        }

        internal static void Process()
        {
            if (EventSystem.current == null) return;
            List<GameObject> hits = Hits(Input.mousePosition);
            var over = new List<GameObject>();
            if (hits.Count > 0)
            {
                for (Transform t = hits[0].transform; t != null; t = t.parent) over.Add(t.go);
            }
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            foreach (GameObject g in hovered.Except(over).ToArray())
            {
                if (g) foreach (IPointerExitHandler h in g.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
            }
            foreach (GameObject g in over.Except(hovered).ToArray())
            {
                foreach (IPointerEnterHandler h in g.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
            }
            hovered = over;
            if (!Input.GetMouseButtonDown(0) || hits.Count == 0) return;
            UI.Selectable target = hits[0].GetComponentInParent<UI.Selectable>();
            if (target == null || !target.isActiveAndEnabled || !target.interactable || !Group(target.gameObject, c => c.interactable)) return;
            if (target is UI.Button button) button.onClick.Invoke();
            else if (target is UI.Toggle toggle) toggle.isOn = !toggle.isOn;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>The enabled EventSystem of the scene, if there is one.</summary>
        public static EventSystem current => Engine.Find(typeof(EventSystem), false).Cast<EventSystem>().FirstOrDefault(e => e.enabled);

        /// <summary>The UI objects whose box holds the point, top-most first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(UIEvents.Hits(eventData.position).Select(g => new RaycastResult { gameObject = g }));
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image => targetGraphic as Image ?? GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class CanvasScaler : Behaviour
    {
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_Text : Graphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] int m_maxVisibleCharacters = 99999;
        public string text { get => m_text; set => m_text = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_FontAsset : ScriptableObject
    {
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
    }
}
