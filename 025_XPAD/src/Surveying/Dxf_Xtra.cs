/*
 * Holds two plain data types: a string pair set through its constructor, and a report layout's
 * title, column count and row count.
 */
namespace Surveying
{
    internal struct StringPair
    {
        public string First;
        public string Second;
        
        public StringPair(string first, string second)
        {
            First = first;
            Second = second;
        }
    }
    
    internal class ReportLayout
    {
        public string Title;
        public int Columns;
        public int Rows;
    }
}
