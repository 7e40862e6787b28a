// Stand-in for the Android platform: AsyncTask's Execute over Java objects (each argument handed on
// as the task's parameter type, as Java's untyped execute does).
using System;

namespace Android.OS
{
    public abstract partial class AsyncTask<TParams, TProgress, TResult>
    {
        public AsyncTask<TParams, TProgress, TResult> Execute(params Java.Lang.Object[] @params) => Execute(Array.ConvertAll(@params, p => (TParams)(object)p));
    }
}
