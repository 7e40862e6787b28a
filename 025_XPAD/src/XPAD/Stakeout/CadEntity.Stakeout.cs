namespace Surveying
{
    public abstract partial class CadEntity
    {
        /// <summary>
        /// The line width (as an index) that a stakeout screen gives the entity it stakes while
        /// it draws it on its plan view (GPSStakeoutObject), and gives back afterwards.
        /// </summary>
        public short LineWidthIndex;
    }
}
