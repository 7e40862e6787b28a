namespace XPAD.Survey
{
    public partial class FieldBookNoteActivity
    {
        /// <summary>
        /// The positions of this screen's texts in its language form ("dlgNote"); the form's texts
        /// are not in the source, so the positions follow the order the screen uses them in.
        /// </summary>
        static class STR
        {
            public const int new_Note = 0;
            public const int edit_Note = 1;
            public const int note_Page1 = 2;
            public const int note_Page2 = 3;
            public const int edt_num = 4;
        }

        /// <summary>
        /// INV: the note index that means a new note. DIR_SKETCH: the folder of the notes'
        /// sketches, under the job's folder.
        /// </summary>
        static class Constants
        {
            public const int INV = -1;
            public const string DIR_SKETCH = "Sketch";
        }
    }
}
