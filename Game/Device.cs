// The input device of the start: one command a line (from stdin, or called by the tests), doing what a
// user does on the screen. Game time passes only while a command runs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public static class Device
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>Runs one command; false once the program should end.</summary>
        public static bool Run(string line)
        {
            // The line splits into at most three parts: the command, the first argument, and the
            // rest kept whole with its spaces. So "type Canvas/Name hello world" gives the text
            // "hello world".
            string[] p = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            // A blank line leaves p empty, and p[0] is read outside the try. Callers must
            // therefore pass a non-blank line, as Program's loop does by skipping blank ones.
            string cmd = p[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "click": Click(p[1]); break;
                    // With no third part, the field is set to the empty string, which also fires
                    // its end-edit handlers.
                    case "type": Type(p[1], p.Length > 2 ? p[2] : ""); break;
                    case "slide": Slide(p[1], F(p[2])); break;
                    // The commands with several numbers re-split the whole line through Args,
                    // because the three-part split above would leave "10 20 30" glued together in
                    // p[2].
                    case "tap": { string[] a = Args(line, 2); Tap(new Vector3(F(a[0]), F(a[1]))); break; }
                    case "tapon": TapOn(p[1]); break;
                    case "hold": { string[] a = Args(line, 3); Hold(new Vector3(F(a[0]), F(a[1])), F(a[2])); break; }
                    case "drag": { string[] a = Args(line, 4); Drag(new Vector3(F(a[0]), F(a[1])), new Vector3(F(a[2]), F(a[3]))); break; }
                    // The name is matched ignoring case, so "key escape" gives KeyCode.Escape. An
                    // unknown name throws ArgumentException, which the handler below prints.
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
                    case "wait": Wait(F(p[1])); break;
                    case "screen": Console.Write(Screen()); break;
                    case "quit": return false;
                    // An unknown command only prints a line and the loop goes on, since the method
                    // still returns true.
                    default: Console.WriteLine("unknown command: " + cmd); break;
                }
            }
            catch (IndexOutOfRangeException) { Console.WriteLine("missing argument: " + line); }
            catch (FormatException) { Console.WriteLine("bad number: " + line); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            // A step may set Engine.QuitRequested even when the command was not "quit", so the
            // result is read after every command, including failed ones.
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Splits the whole line with no limit and drops the command word. For "drag 0 0 100 50"
        /// with n = 4 this gives ["0","0","100","50"].
        /// </summary>
        static string[] Args(string line, int n)
        {
            string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
            // Too few words is reported the same way as an index past the end of p, so Run prints
            // one message for both.
            if (a.Length < n) throw new IndexOutOfRangeException();
            return a;
        }

        /// <summary>
        /// NumberStyles.Float accepts a sign, a decimal point and an exponent, but no thousands
        /// separators. Bad text throws FormatException, which Run turns into "bad number".
        /// </summary>
        static float F(string s) { return float.Parse(s, NumberStyles.Float, inv); }

        /// <summary>
        /// Looks an object up by name or path and refuses it when it or any ancestor has a
        /// CanvasGroup faded to alpha 0 or below. A faded panel that is still active therefore
        /// counts as absent.
        /// </summary>
        static GameObject Get(string path)
        {
            // Unity's GameObject.Find returns only active objects, so inactive panels are not
            // found at all.
            GameObject g = GameObject.Find(path);
            if (g == null || Under(g, c => c.alpha <= 0)) throw new ArgumentException("nothing active at " + path);
            return g;
        }

        /// <summary>Presses the Button or Toggle at path, its pointer-down handlers first.</summary>
        public static void Click(string path)
        {
            // The checks run in this order: found and visible, catching raycasts, then the
            // pointer-down handlers, then button present and interactable. Pointer-down handlers
            // therefore fire even when the press is then refused.
            GameObject g = Get(path);
            Button b = g.GetComponent<Button>();
            Toggle t = g.GetComponent<Toggle>();
            // Any CanvasGroup up the chain with blocksRaycasts off lets the pointer pass through,
            // so the press is refused as it would be on screen.
            if (Under(g, c => !c.blocksRaycasts)) throw new ArgumentException(path + " does not catch clicks");
            foreach (UnityEngine.EventSystems.IPointerDownHandler h in g.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>())
                h.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            if (b == null && t == null) throw new ArgumentException("no button at " + path);
            // When the object has both a Button and a Toggle, the Button's state decides and its
            // onClick runs. A Toggle alone is flipped by assigning isOn.
            if (!(b != null ? b.IsInteractable() : t.IsInteractable())) throw new ArgumentException(path + " is not interactable");
            // As Unity's event system does, an exception in a handler is logged and the game goes on.
            try { if (b != null) b.onClick.Invoke(); else t.isOn = !t.isOn; }
            catch (Exception e) { Debug.LogException(e); }
            // One engine step after the handlers lets objects they switch on or off settle before
            // the next command or screen dump.
            Engine.Step();
        }

        public static void Type(string path, string text)
        {
            // The field is filled directly and then onEndEdit is invoked by hand, as if the user
            // had typed the text and confirmed it.
            InputField f = Get(path).GetComponent<InputField>();
            if (f == null) throw new ArgumentException("no input field at " + path);
            f.text = text;
            f.onEndEdit.Invoke(text);
            Engine.Step();
        }

        public static void Slide(string path, float value)
        {
            Slider s = Get(path).GetComponent<Slider>();
            if (s == null) throw new ArgumentException("no slider at " + path);
            // Unity clamps a Slider's value to its min and max, and rounds it when wholeNumbers is
            // set, so the value read back can differ from the one given.
            s.value = value;
            Engine.Step();
        }

        /// <summary>
        /// A tap is a hold of zero seconds: press, one step, release, one step. No extra time is
        /// run between them.
        /// </summary>
        public static void Tap(Vector3 screen) { Hold(screen, 0); }

        /// <summary>Taps where the object at path is seen.</summary>
        public static void TapOn(string path)
        {
            Camera cam = Camera.main;
            // Projects the object's world position through the main camera and drops the depth.
            // This needs Camera.main to exist.
            Vector3 s = cam.WorldToScreenPoint(Get(path).transform.position);
            Tap(new Vector3(s.x, s.y, 0));
        }

        public static void Hold(Vector3 screen, float seconds)
        {
            // The press gets a step of its own so scripts see the button down in one frame before
            // time runs or the release comes.
            Mouse.Press(screen);
            Engine.Step();
            if (seconds > 0) Engine.Run(seconds);
            Mouse.Release();
            Engine.Step();
        }

        public static void Drag(Vector3 from, Vector3 to)
        {
            Mouse.Press(from);
            Engine.Step();
            // The pointer moves in ten equal steps, each followed by an engine step. From (0,0) to
            // (100,50) it visits (10,5), (20,10) and so on, and i = 10 lands exactly on the end
            // point.
            for (int i = 1; i <= 10; i++) { Mouse.MoveTo(Vector3.Lerp(from, to, i / 10f)); Engine.Step(); }
            Mouse.Release();
            Engine.Step();
        }

        public static void Key(KeyCode k)
        {
            Input.PressKey(k);
            Engine.Step();
        }

        /// <summary>
        /// Game time passes here with no input at all; every other command runs only the steps it
        /// needs.
        /// </summary>
        public static void Wait(float seconds) { Engine.Run(seconds); }

        /// <summary>Whether a CanvasGroup on the object or above it matches: faded out, or letting clicks through.</summary>
        static bool Under(GameObject g, Func<CanvasGroup, bool> match)
        {
            // Walks from the object up to the root and returns at the first CanvasGroup that
            // matches, so a group anywhere above hides or blocks everything under it.
            for (Transform t = g.transform; t != null; t = t.parent) { CanvasGroup c = t.GetComponent<CanvasGroup>(); if (c != null && match(c)) return true; }
            return false;
        }

        /// <summary>
        /// Joins the names from the root down with "/", for example "Canvas/LoginUI/DengLuPanel".
        /// This is the form the commands take as a path.
        /// </summary>
        public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

        /// <summary>What the screen shows: the active UI texts and fields by path, the buttons, and the objects in view.</summary>
        public static string Screen()
        {
            var sb = new System.Text.StringBuilder();
            Camera cam = Camera.main;
            // Only objects active in the hierarchy and not faded by a CanvasGroup are listed.
            // ToArray takes a snapshot of Engine.Objects before the walk.
            foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy && !Under(o, c => c.alpha <= 0)).ToArray())
            {
                Text text = g.GetComponent<Text>();
                InputField field = g.GetComponent<InputField>();
                // A Text whose parent is an InputField is skipped, because the field line already
                // shows that text. Newlines in a text become " | " so each entry stays on one
                // line.
                if (field != null) sb.AppendLine("field  " + Path(g.transform) + " = " + field.text);
                else if (text != null && text.enabled && text.text.Length > 0 && (g.transform.parent == null || g.transform.parent.GetComponent<InputField>() == null))
                    sb.AppendLine("text   " + Path(g.transform) + ": " + text.text.Replace("\n", " | "));
                Image image = g.GetComponent<Image>();
                if (image != null && image.sprite != null) sb.AppendLine("image  " + Path(g.transform) + ": " + image.sprite.name);
                if (g.GetComponent<Button>() != null) sb.AppendLine("button " + Path(g.transform));
                Toggle tog = g.GetComponent<Toggle>();
                if (tog != null) sb.AppendLine("toggle " + Path(g.transform) + (tog.isOn ? " [x]" : " [ ]"));
                Collider col = g.GetComponent<Collider>();
                // World objects are listed when they have a solid collider and are not on layer 5,
                // the layer the scene puts its canvases on; trigger colliders are left out.
                if (cam != null && col != null && !col.isTrigger && g.layer != 5)
                {
                    Vector3 s = cam.WorldToScreenPoint(g.transform.position);
                    // A positive z keeps only points in front of the camera. The x and y bounds
                    // keep those on screen, and the rounded numbers can be passed straight to tap.
                    if (s.z > 0 && s.x >= 0 && s.y >= 0 && s.x <= UnityEngine.Screen.width && s.y <= UnityEngine.Screen.height)
                        sb.AppendLine(string.Format(inv, "object {0} at {1:F0} {2:F0}", Path(g.transform), s.x, s.y));
                }
            }
            return sb.ToString();
        }
    }
}
