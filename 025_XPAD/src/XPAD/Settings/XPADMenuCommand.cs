using System;

namespace XPAD.Settings
{
    /// <summary>
    /// One command of an application menu (XPADMenu): its id, caption, whether the administrator
    /// left it enabled and whether its module is active.
    /// </summary>
    public class XPADMenuCommand : Java.Lang.Object
    {
		public int Command;
		public string Caption;
		public bool Enabled;
		public bool ModuleActive;

		public XPADMenuCommand(int command, string caption, bool moduleActive)
		{
			Command = command;
			Caption = caption;
			Enabled = true;
			ModuleActive = moduleActive;
		}
	}
}
