// Stand-in for the Flurry analytics service (FlurryAgent). No service is reached: the agent takes the
// calls, keeps whether it was built and how many sessions are open, and sends nothing.
using Android.Content;

namespace Flurry.Analytics
{
    public static class FlurryAgent
    {
        public static bool IsBuilt { get; private set; }
        public static int OpenSessions { get; private set; }

        public static void OnStartSession(Context context) { if (IsBuilt) OpenSessions++; }
        public static void OnEndSession(Context context) { if (OpenSessions > 0) OpenSessions--; }
        public static void OnError(string errorId, string message, Java.Lang.Throwable exception) { }

        public class Builder
        {
            public void Build(Context context, string apiKey) { IsBuilt = !string.IsNullOrEmpty(apiKey); }
        }
    }
}
