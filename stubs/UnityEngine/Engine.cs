// Stand-in for the Unity engine: the player loop, time, input, cursor, saved preferences and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Not a Unity API: the host's part registers scene builders, loads a scene and runs frames of 1/60 s with
    /// the keys it holds, in Unity's order.
    /// </summary>
    public static class EngineLoop
    {
        internal const float FrameLength = 1f / 60;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly List<Routine> Routines = new List<Routine>();
        static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
        static double clock;
        static string pendingScene;

        /// <summary>
        /// Set by Application.Quit: the host's loop ends.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            Scenes[name] = build;
        }

        /// <summary>
        /// Starts afresh: every object goes, kept ones too, and the scene of that name is built.
        /// </summary>
        public static void Load(string name)
        {
            foreach (var gone in Objects)
            {
                gone.Destroyed = true;
            }
            Objects.Clear();
            Doomed.Clear();
            Routines.Clear();
            contacts.Clear();
            pendingScene = null;
            QuitRequested = false;
            Time.timeScale = 1;
            Input.Release();
            Build(name);
        }

        /// <summary>
        /// One frame: input, Start of new behaviours, collisions, Update, invokes and coroutines, LateUpdate, then
        /// destroys and scene loads.
        /// </summary>
        public static void Frame(params string[] keys)
        {
            Input.Hold(keys);
            Time.deltaTime = FrameLength * Time.timeScale;
            foreach (var behaviour in Behaviours().Where(b => !b.Started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
            }
            Collide();
            SendToAll("Update");
            clock += Time.deltaTime;
            foreach (var routine in Routines.ToList())
            {
                if (routine.Owner && clock >= routine.Due - 1e-6 && !Advance(routine))
                    Routines.Remove(routine);
            }
            SendToAll("LateUpdate");
            EndOfFrame();
        }

        internal static void RequestLoad(string name)
        {
            Builder(name);
            pendingScene = name;
        }

        static Action Builder(string name)
        {
            return Scenes.TryGetValue(name, out var build) ? build : throw new ArgumentException("No scene named " + name + " is registered.");
        }

        static void Build(string name)
        {
            int first = Objects.Count;
            Builder(name)();
            foreach (var made in Objects.Skip(first).ToList())
            {
                Awake(made);
            }
        }

        internal static void Awake(GameObject made)
        {
            if (made.activeInHierarchy)
            {
                foreach (var behaviour in made.Components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, "Awake");
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();
        }

        static void SendToAll(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.Started && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
            }
        }

        /// <summary>
        /// Calls the behaviour's method of that name, whatever its access, if it has one.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>
        /// Two active objects with colliders that start to overlap each get OnCollisionEnter, once per contact.
        /// </summary>
        static void Collide()
        {
            var bodies = Objects.Where(o => o.activeInHierarchy && o.GetComponent<SphereCollider>() is not null).ToList();
            var touching = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    float reach = bodies[i].GetComponent<SphereCollider>().radius + bodies[j].GetComponent<SphereCollider>().radius;
                    if ((bodies[i].transform.position - bodies[j].transform.position).Numerics.Length() < reach)
                        touching.Add((bodies[i], bodies[j]));
                }
            }
            foreach (var (a, b) in touching.Where(pair => !contacts.Contains(pair)).ToList())
            {
                Hit(a, b);
                Hit(b, a);
            }
            contacts = touching;
        }

        static void Hit(GameObject self, GameObject other)
        {
            foreach (var behaviour in self.Components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            if (Advance(routine))
                Routines.Add(routine);
        }

        /// <summary>
        /// Runs the routine to its next yield; a WaitForSeconds waits in scaled time, anything else a frame.
        /// </summary>
        static bool Advance(Routine routine)
        {
            if (!routine.Body.MoveNext())
                return false;
            routine.Due = clock + (routine.Body.Current is WaitForSeconds wait ? wait.Seconds : 0);
            return true;
        }

        static void EndOfFrame()
        {
            if (pendingScene != null)
                Doomed.AddRange(Objects.Where(o => !o.Kept));
            foreach (var gone in Objects.Where(o => Doomed.Any(d => Within(o, d))).ToList())
            {
                gone.Destroyed = true;
                Objects.Remove(gone);
            }
            Doomed.Clear();
            Routines.RemoveAll(r => !r.Owner);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Build(name);
            }
        }

        static bool Within(GameObject o, GameObject ancestor)
        {
            return o == ancestor || (o.transform.parent is not null && Within(o.transform.parent.gameObject, ancestor));
        }

        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public double Due;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// Set at the start of each frame: its length times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        RightControl
    }

    /// <summary>
    /// The keys held are those the host's part gives EngineLoop.Frame.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, string> Names = new Dictionary<KeyCode, string> { [KeyCode.RightControl] = "right ctrl" };
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();

        internal static void Hold(string[] keys)
        {
            before = held;
            held = new HashSet<string>(keys);
        }

        internal static void Release()
        {
            held = before = new HashSet<string>();
        }

        public static bool anyKey => held.Count > 0;

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        public static bool GetKeyDown(string name)
        {
            return held.Contains(name) && !before.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(Names[key]);
        }

        public static bool GetKeyUp(string name)
        {
            return before.Contains(name) && !held.Contains(name);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    /// <summary>
    /// There is no pointer here: the values are only kept.
    /// </summary>
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    /// <summary>
    /// Kept in a small file in the user's application-data folder, so the values survive a restart of the program.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Game", "PlayerPrefs.txt");

        static Dictionary<string, int> Read()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            return Read().GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scene is built anew at the end of the frame; an unknown name is an error.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestLoad(sceneName);
        }
    }
}
