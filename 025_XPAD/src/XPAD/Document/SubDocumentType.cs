namespace XPAD.Document
{
    /// <summary>
    /// The kind of a sub-document (CadRecord) of a job; written as a short in the job file.
    /// </summary>
    public enum SubDocumentType
    {
        Survey,
        External,
        TTopoSurfaceType,
        dtVolume,
        Axis
    }
}
