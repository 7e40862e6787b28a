namespace XPAD.Document
{
    /// <summary>
    /// The measure data that a job opened from the jobs calendar carries to the screen that opens it
    /// (the "typeOfMeasure" extra); the calendar passes None, as it hands on no measures.
    /// </summary>
    public static class ModellingData
    {
        public enum MeasureType
        {
            None
        }
    }
}
