// Stand-in for the game engine (UnityEngine): the immediate-mode GUI. Nothing is drawn: each call
// is recorded (text, rect, depth) in EngineHost.Drawn so the host can print it, and buttons answer
// the host's clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum FontStyle
	{
		Normal, Bold, Italic, BoldAndItalic
	}

	public enum ScaleMode
	{
		StretchToFill, ScaleAndCrop, ScaleToFit
	}

	public enum EventType
	{
		MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout
	}

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public static Event current = new Event();
	}

	public class Font : Object
	{
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();

		// A size from the text alone: each character half the font size wide, each line 1.2 high.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			float size = fontSize > 0 ? fontSize : 12;
			return new Vector2(longest * size * 0.5f, lines.Length * size * 1.2f);
		}

		/// <summary>
		/// Rows are counted by characters at a fixed half-size width, so a line wraps mid-word in
		/// this stub, whereas Unity measures glyphs with the style's font and breaks at words.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			float size = fontSize > 0 ? fontSize : 12;
			int perLine = Math.Max(1, (int)(width / (size * 0.5f)));
			int rows = 0;
			foreach (string line in (content.text ?? "").Split('\n'))
			{
				rows += Math.Max(1, (line.Length + perLine - 1) / perLine);
			}
			return rows * size * 1.2f;
		}
	}

	public class GUILayoutOption
	{
		internal float m_Width;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public delegate void WindowFunction(int id);
		internal static Rect s_Area;
		internal static float s_LayoutX;
		internal static float s_LayoutY;
		internal static bool s_Horizontal;

		internal static void BeginFrame()
		{
			EngineHost.Drawn = new List<GUIRecord>();
			Event.current = new Event();
			Event.current.mousePosition = Input.guiMousePosition;
			Event.current.type = Input.GetMouseButtonUp(0) ? EventType.MouseUp : (Input.GetMouseButtonDown(0) ? EventType.MouseDown : EventType.Repaint);
			color = Color.white;
			depth = 0;
			matrix = Matrix4x4.identity;
		}

		internal static Rect Record(string kind, Rect rect, string text)
		{
			Vector3 min = matrix.MultiplyPoint3x4(new Vector3(rect.x, rect.y, 0f));
			Vector3 max = matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0f));
			GUIRecord record = new GUIRecord();
			record.kind = kind;
			record.text = text;
			record.rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
			record.depth = depth;
			record.color = color;
			EngineHost.Drawn.Add(record);
			return record.rect;
		}

		internal static bool Clicked(Rect screenRect)
		{
			return Event.current.type == EventType.MouseUp && screenRect.Contains(Event.current.mousePosition);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text);
			// The text shows in the style's colour, tinted by GUI.color
			Color c = style.normal.textColor;
			EngineHost.Drawn[EngineHost.Drawn.Count - 1].color = new Color(color.r * c.r, color.g * c.g, color.b * c.b, color.a * c.a);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", position, image == null ? "" : image.name);
		}

		/// <summary>
		/// The scale mode is ignored in this stub, so the image is recorded as filling the whole
		/// rect, unlike Unity, which stretches, crops or fits it according to the mode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawTexture(position, image);
		}

		// Draws the window's title and lays its controls out from its top left corner.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", clientRect, text);
			s_Area = clientRect;
			s_LayoutX = clientRect.x + 10f;
			s_LayoutY = clientRect.y + 20f;
			func(id);
			return clientRect;
		}
	}

	public static class GUILayout
	{
		const float ROW = 22f;

		public static GUILayoutOption Width(float width)
		{
			GUILayoutOption option = new GUILayoutOption();
			option.m_Width = width;
			return option;
		}

		static Rect Next(GUILayoutOption[] options)
		{
			float width = GUI.s_Area.width - 20f;
			foreach (GUILayoutOption option in options)
			{
				width = option.m_Width;
			}
			Rect rect = new Rect(GUI.s_LayoutX, GUI.s_LayoutY, width, ROW - 2f);
			if (GUI.s_Horizontal)
			{
				GUI.s_LayoutX += width + 4f;
			}
			else
			{
				GUI.s_LayoutY += ROW;
			}
			return rect;
		}

		public static void BeginHorizontal()
		{
			GUI.s_Horizontal = true;
		}

		public static void EndHorizontal()
		{
			GUI.s_Horizontal = false;
			GUI.s_LayoutX = GUI.s_Area.x + 10f;
			GUI.s_LayoutY += ROW;
		}

		/// <summary>
		/// Typing never changes the text here, which comes back exactly as passed in, whereas Unity
		/// returns the string as the user has edited it.
		/// </summary>
		public static string TextField(string text, params GUILayoutOption[] options)
		{
			Rect rect = GUI.Record("TextField", Next(options), text);
			return text;
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.Clicked(GUI.Record("Button", Next(options), text));
		}
	}
}
