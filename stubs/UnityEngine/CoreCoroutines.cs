// Engine stand-in: coroutine yield instructions and AsyncOperation (run by Host.Frame).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done, waitInEndOfFrame;
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float prog;
        public bool allowSceneActivation { get; set; } = true;
        public virtual bool isDone => done;
        public virtual float progress => prog;
    }

    // A scene load: progress climbs 0.3 a frame to 0.9, then the scene loads at the end of a frame
    // once allowSceneActivation is true.
    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal string scene;
        internal int steps;
    }
}
