namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Buttons for the bottom bar; Space is listed among the buttons, so it occupies a slot like
    /// any other.
    /// </summary>
    public enum BottomBarButton
    {
        None,
        Back,
        Option,
        OK,
        Cancel,
        Space,
        Add,
        Undo,
        Save,
        Next,
        Refresh,
        Search,
        Delete,
        Share,
        Down,
        Up,
        Select,
        Edit,
        Play,
        Stop,
        Download,
        Photo,
        // The help button (dlgCreateOfflineMap in 015 adds it).
        Help,
        // The stakeout and road screens' buttons; they have no built-in icon, so they show
        // their text (or the image they are given).
        Location,
        Cad,
        Stakeout,
        Point,
        Print,
        Load,
        Reverse,
        ButtonCollapse,
        ButtonStakeout,
        ButtonMobileCoord
    }
}
