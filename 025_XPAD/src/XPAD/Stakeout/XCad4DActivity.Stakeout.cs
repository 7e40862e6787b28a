namespace XPAD.CAD
{
    public partial class XCad4DActivity
    {
        // The mode the stakeout list opens the drawing in ("draw station"), under the key it
        // passes it by.
        internal const string TAG_DXFMODE = "DXFMODE";
        internal enum DXFMODE : short { Stakeout = 1 }
    }
}
