// Stand-in for the Unity engine's player loop, as the host (the example) drives it: loading the scene,
// frames of 1/60 s, fixed steps, Start/Update/FixedUpdate, coroutines, contacts and messages delivered
// by the host. There is no physics engine and no renderer.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool playing;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> messages = new List<Action>();
        static double fixedPending;
        public static int frame;
        public static double realTime;
        public static double scaledTime;
        public static bool quit;
        public static List<string> errors = new List<string>();

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        // A fresh start of the app: every object of the last run is gone, the clocks and input start anew.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            messages = new List<Action>();
            errors.Clear();
            playing = false;
            quit = false;
            frame = 0;
            realTime = scaledTime = fixedPending = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.Reset();
        }

        // Keeps an object (and its children) out of the scene, as a prefab asset: it never wakes.
        public static T Prefab<T>(T original) where T : Object
        {
            GameObject go = original is Component c ? c.gameObject : original as GameObject;
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return original;
        }

        // The scene is loaded: every active object wakes and is enabled; Start comes with the first frame.
        public static void Load()
        {
            playing = true;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    GameObject.Activate(go);
                }
            }
        }

        public static void RunSeconds(double seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            frame++;
            Input.BeginFrame();
            realTime += FrameTime;
            double scaled = FrameTime * Time.timeScale;
            scaledTime += scaled;
            foreach (Action message in Take())
            {
                Guard(message);
            }
            fixedPending += scaled;
            // After 101 steps the backlog is dropped, so one frame runs at most 102 fixed steps;
            // Unity limits catch-up through Time.maximumDeltaTime instead.
            for (int steps = 0; fixedPending >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; steps++)
            {
                fixedPending -= Time.fixedDeltaTime;
                FixedStep(Time.fixedDeltaTime);
                if (steps > 100)
                {
                    fixedPending = 0;
                }
            }
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                // Start is sent after this frame's fixed steps, and FixedStep skips behaviours not
                // yet started, so an object gets no FixedUpdate in its first frame; in Unity,
                // Start comes before the first FixedUpdate.
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.gameObject.activeInHierarchy && b.enabled)
                {
                    b.Send("Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && c.lastFrame < frame && c.Ready())
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        static List<Action> Take()
        {
            List<Action> taken = messages;
            messages = new List<Action>();
            return taken;
        }

        static void FixedStep(float dt)
        {
            foreach (MonoBehaviour b in ActiveBehaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy)
                {
                    b.Send("FixedUpdate");
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && go.activeInHierarchy)
                {
                    go.transform.position += (Vector3)(body.velocity * dt);
                }
            }
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour b && b.enabled)
                        {
                            list.Add(b);
                        }
                    }
                }
            }
            return list;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = frame;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                c.finished = true;
                return;
            }
            c.Wait(c.routine.Current);
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (match(c))
                {
                    c.finished = true;
                }
            }
        }

        internal static void StopCoroutines(GameObject go)
        {
            StopCoroutines(c => c.owner.gameObject == go);
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                errors.Add(inner.ToString());
                Console.WriteLine("Exception: " + inner);
            }
        }

        // UnitySendMessage: the method of that name on the named active object, with the string, next frame.
        public static void SendMessage(string objectName, string method, string argument)
        {
            messages.Add(() => Deliver(go => go.name == objectName, method, argument));
        }

        // The same message to every active object that has a method of that name.
        public static void Broadcast(string method, string argument)
        {
            messages.Add(() => Deliver(go => true, method, argument));
        }

        static void Deliver(Predicate<GameObject> match, string method, string argument)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy && match(go))
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour b)
                        {
                            b.Send(method, argument);
                        }
                    }
                }
            }
        }

        // A contact between two objects: OnCollisionEnter2D on both, each with a Collision2D of the other.
        public static void Collide(GameObject a, GameObject b)
        {
            // Sent at once when the host calls it, not after a physics step as in Unity, and
            // whether or not the objects have colliders or overlap.
            SendAll(a, "OnCollisionEnter2D", new Collision2D(b));
            SendAll(b, "OnCollisionEnter2D", new Collision2D(a));
        }

        // A enters B's trigger: OnTriggerEnter2D on both, each with the other's collider.
        public static void Trigger(GameObject a, GameObject b)
        {
            SendAll(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
            SendAll(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
        }

        // The app closes: OnApplicationQuit to every object, and no frame runs after.
        public static void Quit()
        {
            foreach (GameObject go in objects.ToArray())
            {
                SendAll(go, "OnApplicationQuit", null);
            }
            quit = true;
        }

        public static void SendAll(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && go.activeInHierarchy)
                {
                    b.Send(message, argument);
                }
            }
        }

        public static IEnumerable<Component> Components(GameObject go)
        {
            return go.components.ToArray();
        }

        public static GameObject Find(string name)
        {
            return objects.Find(go => go.name == name);
        }
    }
}
