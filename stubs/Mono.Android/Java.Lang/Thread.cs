// Stand-in for the Android platform: Java.Lang.Thread, IRunnable and Runnable over .NET threads.
using System;

namespace Java.Lang
{
    public partial interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }

    public partial class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action handler) { action = handler; }
        public virtual void Run() => action?.Invoke();
    }

    public partial class Thread : Object, IRunnable
    {
        [ThreadStatic] static Thread current;
        readonly Action action;
        System.Threading.Thread thread;

        public Thread() { }
        public Thread(Action runHandler) { action = runHandler; }
        public Thread(IRunnable runnable) { action = runnable.Run; }

        public string Name { get; set; }
        public bool Daemon { get; set; }
        public bool IsAlive => thread != null && thread.IsAlive;
        public bool IsInterrupted { get; private set; }

        public virtual void Run() => action?.Invoke();
        public void Start()
        {
            // Every thread is background whatever Daemon says, so, unlike Java, none keeps the
            // process alive. A second Start makes a new thread instead of throwing.
            thread = new System.Threading.Thread(() => { current = this; Run(); }) { IsBackground = true, Name = Name };
            thread.Start();
        }
        public void Interrupt() { IsInterrupted = true; thread?.Interrupt(); }
        public void Join() => thread?.Join();
        public void Join(long millis) => thread?.Join(TimeSpan.FromMilliseconds(millis));
        public static Thread CurrentThread() => current ??= new Thread();
        public static void Sleep(long millis) => System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis));
        /// <summary>
        /// This always gives false, while Java returns and clears the current thread's interrupt
        /// flag.
        /// </summary>
        public static bool Interrupted() => false;
    }

    public partial class InterruptedException : Exception
    {
        public InterruptedException() { }
        public InterruptedException(string message) : base(message) { }
    }
}
