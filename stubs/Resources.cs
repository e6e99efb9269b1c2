// Stand-in for the Unity engine (UnityEngine): Resources, the assets it loads and the parser of .view prefab files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        // The placeholder is blank.
        public Color GetPixelBilinear(float u, float v) { return Color.clear; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            type = type ?? typeof(Object);
            string key = path + "|" + type.FullName;
            Object o;
            if (sCache.TryGetValue(key, out o) && o != null)
            {
                return o;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // A TextAsset is read only from a .json file in this stub, unlike Unity, which also
            // imports .txt, .bytes and other text files as TextAssets.
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".json"))
            {
                o = new TextAsset { text = File.ReadAllText(file + ".json") };
            }
            else if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".view"))
            {
                // Prefabs come from text .view files parsed into new objects in this stub, unlike
                // Unity, which loads the prefab its editor has imported.
                o = View.Parse(File.ReadAllLines(file + ".view"), path);
            }
            else if (type.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png"))
            {
                o = new Sprite { texture = new Texture2D { name = Path.GetFileName(path) } };
            }
            else if ((type == typeof(Texture) || type == typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                o = new Texture2D();
            }
            else if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
            {
                o = new AudioClip { length = WavLength(File.ReadAllBytes(file + ".wav")) };
            }
            if (o == null)
            {
                return null;
            }
            if (!(o is GameObject))
            {
                o.name = Path.GetFileName(path);
            }
            sCache[key] = o;
            return o;
        }

        // Data bytes / byte rate from the RIFF header; 0 for a blank file.
        static float WavLength(byte[] d)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF")
            {
                return 0f;
            }
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4);
                if (id == "fmt " && pos + 20 <= d.Length)
                {
                    byteRate = BitConverter.ToInt32(d, pos + 16);
                }
                else if (id == "data")
                {
                    return byteRate > 0 ? (float)size / byteRate : 0f;
                }
                pos += 8 + size + (size & 1);
            }
            return 0f;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only forgets the cache entries that hold this object in this stub, so the object
            // stays usable and the next Load builds a new one, unlike Unity, which frees the
            // asset's loaded data.
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> kv in sCache)
            {
                if (ReferenceEquals(kv.Value, assetToUnload))
                {
                    keys.Add(kv.Key);
                }
            }
            foreach (string k in keys)
            {
                sCache.Remove(k);
            }
        }

        // Nothing unused can be observed, so nothing needs to go.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // A .view file: one prefab, objects indented 2 spaces per level, "+Type key=value" component lines.
    static class View
    {
        static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        internal static GameObject Parse(string[] lines, string path)
        {
            List<GameObject> stack = new List<GameObject>();
            List<(Component, string, string, int)> sets = new List<(Component, string, string, int)>();
            GameObject root = null;
            int n = 0;
            Engine.sBuilding++;
            try
            {
                for (n = 1; n <= lines.Length; n++)
                {
                    string line = lines[n - 1].TrimEnd();
                    string body = line.TrimStart();
                    if (body == "" || body.StartsWith("//"))
                    {
                        continue;
                    }
                    int depth = (line.Length - body.Length) / 2;
                    List<string> tokens = Tokenize(body);
                    if (body[0] == '+')
                    {
                        if (depth < 1 || depth > stack.Count)
                        {
                            throw new FormatException("component line without its object");
                        }
                        GameObject owner = stack[depth - 1];
                        string typeName = tokens[0].Substring(1);
                        Component c = typeName == "Transform" ? owner.transform
                            : typeName == "RectTransform" ? owner.UseRectTransform()
                            : owner.AddComponent(FindType(typeName) ?? throw new FormatException("unknown component type " + typeName));
                        for (int i = 1; i < tokens.Count; i++)
                        {
                            int eq = tokens[i].IndexOf('=');
                            sets.Add((c, tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1), n));
                        }
                        continue;
                    }
                    if (depth > stack.Count || (depth == 0 && root != null))
                    {
                        throw new FormatException("bad indentation");
                    }
                    GameObject go = new GameObject(tokens[0]);
                    if (depth == 0)
                    {
                        root = go;
                    }
                    else
                    {
                        go.transform.SetParent(stack[depth - 1].transform, false);
                    }
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        int eq = tokens[i].IndexOf('=');
                        string key = tokens[i].Substring(0, eq), v = Unquote(tokens[i].Substring(eq + 1));
                        switch (key)
                        {
                            case "active": go.mActive = bool.Parse(v); break;
                            case "tag": go.tag = v; break;
                            case "layer": go.layer = int.TryParse(v, out int l) ? l : LayerMask.NameToLayer(v); break;
                            case "pos": go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), root); break;
                            case "rot": go.transform.localRotation = Quaternion.Euler((Vector3)Value(v, typeof(Vector3), root)); break;
                            case "scale": go.transform.localScale = (Vector3)Value(v, typeof(Vector3), root); break;
                            default: throw new FormatException("unknown object attribute " + key);
                        }
                    }
                }
                // References are resolved once the whole file is built.
                foreach ((Component c, string key, string v, int line) in sets)
                {
                    n = line;
                    Assign(c, key, v, root);
                }
            }
            catch (Exception e) when (!(e is FormatException && e.Message.StartsWith(path)))
            {
                throw new FormatException(path + ".view line " + n + ": " + e.Message, e);
            }
            finally
            {
                Engine.sBuilding--;
            }
            return root;
        }

        static List<string> Tokenize(string s)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && quoted && i + 1 < s.Length)
                {
                    sb.Append(c).Append(s[++i]);
                    continue;
                }
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (c == ' ' && !quoted)
                {
                    if (sb.Length > 0)
                    {
                        tokens.Add(sb.ToString());
                        sb.Clear();
                    }
                    continue;
                }
                sb.Append(c);
            }
            if (sb.Length > 0)
            {
                tokens.Add(sb.ToString());
            }
            return tokens;
        }

        // "quoted text" may hold spaces and the escapes \" \\ \n.
        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
            {
                return s;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 2 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 'n' ? '\n' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        // A component type by simple name: the stand-in's own types first, then the other loaded assemblies.
        internal static Type FindType(string name)
        {
            Type found;
            if (sTypes.TryGetValue(name, out found))
            {
                return found;
            }
            List<Assembly> assemblies = new List<Assembly> { typeof(Object).Assembly };
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            try
            {
                assemblies.Add(Assembly.Load("Game"));
            }
            catch (Exception)
            {
            }
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        return sTypes[name] = t;
                    }
                }
            }
            return null;
        }

        static void Assign(Component c, string key, string value, GameObject root)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(key, flags);
                if (f != null)
                {
                    f.SetValue(c, Value(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(key, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Value(value, p.PropertyType, root));
                    return;
                }
            }
            throw new FormatException(c.GetType().Name + " has no member " + key);
        }

        static object Value(string s, Type t, GameObject root)
        {
            s = Unquote(s);
            if (s == "null")
            {
                return null;
            }
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (t.IsArray || list)
            {
                Type et = list ? t.GetGenericArguments()[0] : t.GetElementType();
                string[] items = s == "" ? new string[0] : s.Split(';');
                IList l = list ? (IList)Activator.CreateInstance(t) : Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    object v = Value(items[i], et, root);
                    if (list)
                    {
                        l.Add(v);
                    }
                    else
                    {
                        l[i] = v;
                    }
                }
                return l;
            }
            if (s.StartsWith("@"))
            {
                GameObject go = root;
                if (s != "@.")
                {
                    foreach (string part in s.Substring(1).Split('/'))
                    {
                        Transform child = null;
                        foreach (Transform ch in go.transform.mChildren)
                        {
                            if (ch.name == part)
                            {
                                child = ch;
                                break;
                            }
                        }
                        go = child?.gameObject ?? throw new FormatException("no object " + s);
                    }
                }
                if (t.IsAssignableFrom(typeof(GameObject)))
                {
                    return go;
                }
                return go.GetComponent(t) ?? throw new FormatException(s + " has no " + t.Name);
            }
            if (s.StartsWith("res:"))
            {
                return Resources.Load(s.Substring(4), t) ?? throw new FormatException("no resource " + s);
            }
            if (t == typeof(string))
            {
                return s;
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, s);
            }
            if (t == typeof(bool))
            {
                return bool.Parse(s);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color))
            {
                string[] p = s.Split(',');
                float[] f = new float[4];
                for (int i = 0; i < p.Length; i++)
                {
                    f[i] = float.Parse(p[i], CultureInfo.InvariantCulture);
                }
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                return new Color(f[0], f[1], f[2], p.Length > 3 ? f[3] : 1f);
            }
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }
}
