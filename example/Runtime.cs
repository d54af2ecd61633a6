/*
 * Simulates one device. The constructor points the app's data folder, device model and shared
 * server at this device, registers the code-built scenes and loads the menu. After that the host
 * calls Frame repeatedly and Command once per input line. Command splits a line into words and
 * dispatches on the first one; names are resolved through Find, and Call reaches a component's
 * method, property or field by reflection. Show renders a text snapshot of the hierarchy through
 * Dump and Describe, and empties Engine.Output after printing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using PhotonServer;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// one device, inside its own load context: plays Unity's part and passes on the player's commands
public class Runtime
{
    /// <summary>
    /// Last segment of the device folder path, so a folder ending in "p2" gives "p2"; read only by
    /// Show for its header line.
    /// </summary>
    readonly string device;

    /// <summary>
    /// The data folder, model and server are set before the scenes are registered and the menu is
    /// loaded, so code run during that first load already sees this device's values. The server
    /// arrives as object and is cast, so anything other than a GameServer throws
    /// InvalidCastException here.
    /// </summary>
    public Runtime(object server, string folder, string model)
    {
        device = System.IO.Path.GetFileName(folder);
        Application.persistentDataPath = folder;
        SystemInfo.deviceModel = model;
        PhotonNetwork.Server = (GameServer)server;
        Scenes.Register();
        Engine.LoadSceneNow("Menu");
    }

    public void Frame()
    {
        // Once a quit is requested, frames stop advancing for this device, but Command still runs.
        if (!Application.QuitRequested) Engine.Frame();
    }

    public string Command(string line)
    {
        // Splitting on single spaces means two spaces in a row yield an empty word. An empty line
        // gives t[0] == "", which matches no case and gets the unknown-command reply. A missing
        // argument throws IndexOutOfRangeException, which the catch below turns into a logged
        // error and an empty reply.
        string[] t = line.Trim().Split(' ');
        try
        {
            switch (t[0])
            {
                // Everything after the spec is rejoined with single spaces into one argument; with
                // no words after the spec the argument is null, which selects parameterless
                // methods in Call.
                case "call": return Call(t[1], t.Length > 2 ? string.Join(" ", t.Skip(2)) : null);
                case "type":
                    {
                        InputField field = Find(t[1])?.GetComponent<InputField>();
                        if (field == null) return "no field " + t[1] + "\n";
                        field.Type(string.Join(" ", t.Skip(2)));
                        return "";
                    }
                // Key names parse case-insensitively, so "return" and "Return" are the same; an
                // unknown name throws ArgumentException and is caught below.
                case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), t[1], true)); return "";
                case "aim":
                    // "aim none" clears the aim; otherwise the two numbers go through Number, so
                    // "aim Plane 0.5 0.25" needs dots as decimal separators.
                    if (t[1] == "none") Engine.Aim(null, 0, 0);
                    else Engine.Aim(Find(t[1]), Number(t[2]), Number(t[3]));
                    return "";
                case "click":
                    {
                        // GetComponentInChildren lets the match be a parent or a labelled object
                        // whose Button sits on it or below it; invoking onClick runs the listeners
                        // directly, with no pointer event involved.
                        Button button = Find(t[1])?.GetComponentInChildren<Button>();
                        if (button == null) return "no button " + t[1] + "\n";
                        button.onClick.Invoke();
                        return "";
                    }
                case "press": Engine.Press(); return "";
                case "release": Engine.Release(); return "";
                case "show": return Show(t.Skip(1).ToArray());
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions from methods run by Call in TargetInvocationException;
            // unwrapping logs the real error instead of the wrapper. Failures reply with an empty
            // string, so they appear only in the log.
            if (e is TargetInvocationException) e = e.InnerException;
            Debug.LogException(e);
            return "";
        }
        return "unknown command: " + line + "\n";
    }

    /// <summary>
    /// The invariant culture keeps "0.5" parsing the same on any host locale; malformed text throws
    /// FormatException.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Re-enumerated on every call, so a Find whose exact-name pass fails walks the scene a second
    /// time.
    /// </summary>
    static IEnumerable<GameObject> All() { return Object.FindObjectsOfType<Transform>().Select(x => x.gameObject); }

    // an object by its name, else the one whose own text or a direct child's starts with it; active ones first
    static GameObject Find(string name)
    {
        // The exact-name pass runs first over every object, so a hidden object named "OK" is
        // chosen over an active button whose label reads "OK". Only if no name matches does the
        // text pass run, using a case-sensitive StartsWith. OrderBy is stable, so among equally
        // active candidates the enumeration order decides.
        return All().OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault(g => g.name == name)
            ?? All().OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault(g => g.GetComponentsInChildren<Text>().Any(x => (x.gameObject == g || x.transform.parent == g.transform) && x.text.StartsWith(name)));
    }

    static Type TypeNamed(string name)
    {
        // Only short type names are compared, and the game assembly is searched before the
        // engine's, so a name defined in both resolves to the game's type.
        return new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == name);
    }

    // what a button, toggle, slider or field does: a method, or a field or property set, of a component
    static string Call(string spec, string arg)
    {
        // The split is at the last slash, so for "MenuPanel/GameManager.BTtoMain" target is
        // "MenuPanel" and cm is ["GameManager", "BTtoMain"]. A spec without a dot leaves cm with
        // one element, and reading cm[1] below throws.
        string target = spec.Contains('/') ? spec.Substring(0, spec.LastIndexOf('/')) : null;
        string[] cm = spec.Substring(target == null ? 0 : target.Length + 1).Split('.');
        Type type = TypeNamed(cm[0]);
        if (type == null) return "no component " + cm[0] + "\n";
        GameObject holder = target == null ? null : Find(target);
        Component c = Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType)
            .Where(x => holder == null || x.gameObject == holder || x.transform.IsChildOf(holder.transform))
            .OrderBy(x => x.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
        // A target that Find cannot resolve is reported, not widened: with holder null the filter
        // above would otherwise accept every instance in the scene.
        if (c == null || (target != null && holder == null)) return "no " + spec + "\n";
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Only overloads with the right parameter count are tried: none when arg is null,
        // otherwise one. Overloads taking a UnityEngine.Object come first, so an object name is
        // tried as a scene object before it is tried as text. An overload whose conversion yields
        // null is skipped, and the next one gets a turn.
        foreach (MethodInfo m in type.GetMethods(all).Where(x => x.Name == cm[1] && x.GetParameters().Length == (arg == null ? 0 : 1)).OrderBy(x => x.GetParameters().Any(p => typeof(Object).IsAssignableFrom(p.ParameterType)) ? 0 : 1))
        {
            object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            if (args != null && args[0] == null) continue;
            m.Invoke(c, args);
            return "";
        }
        // This point is reached only when no method fits, and a property takes precedence over a
        // field with the same name. A bare member with no argument and no parameterless method is
        // reported as missing, because there is nothing to set.
        PropertyInfo prop = type.GetProperty(cm[1], all);
        FieldInfo field = type.GetField(cm[1], all);
        if (arg != null && prop != null) prop.SetValue(c, Convert(arg, prop.PropertyType));
        else if (arg != null && field != null) field.SetValue(c, Convert(arg, field.FieldType));
        else return "no " + spec + "\n";
        return "";
    }

    /// <summary>
    /// Returns null when the text cannot become the type; Call skips a method overload on null, but
    /// for properties and fields it passes the null straight to SetValue.
    /// </summary>
    static object Convert(string s, Type type)
    {
        if (type == typeof(string)) return s;
        // Matching is case-insensitive; an unknown name throws rather than returning null.
        if (type.IsEnum) return Enum.Parse(type, s, true);
        if (type == typeof(Color))
        {
            // A name matching a public static property of Color is used as it is. Otherwise the
            // text is read as components: "1,0.5,0" gives (1, 0.5, 0, 1), with alpha defaulting to
            // 1. Fewer than three components throws.
            PropertyInfo named = typeof(Color).GetProperty(s, BindingFlags.Static | BindingFlags.Public);
            if (named != null) return named.GetValue(null);
            float[] v = s.Split(',').Select(Number).ToArray();
            return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            GameObject go = Find(s);
            // For a component type, the found object's component of that type is returned; it may
            // be null, and then Call moves on to the next overload.
            return go == null ? null : type == typeof(GameObject) ? go : (object)go.GetComponent(type);
        }
        // "3" becomes int 3 and "true" becomes bool true. Only FormatException is turned into
        // null, so overflow or an unsupported type propagates to Command's catch.
        try { return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture); }
        catch (FormatException) { return null; }
    }

    // the screen: active objects with their texts, then what was logged and played since the last show
    string Show(string[] names)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("== " + device + " " + Engine.ActiveScene + " ==\n");
        // With no names, each active root is printed, limited to branches that describe something.
        // With names, each object is printed even if it is hidden, along with its direct children.
        if (names.Length == 0)
        {
            foreach (GameObject root in Engine.Roots.Where(g => g.activeInHierarchy)) Dump(root, 0, sb, false);
        }
        else
        {
            foreach (string n in names)
            {
                GameObject go = Find(n);
                if (go == null) sb.Append(n + ": none\n");
                else Dump(go, 0, sb, true);
            }
        }
        // Empty GUI labels are skipped; unlike Output, the labels are not cleared here.
        foreach (string label in Engine.GuiLabels.Where(l => l != "")) sb.Append("GUI: " + label + "\n");
        foreach (string line in Engine.Output) sb.Append("> " + line + "\n");
        Engine.Output.Clear();
        return sb.ToString();
    }

    /// <summary>
    /// Returns whether anything was written, so a parent is kept only if it or some descendant has
    /// something to show. Children render into a separate builder first, because whether to print
    /// the parent's line is known only afterwards. The inactiveToo flag reaches depth 1 only: "show
    /// X" with X hidden prints X and its hidden children, but not hidden grandchildren.
    /// </summary>
    static bool Dump(GameObject go, int depth, StringBuilder sb, bool inactiveToo)
    {
        if (!go.activeSelf && !inactiveToo) return false;
        StringBuilder inner = new StringBuilder();
        bool any = false;
        foreach (Transform child in go.transform) any |= Dump(child.gameObject, depth + 1, inner, inactiveToo && depth == 0);
        string what = Describe(go);
        // A named object asked for at depth 0 prints even when it is empty, so the reader can see
        // it exists.
        if (what == null && !any && !(inactiveToo && depth == 0)) return false;
        // The (hidden) mark uses activeInHierarchy, so an object that is active itself but sits
        // under a hidden parent is marked too.
        sb.Append(new string(' ', depth * 2) + go.name + (go.activeInHierarchy ? "" : " (hidden)") + (what == null ? "" : ": " + what) + "\n");
        sb.Append(inner);
        return true;
    }

    static string Describe(GameObject go)
    {
        List<string> parts = new List<string>();
        InputField field = go.GetComponent<InputField>();
        if (field != null) parts.Add("[" + field.text + "]");
        Text text = go.GetComponent<Text>();
        // Only enabled, visible, non-empty text is shown. A Text whose parent is an InputField is
        // skipped unless the object is the field itself, because the field's value already appears
        // in brackets. Size 14 goes unmarked; any other size is noted.
        if (text != null && text.enabled && text.canvasRenderer.GetAlpha() > 0 && text.text != "" && !(go.transform.parent != null && go.transform.parent.GetComponent<InputField>() != null && field == null)) parts.Add("\"" + text.text + "\"" + (text.fontSize == 14 ? "" : " (size " + text.fontSize + ")"));
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) parts.Add(toggle.isOn ? "[x]" : "[ ]");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) parts.Add("= " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        Dropdown dropdown = go.GetComponent<Dropdown>();
        // The index check drops an out-of-range value, so value 2 with only two options prints
        // nothing for the dropdown.
        if (dropdown != null && dropdown.value < dropdown.options.Count) parts.Add("= " + dropdown.options[dropdown.value].text);
        Selectable s = go.GetComponent<Selectable>();
        if (s != null && !s.interactable) parts.Add("(disabled)");
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) parts.Add("(" + image.sprite.name + ")");
        Player player = go.GetComponent<Player>();
        if (player != null && player.photonView != null && player.photonView.isMine) parts.Add("(look " + player.mouseLook.XSensitivity.ToString("0.##", CultureInfo.InvariantCulture) + ")");
        Renderer r = go.GetComponent<Renderer>();
        if (r != null && r.enabled && r.material.mainTexture is Texture2D tex) parts.Add(Picture(tex));
        return parts.Count == 0 ? null : string.Join(" ", parts);
    }

    // a picture in short: its size, how many pixels are not white, and a digest of them
    public static string Picture(Texture2D tex)
    {
        Color32[] px = tex.GetPixels32();
        int painted = px.Count(c => c.r != 255 || c.g != 255 || c.b != 255);
        uint hash = 2166136261;
        foreach (Color32 c in px) hash = (hash ^ (uint)(c.r | c.g << 8 | c.b << 16)) * 16777619;
        return "picture " + (tex.name == "" ? "" : tex.name + " ") + tex.width + "x" + tex.height + " painted " + painted + " #" + hash.ToString("x8");
    }
}
