/*
 * Drives the app from text. Command-line options become Settings and engine state, each later
 * input line passes through Split and Run, and Screen is printed after it. Run turns a command
 * into calls on UI handlers, input state, the camera feed or the notification service, and most
 * commands end with Engine.Step so the resulting frame has run before the screen is read. Find
 * resolves object names for those commands, and Menu calls context-menu methods by reflection.
 * Screen walks every root with Describe, Extras and Colour, printing one indented line per visible
 * control or watched object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace Example
{
    /// <summary>
    /// The host's part: registers the scenes, starts in Main, then reads the user's commands one a line
    /// and prints what the screen shows after each.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Server stays null unless --server is given; Content defaults to a data folder beside the
        /// executable; --release clears DebugMode and --returning clears FirstLaunch.
        /// </summary>
        public class Settings
        {
            public string Server;
            public string Content = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            public bool DebugMode = true;
            public bool FirstLaunch = true;
        }

        public static Settings Options = new Settings();

        const string Usage = "usage: Example.exe [--data DIR] [--lang LANGUAGE] [--server https://localhost:PORT] [--content DIR] [--release] [--returning] [--push-fail ERROR] [--launched-by TEXT] [COMMANDS-FILE]";

        public static int Main(string[] args)
        {
            // Uses UTF-8 without a byte order mark, so the first line written carries no leading
            // marker bytes.
            Console.OutputEncoding = new UTF8Encoding(false);
            TextReader input = Console.In;
            // Options that take a value read the next argument with ++i, so the loop skips over
            // it; a value-taking option given last throws an index out of range.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": Application.persistentDataPath = args[++i]; break;
                    // Language names match regardless of case, so french and French both parse; an
                    // unknown name throws from Enum.Parse before any scene loads.
                    case "--lang": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
                    // Trailing slashes are dropped, so a server given with a final / is stored
                    // without it.
                    case "--server": Options.Server = args[++i].TrimEnd('/'); break;
                    case "--content": Options.Content = args[++i]; break;
                    case "--release": Options.DebugMode = false; break;
                    case "--returning": Options.FirstLaunch = false; break;
                    case "--push-fail": NotificationService.NextRegistrationError = args[++i]; break;
                    // The notification is delivered before the scenes are registered, with the
                    // second argument true, unlike the delivery made by the push command.
                    case "--launched-by": NotificationService.Deliver(args[++i], true); break;
                    // Prints the usage and returns before any scene is registered or loaded.
                    case "--help": Console.WriteLine(Usage); return 0;
                    // Any other argument is taken as a commands file; if several are given, the
                    // last one replaces the earlier readers.
                    default: input = new StreamReader(args[i]); break;
                }
            }
            Scenes.Register();
            SceneManager.LoadScene("Main");
            // One engine step runs before the first screen listing is printed.
            Engine.Step();
            Console.WriteLine(Screen());
            string line;
            // Reading stops at end of input or when the engine reports a quit request, which is
            // checked before each line is read.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                // Blank lines and lines starting with # are skipped and are not echoed.
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                // On error the message is printed after ! and no screen follows for that line; the
                // inner exception is preferred, which for a method run through MethodInfo.Invoke
                // is the one the method threw.
                try { Run(Split(line)); }
                catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); continue; }
                Console.WriteLine(Screen());
            }
            // The app ends: its objects are destroyed, as the engine does when an app quits.
            Engine.Reset();
            return 0;
        }

        /// <summary>Runs one command line, as read from the input.</summary>
        internal static void Do(string line) => Run(Split(line));

        /// <summary>
        /// Splits on whitespace but keeps a double-quoted run as one argument without its quotes:
        /// type Seek "new york" gives type, Seek and new york, and "" gives an empty argument.
        /// </summary>
        static List<string> Split(string line) =>
            Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();

        static void Run(List<string> c)
        {
            // a(i) returns the i-th word or throws an error naming the command, so a missing
            // argument fails with a readable message.
            string a(int i) => c.Count > i ? c[i] : throw new ArgumentException("missing argument for " + c[0]);
            // Numbers are parsed with the invariant culture, so 1.5 works whatever the machine's
            // locale is.
            float f(int i) => float.Parse(a(i), System.Globalization.CultureInfo.InvariantCulture);
            switch (c[0])
            {
                case "click":
                case "toggle":
                    // Any component that handles pointer clicks qualifies, so buttons and toggles
                    // share this path; the event carries no position.
                    var clickable = Find(a(1)).GetComponent<IPointerClickHandler>() ?? throw new ArgumentException(a(1) + " cannot be clicked");
                    clickable.OnPointerClick(new PointerEventData());
                    // Most commands end with one Engine.Step, so the frame the input causes has
                    // run before Screen reads the result.
                    Engine.Step();
                    break;
                case "type":
                    var field = Find(a(1)).GetComponent<InputField>() ?? throw new ArgumentException(a(1) + " is no input field");
                    // Fields that are inactive, disabled or not interactable refuse text, as a
                    // user could not type in them.
                    if (!field.isActiveAndEnabled || !field.interactable) throw new ArgumentException(a(1) + " cannot be typed in");
                    // The words after the field name are joined with single spaces, so type Seek a
                    // b sets a b; quoting the text keeps its inner spacing.
                    field.text = string.Join(" ", c.Skip(2));
                    // onEndEdit fires with the new text, as when a user leaves the field.
                    field.onEndEdit.Invoke(field.text);
                    Engine.Step();
                    break;
                case "select":
                    var dropdown = Find(a(1)).GetComponent<Dropdown>() ?? throw new ArgumentException(a(1) + " is no dropdown");
                    // Option text is tried first, and the argument is read as an index only when
                    // no option matches: select Axis Y picks Y, select Axis 2 picks index 2 unless
                    // an option is named 2, and a non-number matching nothing throws.
                    int index = dropdown.options.FindIndex(o => o.text == a(2));
                    dropdown.value = index >= 0 ? index : int.Parse(a(2));
                    Engine.Step();
                    break;
                // wait runs the engine for the given amount instead of a single step.
                case "wait": Engine.Run(f(1)); break;
                case "mouse":
                    Input.mousePosition = new Vector3(f(1), f(2), 0);
                    // An optional fourth word sets button 0: down presses it and any other word
                    // releases it; without that word the button is left as it was.
                    if (c.Count > 3) Input.SetMouseButton(0, a(3) == "down");
                    Engine.Step();
                    break;
                case "scroll":
                    Input.mouseScrollDelta = new Vector2(0, f(1));
                    Engine.Step();
                    // The delta lasts one step and is then cleared, so each scroll command is a
                    // single frame of wheel movement.
                    Input.mouseScrollDelta = Vector2.zero;
                    break;
                case "touch":
                    // touch X1 Y1 DX1 DY1 [X2 Y2 DX2 DY2]: the fingers' positions and moves in this frame; "touch" alone lifts them.
                    var touches = new List<Touch>();
                    // Arguments are read in groups of four and an incomplete trailing group is
                    // ignored: touch 100 200 5 0 300 200 -5 0 gives two moving fingers, and touch
                    // with no numbers sets an empty array.
                    for (int i = 1; i + 3 < c.Count; i += 4)
                        touches.Add(new Touch { position = new Vector2(f(i), f(i + 1)), deltaPosition = new Vector2(f(i + 2), f(i + 3)), phase = TouchPhase.Moved });
                    Input.touches = touches.ToArray();
                    Engine.Step();
                    break;
                case "drag":
                    // drag NAME X Y: a pointer drag on the object, from where it starts to the screen point.
                    var target = Find(a(1));
                    // The first camera found becomes the event camera of both drag events.
                    var cam = UnityEngine.Object.FindObjectOfType<Camera>();
                    // The begin-drag event is at the screen point given by words 2 and 3, with its
                    // hit point on the target's own position; the drag event is at words 4 and 5,
                    // so five arguments are needed.
                    var start = new PointerEventData { position = new Vector2(f(2), f(3)), enterEventCamera = cam };
                    start.pointerCurrentRaycast.worldPosition = target.transform.position;
                    // Every begin-drag handler on the target runs before any drag handler, and no
                    // end-drag event is sent.
                    foreach (var h in target.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(start);
                    foreach (var h in target.GetComponents<IDragHandler>()) h.OnDrag(new PointerEventData { position = new Vector2(f(4), f(5)), enterEventCamera = cam });
                    Engine.Step();
                    break;
                case "press":
                case "release":
                    // press and release are separate commands, so waits and other input can come
                    // between onPress and onRelease.
                    var hold = Find(a(1)).GetComponent<HoldButton>() ?? throw new ArgumentException(a(1) + " is no hold button");
                    (c[0] == "press" ? hold.onPress : hold.onRelease).Invoke();
                    Engine.Step();
                    break;
                case "camera":
                    // camera with no argument clears the camera feed.
                    if (c.Count < 2) CameraFeed.Clear(); else QR.Show(a(1));
                    Engine.Step();
                    break;
                case "push":
                    // Delivered without the true flag that --launched-by passes.
                    NotificationService.Deliver(a(1));
                    Engine.Step();
                    break;
                case "menu": Menu(a(1), a(2)); Engine.Step(); break;
                // inspect prints the named asset as JSON and does not step the engine.
                case "inspect": Console.WriteLine(JsonUtility.ToJson(Kit.Assets[a(1)])); break;
                // The screen is still printed after quit, and the loop then checks
                // Engine.QuitRequested before reading on.
                case "quit": Application.Quit(); break;
                default: throw new ArgumentException("unknown command " + c[0]);
            }
        }

        /// <summary>Runs an Inspector context-menu item of an object or asset, as the editor does.</summary>
        static void Menu(string owner, string item)
        {
            // An asset of that name takes precedence over an object; otherwise every component of
            // the object is searched, and the object may be inactive.
            var targets = Kit.Assets.TryGetValue(owner, out var asset) ? new object[] { asset } : (object[])Find(owner, true).GetComponents<Component>();
            // Each type is searched from the most derived class up through its bases, using
            // DeclaredOnly so each level lists only its own methods; the first method whose
            // ContextMenu item matches is called with no arguments and ends the search.
            foreach (var t in targets)
                for (var type = t.GetType(); type != null; type = type.BaseType)
                    foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttributes<ContextMenu>().Any(cm => cm.menuItem == item))
                        {
                            m.Invoke(t, null);
                            return;
                        }
            throw new ArgumentException(owner + " has no menu item " + item);
        }

        /// <summary>
        /// Yields every object under every root in the order GetComponentsInChildren returns them,
        /// including inactive ones only when asked.
        /// </summary>
        static IEnumerable<GameObject> All(bool includeInactive) =>
            Engine.RootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>(includeInactive)).Select(t => t.gameObject);

        /// <summary>An object by name or by a path of names, active ones first.</summary>
        public static GameObject Find(string path, bool includeInactive = false)
        {
            // The path is matched from its last name upward through the parents, so Card1/Title
            // matches any Title whose parent is Card1, whatever lies above it; a path longer than
            // the object's depth fails at the null parent.
            var names = path.Split('/');
            bool fits(GameObject g)
            {
                var t = g.transform;
                for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != names[i]) return false;
                return true;
            }
            // Active objects are searched first and inactive ones only when allowed; the first
            // match in traversal order wins, and finding none throws.
            return All(false).FirstOrDefault(fits) ?? (includeInactive ? All(true).FirstOrDefault(fits) : null)
                ?? throw new ArgumentException("no object " + path + " on screen");
        }

        /// <summary>What the screen shows: the active UI and the 3D objects that a scene shows.</summary>
        public static string Screen()
        {
            // The listing starts with the active scene's name in brackets, such as [Main].
            var sb = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
            foreach (var root in Engine.RootObjects()) Describe(root.transform, 0, sb);
            // TrimEnd drops the final newline.
            return sb.ToString().TrimEnd();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object returns before its children are visited, so a hidden panel hides
            // everything under it.
            if (!t.gameObject.activeSelf) return;
            var go = t.gameObject;
            string line = null;
            // The first Text at or below the object is the label a button line shows.
            var label = go.GetComponentInChildren<Text>();
            // The checks run in this order, so an object with a Button and an Image is listed as a
            // button, and a plain Text or Image only when nothing above matched; watched 3D
            // objects come last. Colours are shown only when they differ from each part's usual
            // one, for example a non-white button image or a non-black label.
            if (go.GetComponent<Button>() is Button b)
                line = "button " + go.name + " \"" + label?.text + "\"" + (b.interactable ? "" : " (disabled)") + Colour(go.GetComponent<Image>()?.color, Color.white) + Colour(label?.color, Color.black) + (b.image && b.image.sprite ? " sprite " + b.image.sprite.name : "");
            else if (go.GetComponent<Toggle>() is Toggle tg)
                line = "toggle " + go.name + (tg.isOn ? " on" : " off") + (tg.interactable ? "" : " (disabled)")
                    + Colour(t.Find("Background")?.GetComponent<Image>()?.color, Color.white) + (t.Find("Handle") is Transform h ? " handle " + h.localPosition.x : "");
            else if (go.GetComponent<InputField>() is InputField f)
                line = "input " + go.name + " \"" + f.text + "\"" + (f.image.color == Color.red ? " RED" : "") + (f.interactable ? "" : " (disabled)");
            else if (go.GetComponent<Dropdown>() is Dropdown d)
                line = "dropdown " + go.name + " = " + (d.options.Count > 0 ? "\"" + d.options[d.value].text + "\"" : "none") + " [" + string.Join(" | ", d.options.Select(o => o.text)) + "]";
            else if (go.GetComponent<Text>() is Text text)
                line = "text " + go.name + " \"" + text.text + "\"" + Colour(text.color, Color.black);
            else if (go.GetComponent<RawImage>() is RawImage raw)
                line = "image " + go.name + (raw.texture ? " showing " + raw.texture.GetType().Name : " empty");
            else if (go.GetComponent<Image>() is Image img)
                line = "image " + go.name + (img.sprite ? " " + img.sprite.name : "") + Colour(img.color, Color.white);
            else if (Kit.Watched.Contains(t))
                line = go.name + " at " + t.position + " rot " + t.eulerAngles + " scale " + t.localScale + Extras(go);
            // Each level indents by two spaces, so depth 2 gives four spaces.
            if (line != null) sb.Append(' ', depth * 2).Append(line).Append('\n');
            // Children of a Selectable are never described, so a button's label or a toggle's
            // background appears only in the control's own line.
            bool control = go.GetComponent<Selectable>() != null;
            // Depth grows only when this object printed a line, so containers that are not listed
            // add no indent.
            foreach (Transform child in t)
                if (!control) Describe(child, depth + (line != null ? 1 : 0), sb);
        }

        static string Extras(GameObject go)
        {
            var s = "";
            if (go.GetComponent<Renderer>() is Renderer r)
            {
                // A disabled renderer is reported as hidden.
                s += r.enabled ? "" : " hidden";
                // Reads the main texture offset of the material; a zero offset adds nothing.
                var offset = r.material.GetTextureOffset("_MainTex");
                if (offset != Vector2.zero) s += " uv " + offset;
            }
            // Lists whether the animator is enabled, its play and enlarge bools and the state it
            // last played, in that order.
            if (go.GetComponent<Animator>() is Animator an)
                s += " animator" + (an.enabled ? "" : " paused") + (an.GetBool("play") ? " play" : "") + (an.GetBool("enlarge") ? " enlarge" : "") + (an.playedState != null ? " played " + an.playedState : "");
            if (go.GetComponent<Collider>() != null) s += " collider";
            return s;
        }

        static string Colour(Color? c, Color usual)
        {
            // Nothing is printed for a missing component or for the colour that part usually has.
            if (c == null || c.Value == usual) return "";
            var names = new Dictionary<string, Color> { ["red"] = Color.red, ["white"] = Color.white, ["grey"] = Color.grey, ["black"] = Color.black };
            // Any other colour shows by name when one of the four matches exactly, and otherwise
            // as Color's own text: a red image on a button adds (red).
            var name = names.FirstOrDefault(n => n.Value == c.Value).Key;
            return " (" + (name ?? c.Value.ToString()) + ")";
        }
    }
}
