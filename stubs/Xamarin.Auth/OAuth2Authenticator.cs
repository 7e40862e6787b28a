// Stand-in for the Xamarin.Auth sign-in library: OAuth2Authenticator, Account and the Custom Tabs
// settings. No browser and no sign-in server are here: the sign-in screen that GetUI starts
// cancels at once, so the authenticator completes unauthenticated and nobody is signed in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account() { }
        public Account(string username, IDictionary<string, string> properties) { Username = username; if (properties != null) foreach (var kv in properties) Properties[kv.Key] = kv.Value; }
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) { Account = account; }
        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message) { Message = message; }
        public string Message { get; }
        public Exception Exception { get; set; }
    }

    public abstract class Authenticator
    {
        internal static Authenticator Pending;
        public bool AllowCancel { get; set; } = true;
        public bool IsUsingNativeUI { get; protected set; }
        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;
        public event EventHandler BrowsingCompleted;

        /// <summary>The intent of the sign-in screen; its result goes back to the caller.</summary>
        public Intent GetUI(Context context)
        {
            Pending = this;
            return new Intent(context, typeof(SignInActivity));
        }

        public void OnCancelled() { BrowsingCompleted?.Invoke(this, EventArgs.Empty); Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null)); }
        public void OnError(string message) => Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
        /// <summary>A redirect after sign-in; with no sign-in server no redirect carries a token.</summary>
        public virtual void OnPageLoading(Uri url) => OnCancelled();
    }

    public class OAuth2Authenticator : Authenticator
    {
        /// <summary>
        /// getUsernameAsync is dropped in this stub; Xamarin.Auth calls it once a token arrives, to
        /// name the account it builds.
        /// </summary>
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null, bool isUsingNativeUI = false)
        { ClientId = clientId; Scope = scope; AuthorizeUrl = authorizeUrl; RedirectUrl = redirectUrl; IsUsingNativeUI = isUsingNativeUI; }
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null, bool isUsingNativeUI = false)
            : this(clientId, scope, authorizeUrl, redirectUrl, getUsernameAsync, isUsingNativeUI) { ClientSecret = clientSecret; AccessTokenUrl = accessTokenUrl; }
        public string ClientId { get; }
        public string ClientSecret { get; }
        public string Scope { get; }
        public Uri AuthorizeUrl { get; }
        public Uri RedirectUrl { get; }
        public Uri AccessTokenUrl { get; }
    }

    /// <summary>The sign-in screen: no browser is here, so it is cancelled as soon as it opens.</summary>
    [Activity(Label = "SignIn")]
    public class SignInActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var a = Authenticator.Pending;
            Authenticator.Pending = null;
            SetResult(Result.Canceled);
            Finish();
            a?.OnCancelled();
        }
    }

    /// <summary>
    /// Nothing in this stub reads these settings, since no Custom Tab is ever opened; in
    /// Xamarin.Auth they shape the Custom Tab that the native UI shows.
    /// </summary>
    public static class CustomTabsConfiguration
    {
        public static bool AreAnimationsUsed { get; set; } = true;
        public static bool IsShowTitleUsed { get; set; }
        public static bool IsUrlBarHidingUsed { get; set; }
        public static bool IsCloseButtonIconUsed { get; set; }
        public static bool IsActionButtonUsed { get; set; }
        public static bool IsActionBarToolbarIconUsed { get; set; }
        public static bool IsDefaultShareMenuItemUsed { get; set; }
        public static string MenuItemTitle { get; set; }
        public static Android.Graphics.Color ToolbarColor { get; set; }
    }
}
