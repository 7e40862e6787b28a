namespace Surveying
{
    /// <summary>
    /// The job's record file and road axes under the names that the stakeout and road screens
    /// write their records to and read the axes from.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public RecordFile Connection { get { return reader; } }
        public RecordFile SettingsFile { get { return reader; } }
        public RecordFile AppFile { get { return reader; } }
        public RecordFile ConfigurationFilename { get { return reader; } }
        public RecordFile ProjectDatabase { get { return reader; } }
        public RecordFile m_LiteDatabaseXPad { get { return reader; } }
        public RecordFile ConfigFile { get { return reader; } }
        public RecordFile FieldDB { get { return reader; } }
        public RecordFile ApplicationDatabase { get { return reader; } }
        public RecordFile DefPath { get { return reader; } }
        public RecordFile ProjectPath { get { return reader; } }
        public RecordFile Instance { get { return reader; } }
        public RecordFile CurrentJob { get { return reader; } }
        public RecordFile CurrentService { get { return reader; } }
        public RecordFile WorkFolder { get { return reader; } }
        public XPAD.Roads.TAxisList ltrAxes { get { return Axis; } }

        /// <summary>
        /// The road's cross section in hand: the one being staked out (set by the axis stakeout),
        /// else the one opened for editing; the cross-section dialog and the object stakeout read it.
        /// </summary>
        public XPAD.Roads.TCrossSection CurrentCrossSection;
        public XPAD.Roads.TCrossSection m_TempCrossSection { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection Data { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection ActiveStakeoutSurface { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection CurrentSection { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection CrossSection { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
    }
}
