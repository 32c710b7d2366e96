// Stand-in for the parts of Unity's rendering, animation and GUI that the scripts touch. Nothing is
// drawn: renderers, materials, particles, animations and text keep what they are given, and GUI and
// GUILayout record what an OnGUI pass drew so that the host can read it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>A shader of that name; there is no art here, so each is a blank placeholder.</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material(Shader.Find("Diffuse"));
        [NonSerialized] bool ownMaterial;
        /// <summary>This renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get { if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; } return sharedMaterial; }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        internal Color startColor, endColor;
        internal float startWidth, endWidth;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Animation : Behaviour
    {
        /// <summary>The clips played so far, in order; "" is the default clip.</summary>
        [NonSerialized] public List<string> played = new List<string>();
        public bool Play() => Play("");
        public bool Play(string clip) { played.Add(clip); return true; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour { }

    public class GUILayoutOption
    {
        internal readonly string kind; internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        /// <summary>What the last OnGUI pass drew: "Label", "Texture" or "Window", with the window it lies in.</summary>
        public class Entry
        {
            public string kind, text, window;
            public Texture image;
            public Rect rect;
            public Color color;
            public override string ToString() => kind + (window != null ? " in " + window : "") + ": " + (text ?? image?.name);
        }

        public delegate void WindowFunction(int id);
        public static readonly List<Entry> drawn = new List<Entry>();
        public static int depth;
        public static Color color = Color.white;
        internal static string window;

        internal static void BeginPass() => drawn.Clear();
        internal static void Add(string kind, string text, Texture image, Rect rect) =>
            drawn.Add(new Entry { kind = kind, text = text, image = image, rect = rect, color = color, window = window });

        /// <summary>Host: the text of what was drawn, one line each.</summary>
        public static string Text => string.Join("\n", drawn.Where(e => e.text != null).Select(e => e.text));

        public static void Label(Rect position, string text) => Add("Label", text, null, position);
        public static void DrawTexture(Rect position, Texture image) => Add("Texture", null, image, position);
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            GUI.Add("Window", text, null, screenRect);
            var outer = GUI.window;
            GUI.window = text;
            func(id);
            GUI.window = outer;
            return screenRect;
        }
        public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Add("Label", text, null, default);
        public static void Label(Texture image, params GUILayoutOption[] options) => GUI.Add("Texture", null, image, default);
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
    }
}
