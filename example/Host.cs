using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host's part of the engine: the scene registry (each scene built by its file in
/// Scenes/), the commands (wait, click, drag, set, get, key, show) and small building helpers.
/// </summary>
public static class Host
{
    public const string FirstScene = "2.0_KrakenLogo-c#";

    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        { "2.0_KrakenLogo-c#", KrakenLogoScene.Build },
        { "2.0_Menu-c#", MenuScene.Build },
        { "2.0_Shop-c#", ShopScene.Build },
        { "2.0_Config-c#", ConfigScene.Build },
        { "2.0_Game-c#", GameScene.Build },
        { "2.0_Penalty-c#", PenaltyScene.Build },
        { "2.0_Tournament-c#", TournamentScene.Build },
        { "2.0_Season-c#", SeasonScene.Build },
        { "2.0_Rewards-c#", RewardsScene.Build },
        { "2.0_FakeMultiplayer-c#", FakeMultiplayerScene.Build },
        { "2.0_WorldCup-c#", WorldCupScene.Build },
    };

    /// <summary>Where the host's own lines go (scene loads, command answers).</summary>
    public static TextWriter Out = Console.Out;

    /// <summary>Lets the engine build scenes by name; prints `scene NAME` at each load.</summary>
    public static void Install()
    {
        EngineHost.SceneBuilder = name =>
        {
            Out.WriteLine("scene " + name);
            Action build;
            if (Scenes.TryGetValue(name, out build))
                build();
            else
                Out.WriteLine("no scene named " + name);
        };
    }

    /// <summary>Installs the scene registry and builds the first scene.</summary>
    public static void Start()
    {
        Install();
        EngineHost.LoadFirstScene(FirstScene);
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>Active object by name, else any object by that name, else null.</summary>
    public static GameObject Find(string name)
    {
        GameObject any = null;
        foreach (GameObject go in EngineHost.AllObjects())
        {
            if (go == null || go.name != name) continue;
            if (go.activeInHierarchy) return go;
            if (any == null) any = go;
        }
        return any;
    }

    /// <summary>
    /// Clicks the active Button on the object named NAME (onClick when interactable). Returns
    /// whether it was clicked; otherwise says why.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject found = null;
        Button button = null;
        foreach (GameObject go in EngineHost.AllObjects())
        {
            if (go == null || go.name != name) continue;
            if (found == null) found = go;
            Button b = go.GetComponent<Button>();
            if (b != null && b.enabled && go.activeInHierarchy)
            {
                found = go;
                button = b;
                if (Interactable(b)) break;
            }
        }
        if (found == null)
        {
            Out.WriteLine("click " + name + ": no object named " + name);
            return false;
        }
        if (button == null)
        {
            Out.WriteLine("click " + name + ": no active button");
            return false;
        }
        if (!Interactable(button))
        {
            Out.WriteLine("click " + name + ": not interactable");
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// As in the engine, a button is interactable only while every CanvasGroup above it is.
    /// </summary>
    static bool Interactable(Button button)
    {
        if (!button.interactable) return false;
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            CanvasGroup cg = t.GetComponent<CanvasGroup>();
            if (cg != null && cg.enabled && !cg.interactable) return false;
        }
        return true;
    }

    /// <summary>
    /// Presses on the object NAME, moves the pointer to world point X Y (at the object's depth)
    /// over a few frames and releases it there.
    /// </summary>
    public static bool Drag(string name, float x, float y)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Out.WriteLine("drag " + name + ": no object named " + name);
            return false;
        }
        Camera cam = Camera.main;
        Vector3 from = go.transform.position;
        Vector3 to = new Vector3(x, y, from.z);
        Vector3 start = cam.WorldToScreenPoint(from);
        Vector3 end = cam.WorldToScreenPoint(to);
        const int steps = 10;
        EngineHost.SetPointer(start, true);
        EngineHost.Frame();
        for (int i = 1; i <= steps; i++)
        {
            EngineHost.SetPointer(Vector3.Lerp(start, end, i / (float)steps), true);
            EngineHost.Frame();
        }
        EngineHost.SetPointer(end, false);
        EngineHost.Frame();
        return true;
    }

    /// <summary>
    /// Sets COMPONENT.FIELD (field or property) of a component on object NAME, as the inspector
    /// does. A string value is read as text of the member's type.
    /// </summary>
    public static void Set(string name, string componentField, object value)
    {
        object target;
        MemberInfo member;
        Locate(name, componentField, out target, out member);
        Type type = MemberType(member);
        object v = value is string s && type != typeof(string) ? Parse(s, type) : value;
        if (v != null && !type.IsInstanceOfType(v))
            v = Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
        if (member is FieldInfo f) f.SetValue(target, v);
        else ((PropertyInfo)member).SetValue(target, v);
    }

    /// <summary>COMPONENT.FIELD of a component on object NAME, as the inspector shows it.</summary>
    public static string Get(string name, string componentField)
    {
        object target;
        MemberInfo member;
        Locate(name, componentField, out target, out member);
        object v = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        return Format(v);
    }

    /// <summary>`scene NAME`, then every active Text and every active body, one a line.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene ").Append(EngineHost.SceneName).Append('\n');
        List<GameObject> all = EngineHost.AllObjects().Where(g => g != null && g.activeInHierarchy).ToList();
        foreach (GameObject go in all)
        {
            Text t = go.GetComponent<Text>();
            if (t != null && t.enabled)
                sb.Append("text ").Append(go.name).Append(": ").Append((t.text ?? "").Replace("\r", "").Replace("\n", "\\n")).Append('\n');
        }
        foreach (GameObject go in all)
        {
            Rigidbody rb = go.GetComponent<Rigidbody>();
            if (rb != null)
            {
                Vector3 p = go.transform.position;
                sb.Append("body ").Append(go.name).Append(' ').Append(Num(p.x)).Append(' ').Append(Num(p.y)).Append('\n');
            }
        }
        return sb.ToString();
    }

    /// <summary>Runs the commands of the reader, one a line, until its end.</summary>
    public static void Run(TextReader reader, bool echo = false)
    {
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (echo) Out.WriteLine("> " + line);
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Out.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    /// <summary>One command line.</summary>
    public static void Command(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait":
                Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(Rest(line, 1));
                break;
            case "drag":
                Drag(string.Join(" ", w, 1, w.Length - 3),
                    float.Parse(w[w.Length - 2], CultureInfo.InvariantCulture),
                    float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
                break;
            case "set":
                Set(w[1], w[2], Rest(line, 3));
                break;
            case "get":
                Out.WriteLine(w[1] + " " + w[2] + " = " + Get(w[1], w[2]));
                break;
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                EngineHost.Frame();
                break;
            case "show":
                Out.Write(Show());
                break;
            default:
                Out.WriteLine("unknown command: " + line);
                break;
        }
    }

    // ---- building helpers for the scene files ----

    /// <summary>A new object named NAME under PARENT, with TAG.</summary>
    public static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>A component T on a new object named NAME under PARENT, with TAG.</summary>
    public static T Add<T>(string name, GameObject parent = null, string tag = null) where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    // ---- inside ----

    /// <summary>The words of LINE from word FROM on, as written.</summary>
    static string Rest(string line, int from)
    {
        string s = line.Trim();
        for (int i = 0; i < from; i++)
        {
            int sp = s.IndexOfAny(new[] { ' ', '\t' });
            if (sp < 0) return "";
            s = s.Substring(sp).TrimStart();
        }
        return s;
    }

    static void Locate(string name, string componentField, out object target, out MemberInfo member)
    {
        int dot = componentField.IndexOf('.');
        if (dot < 0) throw new ArgumentException("expected COMPONENT.FIELD, got " + componentField);
        string typeName = componentField.Substring(0, dot);
        string memberName = componentField.Substring(dot + 1);
        GameObject go = Find(name);
        if (go == null) throw new ArgumentException("no object named " + name);
        Type type = FindType(typeName);
        if (type == null) throw new ArgumentException("no component type " + typeName);
        target = typeof(GameObject).GetMethods()
            .First(m => m.Name == "GetComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0)
            .MakeGenericMethod(type).Invoke(go, null);
        if ((Component)target == null) throw new ArgumentException(name + " has no " + typeName);
        // As the inspector: public or [SerializeField] fields, and public properties.
        FieldInfo field = type.GetField(memberName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) field = null;
        member = (MemberInfo)field ?? type.GetProperty(memberName, BindingFlags.Instance | BindingFlags.Public);
        if (member == null) throw new ArgumentException(typeName + " has no " + memberName);
    }

    static Type FindType(string name)
    {
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (Type t in types)
                if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    return t;
        }
        return null;
    }

    static Type MemberType(MemberInfo m)
    {
        return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
    }

    /// <summary>Text to a value of TYPE: numbers, bool, enums, vectors "x,y,z", TimeSpan.</summary>
    static object Parse(string s, Type type)
    {
        if (type == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (type.IsEnum)
            return int.TryParse(s, out int n) ? Enum.ToObject(type, n) : Enum.Parse(type, s, true);
        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            float[] c = s.Trim('(', ')').Split(',').Select(p => float.Parse(p.Trim(), inv)).ToArray();
            if (type == typeof(Vector2)) return new Vector2(c[0], c[1]);
            return new Vector3(c[0], c[1], c.Length > 2 ? c[2] : 0f);
        }
        if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, inv);
        return Convert.ChangeType(s, type, inv);
    }

    static string Format(object v)
    {
        if (v == null) return "None";
        if (v is UnityEngine.Object o) return (o == null) ? "None" : o.name + " (" + v.GetType().Name + ")";
        if (v is string s) return s;
        if (v is bool b) return b ? "true" : "false";
        if (v is float f) return f.ToString(inv);
        if (v is double d) return d.ToString(inv);
        if (v is Vector2 v2) return "(" + Num(v2.x) + ", " + Num(v2.y) + ")";
        if (v is Vector3 v3) return "(" + Num(v3.x) + ", " + Num(v3.y) + ", " + Num(v3.z) + ")";
        if (v is IEnumerable e)
            return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        Type t = v.GetType();
        if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
            return "{" + string.Join(", ", t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                .Select(f => f.Name + ": " + Format(f.GetValue(v)))) + "}";
        return Convert.ToString(v, inv);
    }

    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    static string Num(float f)
    {
        return f.ToString("0.##", inv);
    }
}
