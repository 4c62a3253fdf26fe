/*
 * Starts the given thread as soon as it is constructed, then lets a Unity coroutine yield on it
 * until that thread stops running.
 */
using System.Threading;
using UnityEngine;

public class StartAndWaitForThread : CustomYieldInstruction
{
    Thread m_thread;

    public StartAndWaitForThread(Thread thread)
    {
        m_thread = thread;
        m_thread.Start();
    }

    public override bool keepWaiting //returned value will be checked every frame and while is returning "true" this instruction will wait
    {
        get
        {
            return m_thread.IsAlive;
        }
    }
}
