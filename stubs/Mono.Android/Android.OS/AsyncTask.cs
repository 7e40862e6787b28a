// Stand-in for the Android platform: AsyncTask. OnPreExecute runs at Execute, RunInBackground on a
// worker thread, then OnPostExecute (or OnCancelled once Cancel was called) and progress updates
// are posted to the host's UI loop (Looper). An exception of RunInBackground stops the app as on
// Android: it is thrown again on the UI loop, where the host reports it.
using System;
using System.Threading;

namespace Android.OS
{
    public enum AsyncTaskStatus { Pending = 0, Running = 1, Finished = 2 }

    public abstract partial class AsyncTask : Java.Lang.Object
    {
        protected Thread worker;
        int cancelled;
        public AsyncTaskStatus GetStatus() => status;
        protected AsyncTaskStatus status = AsyncTaskStatus.Pending;
        public bool IsCancelled => cancelled != 0;

        public bool Cancel(bool mayInterruptIfRunning)
        {
            if (status == AsyncTaskStatus.Finished || Interlocked.Exchange(ref cancelled, 1) != 0)
                return false;
            if (mayInterruptIfRunning)
                worker?.Interrupt();
            return true;
        }

        protected virtual void OnPreExecute() { }
        protected virtual void OnCancelled() { }
    }

    public abstract partial class AsyncTask<TParams, TProgress, TResult> : AsyncTask
    {
        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPostExecute(TResult result) { }
        protected virtual void OnProgressUpdate(params TProgress[] values) { }
        protected virtual void OnCancelled(TResult result) => OnCancelled();

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            if (status != AsyncTaskStatus.Pending)
                throw new Java.Lang.IllegalStateException("Cannot execute task: the task has already been executed");
            status = AsyncTaskStatus.Running;
            OnPreExecute();
            worker = new Thread(() =>
            {
                TResult result = default(TResult);
                try { result = RunInBackground(@params); }
                catch (ThreadInterruptedException) { }
                catch (Exception e)
                {
                    var error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e);
                    Looper.Post(error.Throw);
                    return;
                }
                Looper.Post(() =>
                {
                    status = AsyncTaskStatus.Finished;
                    if (IsCancelled) OnCancelled(result);
                    else OnPostExecute(result);
                });
            }) { IsBackground = true };
            worker.Start();
            return this;
        }

        protected void PublishProgress(params TProgress[] values)
        {
            if (!IsCancelled)
                Looper.Post(() => OnProgressUpdate(values));
        }
    }
}
