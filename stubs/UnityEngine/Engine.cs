// Stands in for the Unity engine's host: it registers and loads scenes, keeps prefabs, plays frames,
// presses the mouse and sends the scripts their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;
        internal static string activeScene;
        internal static string pendingScene;

        // What the mouse does in the next frame and in this one.
        static (int button, Vector3 point, bool overUI, Button pressed) next = (-1, default, false, null);
        internal static int mouseButton = -1;
        internal static Vector3 mousePosition;
        internal static bool overUI;

        public static int exceptions;
        public static bool quit;
        public static readonly List<string> sounds = new List<string>();

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        internal static string SceneName(int index)
        {
            return scenes[index].name;
        }

        // Starts the program afresh on a scene: nothing of an earlier run is left.
        public static void Boot(string scene)
        {
            foreach (GameObject g in objects.ToList())
            {
                Kill(g);
            }
            routines.Clear();
            destroys.Clear();
            sounds.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            exceptions = 0;
            quit = false;
            next = (-1, default, false, null);
            pendingScene = null;
            Load(scene);
        }

        // Keeps an object outside the scene: no messages reach it and no Find sees it.
        public static GameObject Prefab(GameObject original)
        {
            original.prefab = true;
            objects.Remove(original);
            foreach (Transform child in original.transform)
            {
                Prefab(child.gameObject);
            }
            return original;
        }

        // A click of a mouse button on screen point (x, y) in the next frame, on UI or not.
        public static void Click(int button, float x, float y, bool overUI = false)
        {
            next = (button, new Vector3(x, y, 0), overUI, null);
        }

        // A left click on a button in the next frame: it lands on UI.
        public static void Press(Button button)
        {
            next = (0, default, true, button);
        }

        public static void Step(float seconds = 0.02f)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += seconds;
            Button pressed = next.pressed;
            (mouseButton, mousePosition, overUI) = (next.button, next.point, next.overUI);
            next = (-1, default, false, null);

            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours().Where(b => b.on && !b.started))
                {
                    b.started = any = true;
                    Send(b, "Start");
                }
            }
            if (!(pressed is null))
            {
                Catch(pressed.onClick.Invoke);
            }
            // This stub's frame has no FixedUpdate pass, unlike Unity, which sends FixedUpdate on
            // its physics steps.
            SendAll("Update");
            foreach (Coroutine routine in routines.ToList())
            {
                if (!routine.stopped && frame >= routine.frame && Time.time >= routine.time && Time.realtime >= routine.realtime)
                {
                    Advance(routine);
                }
            }
            routines.RemoveAll(r => r.stopped);
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                agent.Move();
            }
            Physics.Triggers();
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                animator.Tick();
            }
            SendAll("LateUpdate");
            SendAll("OnGUI");
            while (destroys.Count > 0)
            {
                List<Object> dying = destroys.ToList();
                destroys.Clear();
                dying.ForEach(Kill);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static void Load(string scene)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.keep).ToList())
            {
                Kill(g);
            }
            building = true;
            activeScene = scene;
            try
            {
                scenes.First(s => s.name == scene).build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Where(g => g.transform.parent is null).ToList())
            {
                Refresh(g);
            }
        }

        internal static IEnumerable<GameObject> Active()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.on && b.started && !b.destroyed)
                {
                    Send(b, message);
                }
            }
        }

        // Awake and OnEnable for the behaviours that have become active, OnDisable for those that have not.
        internal static void Refresh(GameObject g)
        {
            if (building)
            {
                return;
            }
            bool live = !g.prefab && !g.destroyed && g.activeInHierarchy;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || b.on == live)
                {
                    continue;
                }
                if (live)
                {
                    b.on = true;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    Send(b, "OnEnable");
                }
                else
                {
                    Disable(b);
                }
            }
            foreach (Transform child in g.transform)
            {
                Refresh(child.gameObject);
            }
        }

        static void Disable(MonoBehaviour b)
        {
            b.on = false;
            foreach (Coroutine routine in routines.Where(r => ReferenceEquals(r.owner, b)))
            {
                routine.stopped = true;
            }
            Send(b, "OnDisable");
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform)
                {
                    Kill(child.gameObject);
                }
                foreach (Component c in g.components.ToList())
                {
                    Kill(c);
                }
                g.destroyed = true;
                g.transform.Attach(null);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.on)
                {
                    Disable(b);
                }
                // Destroying a behaviour here sends only OnDisable, and only if it was on; Unity
                // also sends OnDestroy, which this stub does not send.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            Coroutine running = new Coroutine { owner = owner, routine = routine };
            routines.Add(running);
            Advance(running);
            return running;
        }

        // Runs a routine to its next yield and notes when it resumes.
        static void Advance(Coroutine running)
        {
            bool more = false;
            Catch(() => more = running.routine.MoveNext());
            if (!more)
            {
                running.stopped = true;
                return;
            }
            object wait = running.routine.Current;
            running.frame = frame + 1;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a routine here. Any other
            // yielded value, a nested Coroutine included, resumes the routine on the next frame,
            // whereas Unity waits for a yielded Coroutine to finish.
            running.time = wait is WaitForSeconds game ? Time.time + game.seconds : 0;
            running.realtime = wait is WaitForSecondsRealtime real ? Time.realtime + real.seconds : 0;
        }

        // Calls a message on the most-derived class that declares it, whatever its visibility.
        internal static void Send(object target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= args.Length);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                Catch(() => method.Invoke(target, args.Take(method.GetParameters().Length).ToArray()));
            }
        }

        // An exception goes to standard error and the frame goes on.
        static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                exceptions++;
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        // Copies the original's whole hierarchy with the fields the engine saves.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(source, parent, map);
            building = wasBuilding;
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        // Public fields marked [NonSerialized] and fields of types Unity cannot
                        // serialize, such as dictionaries, are copied here too; Unity's
                        // Instantiate does not copy them.
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
                        }
                    }
                }
            }
            if (parent is null)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.transform.Attach(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }
}
