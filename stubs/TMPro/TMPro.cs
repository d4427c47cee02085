// Stand-in for TextMesh Pro's text components (TMPro: TMP_Text, TextMeshProUGUI): the text and its look are kept, nothing drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>Text Mesh Pro text: its string ("" by default, never null), size and alpha (the color's alpha).</summary>
	public abstract class TMP_Text : MaskableGraphic
	{
		string m_text = "";
		public float fontSize = 36f;
		public bool richText = true;
		public bool enableAutoSizing;
		public int maxVisibleCharacters = 99999;

		public virtual string text { get => m_text ?? ""; set => m_text = value ?? ""; }
		public void SetText(string text) => this.text = text;
		public float alpha
		{
			get => color.a;
			set { var c = color; c.a = value; color = c; }
		}
	}

	public class TextMeshProUGUI : TMP_Text { }
}
