namespace XPAD
{
    /// <summary>Texts of the map choice's offline WMS page.</summary>
    public static class AppResources
    {
        public const string lblEmptyFileList = "No files";
    }
}
