/*
 * Menu item layout by line count; unset value is Default.
 */
namespace MIRITIA.Components.UI
{
    public enum MenuItemType
    {
        Default,
        TwoLine,
        ThreeLine
    }
}
