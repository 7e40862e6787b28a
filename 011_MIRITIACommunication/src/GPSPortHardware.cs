/*
 * Declares the callback signature for receiving a mock Android location.
 */
namespace MIRITIA.Communication
{
    #region Delegates
    public delegate void EventHandler_MockLocation(Android.Locations.Location location);
    #endregion Delegates
}
