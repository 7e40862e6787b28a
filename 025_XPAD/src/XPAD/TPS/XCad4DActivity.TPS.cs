namespace XPAD.CAD
{
    public partial class XCad4DActivity
    {
        // What the rotation page opens the drawing for ("Mode" extra): to select a point whose
        // name comes back through the selection callback, or to click a place whose angle comes
        // back as the activity's result.
        internal const int cAction_Main_Select = 1;
        internal const int cAction_Main_Click = 2;
    }
}
