// Stand-in for the Unity engine: the screen, time, input, saved settings, textures, sprites, animators, canvases,
// particles and sound, each keeping its values in memory for the game and its tests to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>The size of the screen in pixels, set by the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>The pointer, as the host moves and presses it; "mouse 0" is its button.</summary>
    public static class Input
    {
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(string name) => name == "mouse 0" && held;
        public static bool GetKeyDown(string name) => name == "mouse 0" && down;
        public static bool GetKeyUp(string name) => name == "mouse 0" && up;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Subtracts only the rect's position, ignoring the camera and the rect's rotation and
            // scale, which Unity applies.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    /// <summary>Pixels in memory, row by row from the bottom.</summary>
    public class Texture2D : Object
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
            Array.Fill(_pixels, Color.white);
        }

        public int width { get; }
        public int height { get; }

        public Color GetPixel(int x, int y) => _pixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => _pixels[y * width + x] = color;

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (var j = 0; j < blockHeight; j++)
                Array.Copy(_pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (var j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, _pixels, (y + j) * width + x, blockWidth);
        }

        /// <summary>
        /// Does nothing, because the pixel array is the texture itself; in Unity, Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        internal override Object Copy()
        {
            var copy = (Texture2D)MemberwiseClone();
            copy._pixels = (Color[])_pixels.Clone();
            return copy;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The rect is dropped and pivot keeps the normalised value given, whereas Unity keeps the
        /// rect and reports pivot in pixels.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>Keeps the parameters that it is given; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public int GetInteger(string name) => _parameters.TryGetValue(name, out var v) ? (int)v : 0;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Plays by time alone: a clip that does not loop stops once its length has passed (the host counts it).</summary>
    public class AudioSource : Behaviour
    {
        private float _time;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            _time = 0;
        }

        public void Stop() => isPlaying = false;

        internal void Advance(float seconds)
        {
            _time += seconds;
            if (!loop && (clip == null || _time >= clip.length)) isPlaying = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public float scaleFactor { get; set; } = 1;
    }
}
