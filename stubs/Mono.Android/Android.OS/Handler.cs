// Stand-in for the Android platform: Looper, Handler and Message. The host's UI loop is a queue of
// work items that the launcher (or a test) drains with Looper.RunPending(); off the UI loop, posted
// work runs at once.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed partial class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        static readonly Queue<Action> queue = new Queue<Action>();
        public static Looper MainLooper => main;
        /// <summary>
        /// Every thread gets the main looper here, where Android's myLooper returns null on a
        /// thread that never prepared one.
        /// </summary>
        public static Looper MyLooper() => main;
        public static void Prepare() { }
        public Java.Lang.Thread Thread => Java.Lang.Thread.CurrentThread();

        public static void Post(Action action) { lock (queue) queue.Enqueue(action); }

        /// <summary>Runs the queued UI work, and the work it posts, until the queue is empty.</summary>
        public static int RunPending(int limit = 10000)
        {
            int n = 0;
            while (n < limit)
            {
                Action a;
                lock (queue) { if (queue.Count == 0) break; a = queue.Dequeue(); }
                a(); n++;
            }
            return n;
        }
    }

    public partial class Message : Java.Lang.Object
    {
        public int What;
        public int Arg1;
        public int Arg2;
        public Java.Lang.Object Obj;
        public Bundle Data { get; set; } = new Bundle();
        public Handler Target { get; set; }
        public static Message Obtain() => new Message();
        public static Message Obtain(Handler h, int what) => new Message { Target = h, What = what };
        public static Message Obtain(Handler h, int what, Java.Lang.Object obj) => new Message { Target = h, What = what, Obj = obj };
        /// <summary>
        /// A message with no target is dropped here; Android's sendToTarget throws
        /// NullPointerException.
        /// </summary>
        public void SendToTarget() => Target?.SendMessage(this);
    }

    public partial class Handler : Java.Lang.Object
    {
        readonly Action<Message> callback;
        public Handler() { }
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { callback = handler; }
        public Handler(Looper looper, Action<Message> handler) { callback = handler; }
        public Looper Looper => Looper.MainLooper;

        public virtual void HandleMessage(Message msg) => callback?.Invoke(msg);
        public bool Post(Action action) { Looper.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable r) { Looper.Post(r.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Delay(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) { Delay(r.Run, delayMillis); return true; }
        /// <summary>
        /// Nothing is removed: posted and delayed work still runs, and HasMessages stays false,
        /// unlike Android, which drops pending entries.
        /// </summary>
        public void RemoveCallbacks(Java.Lang.IRunnable r) { }
        public void RemoveCallbacks(Action a) { }
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
        public void RemoveMessages(int what) { }
        public bool HasMessages(int what) => false;
        public Message ObtainMessage() => Message.Obtain(this, 0);
        public Message ObtainMessage(int what) => Message.Obtain(this, what);
        public Message ObtainMessage(int what, Java.Lang.Object obj) => Message.Obtain(this, what, obj);
        public Message ObtainMessage(int what, int arg1, int arg2) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2 };
        public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
        /// <summary>
        /// A message still queued can be sent again here; Android throws IllegalStateException for
        /// one already in use.
        /// </summary>
        public bool SendMessage(Message msg) { msg.Target = this; Looper.Post(() => HandleMessage(msg)); return true; }
        public bool SendEmptyMessage(int what) => SendMessage(Message.Obtain(this, what));
        public bool SendMessageDelayed(Message msg, long delayMillis) { msg.Target = this; Delay(() => HandleMessage(msg), delayMillis); return true; }
        public bool SendEmptyMessageDelayed(int what, long delayMillis) => SendMessageDelayed(Message.Obtain(this, what), delayMillis);

        static readonly HashSet<Timer> timers = new HashSet<Timer>();
        static void Delay(Action action, long delayMillis)
        {
            if (delayMillis <= 0) { Looper.Post(action); return; }
            Timer t = null;
            t = new Timer(_ => { Looper.Post(action); lock (timers) timers.Remove(t); }, null, Timeout.Infinite, Timeout.Infinite);
            lock (timers) timers.Add(t);
            t.Change(delayMillis, Timeout.Infinite);
        }
    }
}
