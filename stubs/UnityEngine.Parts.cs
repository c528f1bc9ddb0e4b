// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SocialPlatforms): the
// values, the parts that objects carry, and Social, a plain sign-in and leaderboard stand-in with a
// board kept in memory. Not Unity: written from the calls that the scripts in src/ make.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator *(Vector2 a, float d) {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        /// <summary>Makes this vector one unit long, keeping its direction.</summary>
        public void Normalize() {
            float length = (float)Math.Sqrt(x * x + y * y + z * z);
            if (length > 0) {
                x /= length;
                y /= length;
                z /= length;
            }
        }
    }

    /// <summary>A turn about the z axis, the only one a 2D game uses.</summary>
    public struct Quaternion {
        internal float angle;

        public static Quaternion identity {
            get { return new Quaternion(); }
        }

        /// <summary>
        /// The x and y angles are dropped in this stub, unlike Unity, whose Euler builds a full
        /// three-axis rotation.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) {
            return new Quaternion { angle = z };
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear {
            get { return new Color(0, 0, 0, 0); }
        }

        public static Color Lerp(Color from, Color to, float t) {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf {
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static float Atan2(float y, float x) {
            return (float)Math.Atan2(y, x);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>The top is left out.</summary>
        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public class Sprite : Object {
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
        /// <summary>Whether it was inside the camera's view at the last frame.</summary>
        internal bool visible;

        internal override Component CopyTo(GameObject owner) {
            SpriteRenderer copy = (SpriteRenderer)base.CopyTo(owner);
            copy.visible = false;
            return copy;
        }
    }

    public class Camera : Behaviour {
        public Vector2 halfSize = new Vector2(6.4f, 3.6f);

        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main {
            get {
                GameObject obj = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return obj?.GetComponent<Camera>();
            }
        }
    }

    public class Animator : Behaviour {
        /// <summary>
        /// In this stub the parameters are only stored, and no state machine or animation ever runs
        /// from them, unlike Unity's Animator.
        /// </summary>
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value) {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value) {
            parameters[name] = value;
        }
    }

    public class AudioClip : Object {
        public float length;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        float playingUntil = float.MinValue;

        public bool isPlaying {
            get { return Time.time < playingUntil; }
        }

        /// <summary>Prints the clip's name and plays for the clip's length.</summary>
        public void Play() {
            // In this stub volume and pitch are ignored, and playing only prints the clip's name
            // and sets a time after which isPlaying turns false, unlike Unity, which plays the
            // audio.
            Console.WriteLine("sound: " + clip.name);
            playingUntil = Time.time + clip.length;
        }
    }

    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        /// <summary>Pushes for one step: force / mass times the step's time is added to velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            velocity = velocity + force * (Time.deltaTime / mass);
        }

        internal override Component CopyTo(GameObject owner) {
            Rigidbody2D copy = (Rigidbody2D)base.CopyTo(owner);
            copy.velocity = Vector2.zero;
            return copy;
        }
    }

    public class Collider2D : Component {
        public bool isTrigger;
    }

    /// <summary>A box centred on its object.</summary>
    public class BoxCollider2D : Collider2D {
        public Vector2 size;

        internal bool Overlaps(BoxCollider2D other) {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            // The test ignores rotation and any offset in this stub, so boxes are always
            // axis-aligned and centred on their object, unlike Unity's BoxCollider2D, which turns
            // with its object.
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D {
        public GameObject gameObject;
    }

    public static class Physics2D {
        static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static bool Ignores(Component a, Component b) {
            return ignored[a.gameObject.layer, b.gameObject.layer];
        }
    }

    /// <summary>Sign-in and leaderboard: signs in at once and keeps the reported scores in memory.</summary>
    public static class Social {
        public static readonly LocalUser localUser = new LocalUser();
        /// <summary>The boards by id, each a list of the players' best scores.</summary>
        public static readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();

        public static void ReportScore(long score, string board, Action<bool> callback) {
            if (localUser.authenticated) {
                // A board keeps each player's best.
                Score entry = Board(board).Find(s => s.userID == localUser.id);
                if (entry == null) {
                    Board(board).Add(new Score { userID = localUser.id, value = score });
                } else {
                    entry.value = Math.Max(entry.value, score);
                }
            }
            callback(localUser.authenticated);
        }

        /// <summary>Hands the board's scores to the callback, best first.</summary>
        public static void LoadScores(string board, Action<IScore[]> callback) {
            callback(Board(board).OrderByDescending(s => s.value).ToArray());
        }

        public static void ShowLeaderboardUI() {
            foreach (KeyValuePair<string, List<Score>> board in boards) {
                string scores = board.Value.Count == 0 ? "no scores yet" : string.Join(", ", board.Value.Select(s => s.value).OrderByDescending(s => s));
                Console.WriteLine("leaderboard " + board.Key + ": " + scores);
            }
        }

        static List<Score> Board(string id) {
            if (!boards.ContainsKey(id)) {
                boards[id] = new List<Score>();
            }
            return boards[id];
        }

        public class Score : IScore {
            public string userID { get; set; }
            public long value { get; set; }
        }
    }

    public class LocalUser {
        public string id = "local-user";
        public bool authenticated { get; set; }

        public void Authenticate(Action<bool> callback) {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface IScore {
        string userID { get; }
        long value { get; }
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour {
        public string text;
    }
}
