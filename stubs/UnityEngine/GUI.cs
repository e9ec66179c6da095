// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is rasterised: each draw
// of a frame is recorded (kind, rect in screen space, text or texture name, depth), and
// GUI.Button answers true when the host's pointer click of the frame lies in its rect.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public static class GUI
	{
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static Vector2? s_Click;
		internal static List<GuiDraw> s_LastDraws = new List<GuiDraw>();
		static List<GuiDraw> s_Draws = new List<GuiDraw>();
		static bool s_InOnGUI;

		// Each open scroll view: the offset from its content to the screen, and the visible area.
		static readonly Stack<(Vector2 offset, Rect clip)> s_Scroll = new Stack<(Vector2, Rect)>();

		internal static void BeginFrame() => s_Draws = new List<GuiDraw>();

		internal static void BeginScript(int scriptDepth)
		{
			depth = scriptDepth;
			color = Color.white;
			matrix = Matrix4x4.identity;
			s_Scroll.Clear();
			s_InOnGUI = true;
		}

		internal static void EndScript() => s_InOnGUI = false;

		// Kept in painting order: the back (highest depth) first.
		internal static void EndFrame()
		{
			s_LastDraws = s_Draws.Select((d, i) => (d, i)).OrderByDescending(p => p.d.Depth).ThenBy(p => p.i).Select(p => p.d).ToList();
			s_Click = null;
		}

		static Rect ToScreen(Rect r)
		{
			if (s_Scroll.Count == 0) return r;
			Vector2 o = s_Scroll.Peek().offset;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		static Rect Clip => s_Scroll.Count == 0 ? new Rect(0f, 0f, Screen.width, Screen.height) : s_Scroll.Peek().clip;

		static Rect Record(string kind, Rect r, string text, Texture tex)
		{
			if (!s_InOnGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
			Rect screen = ToScreen(r);
			if (screen.Overlaps(Clip) || s_Scroll.Count == 0)
				s_Draws.Add(new GuiDraw(kind, screen, text ?? "", tex != null ? tex.name : null, depth, color.a));
			return screen;
		}

		static bool Hit(Rect screen)
		{
			if (s_Click is Vector2 p && screen.Contains(p) && Clip.Contains(p))
			{
				s_Click = null;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text, style?.normal.background);
		public static void Label(Rect position, GUIContent content, GUIStyle style) => Record("Label", position, content?.text, content?.image ?? style?.normal.background);

		public static bool Button(Rect position, string text, GUIStyle style) => Hit(Record("Button", position, text, style?.normal.background));
		public static bool Button(Rect position, GUIContent content, GUIStyle style) =>
			Hit(Record("Button", position, content?.text, content?.image ?? style?.normal.background));

		public static void Box(Rect position, GUIContent content, GUIStyle style) => Record("Box", position, content?.text, content?.image ?? style?.normal.background);

		public static void DrawTexture(Rect position, Texture image) => Record("Texture", position, null, image);

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) =>
			BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar);

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical,
			GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			Rect screen = Record("ScrollView", position, null, null);
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			Rect outer = Clip;
			Rect clip = Rect.MinMaxRect(Mathf.Max(screen.xMin, outer.xMin), Mathf.Max(screen.yMin, outer.yMin), Mathf.Min(screen.xMax, outer.xMax), Mathf.Min(screen.yMax, outer.yMax));
			s_Scroll.Push((new Vector2(screen.x - scrollPosition.x - viewRect.x, screen.y - scrollPosition.y - viewRect.y), clip));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (s_Scroll.Count > 0) s_Scroll.Pop();
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			Record("Scrollbar", position, null, null);
			float min = Mathf.Min(topValue, bottomValue), max = Mathf.Max(topValue, bottomValue) - size;
			return Mathf.Clamp(value, min, Mathf.Max(min, max));
		}

		internal static void Reset()
		{
			depth = 0;
			color = Color.white;
			matrix = Matrix4x4.identity;
			s_Click = null;
			s_Draws = new List<GuiDraw>();
			s_LastDraws = new List<GuiDraw>();
			s_Scroll.Clear();
			s_InOnGUI = false;
			GUIUtility.systemCopyBuffer = "";
		}
	}

	public class GUIContent
	{
		public static GUIContent none => new GUIContent();

		internal string text = "";
		internal Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter }

	public enum TextClipping { Overflow, Clip }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		static GUIStyle s_None;
		public static GUIStyle none => s_None ?? (s_None = new GUIStyle());

		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public TextClipping clipping;
		public Font font;
		public bool richText;

		public GUIStyle() { }

		// Text is measured with fixed font metrics: a glyph is 0.55 em wide, a line 1.2 em high
		// (fontSize 0 is the default 14).
		public Vector2 CalcSize(GUIContent content)
		{
			float em = fontSize > 0 ? fontSize : 14;
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			return new Vector2(longest * 0.55f * em, lines.Length * 1.2f * em);
		}
		// A copy of a null style, as the engine has it: an error is logged and the copy is a plain style.
		public GUIStyle(GUIStyle other)
		{
			if (other == null)
			{
				Debug.LogError("GUIStyle: the style to copy is null; a plain style is used.");
				return;
			}
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			fontSize = other.fontSize;
			alignment = other.alignment;
			clipping = other.clipping;
			font = other.font;
			richText = other.richText;
		}
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}

namespace StandIn
{
	// One IMGUI draw of a frame: its kind (Label, Button, Box, Texture, ScrollView, Scrollbar), its rect
	// on screen (from the top-left), its text or texture name, GUI.depth and GUI.color's alpha.
	public sealed class GuiDraw
	{
		public string Kind { get; }
		public UnityEngine.Rect Rect { get; }
		public string Text { get; }
		public string Texture { get; }
		public int Depth { get; }
		public float Alpha { get; }

		public GuiDraw(string kind, UnityEngine.Rect rect, string text, string texture, int depth, float alpha)
		{
			Kind = kind; Rect = rect; Text = text; Texture = texture; Depth = depth; Alpha = alpha;
		}

		public override string ToString() =>
			$"{Kind} {Rect}{(Text != "" ? " \"" + Text + "\"" : "")}{(Texture != null ? " tex=" + Texture : "")} depth={Depth}{(Alpha < 1f ? $" alpha={Alpha:F2}" : "")}";
	}
}
