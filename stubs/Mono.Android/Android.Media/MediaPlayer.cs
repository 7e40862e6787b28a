// Stand-in for the Android platform: MediaPlayer. There is no audio output: a started player
// finishes at once, and Completion runs on the host's UI loop, as Android posts it.
using System;

namespace Android.Media
{
    public partial class MediaPlayer : Java.Lang.Object
    {
        string source;
        public event EventHandler Completion;

        // A player already prepared on one of the app's raw resources.
        public static MediaPlayer Create(Android.Content.Context context, int resid) => new MediaPlayer { source = "raw:" + resid };
        public virtual void Reset() { source = null; }
        public virtual void SetDataSource(string path) { source = path; }
        public virtual void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) { source = "fd:" + offset + "+" + length; }
        public virtual void Prepare()
        {
            if (source == null)
                throw new Java.Lang.IllegalStateException("No data source");
        }
        public virtual void Start()
        {
            if (source == null)
                throw new Java.Lang.IllegalStateException("Not prepared");
            Android.OS.Looper.Post(() => Completion?.Invoke(this, EventArgs.Empty));
        }
        // With no audio output a started sound has already ended, so the player is never playing.
        public virtual bool IsPlaying => false;
        public virtual bool Looping { get; set; }
        public virtual void Pause() { }
        public virtual void Release() { source = null; }
    }
}
