// Stand-in for the Unity engine (UnityEngine): what a coroutine yields (WaitForSeconds, a Coroutine, an AsyncOperation).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes the coroutine after that many seconds of game (scaled) time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal int lastFrame;
        internal object wait;
        internal double resumeAt;
        internal bool done;

        internal Coroutine() { }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    // A scene load asked with Application.LoadLevelAsync: it loads once allowSceneActivation is true.
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }
}
