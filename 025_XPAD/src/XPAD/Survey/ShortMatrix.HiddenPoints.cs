namespace Surveying
{
    /// <summary>
    /// The job's distance digits (M11, see ShortMatrix.cs) under the name the hidden-point
    /// screens give the laser's short distances: the matrix has no other cell for distances.
    /// </summary>
    public partial struct ShortMatrix
    {
        public short SmallDistanceDigits { get { return M11; } set { M11 = value; } }
    }
}
