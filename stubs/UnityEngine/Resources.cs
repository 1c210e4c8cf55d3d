// Stand-in for the engine's Resources loader: plain-text prefabs from Resources/<path>.prefab, blank sprites and clips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which returns null when no sprite is stored at the path, this stub returns a
    /// new blank 100 by 100 sprite named after the path for any path at all.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(path, 100, 100);
            // Likewise any path gives a new, empty clip here, where Unity returns null for a
            // missing one.
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            // Prefabs come from plain-text .prefab files in a Resources folder beside the running
            // program rather than from imported assets; an unknown path still gives null, as in
            // Unity.
            GameObject go = PrefabLoader.Template(path);
            if (typeof(Component).IsAssignableFrom(type)) return ReferenceEquals(go, null) ? null : go.GetComponent(type);
            // For any other requested type this returns the GameObject template or null, so the
            // non-generic Load can return an object that is not of the asked type, which Unity
            // does not do.
            return go;
        }
    }

    // Reads the plain-text prefab format into templates that stay out of the scene.
    internal static class PrefabLoader
    {
        internal static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        internal static Dictionary<string, string> files;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;

        internal static void ResetState()
        {
            cache.Clear();
            files = null;
        }

        internal static GameObject Template(string path)
        {
            string key = path.Replace('\\', '/').ToLowerInvariant();
            if (cache.TryGetValue(key, out var found)) return found;
            if (files == null)
            {
                files = new Dictionary<string, string>();
                string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(root))
                {
                    foreach (var f in Directory.GetFiles(root, "*.prefab", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                        files[rel.Substring(0, rel.Length - ".prefab".Length).ToLowerInvariant()] = f;
                    }
                }
            }
            if (!files.TryGetValue(key, out var file)) return null;
            return Parse(File.ReadAllLines(file), key);
        }

        static GameObject Parse(string[] lines, string key)
        {
            var stack = new List<GameObject>();
            var all = new List<GameObject>();
            var deferred = new List<(Component c, string member, string value)>();
            foreach (var raw in lines)
            {
                string line = raw.TrimEnd();
                string text = line.TrimStart();
                if (text.Length == 0 || text[0] == '#') continue;
                int depth = (line.Length - text.Length) / 2;
                List<string> tokens = Tokenize(text);
                var go = new GameObject(tokens[0], false);
                if (all.Count == 0) cache[key] = go;
                else go.transform.Attach(stack[Math.Min(depth, stack.Count) - 1].transform);
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                all.Add(go);

                Vector2? size = null;
                for (int i = 1; i < tokens.Count; i++)
                {
                    string t = tokens[i];
                    if (t[0] == '#') go.tag = t.Substring(1);
                    else if (t[0] == '@')
                    {
                        string[] p = t.Substring(1).Split(',');
                        go.transform.localPosition = new Vector3(Num(p[0]), Num(p[1]), p.Length > 2 ? Num(p[2]) : 0);
                    }
                    else if (t == "inactive") go.active = false;
                    else if (char.IsDigit(t[0]) && t.Contains('x'))
                    {
                        string[] p = t.Split('x');
                        size = new Vector2(Num(p[0]), Num(p[1]));
                    }
                    else
                    {
                        int paren = t.IndexOf('(');
                        string type_name = paren < 0 ? t : t.Substring(0, paren);
                        Component c = type_name == "Transform" ? go.transform : go.AddComponent(FindType(type_name, key));
                        if (paren < 0) continue;
                        foreach (var field in SplitTop(t.Substring(paren + 1, t.Length - paren - 2), ','))
                        {
                            int eq = field.IndexOf('=');
                            string member = field.Substring(0, eq).Trim(), value = field.Substring(eq + 1).Trim();
                            Type mt = MemberType(c, member);
                            Type et = mt.IsArray ? mt.GetElementType() : mt.IsGenericType ? mt.GetGenericArguments()[0] : mt;
                            if (typeof(Object).IsAssignableFrom(et)) deferred.Add((c, member, value));
                            else SetMember(c, member, Convert(mt, value, null));
                        }
                    }
                }

                var sr = go.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    // A SpriteRenderer that the prefab line leaves without a sprite gets a blank
                    // one, sized by the line's size token or 100 by 100, where Unity would leave
                    // it null.
                    if (ReferenceEquals(sr.sprite, null)) sr.sprite = Sprite.Blank(go.name, size?.x ?? 100, size?.y ?? 100);
                    else if (size != null) sr.sprite.size = size.Value;
                }
                if (size != null)
                {
                    foreach (var c in go.components)
                    {
                        if (c.GetType().Name == "BoxCollider2D") SetMember(c, "size", size.Value);
                        else if (c.GetType().Name == "CircleCollider2D") SetMember(c, "radius", size.Value.x / 2);
                    }
                }
            }

            Func<string, GameObject> by_name = n => all.Find(g => g.name == n);
            foreach (var d in deferred) SetMember(d.c, d.member, Convert(MemberType(d.c, d.member), d.value, by_name));

            // Fields still null: GameObject and component fields bind to the descendant named like the field.
            foreach (var go in all)
            {
                foreach (var c in go.components)
                {
                    if (c is Transform) continue;
                    foreach (var f in c.GetType().GetFields(PublicInstance))
                    {
                        if (!ReferenceEquals(f.GetValue(c), null)) continue;
                        // Unlike Unity, where a reference left unset in a prefab stays null, a
                        // null Sprite field here becomes a blank 100 by 100 sprite named after the
                        // field.
                        if (f.FieldType == typeof(Sprite)) f.SetValue(c, Sprite.Blank(f.Name, 100, 100));
                        else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Descendant(go.transform, f.Name)?.gameObject);
                        else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, Descendant(go.transform, f.Name)?.GetComponent(f.FieldType));
                    }
                }
            }
            return all.Count > 0 ? all[0] : null;
        }

        static Transform Descendant(Transform t, string name)
        {
            foreach (var c in t.children)
            {
                if (c.gameObject.name == name) return c;
                var d = Descendant(c, name);
                if (!ReferenceEquals(d, null)) return d;
            }
            return null;
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static Type MemberType(Component c, string member)
        {
            var f = c.GetType().GetField(member, PublicInstance);
            if (f != null) return f.FieldType;
            throw new Exception("prefab: " + c.GetType().Name + " has no field " + member);
        }

        internal static void SetMember(Component c, string member, object value)
        {
            c.GetType().GetField(member, PublicInstance).SetValue(c, value);
        }

        static object Convert(Type t, string v, Func<string, GameObject> by_name)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = SplitTop(v, ' ');
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = Convert(et, items[i], by_name);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (t == typeof(string)) return v.Length > 1 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v;
            if (t == typeof(bool)) return bool.Parse(v);
            if (t.IsEnum) return Enum.Parse(t, v);
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
            {
                var n = SplitTop(v, ' ').ConvertAll(Num);
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Count > 2 ? n[2] : 0);
                return new Color(n[0], n[1], n[2], n.Count > 3 ? n[3] : 1);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.Contains('/'))
                {
                    if (t == typeof(Sprite) || t == typeof(AudioClip)) return Resources.Load(v, t);
                    GameObject template = Template(v);
                    if (ReferenceEquals(template, null)) throw new Exception("prefab: no prefab " + v);
                    return t == typeof(GameObject) ? template : template.GetComponent(t);
                }
                GameObject go = by_name(v);
                if (t == typeof(Sprite))
                {
                    Sprite s = go?.GetComponent<SpriteRenderer>()?.sprite;
                    return ReferenceEquals(s, null) ? Sprite.Blank(v, 100, 100) : s;
                }
                if (t == typeof(GameObject)) return go;
                return go?.GetComponent(t);
            }
            return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        // Splits on the separator outside parentheses and double quotes; drops empty parts.
        static List<string> SplitTop(string s, char sep)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char ch in s)
            {
                if (ch == '"') quoted = !quoted;
                else if (!quoted && ch == '(') depth++;
                else if (!quoted && ch == ')') depth--;
                if (ch == sep && depth == 0 && !quoted)
                {
                    if (sb.ToString().Trim().Length > 0) parts.Add(sb.ToString().Trim());
                    sb.Clear();
                }
                else sb.Append(ch);
            }
            if (sb.ToString().Trim().Length > 0) parts.Add(sb.ToString().Trim());
            return parts;
        }

        static List<string> Tokenize(string line) { return SplitTop(line, ' '); }

        // Component types by name: the game's assembly first, then the stand-in, then any other loaded one.
        static Type FindType(string name, string prefab)
        {
            if (types.TryGetValue(name, out var found)) return found;
            var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            if (!assemblies.Exists(a => a.GetName().Name == "Game"))
            {
                try { assemblies.Add(Assembly.Load("Game")); } catch (IOException) { }
            }
            assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
            foreach (var a in assemblies)
            {
                Type[] list;
                try { list = a.GetTypes(); } catch (ReflectionTypeLoadException e) { list = Array.FindAll(e.Types, x => x != null); }
                foreach (var t in list)
                {
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return types[name] = t;
                }
            }
            throw new Exception("prefab " + prefab + ": unknown component " + name);
        }

        static int Rank(Assembly a)
        {
            return a.GetName().Name == "Game" ? 0 : a == typeof(Object).Assembly ? 1 : 2;
        }
    }
}
