namespace XPAD.Document
{
    /// <summary>
    /// The kind of a row in the jobs, packages and updates lists (JobData).
    /// </summary>
    public enum FileDataType
    {
        File,
        Folder,
        Empty,
        Message,
        Work,
        ProgettoInfo,
        fddApk,
        fddMessage
    }
}
