// Stand-in for Unity's engine (UnityEngine): 2D physics (axis-aligned boxes, velocity, collision messages), layers
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class BoxCollider2D : Behaviour
    {
        public Vector2 size;
        public Vector2 offset;
    }

    public sealed partial class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; }
    }

    public partial class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public partial struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Bullet", "Bullet2", "Boom", "Warning", "Warning2", "ChallengeBoom" };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";
    }

    internal static class Physics
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        // 一个固定步: 刚体按速度移动, 然后检查所有重叠的盒子
        internal static void Step(float dt)
        {
            // Bodies move straight by their velocity; gravityScale is never applied and
            // overlapping boxes are not pushed apart, unlike Unity's physics solver.
            foreach (Rigidbody2D b in Player.bodies.ToArray())
                if (Live(b)) b.transform.position += (Vector3)(b.velocity * dt);

            var live = new List<BoxCollider2D>();
            foreach (BoxCollider2D c in Player.colliders) if (Live(c) && c.enabled) live.Add(c);
            var boxes = new Rect[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                BoxCollider2D c = live[i];
                Vector2 size = c.size != Vector2.zero ? c.size : ((RectTransform)c.transform).sizeDelta;
                Vector3 s = c.transform.lossyScale, p = c.transform.position;
                float w = System.Math.Abs(size.x * s.x), h = System.Math.Abs(size.y * s.y);
                boxes[i] = new Rect(p.x + c.offset.x * s.x - w / 2, p.y + c.offset.y * s.y - h / 2, w, h);
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var events = new List<(BoxCollider2D, BoxCollider2D, bool)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rect a = boxes[i], b = boxes[j];
                    if (live[i].gameObject == live[j].gameObject) continue;
                    // Any two overlapping enabled boxes get messages here, even when neither has a
                    // Rigidbody2D, and no OnCollisionExit2D is ever sent; Unity needs a
                    // Rigidbody2D on one side and sends Exit when contact ends.
                    if (a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height)
                    {
                        var key = (live[i], live[j]);
                        now.Add(key);
                        events.Add((live[i], live[j], touching.Contains(key)));
                    }
                }
            touching = now;
            foreach (var (a, b, stay) in events)
            {
                Send(a, b, stay);
                Send(b, a, stay);
            }
        }

        static void Send(BoxCollider2D self, BoxCollider2D other, bool stay)
        {
            if (!Live(self) || !Live(other)) return;
            var col = new Collision2D { gameObject = other.gameObject };
            foreach (Component c in self.gameObject.comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Player.Send(m, stay ? Player.Msg.OnCollisionStay2D : Player.Msg.OnCollisionEnter2D, col);
        }
    }
}
