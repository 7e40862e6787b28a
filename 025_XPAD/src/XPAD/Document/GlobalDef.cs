namespace XPAD.Document
{
    /// <summary>The mark that ends a text that goes on (a progress caption).</summary>
    internal static class GlobalDef
    {
        public const string ELLIPSIS = "...";
    }
}
