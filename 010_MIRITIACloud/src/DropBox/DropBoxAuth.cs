using System;
using System.Security.Cryptography;
using Dropbox.Api;
using Xamarin.Auth;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace MIRITIA.Cloud.DropBox
{
    public class DropBoxAuth
    {
        Activity m_ctx;
        AuthCompleted m_authcomplete;

        public DropBoxAuth(AuthCompleted authcomplete)
        {
            m_authcomplete = authcomplete;
        }        
        public void ShowAuthUI(Activity ctx, string apikey, int resultcode)
        {
            m_ctx = ctx;
            
            // The same redirect URI must be passed here and to the authenticator, or the redirect
            // is never matched.
            var url = DropboxOAuth2Helper.GetAuthorizeUri(OAuthResponseType.Token, apikey, new Uri("https://www.oauth-redirect.example/oauth2callback"), NewOAuthState(), false, false);
			var authenticator = new OAuth2Authenticator(
                                            clientId: apikey,     
                                            scope:"",                         // n.a.
                                            authorizeUrl: url,
                                            redirectUrl: new Uri("https://www.oauth-redirect.example/oauth2callback")  );
            authenticator.AllowCancel = true;
			// Handlers are attached before GetUI so no event fires without a listener.
			authenticator.Completed += Auth_Completed;
			authenticator.Error += Auth_Error;
			authenticator.BrowsingCompleted += Auth_BrowsingCompleted;

            Intent intent = authenticator.GetUI(ctx);

            // Custom Tabs settings are static, so they affect every later native login, not just
            // this one.
            if (authenticator.IsUsingNativeUI)
            {
                // customize custom tabs experience

                // Views Animations
                CustomTabsConfiguration.AreAnimationsUsed = true; // default = true

                // Custom Tabs title
                CustomTabsConfiguration.IsShowTitleUsed = false; // default false (URL is shown); hides the URL and fills the area with HTML page title

                // Custom Tabs HTML page title hiding
                CustomTabsConfiguration.IsUrlBarHidingUsed = false; // default = false

                // Custom Tabs close button icon color (tint)
                CustomTabsConfiguration.IsCloseButtonIconUsed = false;

                // Custom Tabs secondary toolbar
                CustomTabsConfiguration.IsActionButtonUsed = false; // default = false

                // Remove the action on the upper right
                CustomTabsConfiguration.IsActionBarToolbarIconUsed = false;

                // Share menu item
                CustomTabsConfiguration.IsDefaultShareMenuItemUsed = false;

                // Custom menu item name
                CustomTabsConfiguration.MenuItemTitle = null;

                // Toolbar color
                CustomTabsConfiguration.ToolbarColor = Color.Orange;

            }

            // The caller's resultcode comes back in its OnActivityResult.
            ctx.StartActivityForResult(intent, resultcode);

        }

        /// <summary>
        /// 16 random bytes become a 32-character lowercase hex state, e.g. 0A-FF becomes "0aff".
        /// </summary>
        private static string NewOAuthState()
        {
            byte[] bytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }

		void Auth_Error(object sender, AuthenticatorErrorEventArgs ee)
		{
		}

		void Auth_BrowsingCompleted(object sender, EventArgs ee)
		{
		}

		/// <summary>
		/// Unauthenticated results, such as a cancel, never reach the callback.
		/// </summary>
		void Auth_Completed(object sender, AuthenticatorCompletedEventArgs ee)
		{	
			if (!ee.IsAuthenticated) {
				return;
			}

			// Exceptions from the callback are swallowed so they cannot escape the authenticator
			// event.
			try {
                if (m_authcomplete != null)
                    m_authcomplete(sender, ee);
			} catch (Android.OS.OperationCanceledException) {
				return;
			} catch (Exception ) { 
				return;
			}
			
		}
    }
}
