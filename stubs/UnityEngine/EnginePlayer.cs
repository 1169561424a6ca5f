// Stand-in for the Unity player loop (engine; used by the host and the tests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames, delivers the typed input and shows the UI as text. Frame order: time,
    /// Start for behaviours not started, FixedUpdate steps, Update, FrameUpdate, LateUpdate,
    /// pending destroys, end of one-frame input.
    /// </summary>
    public static class EnginePlayer
    {
        public static TextWriter Output = Console.Out;

        public static bool QuitRequested { get; set; }

        public static event Action Resetting;

        public static event Action<float, float> FrameUpdate;

        public static void Reset()
        {
            EngineScene.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Resources.ClearCache();
            QuitRequested = false;
            if (Resetting != null)
            {
                Resetting();
            }
        }

        public static void Boot(string scenePath = "Scene")
        {
            Reset();
            GameObject template = Resources.Load<GameObject>(scenePath);
            GameObject root = EngineClone.CloneHierarchy(template, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            List<GameObject> roots = new List<GameObject>();
            if (template.isContainer)
            {
                foreach (Transform child in root.transform.children.ToArray())
                {
                    child.SetParentCore(null, false);
                    roots.Add(child.gameObject);
                }
                EngineScene.DestroyNow(root, false);
            }
            else
            {
                roots.Add(root);
            }
            foreach (GameObject go in roots)
            {
                EngineScene.RefreshTree(go);
            }
        }

        // ---- Frames ----

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void RunSeconds(float s)
        {
            double end = Time.scaledTime + s;
            while (Time.scaledTime < end - 1e-6 && !QuitRequested)
            {
                if (Time.timeScale <= 0f)
                {
                    // Paused (game time stops): the rest runs as frames at the frame rate.
                    RunFrames((int)Math.Round((end - Time.scaledTime) * Application.EffectiveFrameRate));
                    return;
                }
                Frame();
            }
        }

        private static void Frame()
        {
            // Each frame advances time by exactly one over the effective frame rate, whatever real
            // time has passed, whereas Unity measures the real time between frames.
            float unscaled = 1f / Application.EffectiveFrameRate;
            Time.frameCount++;
            Time.unscaledFrameDelta = unscaled;
            Time.frameDelta = unscaled * Time.timeScale;
            Time.unscaledTimeValue += unscaled;
            Time.scaledTime += Time.frameDelta;

            foreach (Behaviour b in EngineScene.Behaviours.ToArray())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    EngineScene.Send(b, "Start");
                }
            }
            Time.inFixedStep = true;
            // Fixed steps run until fixed time catches up with game time, with no cap; Unity
            // limits how far a frame's delta can grow through Time.maximumDeltaTime, which bounds
            // this catch-up.
            while (Time.fixedDeltaTime > 0f && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.scaledTime + 1e-6)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                SendToStarted("FixedUpdate");
            }
            Time.inFixedStep = false;
            SendToStarted("Update");
            if (FrameUpdate != null)
            {
                try
                {
                    FrameUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            SendToStarted("LateUpdate");
            EngineScene.FlushDestroys();
            Input.EndFrame();
        }

        private static void SendToStarted(string message)
        {
            foreach (Behaviour b in EngineScene.Behaviours.ToArray())
            {
                if (b.live && b.started && EngineScene.Has(b, message))
                {
                    EngineScene.Send(b, message);
                }
            }
        }

        // Sends a message with no argument, or with a bool, to every MonoBehaviour on an active object.
        private static void SendToAll(string message, bool? arg)
        {
            foreach (Behaviour b in EngineScene.Behaviours.ToArray())
            {
                if (b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    if (arg.HasValue)
                    {
                        EngineScene.Send(b, message, arg.Value);
                    }
                    else
                    {
                        EngineScene.Send(b, message);
                    }
                }
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        // ---- Typed commands ----

        public static void Run(TextReader input)
        {
            string line;
            // The first frame runs before any input, as the engine shows the scene before it reads any.
            RunFrames(1);
            while ((line = input.ReadLine()) != null && Execute(line))
            {
            }
            SendToAll("OnApplicationQuit", null);
        }

        public static bool Execute(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return !QuitRequested;
            }
            string rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "frames":
                        RunFrames(int.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "seconds":
                        RunSeconds(ParseFloat(words[1]));
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "tap":
                        Drag(WorldToScreen(words[1], words[2]), WorldToScreen(words[1], words[2]), 0);
                        break;
                    case "drag":
                        Drag(WorldToScreen(words[1], words[2]), WorldToScreen(words[3], words[4]), 10);
                        break;
                    case "scroll":
                        Input.mouseScrollDelta = new Vector2(0f, ParseFloat(words[1]));
                        Frame();
                        break;
                    case "key":
                        KeyCode key;
                        if (!Enum.TryParse(words[1], true, out key))
                        {
                            Output.WriteLine("key: " + words[1] + " not found");
                            break;
                        }
                        Input.PressKey(key);
                        Frame();
                        break;
                    case "screen":
                        PrintScreen();
                        break;
                    case "quit":
                        return false;
                    default:
                        Output.WriteLine("unknown command: " + line.Trim());
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Output.WriteLine("bad command: " + line.Trim());
            }
            return !QuitRequested;
        }

        private static float ParseFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static Vector3 WorldToScreen(string x, string z)
        {
            Camera camera = Camera.main;
            Vector3 world = new Vector3(ParseFloat(x), 0f, ParseFloat(z));
            if (camera == null)
            {
                Output.WriteLine("tap: no main camera");
                return world;
            }
            return camera.WorldToScreenPoint(world);
        }

        // Presses at one screen point, moves to the other over `steps` frames, releases.
        private static void Drag(Vector3 from, Vector3 to, int steps)
        {
            Input.mousePosition = new Vector3(from.x, from.y, 0f);
            Input.SetMouseButton(0, true);
            Frame();
            for (int i = 1; i <= steps && !QuitRequested; i++)
            {
                Vector3 p = Vector3.Lerp(from, to, (float)i / steps);
                Input.mousePosition = new Vector3(p.x, p.y, 0f);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }

        // ---- UI ----

        // The screens: the active children of the roots of the objects that hold a Canvas.
        private static List<GameObject> Screens()
        {
            List<Transform> roots = new List<Transform>();
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
            {
                Transform root = canvas.transform.root;
                if (!roots.Contains(root))
                {
                    roots.Add(root);
                }
            }
            List<GameObject> screens = new List<GameObject>();
            foreach (Transform root in roots)
            {
                foreach (Transform child in root.children)
                {
                    if (child.gameObject.activeSelf)
                    {
                        screens.Add(child.gameObject);
                    }
                }
            }
            return screens;
        }

        private static void Collect<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        private static void PrintScreen()
        {
            StringBuilder sb = new StringBuilder();
            List<GameObject> screens = Screens();
            if (screens.Count == 0)
            {
                sb.AppendLine("screen: no screen shown");
            }
            foreach (GameObject screen in screens)
            {
                sb.Append("[").Append(screen.name).Append("]").AppendLine();
                List<Button> buttons = new List<Button>();
                Collect(screen, buttons);
                List<Text> labels = new List<Text>();
                foreach (Button button in buttons)
                {
                    Text label = button.GetComponentInChildren<Text>();
                    if (label != null)
                    {
                        labels.Add(label);
                    }
                    sb.Append("  button ").Append(button.name);
                    sb.Append(label != null ? " \"" + label.text + "\"" : "");
                    sb.Append(button.enabled && button.interactable ? "" : " (disabled)").AppendLine();
                }
                List<Toggle> toggles = new List<Toggle>();
                Collect(screen, toggles);
                foreach (Toggle toggle in toggles)
                {
                    sb.Append("  toggle ").Append(toggle.name).Append(toggle.isOn ? " on" : " off").AppendLine();
                }
                List<Text> texts = new List<Text>();
                Collect(screen, texts);
                foreach (Text text in texts)
                {
                    if (!labels.Contains(text) && !string.IsNullOrEmpty(text.text))
                    {
                        sb.Append("  text ").Append(text.name).Append(" \"").Append(text.text).Append("\"").AppendLine();
                    }
                }
            }
            Output.Write(sb.ToString());
        }

        private static void Click(string target)
        {
            string screenName = null;
            string name = target;
            int slash = target.IndexOf('/');
            if (slash > 0)
            {
                screenName = target.Substring(0, slash);
                name = target.Substring(slash + 1);
            }
            List<Button> buttons = new List<Button>();
            List<Toggle> toggles = new List<Toggle>();
            if (screenName == null)
            {
                buttons.AddRange(Object.FindObjectsOfType<Button>());
                toggles.AddRange(Object.FindObjectsOfType<Toggle>());
            }
            foreach (GameObject screen in screenName != null ? Screens() : new List<GameObject>())
            {
                if (screen.name == screenName)
                {
                    Collect(screen, buttons);
                    Collect(screen, toggles);
                }
            }
            // Buttons and toggles are matched by object name and activated directly, without the
            // pointer raycast Unity's event system uses, so an element covered by another can
            // still be clicked.
            Button button = buttons.Find(b => b.name == name && b.enabled && b.interactable);
            Toggle toggle = toggles.Find(t => t.name == name && t.enabled && t.interactable);
            if (button == null && toggle == null)
            {
                Output.WriteLine("click: " + target + " not found");
                return;
            }
            // Like the event system, an exception in a listener is logged and the player goes on.
            try
            {
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
