namespace XPAD.Roads
{
    /// <summary> Indices of the road axis screen's strings (AxisActivity.strList) that its road edges page shows; the screen reads entries up to 691 by number. </summary>
    internal enum strListIndexes
    {
        strCmdDel = 700,
        strMsgConfirmDelete = 701,
        strSaving = 702,
        strSections = 703,
        strWaiting = 704,
    }
}
