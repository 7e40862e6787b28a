namespace XPAD.Roads
{
    /// <summary> Indices of the road axis screen's strings (AxisActivity.strList) that its widenings page shows. </summary>
    internal static class XPADDeclares
    {
        internal const int msgInformationList = 710;
        internal const int msgNoWideningsDataTable = 711;
        internal const int msgOptionDelete = 712;
        internal const int msgWarningDeleteWidening = 713;
    }
}
