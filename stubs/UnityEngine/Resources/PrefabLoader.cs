// Stand-in for Unity's prefab assets: reads one prefab from the plain indented text format below
// into an asset GameObject tree (no lifecycle until instantiated). Leaves out Unity's YAML prefab
// files, nested prefab links and prefab variants.
//
// Grammar (one prefab per file, UTF-8):
//   file      = { blank | comment | node | component } ; exactly one node at indent 0 (the root)
//   blank     = a line of spaces only;  comment = a line whose first non-space char is '#'
//   indent    = 2 spaces per level; a node or component line belongs to the node one level up
//   node      = Name { attr }          Name: the rest of the line (may hold spaces)
//   attr      = active=false|true | pos=(x,y,z) | layer=Name
//               trailing tokens only; pos is local; layers: Default, UI, Cannon, Obs (LayerMask.NameToLayer)
//   component = '+' TypeName { field '=' value }
//               TypeName: simple name of a Component class in UnityEngine or Assembly-CSharp;
//               +RectTransform turns the node's transform into a RectTransform.
//               field: a field (any visibility, base classes too) or a settable property.
//   value     = true | false | number | EnumMember | word
//             | (x,y) | (x,y,z)                      Vector2/3 by field type
//             | #RRGGBBAA                             Color
//             | @path | @"path with spaces" | @.     node of this prefab, relative to the root,
//                                                     segments split by '/': GameObject, its
//                                                     Transform, or its first component of the type
//             | $Resources/path                       Resources.Load with the field's type
//             | [value,value,...]                     List<T> or T[]
//             | {field=value field=value}             a [Serializable] plain object
//   Tokens split on spaces (values on ','), except inside @"...", (...), [...], {...}.
// All nodes and components are made first, then fields are set, so @references may point forward.
// A bad line, unknown type, field, node or missing asset throws with file and line number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        static readonly string[] nodeAttrs = { "active=", "pos=", "layer=" };
        static Dictionary<string, List<Type>> componentTypes;

        internal static GameObject Load(string file, string shownName)
        {
            string[] lines = File.ReadAllLines(file);
            GameObject root = null;
            var stack = new List<GameObject>();
            var fields = new List<(Component target, List<(string text, int start)> tokens, int line)>();
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.Length == 0 || text[0] == '#') continue;
                try
                {
                    int spaces = lines[i].Length - lines[i].TrimStart(' ').Length;
                    int level = spaces / 2;
                    if (spaces % 2 != 0 || level > stack.Count || (level == 0 && root != null))
                        throw Bad("bad indentation");
                    if (text[0] == '+')
                    {
                        if (level == 0) throw Bad("component line without a node");
                        var tokens = Split(text.Substring(1), ' ');
                        Component c = AddComponent(stack[level - 1], FindType(tokens[0].text));
                        tokens.RemoveAt(0);
                        fields.Add((c, tokens, i + 1));
                        continue;
                    }
                    GameObject node = MakeNode(text, level == 0 ? null : stack[level - 1]);
                    if (level == 0) root = node;
                    stack.RemoveRange(level, stack.Count - level);
                    stack.Add(node);
                }
                catch (Exception e)
                {
                    throw Where(shownName, i + 1, e);
                }
            }
            if (root == null) throw new InvalidDataException(shownName + ": no root node");
            foreach (var f in fields)
            {
                try
                {
                    foreach (var token in f.tokens) Assign(f.target, token.text, root);
                }
                catch (Exception e)
                {
                    throw Where(shownName, f.line, e);
                }
            }
            return root;
        }

        /// The first component on go that is of the given type (the transform included).
        internal static Component FirstComponent(GameObject go, Type type)
        {
            foreach (Component c in go.GetComponents<Component>())
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        static Exception Where(string file, int line, Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return new InvalidDataException(file + ":" + line + ": " + e.Message, e);
        }

        static Exception Bad(string message)
        {
            return new InvalidDataException(message);
        }

        static GameObject MakeNode(string text, GameObject parent)
        {
            var tokens = Split(text, ' ');
            int first = tokens.Count;
            while (first > 1 && Array.Exists(nodeAttrs, a => tokens[first - 1].text.StartsWith(a, StringComparison.Ordinal))) first--;
            string name = first == tokens.Count ? text : text.Substring(0, tokens[first].start).TrimEnd();
            var node = new GameObject(name, true);
            Transform t = node.transform;
            if (parent != null) t.SetParent(parent.transform);
            t.localPosition = Vector3.zero;
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
            for (int k = first; k < tokens.Count; k++)
            {
                string token = tokens[k].text;
                string value = token.Substring(token.IndexOf('=') + 1);
                if (token.StartsWith("active=")) node.SetActive((bool)Value(value, typeof(bool), null));
                else if (token.StartsWith("pos=")) t.localPosition = (Vector3)Value(value, typeof(Vector3), null);
                else
                {
                    int layer = LayerMask.NameToLayer(value);
                    if (layer < 0) throw Bad("unknown layer " + value);
                    node.layer = layer;
                }
            }
            return node;
        }

        static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform) || (type == typeof(RectTransform) && go.transform is RectTransform)) return go.transform;
            Component c = go.AddComponent(type);
            return type == typeof(RectTransform) ? go.transform : c;
        }

        static Type FindType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, List<Type>>();
                foreach (Assembly asm in new[] { typeof(PrefabLoader).Assembly, GameAssembly() })
                {
                    if (asm == null) continue;
                    foreach (Type t in asm.GetTypes())
                    {
                        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                        if (!componentTypes.ContainsKey(t.Name)) componentTypes[t.Name] = new List<Type>();
                        componentTypes[t.Name].Add(t);
                    }
                }
            }
            List<Type> found;
            if (!componentTypes.TryGetValue(name, out found)) throw Bad("unknown component type " + name);
            if (found.Count > 1) throw Bad("ambiguous component type " + name);
            return found[0];
        }

        static Assembly GameAssembly()
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                if (asm.GetName().Name == "Assembly-CSharp") return asm;
            try
            {
                return Assembly.Load("Assembly-CSharp");
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        // Sets one `field=value` on target (a component or a plain object being read).
        static void Assign(object target, string token, GameObject root)
        {
            int eq = token.IndexOf('=');
            if (eq <= 0) throw Bad("expected field=value, got " + token);
            string name = token.Substring(0, eq);
            string value = token.Substring(eq + 1);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(target, Value(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Value(value, p.PropertyType, root));
                    return;
                }
            }
            throw Bad(target.GetType().Name + " has no field or settable property " + name);
        }

        static object Value(string s, Type type, GameObject root)
        {
            if (s.Length == 0) throw Bad("empty value");
            if (type == typeof(string)) return s;
            switch (s[0])
            {
                case '@':
                    return Reference(Unquote(s.Substring(1)), type, root);
                case '$':
                    Object asset = Resources.Load(s.Substring(1), type);
                    if (asset == null) throw Bad("no " + type.Name + " asset at " + s.Substring(1));
                    return asset;
                case '[':
                    return List(Inner(s, ']'), type, root);
                case '{':
                    object obj = Activator.CreateInstance(type, true);
                    foreach (var token in Split(Inner(s, '}'), ' ')) Assign(obj, token.text, root);
                    return obj;
            }
            if (type == typeof(bool))
            {
                if (s == "true" || s == "false") return s == "true";
                throw Bad("expected true or false, got " + s);
            }
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type == typeof(Color))
            {
                if (s[0] != '#' || s.Length != 9) throw Bad("expected #RRGGBBAA, got " + s);
                uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber);
                return new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                int most = type == typeof(Vector2) ? 2 : 3;
                var parts = Split(Inner(s, ')'), ',');
                if (s[0] != '(' || parts.Count < 2 || parts.Count > most) throw Bad("expected up to " + most + " numbers in (...), got " + s);
                float[] v = new float[3];
                for (int k = 0; k < parts.Count; k++) v[k] = float.Parse(parts[k].text, CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                return new Vector3(v[0], v[1], v[2]);
            }
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            throw Bad("cannot read " + s + " as " + type.Name);
        }

        static object List(string inner, Type type, GameObject root)
        {
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
                : throw Bad("a list for " + type.Name);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            if (inner.Trim().Length > 0)
                foreach (var item in Split(inner, ',')) list.Add(Value(item.text, element, root));
            if (!type.IsArray) return list;
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        static object Reference(string path, Type type, GameObject root)
        {
            Transform node = path == "." ? root.transform : root.transform.Find(path);
            if (node == null) throw Bad("no node @" + path);
            if (type == typeof(GameObject)) return node.gameObject;
            if (!typeof(Component).IsAssignableFrom(type)) throw Bad("a reference for " + type.Name);
            Component c = FirstComponent(node.gameObject, type);
            if (c == null) throw Bad("no " + type.Name + " on @" + path);
            return c;
        }

        // The text between the opening char and its closing char, which must end the value.
        static string Inner(string s, char close)
        {
            if (s[s.Length - 1] != close) throw Bad("missing " + close + " in " + s);
            return s.Substring(1, s.Length - 2);
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
            return s.Substring(1, s.Length - 2);
        }

        // Splits on sep outside quotes and brackets; empty pieces between spaces are dropped.
        static List<(string text, int start)> Split(string s, char sep)
        {
            var parts = new List<(string, int)>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i < s.Length)
                {
                    char ch = s[i];
                    if (quoted)
                    {
                        if (ch == '"') quoted = false;
                        continue;
                    }
                    if (ch == '"') quoted = true;
                    else if (ch == '(' || ch == '[' || ch == '{') depth++;
                    else if (ch == ')' || ch == ']' || ch == '}') depth--;
                    if (ch != sep || depth != 0) continue;
                }
                string piece = s.Substring(start, i - start).Trim();
                if (piece.Length > 0 || sep != ' ') parts.Add((piece, start));
                start = i + 1;
            }
            if (quoted || depth != 0) throw Bad("unbalanced quotes or brackets in " + s);
            return parts;
        }
    }
}
