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

        public static int NameToLayer(string name)
        {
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

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public static class Physics
    {
        // Speed lost every second by a rolling body, in units per second.
        public const float RollingFriction = 2f;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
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
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Rigidbody : Component
    {
        private Vector3 _velocity;
        private bool _sleeping = true;

        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool freezeRotation;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;

        public Vector3 velocity
        {
            get { return _velocity; }
            set
            {
                _velocity = value;
                _sleeping = value == Vector3.zero;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.deltaTime : 1f;
            float m = mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1f;
            velocity = _velocity + force * (dt / m);
        }

        public void Sleep()
        {
            _velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
            _sleeping = true;
        }

        public bool IsSleeping() { return _sleeping; }

        public void WakeUp() { _sleeping = false; }

        internal void Roll(float deltaTime)
        {
            if (_sleeping || isKinematic) return;
            transform.position += _velocity * deltaTime;
            float speed = _velocity.magnitude - Physics.RollingFriction * deltaTime;
            if (speed <= 0f) Sleep();
            else _velocity = _velocity.normalized * speed;
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
        public Vector3 torque;
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
        public float dynamicFriction;
        public float staticFriction;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public PhysicMaterial sharedMaterial;
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class MeshCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    // What a collision message carries; a test sends it as physics would.
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 relativeVelocity;
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            shader = source.shader;
        }

        public Material(Shader shader) { this.shader = shader; }

        public void SetColor(string property, Color value) { color = value; }

        public Color GetColor(string property) { return color; }

        public void SetFloat(string property, float value) { }

        public void SetTexture(string property, Texture value) { mainTexture = value; }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material _sharedMaterial;
        public bool enabled = true;

        public Material sharedMaterial
        {
            get
            {
                if (_sharedMaterial == null && gameObject.placeholder) _sharedMaterial = new Material { name = "Blank" };
                return _sharedMaterial;
            }
            set { _sharedMaterial = value; }
        }

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; }
            set { sharedMaterial = value.Length > 0 ? value[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time;

        public void Clear() { }
    }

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

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        private static Camera _main;

        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                if (_main == null) _main = GameObject.Find("Main Camera").GetComponent<Camera>();
                return _main;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(p.x / Screen.width * 2f * halfWidth - halfWidth, p.y / Screen.height * 2f * halfHeight - halfHeight, p.z)
                   + transform.position;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = p - transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3((local.x + halfWidth) / (2f * halfWidth) * Screen.width, (local.y + halfHeight) / (2f * halfHeight) * Screen.height, local.z);
        }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Hashes = new Dictionary<int, string>();

        public float speed = 1f;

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

        public void SetBool(string name, bool value) { Debug.Log("Animator " + Path + " SetBool " + name + " " + value); }

        public void SetBool(int id, bool value) { SetBool(Name(id), value); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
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
