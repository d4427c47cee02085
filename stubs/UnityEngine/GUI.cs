// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, TextAnchor) and Screen: nothing drawn, the last label is kept.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	/// <summary>The look of one state of a GUIStyle.</summary>
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	/// <summary>How GUI text is laid out; only kept.</summary>
	public class GUIStyle
	{
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public int fontSize;
		public FontStyle fontStyle;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			alignment = other.alignment; fontSize = other.fontSize; fontStyle = other.fontStyle; wordWrap = other.wordWrap;
			normal = new GUIStyleState { textColor = other.normal.textColor };
		}
	}

	/// <summary>Immediate-mode GUI: labels are not drawn, the last one is remembered for the host to print.</summary>
	public static class GUI
	{
		/// <summary>Text of the last label drawn (null before any).</summary>
		public static string lastLabel;
		public static Rect lastLabelRect;
		public static GUIStyle lastLabelStyle;
		/// <summary>How many labels have been drawn.</summary>
		public static int labelCount;
		public static Color color = Color.white;
		public static bool enabled = true;

		public static void Label(Rect position, string text) => Label(position, text, null);
		public static void Label(Rect position, string text, GUIStyle style)
		{
			lastLabel = text;
			lastLabelRect = position;
			lastLabelStyle = style;
			labelCount++;
		}
	}

	/// <summary>The display: a 1920x1080 landscape screen unless the host changes it.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get; set; } = 96f;
	}
}
