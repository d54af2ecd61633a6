// Stand-in for Unity's UI: texts, images, buttons, fields, toggles, dropdowns and sliders, keeping their state.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() { return alpha; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>
        /// Sets the alpha at once and ignores duration, where Unity fades over that time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        [SerializeField] string value = "";
        [SerializeField] Graphic placeholderGraphic;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get { return value; }
            // Raises onValueChanged even when the text is unchanged, where Unity returns early.
            set
            {
                this.value = value ?? "";
                onValueChanged.Invoke(this.value);
            }
        }

        // the placeholder text is a child of the field
        public Graphic placeholder
        {
            // Creates a child Text when none is set, where Unity just returns null.
            get
            {
                if (placeholderGraphic == null)
                {
                    GameObject go = new GameObject("Placeholder");
                    go.transform.SetParent(transform);
                    placeholderGraphic = go.AddComponent<Text>();
                }
                return placeholderGraphic;
            }
            set { placeholderGraphic = value; }
        }

        // the field takes what the device types, focused or not
        public void ActivateInputField() { }
        public void DeactivateInputField() { }

        // what a player does: types the text, then leaves the field
        public void Type(string typed)
        {
            text = typed;
            onEndEdit.Invoke(value);
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public void OnSubmit(BaseEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] int index;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return index; }
            // An out-of-range index is stored as given here, where Unity clamps it to the options.
            set
            {
                if (index == value) return;
                index = value;
                if (captionText != null && value >= 0 && value < options.Count) captionText.text = options[value].text;
                onValueChanged.Invoke(index);
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float current;
        public float minValue;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(current);
            }
        }
    }
}
