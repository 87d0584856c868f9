// Stand-in for the Unity engine's coroutine types: Coroutine and the waits the game yields.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool finished;
        internal int lastFrame;
        object waitingFor;
        double wakeTime;

        internal void Wait(object instruction)
        {
            waitingFor = instruction;
            if (instruction is WaitForSeconds scaled)
            {
                wakeTime = EngineHost.scaledTime + scaled.seconds;
            }
            else if (instruction is WaitForSecondsRealtime real)
            {
                wakeTime = EngineHost.realTime + real.waitTime;
            }
        }

        internal bool Ready()
        {
            if (waitingFor is WaitForSeconds)
            {
                return EngineHost.scaledTime >= wakeTime - 1e-6;
            }
            if (waitingFor is WaitForSecondsRealtime)
            {
                return EngineHost.realTime >= wakeTime - 1e-6;
            }
            if (waitingFor is WWW www)
            {
                return www.isDone;
            }
            // Any other yield, a nested Coroutine included, resumes on the next frame; Unity waits
            // for a yielded Coroutine to finish.
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }
}
