namespace XPAD.Document
{
    /// <summary>
    /// The kind of a row in the sites list (SiteEntry): a site folder or a text-only message.
    /// </summary>
    public enum DirectoryDataType
    {
        Folder,
        Message
    }
}
