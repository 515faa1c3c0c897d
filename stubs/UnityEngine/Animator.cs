// Stand-in for Unity's Animator. Nothing is animated: it records the last trigger and the last state
// played so they can be read (a trigger may end in an event the Player registered: Engine.RegisterTriggerEvent).
// The controller's clips are empty unless someone fills them.
namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1f;

        public string lastTrigger { get; private set; }
        public string lastState { get; private set; }

        public void SetTrigger(string name) { lastTrigger = name; Engine.PlayTriggerEvent(this, name); }
        public void Play(string stateName) { lastState = stateName; }
        public void Play(int stateNameHash) { lastState = stateNameHash.ToString(); }
    }
}
