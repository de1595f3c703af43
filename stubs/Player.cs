// The Unity player's side: loads the scene, runs frames on simulated time, delivers input and
// describes the screen. The example program and the tests drive the game through this class alone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Player
    {
        private static int _logSeen;

        public static bool Ended { get; private set; }

        // Makes a placeholder root object in the scene carrying the given scripts.
        public static GameObject LoadScene(string rootName, params Type[] scripts)
        {
            GameObject root = GameObject.Find(rootName);
            foreach (Type script in scripts) root.AddComponent(script);
            return root;
        }

        // What the caller did since the last frame happened during it, as input does in Unity's
        // Update: what it destroyed is gone before this frame runs.
        public static void RunFrame()
        {
            if (Ended) return;
            Engine.FlushDestroys();
            Engine.RunFrame();
        }

        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * FrameRate - 1e-3));
            for (int i = 0; i < frames && !Ended; i++) RunFrame();
        }

        private static int FrameRate { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30; } }

        // The active object at PATH from the scene's roots; "Name[2]" picks the third sibling of that name.
        public static GameObject Find(string path)
        {
            IEnumerable<Transform> level = Engine.SceneRoots.Select(r => r.transform);
            Transform found = null;
            foreach (string part in path.Split('/').Where(p => p.Length > 0))
            {
                string name = part;
                int index = 0;
                int open = part.LastIndexOf('[');
                if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
                    name = part.Substring(0, open);
                found = level.Where(t => !t.destroyed && t.gameObject.activeSelf && t.name == name).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.children;
            }
            return found == null || !found.gameObject.activeInHierarchy ? null : found.gameObject;
        }

        private static GameObject Need(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("Nothing active at " + path);
            return go;
        }

        private static PointerEventData Pointer() { return new PointerEventData(null); }

        public static void Press(string path)
        {
            Down(Need(path));
            RunFrame();
        }

        public static void Release(string path)
        {
            UpAndClick(Need(path));
            RunFrame();
        }

        public static void Tap(string path)
        {
            GameObject go = Need(path);
            Down(go);
            UpAndClick(go);
            RunFrame();
        }

        private static void Down(GameObject go)
        {
            foreach (EventTrigger t in go.GetComponents<EventTrigger>()) Engine.Guard(() => t.OnPointerDown(Pointer()));
        }

        private static void UpAndClick(GameObject go)
        {
            foreach (EventTrigger t in go.GetComponents<EventTrigger>()) Engine.Guard(() => t.OnPointerUp(Pointer()));
            foreach (EventTrigger t in go.GetComponents<EventTrigger>()) Engine.Guard(() => t.OnPointerClick(Pointer()));
            foreach (Button b in go.GetComponents<Button>()) b.onClick.Invoke();
            foreach (Toggle t in go.GetComponents<Toggle>()) t.isOn = !t.isOn;
        }

        public static void Type(string path, string text)
        {
            InputField field = Need(path).GetComponent<InputField>();
            if (field == null) throw new ArgumentException("No input field at " + path);
            field.text = text;
            RunFrame();
        }

        // A mouse drag: down at the first point, moving over a few frames, up at the second.
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            const int steps = 5;
            Input.mousePosition = new Vector3(x1, y1, 0f);
            Input.ButtonDown = Input.Button = true;
            RunFrame();
            for (int i = 1; i <= steps; i++)
            {
                Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0f);
                RunFrame();
            }
            Input.Button = false;
            Input.ButtonUp = true;
            RunFrame();
        }

        // A key press: the frame it goes down, then the frame it comes up.
        public static void Key(KeyCode key)
        {
            Input.KeysDown.Add(key);
            RunFrame();
            RunFrame();
        }

        // Sends a message to every script on the object, as physics sends OnTriggerEnter or OnCollisionEnter.
        public static void Send(GameObject target, string message, object argument)
        {
            foreach (Component c in target.GetComponents<Component>()) Engine.Send(c, message, argument);
            RunFrame();
        }

        public static void Pause()
        {
            Engine.Broadcast("OnApplicationPause", true);
            RunFrame();
        }

        public static void Resume()
        {
            Engine.Broadcast("OnApplicationPause", false);
            RunFrame();
        }

        public static void Quit()
        {
            if (Ended) return;
            Engine.Broadcast("OnApplicationQuit");
            Ended = true;
        }

        public static string PathOf(GameObject go)
        {
            List<string> parts = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IEnumerable<Transform> siblings = t.parent == null ? Engine.SceneRoots.Select(r => r.transform) : t.parent.children;
                int index = siblings.Where(s => !s.destroyed && s.gameObject.activeSelf && s.name == t.name).ToList().IndexOf(t);
                parts.Insert(0, index > 0 ? t.name + "[" + index + "]" : t.name);
            }
            return string.Join("/", parts);
        }

        // Every active object with text as "PATH: text", every tappable one as "[tap] PATH", then
        // the log lines since the last look.
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject root in Engine.SceneRoots.Where(r => r.activeSelf)) Describe(root, screen);
            foreach (string line in NewLog()) screen.Append("log: ").AppendLine(line);
            return screen.ToString();
        }

        private static void Describe(GameObject go, StringBuilder screen)
        {
            Text text = go.GetComponents<Text>().FirstOrDefault();
            if (text != null && !string.IsNullOrEmpty(text.text)) screen.Append(PathOf(go)).Append(": ").AppendLine(text.text);
            InputField field = go.GetComponents<InputField>().FirstOrDefault();
            if (field != null) screen.Append("[type] ").Append(PathOf(go)).Append(": ").AppendLine(field.text);
            if (go.GetComponents<Button>().Any() || go.GetComponents<Toggle>().Any() || go.GetComponents<EventTrigger>().Any())
                screen.Append("[tap] ").AppendLine(PathOf(go));
            foreach (Transform child in go.transform.children.ToList())
                if (!child.destroyed && child.gameObject.activeSelf) Describe(child.gameObject, screen);
        }

        // The log lines written since the last call.
        public static List<string> NewLog()
        {
            List<string> lines = Engine.Log.Skip(_logSeen).ToList();
            _logSeen = Engine.Log.Count;
            return lines;
        }

        public static IReadOnlyList<string> Log { get { return Engine.Log; } }

        // Whether target has an Invoke of the method waiting.
        public static bool IsInvoking(MonoBehaviour target, string method) { return Engine.IsInvoking(target, method); }
    }
}
