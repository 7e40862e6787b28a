// Stand-in for the Android platform: MediaPlayer. There is no audio output: a prepared player
// "plays" by finishing at once, so Completion runs on Start.
using System;

namespace Android.Media
{
    public partial class MediaPlayer : Java.Lang.Object
    {
        string source;
        public event EventHandler Completion;
        public bool IsPlaying { get; private set; }

        public virtual void Reset() { source = null; IsPlaying = false; }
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
            Completion?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Stop() { IsPlaying = false; }
        public virtual void Release() { source = null; }
    }
}
