// Stand-in for the Unity engine (UnityEngine): not Unity, but a plain replacement written from the
// calls that the scripts in src/ make. This file holds the object model and the frame that runs it;
// UnityEngine.Parts.cs holds the values and the parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object {
        public virtual string name { get; set; }

        /// <summary>Copies the whole object with its children and components, named "name(Clone)".</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            // Only a GameObject can be copied here; a component passed in throws on the cast,
            // unlike Unity, which copies the component's object and returns the copied component.
            GameObject copy = ((GameObject)original).Copy(null, original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Marks the object and its children; they go at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            // Likewise, a component passed here throws on the cast, unlike Unity, where Destroy on
            // a component removes just that component.
            GameObject gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform) {
                Destroy(child.gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object obj) {
            ((GameObject)obj).kept = true;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool kept;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            // This stub only sets the flag, unlike Unity, which also sends OnEnable or OnDisable
            // to the object's scripts.
            activeSelf = value;
        }

        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new() {
            // In this stub a new script gets its Awake only at the next frame, unlike Unity, which
            // runs Awake inside AddComponent when the object is active.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type) {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public Component GetComponent(string type) {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public Component GetComponentInChildren(Type type) {
            return GetComponent(type)
                ?? transform.children.Select(child => child.gameObject.GetComponentInChildren(type)).FirstOrDefault(c => c != null);
        }

        /// <summary>Calls the method of that name, whatever its access, on every behaviour here.</summary>
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            Send(methodName, null, options);
        }

        internal void Send(string methodName, object argument, SendMessageOptions options) {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
                received |= behaviour.Call(methodName, argument);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) {
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject Copy(Transform parent, string copyName) {
            GameObject copy = new GameObject(copyName) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => !(c is Transform))) {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform) {
                child.gameObject.Copy(copy.transform, child.name);
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type) {
            return gameObject.GetComponent(type);
        }

        public Component GetComponent(string type) {
            return gameObject.GetComponent(type);
        }

        public Component GetComponentInChildren(Type type) {
            return gameObject.GetComponentInChildren(type);
        }

        public void SendMessage(string methodName) {
            gameObject.SendMessage(methodName);
        }

        /// <summary>A copy of this part, with its settings, for the copy of its object.</summary>
        internal virtual Component CopyTo(GameObject owner) {
            // This is a shallow copy, so a field that points at an object inside the original's
            // hierarchy still points at the original in the copy, unlike Unity's Instantiate,
            // which redirects such references to the copied objects.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal bool awoken;
        internal bool started;

        /// <summary>Calls this script's method of that name, taking the argument when one is given.</summary>
        internal bool Call(string methodName, object argument) {
            var key = (GetType(), methodName, argument != null);
            if (!methods.TryGetValue(key, out MethodInfo method)) {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument != null ? 1 : 0));
                }
                methods[key] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, argument != null ? new[] { argument } : null, null);
            return method != null;
        }

        internal override Component CopyTo(GameObject owner) {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent {
            get { return mParent; }
            // In this stub the old localPosition is kept, so the world position changes with the
            // new parent, unlike Unity, where assigning parent keeps the world position.
            set {
                mParent?.children.Remove(this);
                mParent = value;
                mParent?.children.Add(this);
            }
        }

        public Transform root {
            get { return mParent == null ? this : mParent.root; }
        }

        public Vector3 position {
            // In this stub the parent's rotation is ignored, so a child of a turned object is only
            // offset, not turned, unlike Unity.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public void Translate(Vector3 translation) {
            Translate(translation.x, translation.y, translation.z);
        }

        /// <summary>Space.Self moves along the object's own axes, turned by its z rotation.</summary>
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) {
            if (relativeTo == Space.Self) {
                double angle = rotation.angle * Math.PI / 180;
                (x, y) = ((float)(x * Math.Cos(angle) - y * Math.Sin(angle)), (float)(x * Math.Sin(angle) + y * Math.Cos(angle)));
            }
            localPosition = localPosition + new Vector3(x, y, z);
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }

    public static class Application {
        /// <summary>Set by the start: builds the objects of scene n.</summary>
        public static Action<int> buildLevel;
        public static int loadedLevel { get; private set; }
        static int levelToLoad = -1;

        public static void LoadLevel(int index) {
            levelToLoad = index;
        }

        /// <summary>At the end of the frame, all but the objects kept by DontDestroyOnLoad go and the level asked for is built.</summary>
        internal static void LoadAskedLevel() {
            if (levelToLoad < 0) {
                return;
            }
            foreach (GameObject obj in Engine.objects.Where(o => !o.transform.root.gameObject.kept)) {
                obj.destroyed = true;
            }
            Engine.DestroyMarked();
            loadedLevel = levelToLoad;
            levelToLoad = -1;
            buildLevel(loadedLevel);
        }
    }

    /// <summary>
    /// The stand-in's player loop: every object of the scene, and one frame over them at a fixed
    /// 0.02 s times Time.timeScale.
    /// </summary>
    public static class Engine {
        public const float Step = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>Forgets every object, as a fresh start of the program would.</summary>
        public static void Clear() {
            objects.Clear();
            touching.Clear();
        }

        static List<T> Active<T>() where T : Component {
            return objects.Where(o => o.activeInHierarchy && !o.destroyed).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        public static bool InView(Camera camera, Vector3 position) {
            Vector3 center = camera.transform.position;
            return Math.Abs(position.x - center.x) <= camera.halfSize.x && Math.Abs(position.y - center.y) <= camera.halfSize.y;
        }

        public static void Frame() {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.awoken)) {
                behaviour.awoken = true;
                behaviour.Call("Awake", null);
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled)) {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }

            Physics();

            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.started)) {
                if (behaviour.enabled && !behaviour.gameObject.destroyed) {
                    behaviour.Call("Update", null);
                }
            }

            Camera camera = Camera.main;
            if (camera != null) {
                foreach (SpriteRenderer renderer in Active<SpriteRenderer>()) {
                    bool inside = InView(camera, renderer.transform.position);
                    if (renderer.visible && !inside) {
                        renderer.gameObject.Send("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                    }
                    renderer.visible = inside;
                }
            }

            DestroyMarked();
            Application.LoadAskedLevel();
        }

        /// <summary>
        /// Gravity and velocity move the bodies; a body falling onto solid ground without a body is
        /// set on top of it; pairs that have just come to overlap get their enter messages.
        /// </summary>
        static void Physics() {
            // This stub only applies gravity, moves bodies, and lands them on bodiless solid
            // boxes. Bodies pass through one another, and no exit or stay messages are sent,
            // unlike Unity's physics, which pushes colliding bodies apart and reports exits.
            float dt = Time.deltaTime;
            List<BoxCollider2D> boxes = Active<BoxCollider2D>();
            foreach (Rigidbody2D body in Active<Rigidbody2D>()) {
                Vector3 before = body.transform.position;
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position = before + (Vector3)(body.velocity * dt);

                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                if (box == null || box.isTrigger) {
                    continue;
                }
                foreach (BoxCollider2D ground in boxes.Where(g => !g.isTrigger && g.GetComponent<Rigidbody2D>() == null && !Physics2D.Ignores(box, g))) {
                    Vector3 at = body.transform.position;
                    Vector3 groundAt = ground.transform.position;
                    float top = groundAt.y + ground.size.y / 2;
                    float half = box.size.y / 2;
                    bool over = Math.Abs(at.x - groundAt.x) < (box.size.x + ground.size.x) / 2;
                    if (over && body.velocity.y <= 0 && before.y - half >= top - 0.001f && at.y - half < top) {
                        body.transform.position = new Vector3(at.x, top + half, at.z);
                        body.velocity.y = 0;
                    }
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider2D a = boxes[i];
                    BoxCollider2D b = boxes[j];
                    bool hasBody = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    if (!hasBody || Physics2D.Ignores(a, b) || !a.Overlaps(b)) {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || a.gameObject.destroyed || b.gameObject.destroyed) {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger) {
                        a.gameObject.Send("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.Send("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                    } else {
                        a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            touching = now;
        }

        /// <summary>Removes the destroyed objects, running their OnDestroy, until none is left.</summary>
        internal static void DestroyMarked() {
            while (objects.Any(o => o.destroyed)) {
                List<GameObject> gone = objects.Where(o => o.destroyed).ToList();
                objects.RemoveAll(o => o.destroyed);
                foreach (GameObject obj in gone) {
                    obj.transform.parent?.children.Remove(obj.transform);
                    foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken)) {
                        behaviour.Call("OnDestroy", null);
                    }
                }
            }
        }

    }
}
