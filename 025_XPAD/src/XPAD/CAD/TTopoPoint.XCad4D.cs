namespace XPAD.Survey
{
    public partial class TTopoPoint
    {
        /// <summary>Set while the point is the one selected on the drawing's map; a tap on
        /// another marker takes the selection off it.</summary>
        public bool iInMap;
    }
}
