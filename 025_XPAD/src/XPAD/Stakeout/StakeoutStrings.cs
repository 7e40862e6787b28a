namespace XPAD.Stakeout
{
    /// <summary> Indices of the object stakeout's strings (TPSStakeoutObject.VoiceMessages) for its menus and buttons; 0 to 5 are the entries it reads by number. </summary>
    internal enum StakeoutStrings
    {
        Button_StakeOut_Point = 6,
        Button_StakeOut_Point_Description = 7,
        Button_Unset_StakeOut = 8,
        Menu_Point_StakeOut_CAD = 9,
        Menu_Point_StakeOut_List = 10,
        Menu_Point_TakeOut_List = 11,
        Menu_Stake_Reference_Angular = 12,
        Menu_Stake_Reference_Azimuth = 13,
        Menu_Stake_Reference_Linear = 14,
        Menu_Stake_Reference_Point = 15,
        Menu_Stake_Reference_Title = 16,
        Select_Point_StakeOut = 17,
        TPS_Positioning = 18,
    }
}
