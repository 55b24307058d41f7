// Stand-in for Unity engine assets and plain components: Sprite, Texture2D, Material, Mesh, AudioClip, AssetBundle,
// AudioSource (its output is a log line), Animator (keeps the played state), Canvas, ParticleSystem (modules keep what is set).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are dropped here; Unity's texture keeps them.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        internal Material Copy() => new Material { name = name, floats = new Dictionary<string, float>(floats) };
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
        /// <summary>
        /// Empty here; Unity computes the normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }
    }

    public class AudioClip : Object { }
    public class AssetBundle : Object { }

    public struct LayerMask
    {
        public int value;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        /// <summary>
        /// Only writes a log line, and no audio plays, unlike Unity.
        /// </summary>
        public void Play() => Debug.Log($"[sound] play {clip?.name} volume {volume:0.##} pitch {pitch:0.##}{(loop ? " loop" : "")}");
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log($"[sound] {clip?.name} volume {volume * volumeScale:0.##} pitch {pitch:0.##}");
    }

    public class Animator : Behaviour
    {
        public string state;
        /// <summary>
        /// Stores the name only; Unity would run that state's animation.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int maxParticles = 1000;
        public Mesh mesh;
        public List<Transform> planes = new List<Transform>();

        public MainModule main => new MainModule { ps = this };
        public ShapeModule shape => new ShapeModule { ps = this };
        public CollisionModule collision => new CollisionModule { ps = this };

        public struct MainModule
        {
            internal ParticleSystem ps;
            public Color startColor { get => ps.startColor; set => ps.startColor = value; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
        }
        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public Mesh mesh { get => ps.mesh; set => ps.mesh = value; }
        }
        public struct CollisionModule
        {
            internal ParticleSystem ps;
            public void SetPlane(int index, Transform transform)
            {
                while (ps.planes.Count <= index)
                    ps.planes.Add(null);
                ps.planes[index] = transform;
            }
        }
    }
}
