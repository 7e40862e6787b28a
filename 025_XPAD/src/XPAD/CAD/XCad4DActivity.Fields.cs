using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;

namespace XPAD.CAD
{
    /// <summary>
    /// The state of the drawing screen that its pieces read and write and that no piece declares.
    /// </summary>
    public partial class XCad4DActivity
    {
        /// <summary>The captions of the screen's buttons (the VGPS_Buttons language strings).</summary>
        private string[] buttonLabels;

        /// <summary>The layout that holds the drawing view.</summary>
        private RelativeLayout cadLayout;

        /// <summary>The quick action bars of the drawing, editing, measuring, export and 3D modes.</summary>
        private QuickActionBar drawActionBar;
        private QuickActionBar editActionBar;
        private QuickActionBar editActionBar2;
        private QuickActionBar measureActionBar;
        private QuickActionBar exportActionBar;
        private QuickActionBar arActionBar;

        /// <summary>Set by a quick action that closes the screen once its task is done.</summary>
        internal bool finishRequested;

        private bool isFilterEnabled;
        private bool view3DNeedsRegen;
        private bool mapNeedsRegen;
        private bool cadNeedsRegen;
        private bool gpsCreatedHere;
        private bool gpsEnabled;
        private bool hasInitialView;

        private int mapLastCount;
        private int view3DLastCount;
        private long lastTicks;

        /// <summary>The instrument angles last shown (horizontal and vertical).</summary>
        private XDouble lastHorizontalAngle;
        private XDouble lastVerticalAngle;

        /// <summary>The last point touched on the drawing.</summary>
        private XYZPoint lastPoint;

        /// <summary>The position and name of the selected point when it was picked, to see if it changed.</summary>
        private XYZPoint currentPoint;
        private string currentLabel;

        /// <summary>The hidden string (109) under which the properties screen is given an entity's
        /// colour, between its layer (100) and line type (118).</summary>
        internal const int ModeCode109 = 109;
    }
}
