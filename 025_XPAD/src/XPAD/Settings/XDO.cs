using MIRITIA.Components.UI;

namespace XPAD.Settings
{
    /// <summary>
    /// The buttons of the GPS profile editor's bottom bar, in the order its bar listener takes
    /// them (back, Bluetooth pairing, next, save), as the other profile editors add them.
    /// </summary>
    internal static class XDO
    {
        internal static class Buttons
        {
            public const BottomBarButton C_TOOLBAR_BUTTON_HOME = BottomBarButton.Back;
            public const int C_TOOLBAR_BUTTON_BLUETOOTH = Resource.Drawable.Bluetooth;
            public const BottomBarButton C_TOOLBAR_BUTTON_PREV = BottomBarButton.Next;
            public const BottomBarButton C_TOOLBAR_BUTTON_NEXT = BottomBarButton.OK;
        }
    }
}
