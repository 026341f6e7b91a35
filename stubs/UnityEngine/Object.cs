// Stand-in for the Unity engine: objects, components and game objects, as far as the game calls them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The clone is always active and gets no child objects, unlike Unity, which copies the
        /// original's active state and its whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                copy.components.Add(c.CopyTo(copy));
            }
            return copy;
        }

        public static void Destroy(GameObject obj) => obj.doomed = true;

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Advance())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;

        internal bool Advance()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            resumeAt = Engine.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept, doomed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private float angleY;

        internal bool turned => (angleY % 360 != 0) != (parent != null && parent.turned);

        public Vector3 position
        {
            // Parent scale and rotation other than a y half turn are ignored, unlike Unity, where
            // the parent's full transform places the child.
            get => parent == null ? localPosition : parent.position + Mirror(localPosition);
            set => localPosition = parent == null ? value : Mirror(new Vector3(value.x - parent.position.x, value.y - parent.position.y, value.z - parent.position.z));
        }

        private Vector3 Mirror(Vector3 v) => parent.turned ? new Vector3(-v.x, v.y, v.z) : v;

        /// <summary>
        /// Only the y angle is kept, and any y angle not a multiple of 360 counts as a half turn
        /// that mirrors child x, unlike Unity, which rotates fully.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => angleY = (angleY + yAngle) % 360;
    }
}
