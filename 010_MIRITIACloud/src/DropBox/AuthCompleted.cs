/*
 * Delegate type for handling a Xamarin.Auth authenticator completion event.
 */
namespace MIRITIA.Cloud.DropBox
{
	public delegate void AuthCompleted (object sender, Xamarin.Auth.AuthenticatorCompletedEventArgs e);
}
