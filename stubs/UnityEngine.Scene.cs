// Stand-in for Unity's physics, rendering, camera, animation and audio components. Physics has no
// geometry: raycasts find nothing and no collision is sent by itself; a Rigidbody rolls by its
// velocity and slows to rest. Animator and audio calls are written to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> Names = new List<string> { "Default" };

        private static int NameToLayer(string name)
        {
            // A name not seen before gets the next free index, so layers are numbered by first
            // use, with Default at 0. In Unity, layer numbers come from the project's layer
            // settings.
            if (!Names.Contains(name)) Names.Add(name);
            return Names.IndexOf(name);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        // Speed lost every second by a rolling body, in units per second.
        public const float RollingFriction = 2f;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            // This always misses and gives an empty hit, unlike Unity, which tests the ray against
            // colliders.
            return false;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.SceneRoots.Where(r => r.activeInHierarchy)
                         .SelectMany(r => r.GetComponentsInChildren<Rigidbody>()).ToList())
                body.Roll(deltaTime);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        private Vector3 _velocity;
        private bool _sleeping = true;

        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool freezeRotation;

        public Vector3 velocity
        {
            get { return _velocity; }
            set
            {
                _velocity = value;
                _sleeping = value == Vector3.zero;
            }
        }

        public void Sleep()
        {
            _velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
            _sleeping = true;
        }

        public bool IsSleeping() { return _sleeping; }

        internal void Roll(float deltaTime)
        {
            if (_sleeping) return;
            transform.position += _velocity * deltaTime;
            // Speed falls by 2 units per second, and unlike Unity no gravity or collision acts. At
            // 30 fps, a body at 1 unit/s moves 1/30 of a unit, then slows to about 0.933, and
            // comes to rest after about half a second.
            float speed = _velocity.magnitude - Physics.RollingFriction * deltaTime;
            if (speed <= 0f) Sleep();
            else _velocity = _velocity.normalized * speed;
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 torque;
    }

    public class Collider : Component { }

    // What a collision message carries; a test sends it as physics would.
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }

    public class Material : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        private RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        [SerializeField]
        private Material _sharedMaterial;

        public Material sharedMaterial
        {
            get
            {
                if (_sharedMaterial == null && gameObject.placeholder)
                {
                    // Copies of one placeholder share its material, as Unity copies the reference.
                    GameObject original = gameObject.Original();
                    _sharedMaterial = original != null ? ((Renderer)original.GetComponent(GetType())).sharedMaterial : new Material { name = "Blank" };
                }
                return _sharedMaterial;
            }
            set { _sharedMaterial = value; }
        }

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            public bool enabled
            {
                get { return _system._emitting; }
                set { _system._emitting = value; }
            }
        }

        private bool _emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }
    }

    public class Camera : Behaviour
    {
        private static Camera _main;

        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                // The camera is found by the object name "Main Camera" and then cached, unlike
                // Unity, which looks for the first enabled camera tagged MainCamera.
                if (_main == null) _main = GameObject.Find("Main Camera").GetComponent<Camera>();
                return _main;
            }
        }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Hashes = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
            Hashes[hash] = name;
            return hash;
        }

        private static string Name(int hash) { return Hashes.TryGetValue(hash, out string n) ? n : hash.ToString(); }

        private string Path { get { return UnityStandIn.Player.PathOf(gameObject); } }

        public void Play(string stateName) { Debug.Log("Animator " + Path + " Play " + stateName); }

        public void Play(int stateNameHash) { Play(Name(stateNameHash)); }

        public void SetTrigger(string name) { Debug.Log("Animator " + Path + " SetTrigger " + name); }

        public void SetTrigger(int id) { SetTrigger(Name(id)); }

        public void SetBool(int id, bool value) { Debug.Log("Animator " + Path + " SetBool " + Name(id) + " " + value); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        private string Name { get { return clip == null ? "nothing" : clip.name; } }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Audio play " + Name);
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("Audio stop " + Name);
            isPlaying = false;
        }

        public void Pause() { isPlaying = false; }

        public void UnPause() { isPlaying = clip != null; }

        public void PlayOneShot(AudioClip sound) { Debug.Log("Audio sound " + (sound == null ? "nothing" : sound.name)); }
    }
}
