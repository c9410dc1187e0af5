// Stand-in for the Unity engine's Animator and the plain components that only have to be there
// (ParticleSystem, MeshRenderer, Material, Light, Camera). Nothing is drawn.
namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AnimationClip : Object
    {
        public float length { get; private set; }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; private set; }

        public RuntimeAnimatorController(params AnimationClip[] clips)
        {
            animationClips = clips;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        /// <summary>
        /// Matches only the exact string last passed to Play, whereas Unity's IsName also accepts
        /// the layer-qualified path of the state.
        /// </summary>
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Keeps the state last played; clips are not sampled.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        string state;

        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public class ParticleSystem : Component { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Light : Behaviour { }

    public class Camera : Behaviour { }
}
