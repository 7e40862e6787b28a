namespace XPAD.Surfaces
{
    /// <summary>
    /// The new-surface screen's buttons: the bottom bar's page arrows at the positions that
    /// dlgNewSurface.OnBarItemClicked gives them (0 previous, 1 next), and the entries of the
    /// points page's action menu that DispatchToolbarAction acts on.
    /// </summary>
    public enum XDoButtons
    {
        LeftArrow = 0,
        RightArrow = 1,
        Branton = 2,
        Refresh = 3
    }

    /// <summary>The points page's entry of the screen's language form (Labels), after those of MIRITIA.Mobile.Resources.</summary>
    public enum DialogCaption
    {
        NameString = 6
    }
}
