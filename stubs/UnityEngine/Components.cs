// Stand-in for the Unity engine's built-in components: 2D bodies and colliders, renderers, Animator,
// audio, and the assets they point at (Sprite, AudioClip, Font). They keep what the game sets on them;
// bodies move by their velocity in the host's fixed steps; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Font : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Behaviour
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        internal override void ResetClone()
        {
            triggers = new List<string>();
            bools = new Dictionary<string, bool>();
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public int plays;

        public void PlayOneShot(AudioClip clip)
        {
            plays++;
        }

        public void Play()
        {
            plays++;
        }
    }
}
