// Stand-in for the Unity engine, written from this project's calls: colliders, animators,
// animations, audio, cameras, renderers, particles, canvas groups and blank assets. Nothing is
// drawn or heard: each keeps the state that the game sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    /// <summary>Its bounds follow the transform's position and scale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(scale, this.size);
                return new Bounds(transform.position + Vector3.Scale(scale, offset), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f));
            }
        }
    }

    /// <summary>Bool, float and trigger parameters, kept and read back.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> m_parameters = new Dictionary<string, float>();

        public bool GetBool(string name) { return GetFloat(name) != 0f; }
        public void SetBool(string name, bool value) { m_parameters[name] = value ? 1f : 0f; }

        public float GetFloat(string name)
        {
            float value;
            return m_parameters.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value) { m_parameters[name] = value; }

        /// <summary>A trigger stays set until a transition takes it; the scene's states are not here.</summary>
        public void SetTrigger(string name) { SetBool(name, true); }
    }

    public enum WrapMode { Default, Once, Loop }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public float length;
        public WrapMode wrapMode;
        public float normalizedTime;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] { get { return m_states[name]; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_states[newName] = new AnimationState { length = clip.length, wrapMode = clip.wrapMode };
        }

        public bool Play(string animation)
        {
            m_states[animation].normalizedTime = 0f;
            return true;
        }

        /// <summary>Would pose the object at its states' times; nothing is drawn here.</summary>
        public void Sample() { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>A clip plays for its length in real time; a looping one plays on.</summary>
    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> s_oneShots = new List<AudioSource>();
        private bool m_played;
        private float m_startTime;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying
        {
            get { return m_played && clip != null && (loop || Time.realtimeSinceStartup < m_startTime + clip.length); }
        }

        public void Play()
        {
            m_played = true;
            m_startTime = Time.realtimeSinceStartup;
        }

        /// <summary>As in Unity, a "One shot audio" object plays the clip and goes when it ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject oneShot = new GameObject("One shot audio");
            oneShot.transform.position = position;
            AudioSource source = oneShot.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            s_oneShots.Add(source);
        }

        internal static void RemoveFinishedOneShots()
        {
            foreach (AudioSource source in s_oneShots.FindAll(s => !s.isPlaying))
            {
                Object.Destroy(source.gameObject);
                s_oneShots.Remove(source);
            }
        }
    }

    /// <summary>An orthographic camera over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        private float PixelsPerUnit { get { return pixelHeight / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x * PixelsPerUnit + pixelWidth / 2f, offset.y * PixelsPerUnit + pixelHeight / 2f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit, (position.y - pixelHeight / 2f) / PixelsPerUnit, position.z);
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale;
    }

    public class Renderer : Behaviour
    {
        private bool m_ownsMaterial;
        public Material sharedMaterial = new Material();

        /// <summary>As in Unity, the first read gives the renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!m_ownsMaterial)
                {
                    sharedMaterial = new Material { mainTextureScale = sharedMaterial.mainTextureScale };
                    m_ownsMaterial = true;
                }
                return sharedMaterial;
            }
        }
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }

        public void Emit(int count) { particleCount += count; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public enum VerticalWrapMode { Truncate, Overflow }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public VerticalWrapMode verticalOverflow;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
}
