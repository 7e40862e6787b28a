using System;
using Android.Content;
using Flurry.Analytics;
using Java.Lang;

namespace MIRITIA.Components
{
    public class FlurryAnalytics
	{
		private static string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";

		/// <summary>
		/// Inits the flurry.
		/// Create a new FlurryAgent.Builder() and call Build(Context, String) with flurry api key
		/// </summary>
		/// <param name="context">Context.</param>
		public static void Init(Context context) {
			// Build both configures and starts the agent with the key, so the builder is not kept
			// and this should run once before any session call.
			new FlurryAgent.Builder()
				.Build(context, FLURRY_API_KEY);
		}

		/// <summary>
		/// Raises the start session event.
		/// </summary>
		public static void OnStartSession(Context context) {
			FlurryAgent.OnStartSession(context);
		}

		/// <summary>
		/// Raises the end session event.
		/// </summary>
		public static void OnEndSession(Context context) {
			// Pair each OnStartSession with one call here so sessions are closed.
			FlurryAgent.OnEndSession(context);
		}

		/// <summary>
		/// Raises the error event.
		/// </summary>
		public static void OnError(string id, string description, Throwable e) {
			// This takes a Java Throwable, so a .NET exception must be wrapped or converted first.
			FlurryAgent.OnError(id, description, e);
		}
	}
}
