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
        ButtonMobileCoord,
        // The other screens' buttons (files, lists, GPS, TPS targets, COGO), also shown by their
        // text; the COGO point screen hands its input modes on under these names too.
        GPS, Import, Export, ImportExport, Upload, Storage, Sort, Survey, Hourglass, List, Rename,
        Province, PdfFile, ZnInfo, Custom, NewTarget, TPSTargets, TargetInfo, TargetContinuouLock,
        Others, WORK_GO, PARAM_DISABLE, COMPASS_DISABLE, CLOSE_DEACTIVATE, EXTENDEDBUTTON,
        LEFT_BUTTON, RIGHT_BUTTON, VerticalTextButton, VroundedArrow_Left, BARBUTTON_TEXTVIEW,
        BARBUTTON_OK_CANCEL_HELP, MENU_MAP_LEFT,
        MagneticReverse, Magnetic, Laser, ManualReverse, Manual, Coordinates
    }
}
