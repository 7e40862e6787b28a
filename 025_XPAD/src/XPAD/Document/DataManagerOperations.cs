namespace XPAD.Document
{
    /// <summary>The operation that the jobs map hands back with a chosen job (IkeyJobListIndexOperation).</summary>
    internal enum DataManagerOperations
    {
        OPEN
    }
}
