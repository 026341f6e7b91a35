// Stand-in for the Unity engine: sprites, renderers, animators and the UI image; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
