namespace XPAD.Settings
{
    /// <summary>
    /// The XDoButton settings page's texts: ID gives their positions in the instruments page's language form.
    /// </summary>
    public static class MlspLib
    {
        public enum ID
        {
            Control,
            NoXDoButtonsAvailable,
            Discovery,
            SearchingXDoButtons,
            Internet,
            InternetNotAvaible,
            RenameRunway,
            Forget,
            Disable,
            Enable,
            Ident,
            Name,
            NameExists,
            ChooseAnotherName,
            RenameAgain,
            InvalidName,
        }
    }
}
