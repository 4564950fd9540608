// Stand-in for UnityEngine AudioSource, AudioClip, Animator, AnimatorStateInfo, Animation, Renderer, Material, MeshFilter, Mesh, ParticleEmitter, EllipsoidParticleEmitter and TextMesh (Unity 5): they hold what the scripts set; nothing is played or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        [NonSerialized]
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = enabled;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        public AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized]
        public string currentState;
        [NonSerialized]
        public string lastTrigger;
        [NonSerialized]
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            triggers.Add(name);
        }

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }
    }

    public class Animation : Behaviour
    {
        [NonSerialized]
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool Play()
        {
            playing = enabled;
            return playing;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class Material : Object
    {
        public Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
        public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            textureScales = new Dictionary<string, Vector2>(source.textureScales);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            textureScales[propertyName] = scale;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            textureOffsets[propertyName] = offset;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        private Vector3[] points = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public void RecalculateBounds()
        {
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class EllipsoidParticleEmitter : ParticleEmitter
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
