// Stand-in for the game engine's 2D physics, kept plain: box colliders (rotated about z too),
// raycasts, trigger enter and exit messages, and bodies that fall and move by their velocity with
// no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct LayerMask {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>World corners, counter-clockwise.</summary>
        internal virtual Vector2[] Corners() => new Vector2[0];

        /// <summary>The world box around the corners.</summary>
        public Bounds bounds {
            get {
                Vector2[] corners = Corners();
                Vector2 min = corners[0], max = corners[0];
                foreach (Vector2 c in corners) {
                    min = new Vector2(Math.Min(min.x, c.x), Math.Min(min.y, c.y));
                    max = new Vector2(Math.Max(max.x, c.x), Math.Max(max.y, c.y));
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2[] Corners() {
            Vector2 h = size / 2f;
            var corners = new Vector2[] {
                transform.TransformPoint(offset + new Vector2(-h.x, -h.y)),
                transform.TransformPoint(offset + new Vector2(h.x, -h.y)),
                transform.TransformPoint(offset + new Vector2(h.x, h.y)),
                transform.TransformPoint(offset + new Vector2(-h.x, h.y)),
            };
            // A negative scale mirrors the box; the outline is kept counter-clockwise.
            if (Physics2D.Cross(corners[1] - corners[0], corners[2] - corners[1]) < 0f) {
                Array.Reverse(corners);
            }
            return corners;
        }
    }

    public enum RigidbodyType2D {
        Dynamic, Kinematic, Static
    }

    public class Rigidbody2D : Component {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public Vector2 normal;

        public Transform transform => collider == null ? null : collider.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D {
        public const float Gravity = -9.81f;

        /// <summary>Overlapping pairs with a trigger, as of the last step.</summary>
        internal static readonly HashSet<(Collider2D, Collider2D)> Overlaps = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest collider of an active object on a layer in layerMask along the ray; a ray that
        /// starts inside a box hits it at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            RaycastHit2D best = default;
            float length = direction.magnitude;
            if (length == 0f) {
                return best;
            }
            Vector2 d = direction / length;
            foreach (Collider2D collider in Colliders()) {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) {
                    continue;
                }
                Vector2[] corners = collider.Corners();
                if (Inside(corners, origin)) {
                    if (!best || best.distance > 0f) {
                        best = new RaycastHit2D { collider = collider, distance = 0f, point = origin, normal = -d };
                    }
                    continue;
                }
                for (int i = 0; i < corners.Length; i++) {
                    Vector2 a = corners[i], b = corners[(i + 1) % corners.Length];
                    Vector2 edge = b - a;
                    float denominator = Cross(d, edge);
                    if (Math.Abs(denominator) < 1e-9f) {
                        continue;
                    }
                    float t = Cross(a - origin, edge) / denominator;
                    float s = Cross(a - origin, d) / denominator;
                    if (t >= 0f && t <= distance && s >= 0f && s <= 1f && (!best || t < best.distance)) {
                        Vector2 normal = new Vector2(edge.y, -edge.x) / edge.magnitude;
                        best = new RaycastHit2D { collider = collider, distance = t, point = origin + d * t, normal = normal };
                    }
                }
            }
            return best;
        }

        internal static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static bool Inside(Vector2[] corners, Vector2 point) {
            for (int i = 0; i < corners.Length; i++) {
                if (Cross(corners[(i + 1) % corners.Length] - corners[i], point - corners[i]) <= 0f) {
                    return false;
                }
            }
            return true;
        }

        static List<Collider2D> Colliders() {
            var found = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.Objects) {
                if (!go._destroyed && go.activeInHierarchy) {
                    foreach (Component component in go._components) {
                        if (component is Collider2D collider && collider.enabled && !collider._destroyed) {
                            found.Add(collider);
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// One physics step: bodies move, then trigger messages go to both objects of each pair
        /// whose overlap began or ended. Pairs with an inactive object wait until it is active.
        /// </summary>
        internal static void Step() {
            // Only OnTriggerEnter2D and OnTriggerExit2D are ever sent; there is no OnTriggerStay2D
            // on each step, as Unity sends while a pair stays overlapped.
            foreach (GameObject go in PlayerLoop.Objects.ToArray()) {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || !go.activeInHierarchy) {
                    continue;
                }
                if (body.bodyType == RigidbodyType2D.Static) {
                    body.velocity = Vector2.zero;
                    continue;
                }
                if (body.bodyType == RigidbodyType2D.Dynamic) {
                    body.velocity += Vector2.up * (Gravity * body.gravityScale * Time.deltaTime);
                }
                go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }

            List<Collider2D> colliders = Colliders();
            List<Vector2[]> outlines = colliders.ConvertAll(c => c.Corners());
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    // Neither object needs a Rigidbody2D here, unlike Unity, which reports a
                    // trigger contact only when at least one of the two has one.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(outlines[i], outlines[j])) {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in Overlaps) {
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) {
                    // Unity by default sends OnTriggerExit2D when one side is disabled or
                    // deactivated; here the pair is kept as overlapping, and no message goes out
                    // while either object is inactive.
                    if (!pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy) {
                        now.Add(pair);
                    }
                    else {
                        Tell(pair, "OnTriggerExit2D");
                    }
                }
            }
            foreach (var pair in now) {
                if (!Overlaps.Contains(pair)) {
                    Tell(pair, "OnTriggerEnter2D");
                }
            }
            Overlaps.Clear();
            Overlaps.UnionWith(now);
        }

        static void Tell((Collider2D, Collider2D) pair, string message) {
            Collider2D first = pair.Item1, second = pair.Item2;
            foreach (Component component in first.gameObject._components.ToArray()) {
                if (component is MonoBehaviour behaviour && second != null) {
                    PlayerLoop.Send(behaviour, message, second);
                }
            }
            foreach (Component component in second.gameObject._components.ToArray()) {
                if (component is MonoBehaviour behaviour && first != null) {
                    PlayerLoop.Send(behaviour, message, first);
                }
            }
        }

        /// <summary>Separating axis test of two convex outlines; touching edges do not overlap.</summary>
        static bool Overlap(Vector2[] a, Vector2[] b) {
            foreach (Vector2[] shape in new[] { a, b }) {
                for (int i = 0; i < shape.Length; i++) {
                    Vector2 edge = shape[(i + 1) % shape.Length] - shape[i];
                    Vector2 axis = new Vector2(-edge.y, edge.x);
                    float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                    foreach (Vector2 p in a) {
                        float v = Vector2.Dot(p, axis);
                        minA = Math.Min(minA, v);
                        maxA = Math.Max(maxA, v);
                    }
                    foreach (Vector2 p in b) {
                        float v = Vector2.Dot(p, axis);
                        minB = Math.Min(minB, v);
                        maxB = Math.Max(maxB, v);
                    }
                    if (maxA <= minB || maxB <= minA) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
