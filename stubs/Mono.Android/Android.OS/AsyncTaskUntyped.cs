// Stand-in for the Android platform: the untyped AsyncTask.Execute (Java's execute over Java objects),
// which hands its arguments to the typed task behind it.
namespace Android.OS
{
    public abstract partial class AsyncTask
    {
        public AsyncTask Execute(params Java.Lang.Object[] @params) => ExecuteUntyped(@params);

        internal virtual AsyncTask ExecuteUntyped(Java.Lang.Object[] @params) =>
            throw new System.NotSupportedException("AsyncTask without a typed RunInBackground");
    }

    public abstract partial class AsyncTask<TParams, TProgress, TResult>
    {
        internal override AsyncTask ExecuteUntyped(Java.Lang.Object[] @params) => Execute(@params);
    }
}
