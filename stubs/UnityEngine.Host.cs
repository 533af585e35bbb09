// Stand-in for the Unity engine's player loop, time, input, scenes, Application and Debug.
// EngineHost is the stand-in's own entry for the host program and the tests: it is not part of Unity.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: what the engine does between the scripts. Step runs one frame; Quit ends the
    /// application; Reset clears everything, the Steam stand-in's memory too, for tests.
    /// </summary>
    public static class EngineHost
    {
        internal const float fixedDeltaTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<string> buildScenes = new List<string>();
        internal static int pendingScene = -1;
        internal static double time;
        internal static double unscaledTime;
        internal static double timeSinceLevelLoad;
        internal static float deltaTime;
        internal static bool inFixedStep;
        static double fixedAccumulator;

        /// <summary>The scenes in build order: the index of a name is its buildIndex.</summary>
        public static void SetBuildScenes(params string[] sceneNames)
        {
            buildScenes.Clear();
            buildScenes.AddRange(sceneNames);
        }

        /// <summary>Advances one frame of the given length.</summary>
        public static void Step(float frameTime)
        {
            Time.frameCount++;
            Input.BeginFrame();
            deltaTime = frameTime * Time.timeScale;
            unscaledTime += frameTime;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;

            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeSelf)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }

            fixedAccumulator += deltaTime;
            // Every fixed step owed runs in this frame, with no cap: Unity's Maximum Allowed
            // Timestep limits how many steps a long frame catches up, so a slow frame of 0.5 s
            // here runs 25 steps.
            while (fixedAccumulator >= fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= fixedDeltaTime;
                inFixedStep = true;
                Send("FixedUpdate");
                foreach (GameObject gameObject in objects.ToArray())
                {
                    Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                    if (body != null && gameObject.activeSelf)
                    {
                        body.Step(fixedDeltaTime);
                    }
                }
                inFixedStep = false;
            }

            Send("Update");
            ResumeCoroutines(false);
            ResumeCoroutines(true);

            while (pendingDestroys.Count > 0)
            {
                Object target = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(target);
            }

            if (pendingScene >= 0)
            {
                LoadPendingScene();
            }
        }

        /// <summary>Runs frames of the given length for that many seconds.</summary>
        public static void Run(float seconds, float frameTime = 1f / 60f)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            {
                Step(frameTime);
            }
        }

        /// <summary>Ends the application: every active script gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                behaviour.Send("OnApplicationQuit");
            }
        }

        /// <summary>Forgets every object, scene, coroutine, input and Steam's memory, and restarts time.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            buildScenes.Clear();
            pendingScene = -1;
            SceneManager.Reset();
            time = unscaledTime = timeSinceLevelLoad = fixedAccumulator = 0;
            deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Input.Reset();
            EventSystem.current = null;
            Steamworks.SteamUserStats.Clear();
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeSelf && !gameObject.destroyed)
                {
                    behaviours.AddRange(gameObject.Behaviours());
                }
            }
            return behaviours;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeSelf)
                {
                    behaviour.Send(message);
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.Due(endOfFrame))
                {
                    coroutine.Advance();
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            GameObject gameObject = target as GameObject;
            List<Component> components = gameObject != null ? new List<Component>(gameObject.components) : new List<Component> { (Component)target };
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed)
                {
                    if (behaviour.enabled && behaviour.gameObject.activeSelf)
                    {
                        behaviour.Send("OnDisable");
                    }
                    behaviour.Send("OnDestroy");
                }
                component.destroyed = true;
                coroutines.RemoveAll(c => ReferenceEquals(c.owner, component));
            }
            if (gameObject != null)
            {
                gameObject.destroyed = true;
                objects.Remove(gameObject);
            }
            else
            {
                ((Component)target).gameObject.components.Remove((Component)target);
            }
        }

        /// <summary>
        /// It only destroys the objects not kept and reports the new scene; unlike Unity, it
        /// creates none of that scene's objects, so a host or test has to build them itself.
        /// </summary>
        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (!gameObject.keptOnLoad)
                {
                    DestroyNow(gameObject);
                }
            }
            timeSinceLevelLoad = 0;
            SceneManager.Loaded(new Scene(buildScenes[index], index));
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        internal static int frameCount;

        public static float deltaTime { get { return EngineHost.inFixedStep ? EngineHost.fixedDeltaTime : EngineHost.deltaTime; } }

        public static float unscaledTime { get { return (float)EngineHost.unscaledTime; } }

        public static float timeSinceLevelLoad { get { return (float)EngineHost.timeSinceLevelLoad; } }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();

        /// <summary>
        /// An axis or button that was never set reads as 0 or false here, while Unity throws an
        /// ArgumentException for a name that its Input Manager does not define.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        /// <summary>Stand-in only: holds an axis at a value until it is set again.</summary>
        public static void SetAxisRaw(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>Stand-in only: the button is down during the next frame only.</summary>
        public static void PressButton(string buttonName)
        {
            pressed.Add(buttonName);
        }

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    public static class Application
    {
        /// <summary>The save folder; the setter is stand-in only, so a host or test can point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Game");
    }

    /// <summary>
    /// Output goes to standard output, with errors and exceptions sent to standard error, rather
    /// than to Unity's console and player log.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        internal static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        internal static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        internal static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// DeleteAll removes nothing here, while Unity's deletes every stored key and value.
    /// </summary>
    public static class PlayerPrefs
    {
        // The scripts keep nothing in PlayerPrefs; DeleteAll is only called when wiping saves.
        public static void DeleteAll()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static Scene activeScene = new Scene("", -1);

        /// <summary>Raised after a load, once the previous scene's objects are gone.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = EngineHost.buildScenes.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(index);
        }

        // The load happens at the end of the frame.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.buildScenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            EngineHost.pendingScene = sceneBuildIndex;
            return new AsyncOperation();
        }

        internal static void Loaded(Scene scene)
        {
            activeScene = scene;
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            activeScene = new Scene("", -1);
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// It has no isDone, progress, allowSceneActivation or completed as Unity's does, and the load
    /// still happens at the end of the frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
