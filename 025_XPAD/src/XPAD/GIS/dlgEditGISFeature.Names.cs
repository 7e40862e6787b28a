using MIRITIA.Components.UI;

namespace XPAD.GIS
{
    public partial class dlgEditGISFeature
    {
        // The values of the "new" extra (PARAM_GISFEATURE_NEW) that the screens hand over.
        internal const bool PARAM_FROM_UI_YES = true;
        internal const bool PARAM_FROM_UI_NO = false;

        /// <summary>The request codes the features list opens this screen with, to add a feature or edit one.</summary>
        public const int REQUEST_ADD_GIS_FEATURE = BaseActivity.REQUEST_USER_START + 11;
        public const int REQUEST_EDIT_GIS_FEATURE = BaseActivity.REQUEST_USER_START + 12;
    }

    /// <summary>
    /// The names the GIS feature screen takes from the app's screens: its language form, the
    /// ids of its attribute menu, and the extra that names the attribute to edit (the attribute
    /// editor's own key).
    /// </summary>
    public static class Activities
    {
        public static class Params
        {
            public const string ACT_GPROFEATURE = "GIS.Feature";
            public const int GDI_DETAILS = 1;
            public const int GDI_REMOVE = 2;
            public const string PARAM_GISATTRIBUTE_NAME = dlgEditGISAttribute.PARAM_GISATTRIBUTE_NAME;
        }
    }
}
