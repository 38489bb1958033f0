// A stand-in for the Unity engine: the value types, time, input and services that the scripts in src/ and
// the host in example/ call, and nothing more.
using System;
using System.Collections.Generic;
using System.Globalization;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0.0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Equal within a tiny tolerance, as in the engine.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 gap = a - b;
            return gap.x * gap.x + gap.y * gap.y + gap.z * gap.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 gap = target - current;
            float distance = MathF.Sqrt(gap.x * gap.x + gap.y * gap.y + gap.z * gap.z);
            if (distance <= maxDistanceDelta || distance == 0.0f)
            {
                return target;
            }
            return current + gap * (maxDistanceDelta / distance);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0.0f, 1.0f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    /// <summary>
    /// Kept and copied, never applied: nothing in the level turns.
    /// </summary>
    public struct Quaternion
    {
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { mask = mask };
        }
    }

    public enum ForceMode2D
    {
        Impulse
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public enum CursorLockMode
    {
        None
    }

    public static class Time
    {
        public static float timeScale = 1.0f;

        /// <summary>
        /// The scaled time that has passed, which the delays given to Destroy run on.
        /// </summary>
        internal static float time;

        /// <summary>
        /// Every frame lasts 1/60 s of real time.
        /// </summary>
        public static float deltaTime
        {
            get { return timeScale / 60.0f; }
        }
    }

    /// <summary>
    /// Answers what the host has set for the frame: held buttons and keys, with a value for each axis.
    /// </summary>
    public static class Input
    {
        private static Dictionary<string, float> held = new Dictionary<string, float>();
        private static Dictionary<string, float> before = new Dictionary<string, float>();

        public static void Set(Dictionary<string, float> inputs)
        {
            before = held;
            held = inputs;
        }

        public static bool GetButton(string buttonName)
        {
            return held.ContainsKey(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.ContainsKey(buttonName) && !before.ContainsKey(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return held.GetValueOrDefault(axisName);
        }

        /// <summary>
        /// The host sets a key only for the frame in which it is pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return held.ContainsKey(key.ToString());
        }
    }

    public static class Cursor
    {
        public static bool visible;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quit = true;
        }
    }
}
