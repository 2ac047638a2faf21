// A plain stand-in for the Unity engine's built-in components: physics, animation, particles,
// sound, camera, navigation and the UI toggle. A sound played and an address opened are logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        // The colliders of active objects whose position lies within the sphere, in the order they were made.
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
    }

    public class Collider : Behaviour { }

    public class CharacterController : Collider
    {
        // Never below the ground plane y = 0.
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            transform.position = new Vector3(p.x, System.MathF.Max(p.y, 0), p.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public bool applyRootMotion;
        string state = "";

        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public int GetInteger(string name) => Get<int>(name);
        public float GetFloat(string name) => Get<float>(name);
        public bool GetBool(string name) => Get<bool>(name);
        T Get<T>(string name) => parameters.TryGetValue(name, out object value) ? (T)value : default;

        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => state == name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Heard(clip);
        }

        public void PlayOneShot(AudioClip clip) => Heard(clip);
        public void Stop() => isPlaying = false;

        void Heard(AudioClip sound)
        {
            if (!mute)
                Debug.Log("Sound " + sound.name);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool hasPath;
        // SetDestination makes the path at once, so none is ever pending.
        public bool pathPending => false;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        // Walks toward the destination at its speed; the path ends there.
        internal void Walk(float deltaTime)
        {
            if (!hasPath)
                return;
            Vector3 way = destination - transform.position;
            if (way.magnitude <= speed * deltaTime)
            {
                transform.position = destination;
                hasPath = false;
            }
            else
                transform.position = transform.position + way.normalized * (speed * deltaTime);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    // The navmesh is the ground plane y = 0.
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return System.MathF.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
