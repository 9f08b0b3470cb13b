// Stand-in for the Unity engine: scene objects, components and behaviours, as the game's scripts use them.
// Nothing is drawn; the objects of the loaded scene live in EngineLoop.Objects, in creation order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Alive => true;

        /// <summary>
        /// An object is false once it is destroyed, as in Unity.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return exists is not null && exists.Alive;
        }

        /// <summary>
        /// A new root object with copies of the original's components; its Awake runs at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var component in original.Components.Where(c => c is not Transform))
            {
                clone.Components.Add(component.CopyTo(clone));
            }
            EngineLoop.Awake(clone);
            return clone;
        }

        /// <summary>
        /// The object and its children are gone at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            EngineLoop.Doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.Kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> Components = new List<Component>();
        internal bool Destroyed, Kept;

        /// <summary>
        /// The new object joins the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            EngineLoop.Objects.Add(this);
        }

        internal override bool Alive => !Destroyed;

        public Transform transform => (Transform)Components[0];

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool Alive => gameObject.Alive;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool Started;

        /// <summary>
        /// Calls the method once, after time seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Repeat(methodName, time, 0));
        }

        /// <summary>
        /// Calls the method after time seconds of scaled time, then every repeatRate seconds; as in the engine, a rate
        /// of 0 is refused.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f)
                throw new System.ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.StartRoutine(this, routine);
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            EngineLoop.Send(this, methodName);
            while (repeatRate > 0)
            {
                yield return new WaitForSeconds(repeatRate);
                EngineLoop.Send(this, methodName);
            }
        }
    }

    /// <summary>
    /// Position and rotation are kept relative to the parent and given in world space.
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : parent.rotation.Inverse() * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.Inverse() * value;
        }

        public Vector3 eulerAngles => rotation.EulerAngles();

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Nothing is heard: Play only marks the source as playing.
    /// </summary>
    public class AudioSource : Component
    {
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
