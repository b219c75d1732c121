// Stand-in for the engine's devices and services (UnityEngine): immediate-mode GUI that records
// what it draws and takes the host's clicks, Screen, Input, Time, Application (levels and the
// hosting page), Debug and the editor-only Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object { }

	public class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void ResetState()
		{
			color = Color.white;
			depth = 0;
			skin = null;
			matrix = Matrix4x4.identity;
			GUILayout.cursor = 0;
		}

		static Drawn Record(string kind, Rect rect, string text, GUIStyle style)
		{
			Vector3 corner = matrix.MultiplyPoint(new Vector3(rect.x, rect.y, 0));
			Vector3 size = matrix.MultiplyVector(new Vector3(rect.width, rect.height, 0));
			Drawn d = new Drawn();
			d.Kind = kind;
			d.Rect = new Rect(corner.x, corner.y, size.x, size.y);
			d.Text = text;
			d.Style = style == null ? null : style.name;
			d.Alpha = color.a;
			Host.drawing.Add(d);
			return d;
		}

		static string Name(Texture t) { return t == null ? "" : t.name; }

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }
		public static void Label(Rect position, Texture image) { Record("Label", position, Name(image), null); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image), null); }

		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, Texture image) { return Button(position, Name(image), null); }
		// True when the host's click of this frame falls inside it; the first such button takes it.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Drawn d = Record("Button", position, text, style);
			if (Host.click == null || !d.Rect.Contains(Host.click.Value)) return false;
			Host.click = null;
			return true;
		}

		/// <summary>
		/// Returns the value it is given and ignores both limits, so a test cannot drag it. In
		/// Unity, the user's drag changes the returned value.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Record("Slider", position, value.ToString(), null);
			return value;
		}
	}

	public static class GUILayout
	{
		internal static float cursor;

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.Label(new Rect(0, cursor, 300, 20), text);
			cursor += 20;
		}
		public static void Space(float pixels) { cursor += pixels; }
		/// <summary>
		/// Both do nothing here, so GUILayout.Label stacks every label downward at x 0, even inside
		/// a horizontal group. In Unity they lay controls out side by side.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;
	}

	public static class Input
	{
		public static float GetAxis(string axisName) { float v; return Host.axes.TryGetValue(axisName, out v) ? v : 0; }
		/// <summary>
		/// Same as GetAxis here: both give the host's set value at once. Unity smooths GetAxis for
		/// keyboard axes and leaves GetAxisRaw unsmoothed.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButtonDown(string buttonName) { return Host.buttons.Contains(buttonName); }
		public static bool GetKeyDown(string name) { return Host.keys.Contains(name); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Host.realtime; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer;
		public static string dataPath { get { return Host.PageFolder; } }
		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		// A call to a function of the hosting web page.
		public static void ExternalCall(string functionName, params object[] args) { WebPage.Call(functionName, args); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (Host.Echo) Console.WriteLine(text);
		}

		public static void LogError(object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Host.Errors.Add(text);
			if (Host.Echo) Console.WriteLine("error: " + text);
		}
	}

	// Editor drawing: does nothing here.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
