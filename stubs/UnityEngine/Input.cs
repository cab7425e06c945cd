// Stand-in for the Unity engine: input, time, screen, camera, physics, log and the rest of the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    /// <summary>
    /// Replaces the device with per-scene input state that a host fills in and clears after each
    /// frame, and fakes the camera, screen, physics, rigidbody and ping on top of it.
    /// </summary>
    public enum KeyCode { A, D, E, P, Q, R, S, W }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>A device's input for the frame it runs next; the host's part sets it.</summary>
    public class InputState
    {
        public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public readonly bool[] buttonDown = new bool[3], buttonHeld = new bool[3], buttonUp = new bool[3];
        public readonly List<Touch> touches = new List<Touch>();
        public Vector3 mousePosition;
        public Vector3 acceleration = new Vector3(0, 0, -1);
        bool releaseNext;

        public void PressKey(KeyCode key) { keysDown.Add(key); }
        public void Tap(Vector2 position) { touches.Add(new Touch { position = position, phase = TouchPhase.Began }); }

        public void MouseDown(Vector3 position)
        {
            mousePosition = position;
            buttonDown[0] = buttonHeld[0] = true;
        }

        public void MouseUp()
        {
            buttonUp[0] = true;
            buttonHeld[0] = false;
        }

        /// <summary>Button down this frame, up the next.</summary>
        public void Click(Vector3 position)
        {
            MouseDown(position);
            releaseNext = true;
        }

        internal void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
            buttonDown[0] = buttonUp[0] = false;
            if (releaseNext)
            {
                releaseNext = false;
                MouseUp();
            }
        }
    }

    public static class Input
    {
        /// <summary>
        /// With no scene running, every query reads a fresh empty state, so keys and buttons read
        /// false and positions read zero.
        /// </summary>
        static InputState State { get { return Engine.Current == null ? new InputState() : Engine.Current.input; } }

        public static bool GetKeyDown(KeyCode key) { return State.keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return State.buttonDown[button]; }
        public static bool GetMouseButton(int button) { return State.buttonHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return State.buttonUp[button]; }
        public static Vector3 mousePosition { get { return State.mousePosition; } }
        public static int touchCount { get { return State.touches.Count; } }
        public static Touch GetTouch(int index) { return State.touches[index]; }
        public static Vector3 acceleration { get { return State.acceleration; } }
    }

    public static class Time
    {
        /// <summary>
        /// Unlike Unity, which measures each frame, a frame always lasts exactly 1 /
        /// FramesPerSecond seconds.
        /// </summary>
        public static float deltaTime { get { return Engine.InFixedStep ? 0.02f : 1f / Engine.FramesPerSecond; } }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        static Resolution Current { get { return Engine.Current == null ? new Resolution() : Engine.Current.screen; } }
        public static Resolution currentResolution { get { return Current; } }
        public static int width { get { return Current.width; } }
        public static int height { get { return Current.height; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Unlike Unity's console, each line is prefixed with the device name in brackets.
        /// </summary>
        public static void Log(object message) { Engine.Write("[" + Engine.Device + "] " + message); }
        public static void LogError(object message) { Engine.Write("[" + Engine.Device + "] ERROR " + message); }
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Only logs and raises a flag; a Unity player would close the application.
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Orthographic: the screen's centre is the camera's x, y; half its height is orthographicSize.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // Unlike Unity, this does not check that the camera is enabled; it takes the first
                // tagged object that has a Camera.
                var go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            // Always maps as an unrotated orthographic camera, whatever its rotation; Unity uses
            // the camera's real projection.
            float unit = orthographicSize / (Screen.height / 2f);
            var p = transform.position;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Distance along the ray to this box (centre and size scaled by its transform), if it is hit.</summary>
        internal bool Hit(Ray ray, out float distance)
        {
            // The box stays aligned to the world axes, while a Unity box turns with its transform.
            var scale = transform.lossyScale;
            var c = transform.position + Vector3.Scale(center, scale);
            var half = Vector3.Scale(size, scale) / 2;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
            float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (far < Math.Max(near, 0)) return false;
            distance = Math.Max(near, 0);
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled BoxCollider of the running scene that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            if (Engine.Current == null) return false;
            // Only BoxColliders are tested, with no layer or length limit. A ray that starts
            // inside a box hits it at distance 0, whereas Unity skips colliders that contain the
            // origin.
            foreach (var go in Engine.Current.objects.Where(g => g.activeInHierarchy))
                foreach (var box in go.components.OfType<BoxCollider>())
                    if (box.enabled && box.Hit(ray, out float distance) && distance < best)
                    {
                        best = distance;
                        hit = new RaycastHit { collider = box, distance = distance, point = ray.GetPoint(distance) };
                    }
            return hit.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>Adds velocity away from the centre, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            // Changes velocity directly and ignores mass; Unity applies the value as a force.
            if (isKinematic) return;
            var away = transform.position - position;
            float distance = away.magnitude;
            if (distance > radius) return;
            var direction = distance > 0 ? away / distance : Vector3.up;
            velocity = velocity + direction * (force * (1 - distance / radius));
        }
    }

    /// <summary>Sends no packet: done only for an address of this machine's own interfaces.</summary>
    public class Ping
    {
        static HashSet<string> own;
        public readonly bool isDone;
        public readonly int time = -1;

        public Ping(string address)
        {
            isDone = IPAddress.TryParse(address, out _) && Own().Contains(address);
            if (isDone) time = 0;
        }

        /// <summary>Sends nothing, so there is nothing to release.</summary>
        public void DestroyPing() { }

        /// <summary>This machine's interface addresses, read once.</summary>
        static HashSet<string> Own()
        {
            return own ?? (own = new HashSet<string>(NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address.ToString())));
        }

        internal static bool IsOwn(string address)
        {
            return address == "localhost" || Own().Contains(address);
        }
    }
}
