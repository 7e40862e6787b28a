using System;
using MIRITIA.Components.UI;

namespace XPAD.GIS
{
    /// <summary>
    /// Activity that edits the list of values of a GIS attribute.
    /// </summary>
    [Android.App.Activity(Label = "dlgGISAttributeValues")]
    public partial class dlgGISAttributeValues : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Activity parameter id for the type of attribute.
        /// </summary>
        public const string PARAM_GISATTRIBUTE_TYPE = "_type";

        /// <summary>
        /// Activity parameter id for the check for the min value.
        /// </summary>
        public const string PARAM_GISATTRIBUTE_CHECKMIN_VALUE = "_CheckMinValue";

        /// <summary>
        /// Activity parameter id for the check for the max value.
        /// </summary>
        public const string PARAM_GISATTRIBUTE_CHECKMAX_VALUE = "_CheckMaxValue";

        /// <summary>
        /// Activity parameter id for the min value for a integer or double attribute.
        /// </summary>
        public const string PARAM_GISATTRIBUTE_MIN_VALUE = "_minValue";

        /// <summary>
        /// Activity parameter id for the max value for a integer or double attribute.
        /// </summary>
        public const string PARAM_GISATTRIBUTE_MAX_VALUE = "_maxValue";

        /// <summary>
        /// Positions of the bottom bar buttons, in the order InitControls adds them;
        /// OnBarItemClicked compares against the literals 0 and 1 rather than these names, so both
        /// places must change together.
        /// </summary>
        private const short BottomBarItem_Ok = 0;
        private const short BottomBarItem_AddValue = 1;

        /// <summary>
        /// Action ids of the popup menu of the values list.
        /// </summary>
        private const short PopupValuesMenu_Edit = 1;
        /// <summary>
        /// These ids travel through OnPopUpMenuItemClick as actionId, and each must stay distinct
        /// from the other.
        /// </summary>
        private const short PopupValuesMenu_Delete = 2;

        /// <summary>
        /// Add and edit are told apart by the request code passed to StartActivityForResult, not by
        /// these values.
        /// </summary>
        private const short ValueAction_Add = 1;
        private const short ValueAction_Edit = 2;

        /// <summary>
        /// The control with the dialog title.
        /// </summary>
        private Android.Widget.TextView _labelDlgTitle;

        /// <summary>
        /// The control with the attribute values.
        /// </summary>
        private Android.Widget.ListView _listView;

        /// <summary>
        /// The adapter of the attribute values list.
        /// </summary>
        private GISValuesAdapter GISListValmuesAdapter;

        /// <summary>
        /// The edition controls for the values.
        /// </summary>
        private TextEdit _valueString;
        /// <summary>
        /// Only the editor matching _typeAttribute is created; the other two stay null for the life
        /// of the activity.
        /// </summary>
        private IntegerEdit _valueInt;
        private DoubleEdit _valueDbl;

        /// <summary>
        /// The active document.
        /// </summary>
        private Surveying.CommandLineInvoker AppState;

        /// <summary>
        /// The edited attribute.
        /// </summary>
        private GISAttribute _attribute;

        /// <summary>
        /// True if the values have been changed.
        /// </summary>
        private bool _dataChanged;

        /// <summary>
        /// The parameters of the activity.
        /// </summary>
        private GISAttributeType _typeAttribute;
        /// <summary>
        /// The integer pair is read only for Integer attributes and the double pair only for Double
        /// attributes; otherwise they keep their default of zero.
        /// </summary>
        private int _minIntValue;
        private int _maxIntValue;
        private double _minDblValue;
        private double _maxDblValue;
        private bool _checkMinValue;
        private bool _checkMaxValue;

        /// <summary>
        /// The popup menu of the values list.
        /// </summary>
        private PopupMenu _popupListAttributeValues;

        /// <summary>
        /// The language strings.
        /// </summary>
        private string[] CellLabels;

        /// <summary>
        /// Constructor
        /// </summary>
        public dlgGISAttributeValues() : base(MIRITIA.Components.UI.AppBarOptions.None) { }

        /// <summary>
        /// First callback during the activity life-cycle.
        /// </summary>
        /// <param name="bundle">The bundle.</param>
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // it loads all language strings
            CellLabels = MIRITIA.LanguageManager.LoadStrings("GIS.AttributeValues");

            // it gets the active document
            AppState = MainActivity.AppActivity.Document;

            // it gets the parameters
            _typeAttribute = (GISAttributeType)this.Intent.GetIntExtra(PARAM_GISATTRIBUTE_TYPE, (int)GISAttributeType.String);
            // With no extras, the minimum check is on and the maximum check is off, so a caller
            // that sends only a type gets a minimum of zero enforced on numeric values.
            _checkMinValue = this.Intent.GetBooleanExtra(PARAM_GISATTRIBUTE_CHECKMIN_VALUE, true);
            _checkMaxValue = this.Intent.GetBooleanExtra(PARAM_GISATTRIBUTE_CHECKMAX_VALUE, false);
            if (_typeAttribute == GISAttributeType.Integer)
            {
                // Min and max share one extra key with the double case, so the caller must put an
                // int or a double to match the type it sends.
                _minIntValue = this.Intent.GetIntExtra(PARAM_GISATTRIBUTE_MIN_VALUE, 0);
                _maxIntValue = this.Intent.GetIntExtra(PARAM_GISATTRIBUTE_MAX_VALUE, 0);
            }
            else if (_typeAttribute == GISAttributeType.Double)
            {
                _minDblValue = this.Intent.GetDoubleExtra(PARAM_GISATTRIBUTE_MIN_VALUE, 0.0);
                _maxDblValue = this.Intent.GetDoubleExtra(PARAM_GISATTRIBUTE_MAX_VALUE, 0.0);
            }

            // it gets the attribute values
            if (AppState.GISAttributes != null && AppState.GISAttributes.Count > 0)
            {
                // Only the first attribute of the document is edited, and its ListValues is
                // changed in place, so the caller sees edits even before this activity returns.
                _attribute = AppState.GISAttributes[0];

                // The layout is set only on this branch because InitControls looks up views in it;
                // finishing without it leaves nothing to initialize.
                this.SetContentView(Resource.Layout.dlgGISAttributeValues);

                // it initializes thr controls
                InitControls();
            }
            else // error
            {
                // An empty or null attribute list closes the screen at once with no result set,
                // which the caller receives as Canceled.
                this.Finish();
            }
        }

        /// <summary>
        /// The onActivityResult() method notifies this activity about the result returned by the keyboard activity.
        /// </summary>
        /// <param name="requestCode">The request code with which the keyboard activity was started.</param>
        /// <param name="resultCode">The result code by which the keyboard activity was closed.OK or Cancel.</param>
        /// <param name="data">The intent data.</param>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The add flow uses the dialog request code and the edit flow uses the keyboard code;
            // swapping them would store a new value over an existing row or the reverse.
            if (requestCode == Constants.ONACTIVITYRESULT_DIALOG_ACTIVITY)
            {
                if (resultCode == Android.App.Result.Ok)
                {
                    onAddAttributeValue();
                }
            }

            if (requestCode == Constants.ONACTIVITYRESULT_KEYBOARD)
            {
                if (resultCode == Android.App.Result.Ok)
                {
                    // A Canceled keyboard result leaves the list untouched and keeps the editor
                    // contents from the edit.
                    onEditAttributeValue();
                }
            }
        }

        #region ToolBar.IOnBarListener implementation
        /// <summary>
        /// Specifies the callback to be invoked when a bottom bar item has been clicked.
        /// </summary>
        /// <param name="sender">The bar that contains the item that has been selected.</param>
        /// <param name="position">The position in the bar of the item that has been clicked.</param>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                // The third button, the close icon, has no branch here and does nothing.
                if (position == 0) // OK
                {
                    if (_dataChanged)
                    {
                        // Ok tells the caller the list was changed; Canceled means no add or edit
                        // was confirmed, even though a delete alone also leaves this Canceled.
                        this.SetResult(Android.App.Result.Ok);
                    }
                    else
                    {
                        this.SetResult(Android.App.Result.Canceled);
                    }
                    this.Finish();
                }
                else if (position == 1) // Add Item
                {
                    onAddNewAttributeValue();
                }
            }
        }
        #endregion
    }

}
