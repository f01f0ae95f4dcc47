// The part that the Unity player plays, and no Unity API: the scene's roots, the frame loop (Awake, Start,
// Update, Invoke, physics, video) and the commands, read from standard input, that stand for the user's
// clicks, keys and pointer. One frame runs after each command but `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly HashSet<GameObject> hovered = new HashSet<GameObject>();
        private static long frames;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        public static void Reset()
        {
            roots.Clear();
            invokes.Clear();
            hovered.Clear();
            Resources.assets.Clear();
            frames = 0;
            Time.time = 0;
            Cursor.visible = true;
            Input.mousePosition = Vector3.zero;
            ClearInput();
        }

        // Takes a prefab out of the scene and serves it from Resources.Load under its name.
        public static void RegisterPrefab(GameObject prefab)
        {
            roots.Remove(prefab);
            Resources.assets[prefab.name] = prefab;
        }

        internal static IEnumerable<GameObject> ActiveObjects() => roots.Where(r => r.activeSelf).ToList().SelectMany(r => r.Descendants());

        internal static void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                Debug.LogError(cause.GetType().Name + ": " + cause.Message + "\n" + cause.StackTrace);
            }
        }

        public static void Frame()
        {
            // Time.time advances by exactly 0.02 per frame, whatever real time passes, unlike
            // Unity, where it follows elapsed time.
            Time.time = ++frames * Time.deltaTime;
            List<MonoBehaviour> behaviours = Behaviours();
            // Awake is sent here, on the first frame after a behaviour joins an active object, so
            // it comes after any fields set in between. Unity instead calls Awake at once, when a
            // component is added to an active object or instantiated.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.SendMessage("Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                behaviour.SendMessage("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b != null && b.enabled && b.started && b.gameObject.activeInHierarchy))
                behaviour.SendMessage("Update");
            foreach (Invocation invocation in invokes.Where(i => i.due <= Time.time + 0.0001f).ToList())
            {
                if (invocation.rate > 0 && invocation.target != null)
                    invocation.due += invocation.rate;
                else
                    invokes.Remove(invocation);
                if (invocation.target != null)
                    invocation.target.SendMessage(invocation.method);
            }
            // Per-component steps such as physics run once per frame, after Update and the
            // invokes. Unity instead simulates physics before Update, in fixed steps that can run
            // more or fewer times than once per frame.
            foreach (Component component in ActiveObjects().SelectMany(g => g.components).ToList())
                Guarded(component.Step);
            ClearInput();
        }

        private static void ClearInput()
        {
            Input.keysDown.Clear();
            Input.mouseDown = false;
            Input.mouseDelta = Vector3.zero;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                behaviour.SendMessage("OnApplicationQuit");
        }

        private static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Reads commands until `quit` or the end of input; both quit the application.
        public static void Run()
        {
            string line;
            while ((line = Console.ReadLine()) != null && Command(line)) { }
            if (line == null)
                Quit();
        }

        // Runs one command; false after `quit`.
        public static bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            try
            {
                switch (words[0])
                {
                    case "click":
                        Target(words[1], g =>
                        {
                            Fire(g, EventTriggerType.PointerDown);
                            Fire(g, EventTriggerType.PointerUp);
                            Button button = g.GetComponent<Button>();
                            if (button != null && button.enabled)
                                button.onClick.Invoke();
                        });
                        break;
                    case "key":
                        Input.keysDown.Add(Enum.Parse<KeyCode>(words[1], true));
                        break;
                    case "type":
                        string[] parts = line.Trim().Split(' ', 3);
                        Target(words[1], g => g.GetComponent<TMP_InputField>().text = parts.Length > 2 ? parts[2] : "");
                        break;
                    case "enter":
                        // As in Unity, the pointer is also over the object's parents.
                        Target(words[1], g =>
                        {
                            for (Transform t = g.transform; t != null; t = t.parent)
                                if (hovered.Add(t.gameObject))
                                    Pointer(t.gameObject, EventTriggerType.PointerEnter);
                        });
                        break;
                    case "exit":
                        // The pointer leaves the object and its children, back to its parent.
                        Target(words[1], g =>
                        {
                            foreach (GameObject left in hovered.Where(h => IsUnder(h, g)).ToList())
                            {
                                hovered.Remove(left);
                                Pointer(left, EventTriggerType.PointerExit);
                            }
                        });
                        break;
                    case "mouse":
                        MoveMouse(Number(words[1]), Number(words[2]));
                        break;
                    case "press":
                        Input.mouseDown = true;
                        break;
                    case "drag":
                        // From where the pointer is to X Y: begin, drag, end.
                        Target(words[1], g =>
                        {
                            var data = new PointerEventData { position = Input.mousePosition };
                            g.components.OfType<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(data));
                            MoveMouse(Number(words[2]), Number(words[3]));
                            data = new PointerEventData { position = Input.mousePosition };
                            g.components.OfType<IDragHandler>().ToList().ForEach(h => h.OnDrag(data));
                            g.components.OfType<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(data));
                        });
                        break;
                    case "wait":
                        for (int i = (int)Math.Round(Number(words[1]) / Time.deltaTime); i > 1; i--)
                            Frame();
                        break;
                    case "show":
                        Show(words.Length > 1 ? words[1] : null);
                        return true;
                    case "quit":
                        Quit();
                        return false;
                    default:
                        Console.WriteLine("unknown command: " + words[0]);
                        return true;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line);
                return true;
            }
            Frame();
            return true;
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static void MoveMouse(float x, float y)
        {
            var position = new Vector3(x, y, 0);
            Input.mouseDelta = Input.mouseDelta + (position - Input.mousePosition);
            Input.mousePosition = position;
        }

        private static bool IsUnder(GameObject child, GameObject ancestor)
        {
            for (Transform t = child.transform; t != null; t = t.parent)
                if (t.gameObject == ancestor)
                    return true;
            return false;
        }

        private static void Pointer(GameObject target, EventTriggerType type)
        {
            var data = new PointerEventData { position = Input.mousePosition };
            if (type == EventTriggerType.PointerEnter)
                target.components.OfType<IPointerEnterHandler>().ToList().ForEach(h => h.OnPointerEnter(data));
            else
                target.components.OfType<IPointerExitHandler>().ToList().ForEach(h => h.OnPointerExit(data));
            Fire(target, type);
        }

        private static void Fire(GameObject target, EventTriggerType type)
        {
            var data = new PointerEventData { position = Input.mousePosition };
            foreach (EventTrigger trigger in target.components.OfType<EventTrigger>())
                trigger.Fire(type, data);
        }

        // NAME is an object's name, with #N for the Nth active one of that name.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('#');
            int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            return ActiveObjects().Where(g => g.name == parts[0]).ElementAtOrDefault(nth - 1);
        }

        private static void Target(string name, Action<GameObject> action)
        {
            GameObject target = Find(name);
            if (target == null)
                Console.WriteLine("not found: " + name);
            else
                Guarded(() => action(target));
        }

        // The active objects, indented, in sibling order, with what each draws.
        private static void Show(string name)
        {
            if (name == null)
            {
                Console.WriteLine("cursor " + (Cursor.visible ? "visible" : "hidden"));
                roots.Where(r => r.activeSelf).ToList().ForEach(r => Print(r, 0));
            }
            else if (Find(name) is GameObject target)
                Print(target, 0);
            else
                Console.WriteLine("not found: " + name);
        }

        private static void Print(GameObject target, int depth)
        {
            var parts = new List<string> { new string(' ', depth * 2) + target.name + " [" + target.transform.GetSiblingIndex() + "]" };
            if (target.transform.localPosition != Vector3.zero)
                parts.Add("at " + (Vector2)target.transform.localPosition);
            parts.AddRange(target.components.Select(c => c.Describe()).Where(d => d != null));
            Console.WriteLine(string.Join(" ", parts));
            foreach (Transform child in target.transform.children.Where(c => c.gameObject.activeSelf))
                Print(child.gameObject, depth + 1);
        }
    }
}
