namespace XPAD
{
    /// <summary>
    /// One entry of the main page's command menus: its text and the command it runs
    /// (MainActivity.AddMenuCommand builds them, MainPageFragment's adapters show them).
    /// </summary>
    public class CmdMenuItem : Java.Lang.Object
    {
        public string Text;
        public int Command;
    }
}
