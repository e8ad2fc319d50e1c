// Plain stand-in for the Unity engine: objects, components, scripts and transforms, kept as values.
// Nothing is simulated or drawn; Engine (Engine.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool IsAlive => true;

        static bool IsGone(Object o) => ReferenceEquals(o, null) || !o.IsAlive;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsGone(a) || IsGone(b) ? IsGone(a) && IsGone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Goes at the end of the frame, or t seconds of scaled time from the first call; its children go with it.
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects are handled; a component passed here stays attached in this stub,
            // unlike Unity, which removes that component.
            if (obj is GameObject gameObject && gameObject != null)
            {
                gameObject.destroyAt = Math.Min(gameObject.destroyAt, Engine.clock + t);
            }
        }

        // Copies a prefab (its components, tag and children) into the running scene.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original is handled; Unity also accepts a component, clones its
            // GameObject and returns the matching component of the clone.
            GameObject copy = (original as GameObject).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool destroyed;
        internal double destroyAt = double.PositiveInfinity;

        // Joins the running scene.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;

        internal override bool IsAlive => !destroyed;

        // Active, with active parents, not destroyed.
        internal bool Live => active && !destroyed && (transform.parent == null || transform.parent.gameObject.Live);

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts when the state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // A Transform (or RectTransform, for UI objects) replaces the object's transform.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform == null)
                {
                    components.Insert(0, t);
                }
                else
                {
                    components[0] = t;
                }
                transform = t;
            }
            else
            {
                components.Add(component);
            }
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();

        // Calls the method, private ones too, on each script of the object.
        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            if (!Send(methodName, args))
            {
                // Unity's default SendMessage logs an error when no script has the method and goes
                // on; this stub throws instead.
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        internal bool Send(string methodName, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= script.Call(methodName, args);
            }
            return received;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            foreach (Component component in components)
            {
                copy.Attach(component.Copy());
            }
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool IsAlive => !gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // The copy Instantiate gives: the same field values.
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine at once up to its first yield; Engine resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        // Calls a message method if the script has one; as in Unity, an exception is logged and play goes on.
        internal bool Call(string methodName, object[] args)
        {
            (Type, string) key = (GetType(), methodName);
            if (!Engine.methods.TryGetValue(key, out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Engine.methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // There is no scale in this stub; in Unity the world position also passes through the
            // parents' scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Setting it keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public Transform GetChild(int index) => children[index];

        // Along the object's own axes.
        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
    }
}
