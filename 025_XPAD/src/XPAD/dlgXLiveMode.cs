namespace XPAD
{
    /// <summary>
    /// How dlgXLive is opened (its PARAM_MODE extra): a new session, or the mini chat, which
    /// skips the group existence check at connection.
    /// </summary>
    public enum dlgXLiveMode : short
    {
        New = 0,
        MiniChat = 1,
    }
}
