namespace XPAD.Stakeout
{
    public partial class TPSStakeoutObject
    {
        /// <summary>Runs the bottom bar item that the button's action (click, double click, hold) is set to.</summary>
        private void doOnBarAction(int command)
        {
            OnBarItemClicked(BottomBar, command);
        }

        /// <summary>The items of the reference menu (ShowReferenceMenu), in the menu's order; item 4 opens point selection.</summary>
        private enum ReferenceMenuItem
        {
            HorizontalAngleZero = 0,
            SurfaceAxesLinearDeflection = 1,
            SurfaceAxesAngularDeflection = 2,
            Point = 3
        }

        /// <summary>The views shown beside the values (Navigation): the plan drawing or the map; the panel alone is Default.</summary>
        private static class ValuesInputLayout
        {
            public static class Layout
            {
                public const StakeoutState Plan = StakeoutState.Alternate;
                public const StakeoutState Map = StakeoutState.Extended;
            }
        }

        /// <summary>The stakeout modes whose bottom bar switches between the plan drawing and the map (OnLayoutToggled).</summary>
        private static class BottomBarLayout
        {
            public static class Mode
            {
                public const ObjectStakeoutMode Plan = ObjectStakeoutMode.Polar;
                public const ObjectStakeoutMode Map = ObjectStakeoutMode.DxDy;
            }
        }
    }

    /// <summary>
    /// The extras that the object stakeout hands to the screens it opens and back to its caller;
    /// where the receiving screen reads a key of its own, the key is that one.
    /// </summary>
    public static class ParameterName
    {
        public const string READ_ONLY = "_readOnly";
        public const string FEATURE = "_feature";
        public const string STAKEOUT_SURFACE_ID = XPAD.Surfaces.dlgSelectRefSurface.PARAM_SURFACE_ID;
        public const string PROJECT_VISIBLE = XPAD.Surfaces.dlgSelectRefSurface.PARAM_SURFACE_ALLOWDISPLAY;
        public const string SELECTION_ACTIVITY = "_selectionActivity";
        public const string TAKE_OBJECT_VISIBLE = "_takeObjectVisible";
    }

    /// <summary>The request codes of the screens that the object stakeout opens, each a number of its own.</summary>
    public enum BackActivityResults
    {
        FieldBookNote = 7101,
        Survey = 7102,
        Settings = 7103,
        StakeOutSurface = 7104,
        CAD = 7105,
        BubbleCalibration = 7106
    }

    /// <summary>The ways of picking the point to stake (ShowQuickActions): consecutive, CAD first.</summary>
    public enum StakeoutMethod
    {
        CAD = 0,
        StakeOutList = 1,
        TakeOutList = 2
    }

    /// <summary>What the drawing or the survey list is opened to pick a point for (the SELECTION_ACTIVITY extra).</summary>
    public enum TActivityType : short
    {
        atStakeoutCad = 1,
        atStakeoutList = 2,
        atTakeOutList = 3
    }

    /// <summary>The settings page that the object stakeout opens the settings on (the FEATURE extra).</summary>
    public enum SettingFeature
    {
        TpsPreferencesSettings = 1
    }
}

namespace XPAD.Roads
{
    /// <summary>The request codes of the screens that the TPS road position screen opens, each a number of its own.</summary>
    public enum ActivityEnum
    {
        DIALOG_WHEREIAM_TPS_MANUAL = 7201,
        ACTIVITY_STORE_POINT = 7202,
        DIALOG_TPS_SELECT_TARGET = 7203,
        ACTIVITY_KEYBOARD = 7204,
        DIALOG_TPS_ROBOTIC_SETUP = 7205,
        DIALOG_TPS_MECHANICAL_SETUP = 7206,
        DIALOG_TPS_STATION_SETUP = 7207
    }
}
