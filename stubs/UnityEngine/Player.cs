// Stand-in for Unity's engine (UnityEngine): the player loop and the host API (scene builder, frames, text commands, dump)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool sceneLoad;
        internal static Action<float, float> TweenStep;
        static readonly ConcurrentQueue<Action> nextFrame = new ConcurrentQueue<Action>();
        static Action sceneBuilder;
        static float fixedAcc;
        static bool quit;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due, rate;
            internal Action call;
            internal bool cancelled;
        }

        internal static void NextFrame(Action a) { nextFrame.Enqueue(a); }

        internal static string DataDir
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                d = Path.GetFullPath(string.IsNullOrEmpty(d) ? "data" : d);
                Directory.CreateDirectory(d);
                return d;
            }
        }

        // ---- 消息 (按名字反射查找, 任意访问级别, 按类型缓存) ----
        internal enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy, OnCollisionEnter2D, OnCollisionStay2D }
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo FindMethod(Type type, string name, Type[] ps)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, all, null, ps, null);
                if (mi != null) return mi;
            }
            return null;
        }

        static MethodInfo Message(MonoBehaviour m, Msg msg)
        {
            MethodInfo[] ms;
            if (!messages.TryGetValue(m.GetType(), out ms))
            {
                // Only these nine messages are ever resolved, so LateUpdate, the OnTrigger
                // messages and OnCollisionExit2D, which Unity calls, never run here.
                ms = new MethodInfo[9];
                for (int i = 0; i < ms.Length; i++)
                {
                    string n = ((Msg)i).ToString();
                    ms[i] = (i >= (int)Msg.OnCollisionEnter2D ? FindMethod(m.GetType(), n, new[] { typeof(Collision2D) }) : null) ?? FindMethod(m.GetType(), n, Type.EmptyTypes);
                }
                messages[m.GetType()] = ms;
            }
            return ms[(int)msg];
        }

        internal static void Send(MonoBehaviour m, Msg msg, object arg = null)
        {
            MethodInfo mi = Message(m, msg);
            if (mi != null) Call(m, mi, mi.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static void Call(object target, MethodInfo mi, object[] args)
        {
            try { mi.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // ---- 帧循环 ----
        public static void SetScene(Action build)
        {
            sceneBuilder = build;
            build();
        }

        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += seconds;
            Input.NewFrame();
            Action a;
            for (int n = nextFrame.Count; n > 0 && nextFrame.TryDequeue(out a); n--) Guard(a);

            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour m in behaviours.ToArray())
                    if (m.running && !m.started) { m.started = again = true; Send(m, Msg.Start); }
            }
            // Update runs before the fixed steps here, while Unity runs FixedUpdate and physics
            // before Update within a frame.
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.running && m.started && !m.destroyed) Send(m, Msg.Update);

            float dt = Time.deltaTime;
            // There is no cap on catch-up steps, unlike Unity's maximum allowed timestep, so a
            // long frame runs every fixed step it owes.
            for (fixedAcc += dt; fixedAcc >= Time.fixedDeltaTime - 1e-5f; fixedAcc -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour m in behaviours.ToArray())
                    if (m.running && m.started && !m.destroyed) Send(m, Msg.FixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Invocation inv in invokes.ToArray())
                for (int k = 0; k < 1000 && !inv.cancelled && Time.time >= inv.due; k++)
                {
                    if (!ReferenceEquals(inv.owner, null) && inv.owner.destroyed) { inv.cancelled = true; break; }
                    if (inv.rate > 0f) inv.due += inv.rate; else inv.cancelled = true;
                    Guard(inv.call);
                }
            invokes.RemoveAll(i => i.cancelled);

            if (TweenStep != null) Guard(() => TweenStep(Time.deltaTime, Time.unscaledDeltaTime));

            DestroyPending();
            if (sceneLoad)
            {
                sceneLoad = false;
                foreach (GameObject root in GameObject.roots.ToArray()) if (!root.keep) Destroy(root);
                DestroyPending();
                if (sceneBuilder != null) Guard(sceneBuilder);
            }
        }

        static void Destroy(Object o)
        {
            // Destroying a Transform is silently ignored in this stub, whereas Unity refuses it
            // and logs an error.
            if (o is GameObject g) g.DestroyNow();
            else if (o is Component c) { if (!(c is Transform)) c.DestroyNow(); }
            else o.destroyed = true;
        }

        static void DestroyPending()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) Guard(() => Destroy(o));
            }
        }

        // ---- 宿主: 实时运行, 每秒约 30 帧 ----
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double nextTick;

        static void PacedFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            if (nextTick < now - 0.1) nextTick = now;
            if (nextTick > now) Thread.Sleep((int)((nextTick - now) * 1000));
            // Every frame advances exactly one thirtieth of a second whatever real time passed,
            // whereas Unity's deltaTime follows the measured frame time.
            Frame(1f / 30f);
            nextTick += 1.0 / 30.0;
        }

        public static void Run(TextReader input)
        {
            var lines = new ConcurrentQueue<string>();
            bool eof = false;
            var reader = new Thread(() =>
            {
                string l;
                while ((l = input.ReadLine()) != null) lines.Enqueue(l);
                Volatile.Write(ref eof, true);
            }) { IsBackground = true };
            reader.Start();
            quit = false;
            while (!quit)
            {
                string line;
                if (lines.TryDequeue(out line))
                {
                    // each command's output follows the command itself, so a transcript reads as a session
                    Console.Out.Write("> " + line + "\n" + Execute(line));
                    Console.Out.Flush();
                }
                else if (Volatile.Read(ref eof) && lines.IsEmpty) break;
                else PacedFrame();
            }
        }

        public static string Execute(string command)
        {
            var o = new StringBuilder();
            string[] w = (command ?? "").Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            string rest = string.Join(" ", w.Skip(1));
            try
            {
                switch (w[0])
                {
                    case "click": Click(rest, o); break;
                    case "toggle":
                        {
                            string v = w.Length > 2 ? w[w.Length - 1] : "";
                            Toggle t = Need<Toggle>(string.Join(" ", w.Skip(1).Take(w.Length - 2)), o);
                            if (t != null && v != "on" && v != "off") o.Append("error: toggle needs on or off\n");
                            else if (t != null) t.isOn = v == "on";
                            break;
                        }
                    case "type":
                        {
                            InputField f = null;
                            int i = w.Length;
                            for (; i >= 2 && f == null; i--) f = GameObject.Find(string.Join(" ", w.Skip(1).Take(i - 1)))?.GetComponent<InputField>();
                            if (f == null) { o.Append("error: no input field in " + rest + "\n"); break; }
                            string text = string.Join(" ", w.Skip(i + 1));
                            f.text = text;
                            f.onEndEdit.Invoke(text);
                            break;
                        }
                    case "press":
                    case "release":
                        {
                            // Only EventTrigger entries receive the press or release here; Unity
                            // would also send it to any IPointerDownHandler or IPointerUpHandler
                            // on the object.
                            EventTrigger et = Need<EventTrigger>(rest, o);
                            if (et == null) break;
                            var ev = new PointerEventData { position = ScreenPoint(et.gameObject) };
                            EventTriggerType id = w[0] == "press" ? EventTriggerType.PointerDown : EventTriggerType.PointerUp;
                            foreach (EventTrigger.Entry e in et.triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(ev);
                            break;
                        }
                    case "drag": Drag(w, o); break;
                    case "touch":
                        {
                            Vector2 p;
                            if (TryPoint(rest, out p)) Input.Press(p); else o.Append("error: touch needs x,y\n");
                            break;
                        }
                    case "untouch": Input.Lift(); break;
                    case "wait":
                        {
                            float s;
                            if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) { o.Append("error: wait needs seconds\n"); break; }
                            for (int n = (int)Math.Round(s * 30); n > 0; n--) PacedFrame();
                            break;
                        }
                    case "dump":
                        {
                            GameObject go = GameObject.Find(rest.Length == 0 ? "Canvas" : rest);
                            if (go == null) o.Append("error: no object " + rest + "\n"); else Dump(go, 0, o);
                            break;
                        }
                    case "quit": quit = true; break;
                    default: o.Append("error: unknown command " + w[0] + "\n"); break;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            return o.ToString();
        }

        static T Need<T>(string path, StringBuilder o) where T : Component
        {
            GameObject go = GameObject.Find(path);
            if (go == null) { o.Append("error: no object " + path + "\n"); return null; }
            T c = go.GetComponent<T>();
            if (c == null) o.Append("error: " + path + " has no " + typeof(T).Name + "\n");
            return c;
        }

        static Vector2 ScreenPoint(GameObject go) => RectTransformUtility.WorldToScreenPoint(Camera.main, go.transform.position);

        static bool TryPoint(string s, out Vector2 p)
        {
            string[] xy = s.Split(',');
            float x = 0, y = 0;
            bool ok = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            p = new Vector2(x, y);
            return ok;
        }

        // click: 从对象向上找第一个带 Button / Toggle / IPointerClickHandler 的对象 (同 Unity 的事件冒泡)
        static void Click(string path, StringBuilder o)
        {
            // The object is found by its name path, not by a raycast, so a click reaches it even
            // when another graphic covers it, unlike Unity's EventSystem.
            GameObject go = GameObject.Find(path);
            if (go == null) { o.Append("error: no object " + path + "\n"); return; }
            var ev = new PointerEventData { position = ScreenPoint(go) };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Button b = t.GetComponent<Button>();
                Toggle tg = t.GetComponent<Toggle>();
                IPointerClickHandler[] hs = t.GetComponents<IPointerClickHandler>().Where(h => !(h is Selectable)).ToArray();
                if (b == null && tg == null && hs.Length == 0) continue;
                if (b != null && b.interactable && b.enabled) b.onClick.Invoke();
                else if (tg != null && tg.interactable && tg.enabled) tg.isOn = !tg.isOn;
                else if (hs.Length > 0) foreach (IPointerClickHandler h in hs) h.OnPointerClick(ev);
                else o.Append("error: " + path + " is not interactable\n");
                return;
            }
            o.Append("error: nothing to click at " + path + "\n");
        }

        // drag <path> <x>,<y> | drag <path> <target path>
        static void Drag(string[] w, StringBuilder o)
        {
            for (int i = 2; i < w.Length; i++)
            {
                GameObject go = GameObject.Find(string.Join(" ", w.Skip(1).Take(i - 1)));
                if (go == null) continue;
                string target = string.Join(" ", w.Skip(i));
                Vector2 end;
                if (!TryPoint(target, out end))
                {
                    GameObject tg = GameObject.Find(target);
                    if (tg == null) continue;
                    end = ScreenPoint(tg);
                }
                Transform t = go.transform;
                while (t != null && t.GetComponent<IDragHandler>() == null && t.GetComponent<IBeginDragHandler>() == null) t = t.parent;
                if (t == null) { o.Append("error: nothing to drag at " + go.name + "\n"); return; }
                Vector2 start = ScreenPoint(go);
                GameObject h = t.gameObject;
                foreach (IBeginDragHandler c in h.GetComponents<IBeginDragHandler>()) c.OnBeginDrag(new PointerEventData { position = start });
                for (int k = 1; k <= 5; k++)
                    foreach (IDragHandler c in h.GetComponents<IDragHandler>()) c.OnDrag(new PointerEventData { position = Vector2.Lerp(start, end, k / 5f) });
                foreach (IEndDragHandler c in h.GetComponents<IEndDragHandler>()) c.OnEndDrag(new PointerEventData { position = end });
                return;
            }
            o.Append("error: drag needs an object and a target\n");
        }

        static string Num(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static void Dump(GameObject go, int depth, StringBuilder o)
        {
            if (!go.activeInHierarchy) return;
            o.Append(' ', depth * 2).Append(go.name);
            Text text = go.GetComponent<Text>();
            if (text != null) o.Append(" Text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
            Image img = go.GetComponent<Image>();
            if (img != null)
            {
                o.Append(" Image=").Append(img.sprite == null ? "none" : img.sprite.name);
                if (img.fillAmount != 1f) o.Append(" fill=").Append(Num(img.fillAmount));
            }
            Toggle tg = go.GetComponent<Toggle>();
            if (tg != null) o.Append(" Toggle=").Append(tg.isOn ? "on" : "off");
            Slider sl = go.GetComponent<Slider>();
            if (sl != null) o.Append(" Slider=").Append(Num(sl.value));
            InputField f = go.GetComponent<InputField>();
            if (f != null) o.Append(" Input=\"").Append(f.text.Replace("\n", "\\n")).Append('"');
            Button b = go.GetComponent<Button>();
            if (b != null) o.Append(b.interactable ? " Button" : " Button=disabled");
            Vector2 ap = ((RectTransform)go.transform).anchoredPosition;
            if (ap.x == 9999f && ap.y == 9999f) o.Append(" [offscreen]");
            if (go.transform.localScale == Vector3.zero) o.Append(" [scale 0]");
            o.Append('\n');
            foreach (Transform ch in go.transform.children.ToArray()) Dump(ch.gameObject, depth + 1, o);
        }
    }
}
