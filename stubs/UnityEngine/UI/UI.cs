// Stand-in for Unity's UI widgets (UnityEngine.UI: Graphic, Image, Text, Selectable, Button, Slider, layout groups): state only, nothing drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A UI element that is drawn: keeps its color (white by default) and material.</summary>
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		Material m_Material;
		public bool raycastTarget = true;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		/// <summary>The material set on this graphic; if none was set, one is made for it on first use.</summary>
		public virtual Material material
		{
			get
			{
				if (m_Material == null) m_Material = new Material((Shader)null) { name = "Default UI Material" };
				return m_Material;
			}
			set => m_Material = value;
		}
		public RectTransform rectTransform => transform as RectTransform;

		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	/// <summary>A UI image: sprite, type and fill amount (0..1, default 1).</summary>
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;
		public bool preserveAspect;
		float m_FillAmount = 1f;

		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>A UI text: its string ("" by default, never null), size and alignment.</summary>
	public class Text : MaskableGraphic
	{
		string m_Text = "";
		public int fontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public virtual string text { get => m_Text ?? ""; set => m_Text = value ?? ""; }
	}

	/// <summary>Something the player can use: interactable (true by default) and the graphic it tints.</summary>
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		Graphic m_TargetGraphic;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
		/// <summary>The target graphic as an Image, else the Image on the same object.</summary>
		public Image image
		{
			get
			{
				var img = m_TargetGraphic as Image;
				if (img != null) return img;
				return gameObject != null ? GetComponent<Image>() : null;
			}
			set => m_TargetGraphic = value;
		}

		public virtual bool IsInteractable() => m_Interactable;
	}

	/// <summary>A button: onClick runs when it is clicked while active and interactable.</summary>
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick;

		public ButtonClickedEvent onClick
		{
			get => m_OnClick ?? (m_OnClick = new ButtonClickedEvent());
			set => m_OnClick = value;
		}

		/// <summary>Clicks the button as the player would: nothing happens unless it is active and interactable.</summary>
		public void Click()
		{
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	/// <summary>A slider: value kept within [minValue, maxValue] (0..1 by default), whole numbers if asked.</summary>
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float m_MinValue;
		float m_MaxValue = 1f;
		bool m_WholeNumbers;
		float m_Value;
		SliderEvent m_OnValueChanged;

		public SliderEvent onValueChanged
		{
			get => m_OnValueChanged ?? (m_OnValueChanged = new SliderEvent());
			set => m_OnValueChanged = value;
		}

		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
		public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
		public float normalizedValue
		{
			get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value);
			set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
		}

		public void SetValueWithoutNotify(float input) => Set(input, false);

		void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}
	}

	/// <summary>Lays out its children; layout is not computed here.</summary>
	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment = TextAnchor.UpperLeft;

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childForceExpandWidth = true;
		public bool childForceExpandHeight = true;
		public bool childControlWidth = true;
		public bool childControlHeight = true;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
