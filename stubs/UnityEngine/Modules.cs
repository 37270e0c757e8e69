// Stands in for the Unity engine's modules that src/ imports: UI, events, navigation, scenes, the
// event system and the profiler.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        // Listeners are not saved, so a copy starts with none.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.AI
{
    // Walks a straight line to its destination, with no navmesh.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination;

        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Always accepts the target and returns true, where Unity returns false when the request
        /// fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move()
        {
            velocity = Vector3.zero;
            if (destination == null || Time.deltaTime <= 0)
            {
                return;
            }
            Vector3 way = destination.Value - transform.position;
            way.y = 0;
            float distance = way.magnitude;
            float step = Math.Min(speed * Time.deltaTime, distance - stoppingDistance);
            if (step > 1e-5f)
            {
                Vector3 move = way * (step / distance);
                transform.position = transform.position + move;
                velocity = move * (1 / Time.deltaTime);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Loads at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        /// <summary>
        /// Returns nothing, where Unity's LoadSceneAsync returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.pendingScene = Engine.SceneName(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // Whether this frame's press landed on UI.
        public bool IsPointerOverGameObject()
        {
            return Engine.overUI;
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>
        /// Counts the managed heap from GC.GetTotalMemory, where Unity reports the memory held by
        /// its own allocators.
        /// </summary>
        public static long GetTotalAllocatedMemoryLong()
        {
            return GC.GetTotalMemory(false);
        }
    }
}
