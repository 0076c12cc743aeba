// Stand-in of the Unity engine: the immediate-mode GUI, with no renderer. Each call adds a line to
// the frame's draw list; buttons, toolbars and sliders answer the mouse.
using System;
using System.Globalization;

namespace UnityEngine {

public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }

public enum ScaleMode { StretchToFill }

public class GUIStyle {
	public TextAnchor alignment;
}

public class GUISkin : Object {
	public GUIStyle label = new GUIStyle();
}

public class GUIContent {
	public string text;
	public Texture image;
	public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
}

public static class GUI {
	static GUISkin current;
	static readonly GUISkin defaultSkin = new GUISkin();
	public static Color color = Color.white;

	public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

	static void Draw(string kind, Rect rect, string what) {
		Engine.drawing.Add(kind + " " + rect + " " + what + " a=" + color.a.ToString("0.00", CultureInfo.InvariantCulture));
	}
	static string Quote(string text) { return "\"" + (text ?? "").Replace("\n", "\\n") + "\""; }
	static string Name(Texture t) { return ReferenceEquals(t, null) ? "(none)" : t.name; }

	/// <summary>The mouse in GUI space, where y runs down from the top.</summary>
	static Vector2 mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

	public static void Label(Rect rect, string text) { Draw("Label", rect, Quote(text)); }
	public static void Label(Rect rect, GUIContent content) { Draw("Label", rect, Quote(content.text) + " " + Name(content.image)); }
	public static void Box(Rect rect, string text) { Draw("Box", rect, Quote(text)); }
	public static void DrawTexture(Rect rect, Texture image) { Draw("DrawTexture", rect, Name(image)); }
	public static void DrawTexture(Rect rect, Texture image, ScaleMode mode, bool alphaBlend) { DrawTexture(rect, image); }

	/// <summary>Set once a control has taken this frame's click; the others then don't see it.</summary>
	internal static bool clickTaken;

	/// <summary>The first control drawn this frame with the pressed mouse inside it takes the click.</summary>
	static bool Take(bool pressed, Rect rect) {
		if (clickTaken || !pressed || !rect.Contains(mouse)) return false;
		clickTaken = true;
		return true;
	}

	/// <summary>True on the frame the mouse button goes down inside the rect.</summary>
	public static bool Button(Rect rect, string text) {
		Draw("Button", rect, Quote(text));
		return Take(Input.GetMouseButtonDown(0), rect);
	}

	/// <summary>The segment clicked this frame, else the one given.</summary>
	public static int Toolbar(Rect rect, int selected, string[] texts) {
		Draw("Toolbar", rect, Quote(string.Join("|", texts)) + " selected=" + selected);
		if (Take(Input.GetMouseButtonDown(0), rect)) {
			return Math.Min(texts.Length - 1, (int)((mouse.x - rect.x) / rect.width * texts.Length));
		}
		return selected;
	}

	/// <summary>A held mouse inside the rect sets the value from its x; else the value stays.</summary>
	public static float HorizontalSlider(Rect rect, float value, float left, float right) {
		Draw("HorizontalSlider", rect, value.ToString("0.##", CultureInfo.InvariantCulture));
		if (Take(Input.GetMouseButton(0), rect)) {
			return left + (mouse.x - rect.x) / rect.width * (right - left);
		}
		return value;
	}
}
}
