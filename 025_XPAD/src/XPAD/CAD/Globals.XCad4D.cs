namespace XPAD
{
    public static partial class Globals
    {
        /// <summary>The request code under which the drawing opens the offline map dialog; its
        /// result handler takes the dialog's answer under the same number.</summary>
        public const int REQUEST_CREATE_MAP_RESULT = (int)XPAD.CAD.XCad4DActivity.ConstantCons.XCAD4D_MapDownl;
    }
}
