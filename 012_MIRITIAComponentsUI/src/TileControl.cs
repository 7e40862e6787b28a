
/*
 * Declares a click callback signature taking two double coordinates.
 */
namespace MIRITIA.Components.UI
{
    public delegate void EventHandler_OnClick(double dX, double dY);
}
