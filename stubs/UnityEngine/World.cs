// Stands in for the Unity engine: colliders, raycasts, triggers, the camera, the mouse, animation,
// audio and the other components the scripts hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    // A box: center and size around the object's position.
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 min
        {
            get { return transform.position + center - size * 0.5f; }
        }

        internal Vector3 max
        {
            get { return transform.position + center + size * 0.5f; }
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The ray comes straight down: it gives the highest collider under it.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Collider best = Object.FindObjectsOfType<Collider>()
                .Where(c => ray.origin.x >= c.min.x && ray.origin.x <= c.max.x && ray.origin.z >= c.min.z && ray.origin.z <= c.max.z && c.max.y <= ray.origin.y)
                .OrderByDescending(c => c.max.y).FirstOrDefault();
            if (best is null)
            {
                return false;
            }
            hit.point = new Vector3(ray.origin.x, best.max.y, ray.origin.z);
            hit.transform = best.transform;
            return true;
        }

        // OnTriggerEnter for both sides in the frame a trigger starts to overlap another collider.
        internal static void Triggers()
        {
            // Needs no Rigidbody and never sends OnTriggerStay or OnTriggerExit, where Unity needs
            // a Rigidbody on one side of the pair and sends all three.
            Collider[] all = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in all.Where(c => c.isTrigger))
            {
                foreach (Collider other in all.Where(o => o != trigger && !now.Contains((o, trigger)) && Overlap(trigger, o)))
                {
                    now.Add((trigger, other));
                    if (!touching.Contains((trigger, other)))
                    {
                        Enter(trigger, other);
                        Enter(other, trigger);
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        static void Enter(Collider to, Collider other)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().Where(b => b.on).ToList())
            {
                Engine.Send(b, "OnTriggerEnter", other);
            }
        }
    }

    // Looks straight down: screen point (x, y) is world point (x, z).
    public class Camera : Component
    {
        public Ray ScreenPointToRay(Vector3 point)
        {
            return new Ray(new Vector3(point.x, 1000, point.y), new Vector3(0, -1, 0));
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Engine.mouseButton == button;
        }
    }

    public class Sprite : Object
    {
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Component
    {
        public RenderMode renderMode;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;

        // Kept for the screen.
        public void Play()
        {
            Engine.sounds.Add(FormattableString.Invariant($"{clip?.name} pitch {pitch:0.00} volume {volume:0.00}"));
        }
    }

    public class AudioListener : Component
    {
        public static float volume = 1;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // Names the clip each trigger plays.
    public class RuntimeAnimatorController : Object
    {
        public readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        internal virtual AnimationClip Clip(string trigger)
        {
            return clips.TryGetValue(trigger, out AnimationClip clip) ? clip : null;
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly RuntimeAnimatorController controller;
        readonly Dictionary<AnimationClip, AnimationClip> overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            this.controller = controller;
        }

        public AnimationClip this[AnimationClip original]
        {
            get { return overrides.TryGetValue(original, out AnimationClip clip) ? clip : original; }
            set { overrides[original] = value; }
        }

        internal override AnimationClip Clip(string trigger)
        {
            AnimationClip clip = controller?.Clip(trigger);
            return clip is null ? null : this[clip];
        }
    }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly List<string> triggers = new List<string>();
        AnimationClip playing;
        float clipTime;

        /// <summary>
        /// Unity's Animator has no such property; here it holds the last trigger that Tick took.
        /// </summary>
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            floats.TryGetValue(name, out float current);
            floats[name] = dampTime > 0 ? current + (value - current) * Math.Min(1, deltaTime / dampTime) : value;
        }

        // Takes the triggers, then plays the clip on, calling each event it passes.
        internal void Tick()
        {
            foreach (string trigger in triggers.ToList())
            {
                lastTrigger = trigger;
                playing = runtimeAnimatorController?.Clip(trigger);
                clipTime = 0;
            }
            triggers.Clear();
            if (playing is null)
            {
                return;
            }
            AnimationClip clip = playing;
            float from = clipTime;
            clipTime += Time.deltaTime;
            foreach (AnimationEvent e in clip.events.Where(e => e.time >= from && (e.time < clipTime || clipTime >= clip.length)))
            {
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().Where(b => b.on).ToList())
                {
                    Engine.Send(b, e.functionName, e.stringParameter);
                }
            }
            if (clipTime >= clip.length && playing == clip)
            {
                playing = null;
            }
        }
    }

    // Draws nothing: there is no editor.
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
