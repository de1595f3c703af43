/*
 * Thin handle over a TaskManager.TaskState: it forwards start, stop and pause calls and relays
 * Finished with the manual flag.
 */
using System.Collections;

/// <summary>
/// A wrapper around TaskManager.TaskState to provide a nicer interface to things.
/// </summary>
public class Task
{
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;

    private TaskManager.TaskState task;

    public bool Running { get { return task.Running; } }
    public bool Paused { get { return task.Paused; } }


    /// <summary>
    /// Starts immediately unless autoStart is false, in which case Start must be called.
    /// </summary>
    public Task(IEnumerator c, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        task.Finished += TaskFinished;
        if (autoStart)
        {
            Start();
        }
    }

    public void Start()
    {
        task.Start();
    }

    public void Stop()
    {
        task.Stop();
    }

    public void Pause()
    {
        task.Pause();
    }

    public void Unpause()
    {
        task.Unpause();
    }

    private void TaskFinished(bool manual)
    {
        // The event is copied to a local first, so it cannot change between the test and the call.
        var handler = Finished;
        if (handler != null)
        {
            handler(manual);
        }
    }
}
