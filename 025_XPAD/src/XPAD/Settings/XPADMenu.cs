/*
 * Holds one menu: a numeric ID, a caption and its command list, which the manager matches by ID
 * when restoring and saving each command's enabled flag.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Java.IO;
using Java;
using Android.Database;
using Android.Database.Sqlite;

namespace XPAD.Settings
{
    public class XPADMenu : Java.Lang.Object
    {
		public int ID;
		public string Caption;
		public List<XPADMenuCommand> Commands;

		public XPADMenu(int id, string caption) 
		{
			ID = id;
			Caption = caption;
			Commands = new List<XPADMenuCommand>();
		}

		public XPADMenu(int id, string caption, IntPtr handle, Android.Runtime.JniHandleOwnership transfer):base(handle, transfer)
		{
			ID = id;
			Caption = caption;
			Commands = new List<XPADMenuCommand>();
		}

		/// <summary>
		/// True when at least one command has ModuleActive set; an empty list, or one where no
		/// command is active, gives false.
		/// </summary>
		public bool HasCommands()
		{
			int count = 0;
			for(int i=0; i<Commands.Count; i++)
			{
				if(Commands[i].ModuleActive)
				{
					count++;
				}
			}
			return (count>0);
		}		
	}

}
