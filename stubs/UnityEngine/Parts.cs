// Stand-in for the Unity engine: navigation, animation, sound, rendering and UI as plain holders of
// their state. Not Unity's code: nothing is drawn or heard, and there is no navmesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>Set by the scene, as the animator controller would: the state a trigger plays, and for how long.</summary>
        public Dictionary<string, (string state, float length)> states = new Dictionary<string, (string, float)>();
        string state = "";
        float stateUntil;

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.GetValueOrDefault(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void SetTrigger(string name)
        {
            // A trigger stays set here until ResetTrigger, while in Unity a transition that uses
            // it consumes it.
            triggers.Add(name);
            if (!states.TryGetValue(name, out var s)) return;
            state = s.state;
            stateUntil = Time.time + s.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored, and the state is the one the last listed trigger set
            // until its length passes. Unity reads each layer's state from its controller.
            return new AnimatorStateInfo(Time.time < stateUntil ? state : "");
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true here until Stop, whereas in Unity it also turns false when a clip
        /// that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Material material;
    }

    public class Material : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Goes straight to its destination at its speed, facing where it goes.</summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 velocity { get; private set; }
        Vector3? target;

        public Vector3 destination => target ?? transform.position;
        /// <summary>
        /// Always false here, so a path counts as ready at once. In Unity, a path can take frames
        /// to compute.
        /// </summary>
        public bool pathPending => false;
        public float remainingDistance => Flat(destination - transform.position).magnitude;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            return true;
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal void Step()
        {
            Vector3 way = Flat(destination - transform.position);
            velocity = isStopped || way.magnitude <= stoppingDistance ? Vector3.zero : way.normalized * speed;
            if (velocity.magnitude == 0) return;
            transform.rotation = Quaternion.LookRotation(way);
            transform.position += way.magnitude < speed * Time.deltaTime ? way : velocity * Time.deltaTime;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }

    /// <summary>Text in the world.</summary>
    public class TextMeshPro : TMP_Text { }

    /// <summary>Text on the canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }
}
