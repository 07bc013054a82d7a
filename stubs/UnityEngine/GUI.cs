// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, skins and styles). Nothing is rendered:
// each OnGUI pass records what it drew, and the host can ask that a control of the next pass answers as if touched.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class RectOffset {
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() {
		}

		public RectOffset(int left, int right, int top, int bottom) {
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public string name = string.Empty;
		public int fontSize;
		public float fixedWidth;
		public float fixedHeight;
		public TextAnchor alignment;
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public RectOffset border = new RectOffset();
		public GUIStyleState hover = new GUIStyleState();

		// A style given by name is just that name.
		public static implicit operator GUIStyle(string name) {
			return new GUIStyle { name = name };
		}
	}

	public class GUISkin : Object {
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUILayoutOption {
	}

	public static class GUI {
		public static GUISkin skin;
		public static bool changed;

		// What the last pass drew, a line a control.
		public static List<string> Drawn = new List<string>();
		// Requests that no control took, until the host reads them.
		public static List<string> Unmet = new List<string>();

		private static List<string> drawing = new List<string>();
		private static string pressText;
		private static int pressNumber;
		private static string typedText;
		private static float? slideValue;
		private static int slideNumber;
		private static int? toolbarIndex;
		private static int buttonsMatched;
		private static int slidersSeen;

		public static void Press(string textOrStyle, int number) {
			pressText = textOrStyle;
			pressNumber = number;
		}

		public static void Type(string text) {
			typedText = text;
		}

		public static void Slide(float value, int number) {
			slideValue = value;
			slideNumber = number;
		}

		public static void ChooseToolbar(int index) {
			toolbarIndex = index;
		}

		internal static void Reset() {
			skin = null;
			Drawn = new List<string>();
			Unmet = new List<string>();
			pressText = null;
			typedText = null;
			slideValue = null;
			toolbarIndex = null;
		}

		internal static void BeginPass() {
			drawing = new List<string>();
			buttonsMatched = 0;
			slidersSeen = 0;
		}

		internal static void EndPass() {
			Drawn = drawing;
			if (pressText != null) {
				Unmet.Add("no button " + pressText + (pressNumber > 1 ? " " + pressNumber : string.Empty));
			}
			if (typedText != null) {
				Unmet.Add("no text field");
			}
			if (slideValue != null) {
				Unmet.Add("no slider " + slideNumber);
			}
			if (toolbarIndex != null) {
				Unmet.Add("no toolbar");
			}
			pressText = null;
			typedText = null;
			slideValue = null;
			toolbarIndex = null;
		}

		internal static void Record(string kind, string text, GUIStyle style) {
			string line = kind + " \"" + text + "\"";
			if (style != null && style.name != string.Empty) {
				line += " (" + style.name + ")";
			}
			drawing.Add(line);
		}

		/// <summary>
		/// A button answers true only in the pass where the host's press request matches it, by
		/// text or style name, with matches counted in draw order up to the requested number. Unity
		/// instead answers to the mouse or touch over the button's rectangle.
		/// </summary>
		internal static bool Button(string text, GUIStyle style) {
			Record("button", text, style);
			if (pressText != null && (pressText == text || pressText == style.name)) {
				buttonsMatched++;
				if (buttonsMatched == pressNumber) {
					pressText = null;
					return true;
				}
			}
			return false;
		}

		internal static int Toolbar(int selected, string[] texts) {
			if (toolbarIndex != null) {
				changed = changed || toolbarIndex.Value != selected;
				selected = toolbarIndex.Value;
				toolbarIndex = null;
			}
			List<string> shown = new List<string>();
			for (int i = 0; i < texts.Length; i++) {
				shown.Add(i == selected ? "[" + texts[i] + "]" : texts[i]);
			}
			drawing.Add("toolbar " + string.Join(" | ", shown));
			return selected;
		}

		internal static float Slider(float value, float min, float max) {
			slidersSeen++;
			if (slideValue != null && slideNumber == slidersSeen) {
				float chosen = Math.Max(min, Math.Min(max, slideValue.Value));
				changed = changed || chosen != value;
				value = chosen;
				slideValue = null;
			}
			drawing.Add("slider " + value.ToString(CultureInfo.InvariantCulture) + " (" + min + ".." + max + ")");
			return value;
		}

		internal static string TextField(string text) {
			if (typedText != null) {
				changed = changed || typedText != text;
				text = typedText;
				typedText = null;
			}
			Record("text field", text, null);
			return text;
		}

		/// <summary>
		/// Draws and records nothing in this stub, unlike Unity, which draws the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) {
		}
	}

	public static class GUILayout {
		/// <summary>
		/// Sizes are ignored in this stub: Width and Height give a blank option and no layout is
		/// computed, unlike Unity.
		/// </summary>
		public static GUILayoutOption Width(float width) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height) {
			return new GUILayoutOption();
		}

		public static void BeginArea(Rect screenRect) {
		}

		public static void EndArea() {
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) {
		}

		public static void EndHorizontal() {
		}

		public static void BeginVertical(params GUILayoutOption[] options) {
		}

		public static void EndVertical() {
		}

		/// <summary>
		/// Returns the position unchanged, so a scroll view never scrolls in this stub, unlike
		/// Unity, where dragging or the mouse wheel moves it.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static void EndScrollView() {
		}

		// Empty boxes are frames and lines: they are not recorded.
		public static void Box(string text, params GUILayoutOption[] options) {
			Box(text, GUI.skin.box, options);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) {
			if (text != string.Empty) {
				GUI.Record("box", text, style);
			}
		}

		public static void Label(string text, params GUILayoutOption[] options) {
			GUI.Record("label", text, null);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
			GUI.Record("label", text, style);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.Button(text, style);
		}

		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) {
			return GUI.Toolbar(selected, texts);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			return GUI.Slider(value, leftValue, rightValue);
		}

		public static string TextField(string text, params GUILayoutOption[] options) {
			return GUI.TextField(text);
		}
	}
}
