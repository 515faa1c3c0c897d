// Stand-in for Unity's AnimationClip and AnimationEvent: plain data (name, events) that whoever
// builds a character's animator fills in.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time { get; set; }
        public string stringParameter { get; set; }
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }
}
