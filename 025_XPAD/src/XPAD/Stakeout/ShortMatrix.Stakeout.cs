namespace Surveying
{
    /// <summary>The job's distance digits under the name the stakeout screens read them by.</summary>
    public partial struct ShortMatrix
    {
        public short DecDigits { get { return M11; } set { M11 = value; } }
    }
}
