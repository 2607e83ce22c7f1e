// Stand-in for the Unity engine (UnityEngine): legacy animation, a holder of its clip and the clip's playing speed.
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public AnimationClip clip;

        [NonSerialized]
        AnimationState state;

        // The state of the clip of that name (null when the animation has no such clip).
        public AnimationState this[string name]
        {
            get
            {
                // Only the default clip counts; Unity also finds clips added with AddClip.
                if (clip == null || clip.name != name) return null;
                if (state == null || state.name != name) state = new AnimationState { name = name };
                return state;
            }
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }
}
