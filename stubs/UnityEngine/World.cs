// Stand-in for the Unity engine: input, the camera, 2D bodies and overlap queries, sprites, sound and UI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    // The example holds and releases keys and moves the pointer; a key is down or up in the frame that it changes.
    public static class Input {
        public static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> last = new HashSet<string>();
        public static Vector3 mousePosition;

        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return held.Contains(name) && !last.Contains(name); }
        public static bool GetKeyUp(string name) { return !held.Contains(name) && last.Contains(name); }
    }

    public class Camera : Behaviour {
        public static Camera main {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
        }

        // The screen's centre is the camera's position, at 100 pixels a unit.
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return new Vector3(transform.position.x + position.x / 100, transform.position.y + position.y / 100, position.z);
        }
    }

    public class Collider2D : Behaviour {}

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    public static class Physics2D {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
            return Engine.objects.Where(o => (layerMask & 1 << o.layer) != 0).Select(o => o.GetComponent<CircleCollider2D>())
                .Where(c => c != null && Vector2.Distance(point, c.transform.position) <= radius + c.radius).ToArray();
        }
    }

    public class SpriteRenderer : Component {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour {
        public void Play() {
            Console.WriteLine("sound: " + gameObject.name);
        }
    }
}

namespace UnityEngine.UI {
    public class Image : MonoBehaviour {
        public Transform rectTransform { get { return transform; } }
    }

    public class Text : MonoBehaviour {
        public string text;
    }
}
