/*
 * Declares the constant keys, toolbar item ids and per-instance state of an Android activity that
 * holds a CAD view, a 3D viewer and a map viewer, along with GPS and TPS instrument handles and a
 * set of input panels. Apart from one field initializer and an empty constructor it has no logic.
 * Its fields record selection, live mode, busy flags and text-writing settings for the activity's
 * methods to read and update. Item ids are grouped by numeric range, and some numbers recur
 * between groups.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using MIRITIA.GMaps;

using MIRITIA.Cad;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using XPAD.Survey;
using Surveying;

namespace XPAD.CAD
{
    [Activity(Label = "")]
    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
        #region Constants
        /// <summary>
        /// Equals pi/180, so multiplying a degree value by it gives radians: 90 × MTORAD ≈ 1.5708,
        /// and 180 × MTORAD = pi.
        /// </summary>
        private const double MTORAD = System.Math.PI / 180.0;
        /// <summary>
        /// Public string keys for selection mode, coordinates, Z value and flag, selected object,
        /// zoom target and filter. Each of the eight values is distinct, so no two keys collide.
        /// </summary>
        public const string PARAM_SELECTION_MODE = "_selmode";
        public const string PARAM_SELECTED_X = "_x";
        public const string PARAM_SELECTED_Y = "_y";
        public const string PARAM_SELECTED_Z_VALUE = "_zval";
        public const string PARAM_SELECTED_Z_IS = "_zis";
        public const string PARAM_SELECTED_OBJECT = "_selobj";
        public const string PARAM_ZOOM_TOPOINT = "_zpoint";
        public const string PARAM_SELECTION_FILTER = "_filter";

        //BarItems
        private const int BAR_ITEM_GO_TO_POINT = 100;
        /// <summary>
        /// Ids 100 to 104 cover the go-to and geometric-move items, and 150 to 157 cover the text,
        /// line image, isoline, symbol and element items.
        /// </summary>
        private const int BAR_ITEM_GO_AZIMUTH = 101;
        private const int BAR_ITEM_GO_ANGLE = 102;
        private const int BAR_ITEM_GO_INTERSEC = 103;
        private const int BAR_ITEM_SUBMENU_GEOMOVE = 104;

        private const int BAR_ITEM_TEXTREFERENCE = 150;
        private const int BAR_ITEM_TEXT = 151;
        private const int BAR_ITEM_LINEIMAGE = 152;
        private const int BAR_ITEM_ISOLINE = 153;
        private const int BAR_ITEM_SIMBOL = 154;
        private const int BAR_ITEM_NUTAVERBOSA = 155;
        private const int BAR_ITEM_SUBMENU_GEOCODERS = 156;
        private const int BAR_ITEM_ENDELEMENT = 157;

        //BarItems InsertedPoints
        private const int BAR_ITEM_INS_POINT = 200;
        /// <summary>
        /// Ids 200 to 208 belong to the inserted-point items, 250 to 260 to their construction
        /// options, and 300 to 307 to the file and element items that follow.
        /// </summary>
        private const int BAR_ITEM_INS_GO_TO_POINT = 201;
        private const int BAR_ITEM_INS_GO_AZIMUTH = 202;
        private const int BAR_ITEM_INS_GO_ANGLE = 203;
        private const int BAR_ITEM_INS_GO_INTERSEC = 204;
        private const int BAR_ITEM_INS_SUBMENU_GEOMOVE = 205;
        private const int BAR_ITEM_INS_SUBMENU_EXTRAS = 206;
        private const int BAR_ITEM_INS_UNDO_ADDED = 207;
        private const int BAR_ITEM_INS_LINE_VERTEX = 208;

        #region "Options Letters InsertedPoint"
        private const int BAR_ITEM_INS_CONSTR_OSNAP = 250;
        private const int BAR_ITEM_INS_CONSTR_GLUE = 251;
        private const int BAR_ITEM_INS_CONSTR_GLUE_L = 252;
        private const int BAR_ITEM_INS_CONSTR_GLUE_G = 253;
        private const int BAR_ITEM_INS_CONSTR_GLUE_P = 254;
        private const int BAR_ITEM_INS_CONSTR_GLUE_V = 255;
        private const int BAR_ITEM_INS_CONSTR_AXIS_X = 256;
        private const int BAR_ITEM_INS_CONSTR_AXIS_Y = 257;
        private const int BAR_ITEM_INS_CONSTR_AXIS_Z = 258;
        private const int BAR_ITEM_INS_CONSTR_AXIS_RELATIVE = 259;
        private const int BAR_ITEM_INS_CONSTR_AXIS_LINE = 260;
        #endregion

        private const int BAR_ITEM_INS_OPEN_FILE = 300;
        private const int BAR_ITEM_INS_LIST_FILES = 301;
        private const int BAR_ITEM_INS_USE_LOGIN = 302;
        private const int BAR_ITEM_INS_INSERTCOTE = 303;
        private const int BAR_ITEM_ENDALLELEMENTS = 304;
        private const int BAR_ITEM_STARTELEMENT = 305;
        private const int BAR_ITEM_INS_CONSTR_AXIS_PLANE = 306;
        private const int BAR_ITEM_INS_SUBMENU_FILES = 307;

        //BarItems BrowSelect
        private const int BAR_ITEM_BROWSELECT_CHANGE = 200;
        /// <summary>
        /// These browse-select ids reuse 200 to 204, the same numbers as BAR_ITEM_INS_POINT through
        /// BAR_ITEM_INS_GO_INTERSEC, so a value alone doesn't tell which group it came from.
        /// </summary>
        private const int BAR_ITEM_BROWSELECT_NEXT = 201;
        private const int BAR_ITEM_BROWSELECT_PREV = 202;
        private const int BAR_ITEM_BROWSELECT_FIRST = 203;
        private const int BAR_ITEM_BROWSELECT_LAST = 204;

        //BarItems Deed
        private const int BAR_ITEM_DEED_UNDOLAST = 300;
        /// <summary>
        /// Deed ids 300 to 308 share values with the file and element items above. For example, 300
        /// is also BAR_ITEM_INS_OPEN_FILE.
        /// </summary>
        private const int BAR_ITEM_DEED_UNDORECALC = 301;
        private const int BAR_ITEM_DEED_MANUAL = 302;
        private const int BAR_ITEM_DEED_AUTO = 303;
        private const int BAR_ITEM_DEED_AUTOALL = 304;
        private const int BAR_ITEM_DEED_EDIT = 305;
        private const int BAR_ITEM_DEED_DELETE = 306;
        private const int BAR_ITEM_DEED_ACCEPT = 307;
        private const int BAR_ITEM_DEED_CANCEL = 308;

        /// <summary>
        /// 400 lies outside every other range declared here, so it matches no other id in this
        /// class.
        /// </summary>
        private const int BAR_ITEM_SUBMENU_MORE = 400;

        #region "GoToPoint Options"
        /// <summary>
        /// Ids 100 to 104 here repeat BAR_ITEM_GO_TO_POINT through BAR_ITEM_SUBMENU_GEOMOVE.
        /// </summary>
        private const int BAR_ITEM_SELECTOR_ON_POINT = 100;
        private const int BAR_ITEM_GOTO_SPHERE = 101;
        private const int BAR_ITEM_GOTO_CYLINDRIC = 102;
        private const int BAR_ITEM_GOTO_SPO = 103;
        private const int BAR_ITEM_GOTO_SURFACE = 104;
        private const int BAR_ITEM_GOTO_GEOMETRIC = 105;
        private const int BAR_ITEM_GOTO_GEO_LABEL1 = 106;
        private const int BAR_ITEM_GOTO_GEO_LABEL2 = 107;
        private const int BAR_ITEM_GOTO_GEO_LABEL3 = 108;
        private const int BAR_ITEM_GOTO_GEO_LABEL4 = 109;
        private const int BAR_ITEM_GOTO_GEO_LABEL5 = 110;
        private const int BAR_ITEM_GOTO_ALLPOINTS = 111;
        private const int BAR_ITEM_GOTO_NURBS = 112;
        private const int BAR_ITEM_GOTO_BRINGDTM = 113;
        #endregion
        #endregion

        #region "Variables privadas"
        private CommandLineInvoker surveyContext;

        private bool isInitialized;
        private bool isLoaded;

        //Sensors GPS & TPS
        private GPSReceiver gpsReceiver;
        private TPSInstrument tpsInstrument;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the Android UI thread,
        /// so a handler that touches views has to post back to the UI thread.
        /// </summary>
        internal System.Timers.Timer RefreshTimer;

        private XDouble m_xLayerMinCota;
        private XDouble m_xLayerMaxCota;

        //Actions
        private QuickActionBar acBarGoto;
        private QuickActionBar acBarGeomMove;
        private QuickActionBar acBarInsGeomMove;
        private QuickActionBar acInsBarExtras;
        private QuickActionBar acInsOpenFile;
        private QuickActionBar acInsAutolistFile;

        //CAD
        private XCAD cadView;

        //GL3D
        private GL3DViewer viewer3D;

        //Map
        private OsmMapViewer mapViewer;

        private TTopoPoint selectedTopoPoint;

        private CadEntity selectedEntity;

        /// <summary>
        /// Internal rather than private, so other code in the assembly can read or set whether a
        /// selection is active and which point was chosen.
        /// </summary>
        internal bool IsSelectionActive;
        internal XYZPoint SelectedPoint;

        private XYZPoint referencePoint;

        /// <summary>
        /// Variables para la selección en CAD
        /// </summary>
        private long tickDownSelect;
        private long tickUpSelect;
        private long currentTicks;
        private CADSelectionMode selectionMode;

        /// <summary>
        /// Like every unassigned bool field, these busy, live, autolist-edit and mass-auto flags
        /// start false.
        /// </summary>
        private bool m_bBusyZoomToPoint;
        private bool m_bLiveMode;
        private string[] m_sNombreTablaLive;
        private bool m_bEditarAutolista;
        private bool m_bBusyGetPosition;
        private bool m_bAutoMasivo;
        private List<PageEntry> cadEntities;
        private string title;
        private XYZPoint touchPointMove;
        private bool isXYMove;
        #endregion

        #region Input panels

        /// <summary>
        /// Contendor de todos los paneles para el input
        /// </summary>
        private RelativeLayout inputPanelsContainer;

        /// <summary>
        /// Boolean que indica si la visibilidad del panel de input está activa.
        /// </summary>
        private bool isPanelVisible = false;

        /// <summary>
        /// Input panel para un código 
        /// </summary>
        private PanelTextInput textInputPanel;

        /// <summary>
        /// Input panel para un número entero 
        /// </summary>
        private PanelIntegerInput integerInputPanel;

        /// <summary>
        /// Input panel para un número real
        /// </summary>
        private PanelDoubleInput doubleInputPanel;

        /// <summary>
        /// Input panel para Switches
        /// </summary>
        private PanelSwitchInput switchInputPanel;

        /// <summary>
        /// Input panel para lable 
        /// </summary>
        private PanelLabelInput labelInputPanel;
        /// <summary>
        /// Input panel para nuevo puntos desde botón posición
        /// </summary>
        private PanelTopoPointInput topoPointInputPanel;

        /// <summary>
        /// Input panel para distanxcias
        /// </summary>
        private PanelDistanceInput distanceInputPanel;

        /// <summary>
        /// botón confirmación de los input panels
        /// </summary>
        private CADInputButtons inputButtons;
        #endregion

        internal EventOnExternalTaskRegen ExternalTaskRegen;

        #region "Variables publicas"
        /// <summary>
        /// Public settings for writing text. Height and angle start at 0, the select flag at false
        /// and the text at null until assigned.
        /// </summary>
        public double m_dHeightWriteText;
        public double m_dAngleWriteText;
        public bool m_bSelectObjWriteText;
        public string m_sTextWriteText;
        /// <summary>
        /// Field initializers run when the object is created, before the constructor body, so
        /// StringTable.GetString2(165) is looked up once per activity instance.
        /// </summary>
        private string pathTaskName = StringTable.GetString2(165);
        #endregion

        /// <summary>
        /// Android creates activity instances through a public parameterless constructor. The body
        /// is empty, so every field keeps its initializer or default value.
        /// </summary>
        public XCad4DActivity()
        {
        }
    }
}
