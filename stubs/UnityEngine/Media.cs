// Stand-in for UnityEngine AudioSource, AudioClip, Animator, AnimatorStateInfo, Animation, Renderer, MeshRenderer, Material, MeshFilter, Mesh, ParticleEmitter, EllipsoidParticleEmitter and TextMesh (Unity 5): they hold what the scripts set; nothing is played or drawn.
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

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying follows enabled and never turns false again, even with no clip; in Unity it
        /// stays false with no clip and turns false once the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = enabled;
        }
    }

    // No state is ever entered: nothing plays.
    public struct AnimatorStateInfo
    {
        public bool IsName(string name)
        {
            return false;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The trigger is ignored here, unlike Unity, which sets it on the controller.
        /// </summary>
        public void SetTrigger(string name)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public class Animation : Behaviour
    {
        public bool Play()
        {
            return enabled;
        }
    }

    public abstract class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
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
