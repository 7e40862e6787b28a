namespace XPAD.Document
{
    /// <summary>
    /// The positions of the external documents screen's texts in its language form.
    /// </summary>
    public enum ProjEnums
    {
        RS_Import,
        RS_EmptyCollection,
        RS_Delete,
        RS_LinkToFile,
        RS_Load,
        RS_Unload,
        RS_ImportDXF,
        RS_ImportGEOTIFF,
        RS_ImportXPAD,
        RS_TemplateSelect,
        RS_SameProjectFile,
        RS_SelectAnotherFile,
        RS_Message1,
    }
}
