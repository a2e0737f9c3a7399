// Stand-in for the Unity engine: drawing, sound and effect components that only hold their values (nothing is drawn or played).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank sprite (100x100 pixels unless made by Create): rect in pixels, bounds in world units.</summary>
    public sealed class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture { get { return tex ?? (tex = new Texture2D((int)rect.width, (int)rect.height)); } private set { tex = value; } }
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public Vector2 pivot { get; private set; } = new Vector2(50, 50);
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
                var center = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// The box is only moved and scaled, never rotated, so a rotated sprite keeps its unrotated
        /// size here, while Unity's bounds enclose the rotated sprite.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
            }
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public float time { get; set; }

        void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) act(p);
        }
        public void Play(bool withChildren = true) { Each(withChildren, p => { p.isPlaying = true; p.isPaused = false; }); }
        public void Stop(bool withChildren = true) { Each(withChildren, p => { p.isPlaying = p.isPaused = false; p.time = 0; }); }
        public void Pause(bool withChildren = true) { Each(withChildren, p => { if (p.isPlaying) { p.isPlaying = false; p.isPaused = true; } }); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, p => { p.time = restart ? t : p.time + t; p.isPlaying = false; p.isPaused = true; });
        }
    }

    /// <summary>Moves nothing; Play runs the events of the state's clip, given by the scene as a clip asset gives them, by SendMessage.</summary>
    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly System.Collections.Generic.Dictionary<string, string[]> clipEvents = new System.Collections.Generic.Dictionary<string, string[]>();
        /// <summary>
        /// All of the state's events are sent at once during Play, whereas Unity fires each
        /// animation event when playback reaches its time; speed is never read.
        /// </summary>
        public void Play(string stateName)
        {
            if (isActiveAndEnabled && clipEvents.TryGetValue(stateName, out string[] events))
                foreach (string e in events) SendMessage(e);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays in real time: a clip that is not looped stops being played after its length.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        float vol = 1f, startedAt, pausedAt = -1f;
        bool playing;

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public float time { get { return !playing ? 0 : (pausedAt >= 0 ? pausedAt : Time.unscaledTime) - startedAt; } }
        public bool isPlaying
        {
            get { return playing && pausedAt < 0 && (loop || clip == null || time < clip.length); }
        }

        public void Play() { playing = clip != null; startedAt = Time.unscaledTime; pausedAt = -1f; }
        public void Stop() { playing = false; pausedAt = -1f; }
        public void Pause() { if (isPlaying) pausedAt = Time.unscaledTime; }
        public void UnPause() { if (playing && pausedAt >= 0) { startedAt += Time.unscaledTime - pausedAt; pausedAt = -1f; } }
        /// <summary>
        /// Does nothing here, while Unity plays the given clip once at the source's volume scaled
        /// by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }
        /// <summary>
        /// Unity tests the collider's real, possibly rotated shape. Here only its unrotated bounds
        /// are tested, and a base Collider2D's bounds have zero size, so only its exact centre
        /// overlaps.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(offset, s), Vector3.Scale(size, s));
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
