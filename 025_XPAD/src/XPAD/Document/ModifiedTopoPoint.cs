namespace XPAD.Document
{
    /// <summary>
    /// A survey point whose position changed, queued in the job (CommandLineInvoker.AddTopoPoint)
    /// until the entities that follow it are updated.
    /// </summary>
    public struct ModifiedTopoPoint
    {
        public uint ID;
        public MIRITIA.Core.XYZPoint Position;
    }
}
