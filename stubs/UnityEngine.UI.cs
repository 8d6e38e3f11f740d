// Stand-in for UnityEngine.UI (uGUI components as plain holders) and UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Runtime listeners only; Invoke calls a snapshot, so listeners may add others.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Calls.Add(call);

        public void Invoke() => Array.ForEach(m_Calls.ToArray(), a => a());
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);

        public void Invoke(T0 arg0) => Array.ForEach(m_Calls.ToArray(), a => a(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Math.Clamp(value, 0f, 1f);
        }
    }

    public class RawImage : Graphic
    {
        public Texture2D texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public int fontSize { get; set; } = 14;
        public int resizeTextMaxSize { get; set; } = 40;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        /// <summary>The target graphic as an Image.</summary>
        public Image image => targetGraphic as Image;

        internal bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    /// <summary>Events are get-only, so Instantiate gives each clone its own (Unity does not copy runtime listeners).</summary>
    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool m_IsOn;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
        public ToggleGroup group { get; set; }

        /// <summary>Setting a new value fires onValueChanged; in a group, turning on turns the others off first, and
        /// the last one on stays on.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    // Only toggles placed under the group's own object are found. Unity's
                    // ToggleGroup counts every toggle assigned to it, wherever that toggle sits in
                    // the hierarchy.
                    Toggle[] others = group == null ? new Toggle[0]
                        : Array.FindAll(group.GetComponentsInChildren<Toggle>(true), t => t != this && t.group == group);
                    // Unity's ToggleGroup has an allowSwitchOff property, but this one has none.
                    // As a result, turning off the last toggle that is on is always refused here.
                    if (!value && group != null && !Array.Exists(others, t => t.isOn))
                    {
                        return;
                    }
                    m_IsOn = value;
                    if (value)
                    {
                        foreach (Toggle t in others)
                        {
                            t.isOn = false;
                        }
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>Tabs: the toggles below it whose group it is.</summary>
    public class ToggleGroup : MonoBehaviour
    {
    }

    public class Slider : Selectable
    {
        private float m_Value;

        /// <summary>Clamped to [0, 1], the default range.</summary>
        public float value
        {
            get => m_Value;
            set => m_Value = Math.Clamp(value, 0f, 1f);
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool vertical { get; set; } = true;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
