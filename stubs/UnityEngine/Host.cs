// Stand-in for the Unity engine: the host's part (running frames), the gamepads' input and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static int frameCount;
        static List<(double Due, Action Action)> scheduled = new List<(double, Action)>();

        static double Now
        {
            get { return frameCount * (double)Time.deltaTime; }
        }

        internal static void Schedule(float delay, Action action)
        {
            scheduled.Add((Now + delay, action));
        }

        // Start once for each new behaviour, FixedUpdate and a physics step, Update, then what is due.
        public static void Frame()
        {
            List<MonoBehaviour> starting;
            while ((starting = Behaviours(false)).Count > 0)
            {
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.Started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                behaviour.Send("FixedUpdate");
            }
            Physics.Step();
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                behaviour.Send("Update");
            }
            // The small margin lets a float delay such as 0.1f fall due on the frame it names.
            foreach ((double Due, Action Action) item in scheduled.Where(item => item.Due <= Now + 1e-6).ToList())
            {
                scheduled.Remove(item);
                item.Action();
            }
            Input.EndFrame();
            frameCount++;
        }

        // Empties the scene, the clock, the input and the recorded scene load.
        public static void Clear()
        {
            GameObject.Scene.Clear();
            scheduled.Clear();
            frameCount = 0;
            Physics.Clear();
            Input.Clear();
            SceneManager.RequestedScene = null;
        }

        static List<MonoBehaviour> Behaviours(bool started)
        {
            return GameObject.Every<MonoBehaviour>().Where(behaviour => behaviour.Started == started).ToList();
        }
    }

    // The gamepads' stand-in: it answers what the host set; a key or button press lasts one frame.
    public static class Input
    {
        static string[] joystickNames = new string[0];
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<string> buttonsDown = new HashSet<string>();

        public static string[] GetJoystickNames()
        {
            return (string[])joystickNames.Clone();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static void SetJoystickNames(params string[] names)
        {
            joystickNames = names;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void PressButton(string buttonName)
        {
            buttonsDown.Add(buttonName);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
            joystickNames = new string[0];
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scene files are not part of this project: loading a scene records which one was asked for.
    public static class SceneManager
    {
        public static int? RequestedScene { get; internal set; }

        public static void LoadScene(int sceneBuildIndex)
        {
            RequestedScene = sceneBuildIndex;
        }
    }
}
