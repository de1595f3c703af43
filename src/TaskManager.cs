/*
 * Runs the coroutines behind Task on a MonoBehaviour of its own, with pause, unpause and stop, and
 * reports when each one finishes and whether it was stopped by hand. A started task takes its
 * first step on the next frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This class is a MonoBehaviour only so it can host coroutines. Every task runs on the one
/// instance that Runner makes.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        private IEnumerator _Coroutine;
        private bool _Running;
        private bool _Paused;
        private bool _Stopped;

        public bool Running { get { return _Running; } }
        public bool Paused { get { return _Paused; } }

        public TaskState(IEnumerator coroutine)
        {
            _Coroutine = coroutine;
        }

        public void Pause()
        {
            _Paused = true;
        }

        public void Unpause()
        {
            _Paused = false;
        }

        /// <summary>
        /// CreateTask only wraps the coroutine, so nothing runs until Start is called.
        /// </summary>
        public void Start()
        {
            _Running = true;
            Runner.StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            _Stopped = true;
            _Running = false;
        }

        private IEnumerator CallWrapper()
        {
            // This first yield puts the first step of the wrapped coroutine on the next frame.
            yield return null;
            while (_Running)
            {
                // While the task is paused, each frame passes without advancing the wrapped
                // coroutine. Stop only takes effect at the next check of _Running.
                if (_Paused)
                {
                    yield return null;
                }
                else if (_Coroutine != null && _Coroutine.MoveNext())
                {
                    // Yielding the inner Current lets the runner honour waits such as
                    // WaitForSeconds that the task itself yields.
                    yield return _Coroutine.Current;
                }
                else
                {
                    // A natural end leaves _Stopped false, so Finished receives false; after Stop
                    // it receives true.
                    _Running = false;
                }
            }
            FinishedHandler handler = Finished;
            if (handler != null)
            {
                handler(_Stopped);
            }
        }
    }

    private static TaskManager _Runner;

    private static TaskManager Runner
    {
        get
        {
            // Unity's == on a destroyed object gives true, so a destroyed runner is replaced by a
            // new one.
            if (_Runner == null)
            {
                _Runner = new GameObject("TaskManager").AddComponent<TaskManager>();
            }
            return _Runner;
        }
    }

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        return new TaskState(coroutine);
    }
}
