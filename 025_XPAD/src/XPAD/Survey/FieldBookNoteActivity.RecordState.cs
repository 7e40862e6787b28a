namespace XPAD.Survey
{
    public partial class FieldBookNoteActivity
    {
        /// <summary>
        /// The state of the note being edited, as the note pages (Note_Page1Fragment,
        /// Note_Page2Fragment) test it: NoteNew fills a page from the note on its first showing.
        /// </summary>
        internal enum StateOfRecord
        {
            NoteNew = 1,
        }
    }
}
