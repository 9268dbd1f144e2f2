// Stand-in for the Unity engine's Resources: reads the game's assets from the Resources folder beside the program.
// A prefab is a text file, <path>.txt, one object a line:
//   <path> [key=value..] [Component [key=value..]]..
// path from the root ("." is the root; a path with spaces stands in quotes); key=value before any component sets the
// object (active=false); a bare word adds the component of that name; key=value after it sets that component's public
// field or property: an enum by name, bool, int, float, or a Sprite as WxH (a blank white texture of that size).
// A first line base=<path> starts from a copy of another prefab. A sound is a WAV file, <path>.wav: its length is read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt")) asset = Prefab(File.ReadAllLines(file + ".txt"));
            else if (File.Exists(file + ".wav")) asset = new AudioClip { length = WavLength(File.ReadAllBytes(file + ".wav")) };
            else return null;
            asset.name = Path.GetFileName(path);
            return loaded[path] = asset;
        }

        private static GameObject Prefab(string[] lines)
        {
            GameObject root = null;
            foreach (var line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (line.StartsWith("base="))
                {
                    root = ((GameObject)Load(line.Substring(5))).CopyTree();
                    continue;
                }
                root = root ?? new GameObject("", false);
                var path = line.StartsWith("\"") ? line.Substring(1, line.IndexOf('"', 1) - 1) : line.Split(' ')[0];
                var go = root;
                foreach (var part in path.Split('/').Where(p => p != "."))
                {
                    var child = go.transform.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part, false).transform;
                        child.SetParent(go.transform, false);
                    }
                    go = child.gameObject;
                }
                object target = go;
                foreach (var word in line.Substring(path.Length + (line.StartsWith("\"") ? 2 : 0)).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    var eq = word.IndexOf('=');
                    if (eq < 0) target = go.AddComponent(ComponentType(word));
                    else if (target is GameObject) go.SetActive(bool.Parse(word.Substring(eq + 1)));
                    else Set(target, word.Substring(0, eq), word.Substring(eq + 1));
                }
            }
            return root;
        }

        private static Type ComponentType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static void Set(object target, string key, string text)
        {
            var property = target.GetType().GetProperty(key);
            var field = target.GetType().GetField(key);
            var type = property?.PropertyType ?? field.FieldType;
            object value;
            if (type.IsEnum) value = Enum.Parse(type, text);
            else if (type == typeof(Sprite))
            {
                var size = text.Split('x').Select(int.Parse).ToArray();
                value = Sprite.Create(new Texture2D(size[0], size[1]), new Rect(0, 0, size[0], size[1]), new Vector2(0.5f, 0.5f), 100);
            }
            else value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (property != null) property.SetValue(target, value);
            else field.SetValue(target, value);
        }

        /// <summary>Seconds of sound: the size of the "data" chunk over the byte rate of the "fmt " chunk.</summary>
        private static float WavLength(byte[] wav)
        {
            var byteRate = BitConverter.ToInt32(wav, 28);
            for (var i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                if (Encoding.ASCII.GetString(wav, i, 4) == "data") return BitConverter.ToInt32(wav, i + 4) / (float)byteRate;
            }
            return 0;
        }
    }
}
