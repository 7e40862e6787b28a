namespace XPAD
{
    /// <summary>
    /// The kind of a fieldbook note (FieldbookNote.NoteType), written as a short in the job file.
    /// </summary>
    public enum FieldbookNoteType : short
    {
        GeneralNote,
        TEXT_SKETCH,
        Cfg
    }
}
