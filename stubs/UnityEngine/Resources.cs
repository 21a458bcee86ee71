// Stand-in for Unity's engine (UnityEngine): Resources (files beside the program), assets, and the .prefab view loader
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text => content;
    }

    public sealed partial class Sprite : Object { }
    public sealed partial class AudioClip : Object { }

    public static partial class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            foreach (string ext in new[] { ".prefab", ".json", ".txt", ".png", ".wav" })
            {
                Type kind = ext == ".prefab" ? typeof(GameObject) : ext == ".png" ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
                    : ext == ".wav" ? typeof(AudioClip) : typeof(TextAsset);
                if (!type.IsAssignableFrom(kind)) continue;
                string file = FindFile(path + ext);
                if (file == null) continue;
                string key = kind.Name + ":" + file;
                Object o;
                if (cache.TryGetValue(key, out o)) return o;
                string n = Path.GetFileNameWithoutExtension(file);
                // A .prefab file is built by ViewLoader from its own line-per-object text format
                // rather than Unity's serialized prefab data. A .png gives a Texture2D fixed at
                // 1×1 or a Sprite with no pixels, and a .wav gives an AudioClip with no samples,
                // because these files' bytes are never read; Unity imports their content.
                if (kind == typeof(GameObject)) o = ViewLoader.Build(file, n);
                else if (kind == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(file));
                else if (kind == typeof(Sprite)) o = new Sprite();
                else if (kind == typeof(AudioClip)) o = new AudioClip();
                else o = new Texture2D(1, 1);
                o.name = n;
                cache[key] = o;
                return o;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = FindFile(path);
            if (dir == null || !Directory.Exists(dir)) return new T[0];
            var names = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).Select(f => Path.GetFileNameWithoutExtension(f))
                .Distinct().OrderBy(f => f, StringComparer.Ordinal);
            return names.Select(n => Load(path.TrimEnd('/') + "/" + n, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, inside this call, and only the request's done flag
            // waits for Player.NextFrame. Unity's LoadAsync does the loading itself in the
            // background.
            var r = new ResourceRequest { loaded = Load(path, type) };
            Player.NextFrame(() => r.done = true);
            return r;
        }

        // Unity 的资源路径不分大小写: 先精确匹配, 否则逐级忽略大小写查找
        static string FindFile(string rel)
        {
            string exact = Path.Combine(root, rel);
            if (File.Exists(exact) || Directory.Exists(exact)) return exact;
            string cur = root;
            foreach (string part in rel.Split('/'))
            {
                if (part.Length == 0 || !Directory.Exists(cur)) continue;
                cur = Directory.EnumerateFileSystemEntries(cur).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
                if (cur == null) return null;
            }
            return cur;
        }
    }

    // 视图文件 (.prefab): 每行 "<路径>: <项>; <项>; ..." , 根为 "."
    internal static class ViewLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(string file, string rootName)
        {
            var rootGo = new GameObject(rootName, true);
            var objs = new Dictionary<string, GameObject> { { ".", rootGo } };
            var sets = new List<(GameObject go, string comp, string member, string value, int line)>();
            string[] lines = File.ReadAllLines(file);
            for (int ln = 0; ln < lines.Length; ln++)
            {
                string line = lines[ln].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                GameObject go = Get(objs, path);
                if (colon < 0) continue;
                foreach (string raw in line.Substring(colon + 1).Split(';'))
                {
                    string item = raw.Trim();
                    int eq = item.IndexOf('=');
                    string key = eq < 0 ? item : item.Substring(0, eq).Trim(), val = eq < 0 ? null : item.Substring(eq + 1).Trim();
                    if (item.Length == 0) continue;
                    else if (item == "inactive") go.SetActive(false);
                    else if (key == "tag") go.tag = val;
                    else if (key == "layer") go.layer = LayerMask.NameToLayer(val) >= 0 ? LayerMask.NameToLayer(val) : int.Parse(val);
                    else if (key == "pos") { Vector2 v = (Vector2)Parse(typeof(Vector2), val, null); go.transform.localPosition = new Vector3(v.x, v.y, 0f); }
                    else if (key == "size") ((RectTransform)go.transform).sizeDelta = (Vector2)Parse(typeof(Vector2), val, null);
                    else if (eq > 0 && key.Contains('.'))
                    {
                        int dot = key.IndexOf('.');
                        sets.Add((go, key.Substring(0, dot), key.Substring(dot + 1), val, ln + 1));
                    }
                    else
                    {
                        Type t = FindType(item);
                        if (t == null) Debug.LogError(file + ":" + (ln + 1) + ": no component type " + item);
                        else go.AddComponent(t);
                    }
                }
            }
            foreach (var s in sets)
            {
                try
                {
                    Component c = s.go.comps.FirstOrDefault(x => IsA(x.GetType(), s.comp));
                    if (c == null) throw new Exception("no component " + s.comp);
                    SetMember(c, s.member, s.value, objs);
                }
                catch (Exception e) { Debug.LogError(file + ":" + s.line + ": " + s.comp + "." + s.member + ": " + e.Message); }
            }
            return rootGo;
        }

        static GameObject Get(Dictionary<string, GameObject> objs, string path)
        {
            path = path.Trim('/');
            if (path.Length == 0) path = ".";
            GameObject go;
            if (objs.TryGetValue(path, out go)) return go;
            int slash = path.LastIndexOf('/');
            GameObject parent = slash < 0 ? objs["."] : Get(objs, path.Substring(0, slash));
            go = new GameObject(path.Substring(slash + 1), false);
            go.transform.Attach(parent.transform, false);
            return objs[path] = go;
        }

        static bool IsA(Type t, string name) { for (; t != null; t = t.BaseType) if (t.Name == name) return true; return false; }

        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) break;
            }
            return types[name] = t;
        }

        static void SetMember(Component c, string member, string value, Dictionary<string, GameObject> objs)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, all);
                if (f != null) { f.SetValue(c, Parse(f.FieldType, value, objs)); return; }
                PropertyInfo p = t.GetProperty(member, all);
                if (p != null && p.GetSetMethod(true) != null) { p.SetValue(c, Parse(p.PropertyType, value, objs)); return; }
            }
            throw new Exception("no field or property");
        }

        static object Parse(Type t, string v, Dictionary<string, GameObject> objs)
        {
            if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"') v = v.Substring(1, v.Length - 2);
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v);
            if (t == typeof(bool)) return bool.Parse(v);
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                float[] n = v.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            }
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject go;
                if (!objs.TryGetValue(v.Trim('/').Length == 0 ? "." : v.Trim('/'), out go)) throw new Exception("no object " + v);
                if (t == typeof(GameObject)) return go;
                Component c = go.GetComponent(t);
                if (c == null) throw new Exception(v + " has no " + t.Name);
                return c;
            }
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                var items = v.Length == 0 ? new string[0] : v.Split(',').Select(x => x.Trim()).ToArray();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(elem, items.Length);
                    for (int i = 0; i < items.Length; i++) a.SetValue(Parse(elem, items[i], objs), i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (string s in items) list.Add(Parse(elem, s, objs));
                return list;
            }
            throw new Exception("cannot set a " + t.Name);
        }
    }
}
