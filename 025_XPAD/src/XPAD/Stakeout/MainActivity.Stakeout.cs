namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>
        /// The stakeout's own settings kept for the session: the number of equal intervals that
        /// the interval dialog (dlgStakeoutInterval) starts from, one by default (its least).
        /// </summary>
        public class TStakeoutController
        {
            public int ManualIntervals = 1;
        }

        public TStakeoutController StakeoutController = new TStakeoutController();
    }
}
