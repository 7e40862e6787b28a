/*
 * Callback delegates and the cloud provider enum, where None is -1.
 */
namespace MIRITIA.Cloud
{
	public delegate void EventHandler_AuthComplete ();
	public delegate string[] OnLanguageStringsEventHandler ();

	public enum CloudServerType
	{
		None = -1,
		DropBox = 0,
		SkyDrive = 1,
		GDrive = 2
	};
}
