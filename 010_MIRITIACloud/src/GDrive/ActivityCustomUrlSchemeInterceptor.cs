/*
 * Catches the OAuth redirect that the browser sends to the app's custom scheme, passes its URL to
 * the static GDriveAPI.Auth authenticator, and then closes itself at once.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Auth;
using Android.Net;


namespace MIRITIA.Cloud.GDrive
{

    [Activity(Label = "ActivityCustomUrlSchemeInterceptor")]
    [IntentFilter
    (
        new[]{Android.Content.Intent.ActionView},
        Categories = new[]{Intent.CategoryDefault, Intent.CategoryBrowsable},
        DataSchemes = new[]{"it.zalnolix.xpad3", 
            "com.googleusercontent.apps.YOUR_CLIENT_ID",
            "it.zalnolix.xpad3:/oauth2redirect"},
        DataPaths = new[]{"/oauth2redirect"}
    )]

    public class ActivityCustomUrlSchemeInterceptor : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Android.Net.Uri uri_android = Intent.Data;
            // OnPageLoading is given a System.Uri, so the Android URI is rebuilt from its string
            // form.
            System.Uri uri_netfx = new System.Uri(uri_android.ToString());

            // When Auth is null, the redirect is ignored but the activity still finishes.
            if (GDriveAPI.Auth != null)
                GDriveAPI.Auth.OnPageLoading(uri_netfx);

            SetResult(Result.Ok);
            Finish();
        }

    }



}
