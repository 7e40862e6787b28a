using MIRITIA.Components.UI;

namespace XPAD.GIS
{
    public partial class dlgGISAttributeValues
    {
        /// <summary>
        /// The request codes of the screens the values editor opens (the value dialog and the
        /// keyboard), and the value an emptied number field is set to.
        /// </summary>
        private static class Constants
        {
            public const int ONACTIVITYRESULT_DIALOG_ACTIVITY = BaseActivity.REQUEST_USER_START + 1;
            public const int ONACTIVITYRESULT_KEYBOARD = BaseActivity.REQUEST_USER_START + 2;
            public const int DATAEDIT_INT_BLANK_VALUE = 0;
            public const double DATAEDIT_DBL_BLANK_VALUE = 0.0;
        }
    }

    /// <summary>The entries of the values editor's form in the language file, in their order.</summary>
    public static class GISAttributesValuesStrings
    {
        public const int _title = 0;
        public const int _listValues = 1;
        public const int _menuPopupEdit = 2;
        public const int _menuPopupDelete = 3;
        public const int _labelKeyboard = 4;
        public const int _errorValueExists = 5;
        public const int _messageDelete = 6;
    }
}
