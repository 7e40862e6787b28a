/*
 * Keeps an enabled flag for each menu command, plus a password, and persists both to a private
 * file through Java object streams. Load only updates commands already in ApplicationMenu, matched
 * by menu ID and command number, so the menus must be filled first. m_bModified turns true only
 * after a successful Load or Save. Until then the password check and the command queries allow
 * everything. A non-empty admin code from shared preferences always passes the check and clears
 * the stored password.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime;
using System.Collections.Generic;
using Android;
using Android.Util;
using Android.Content;
using Android.Telephony;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Surveying;

namespace XPAD.Settings
{
	public class XPADMenuManager
	{
		public List<XPADMenu> ApplicationMenu;

		/// <summary>
		/// Empty means no admin override; Load fills it from preferences.
		/// </summary>
		private string sAdminCode = "";
		/// <summary>
		/// Holds the entered password with the machine code appended, so it is never compared with
		/// the bare text.
		/// </summary>
		private String m_sPassword;
		private bool m_bModified;
		private string m_sAppID;
		
		public XPADMenuManager() 
		{
			ApplicationMenu = new List<XPADMenu>();
			m_sPassword = "";
			m_bModified = false;
			m_sAppID = LicenseManager.GetMachineCode();
		}

		public bool PasswordExists
		{
			get 
			{
				return (m_sPassword.Length > 0) ;
			}
		}

		public bool CheckPassword(string password)
		{
			// A matching admin code wipes the stored password, so PasswordExists becomes false and
			// a later Save writes it cleared.
			if(sAdminCode.Length > 0 && password == sAdminCode)
			{
				m_sPassword="";
			}

			// Example: with machine code M, SetPassword("abc") stores "abcM", and
			// CheckPassword("abc") builds "abc"+M and compares it with that value.
			if(m_bModified)
				return ((m_sPassword == (password+m_sAppID)) || (sAdminCode.Length > 0 && password == sAdminCode));
			else
				return true;
		}

		public void SetPassword(string password)
		{
			m_sPassword = password+m_sAppID;
		}

		public void Load (Context context)
		{
			m_bModified = false;
			// Read again on every Load, so a changed preference takes effect on the next Load.
			sAdminCode = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private).GetString("MenuAdminCode", "");
			try 
			{
				Java.IO.ObjectInputStream input = new Java.IO.ObjectInputStream(context.OpenFileInput("xpadapplication.dat"));
				// Reads follow the order Save writes: password, menu count, then for each menu its
				// ID, its command count and then command and flag pairs.
				m_sPassword = decodeString(input.ReadUTF());
				int count = input.ReadInt();
				int idcab = 0;
				int idcom = 0;
				bool enabled = false;
				for(int i=0; i<count; i++) 
				{
					idcab = input.ReadInt();
					XPADMenu c = CabeceraGP(idcab);
					if(c!=null)
					{
						int ccom = input.ReadInt();
						for(int j=0; j<ccom; j++)
						{
							idcom = input.ReadInt();
							enabled = input.ReadBoolean();
							XPADMenuCommand comando = ComandoGP(c, idcom);
							// A command number missing from this menu is read and its flag
							// dropped.
							if(comando!=null) comando.Enabled=enabled;
						}
					}
				}
				input.Close();
				// Reached only when the whole file was read; a missing file leaves m_bModified
				// false, so every command reports enabled.
				m_bModified = true;
			}
			catch(Java.IO.IOException e) 
			{
				// Failures are only logged, and fields read before the failure keep their new
				// values.
				int rc = Android.Util.Log.Debug("XDOACTIVITY", e.Message);
			}
		}
		public void Save (Context context)
		{
			try 
			{
				Java.IO.ObjectOutputStream output = new Java.IO.ObjectOutputStream(context.OpenFileOutput("xpadapplication.dat", FileCreationMode.Private));
				output.WriteUTF( encodeString(m_sPassword) );
				output.WriteInt(ApplicationMenu.Count);
				for(int i=0; i<ApplicationMenu.Count; i++)
				{
					output.WriteInt(ApplicationMenu[i].ID);
					output.WriteInt(ApplicationMenu[i].Commands.Count);
					for(int j=0; j<ApplicationMenu[i].Commands.Count; j++)
					{
						output.WriteInt(ApplicationMenu[i].Commands[j].Command);
						output.WriteBoolean( ApplicationMenu[i].Commands[j].Enabled);
					}
				}
				output.Flush();
				output.Close();
				// After a successful write, the stored flags and password start to govern queries
				// even without a Load.
				m_bModified = true;
			}
			catch(Java.IO.IOException e) 
			{
				Android.Util.Log.Debug("XDOACTIVITY", e.Message);
			}
		}

		public void SetAllCommands(bool bEnabled)
		{
			for(int i=0; i<ApplicationMenu.Count; i++)
			{
				for(int j=0; j<ApplicationMenu[i].Commands.Count; j++)
				{
					ApplicationMenu[i].Commands[j].Enabled = bEnabled;
				}
			}
		}

		private XPADMenu CabeceraGP(int idcab)
		{
			XPADMenu xc=null;
			for(int i=0; i<ApplicationMenu.Count; i++)
			{
				if(ApplicationMenu[i].ID == idcab)
				{
					xc = ApplicationMenu[i];
					break;
				}
			}
			return xc;
		}

		private XPADMenu CabeceraGP(string sCab)
		{
			XPADMenu xc=null;
			for(int i=0; i<ApplicationMenu.Count; i++)
			{
				if(ApplicationMenu[i].Caption == sCab)
				{
					xc = ApplicationMenu[i];
					break;
				}
			}
			return xc;
		}

		private XPADMenuCommand ComandoGP(XPADMenu c, int idcomando)
		{
			XPADMenuCommand xc=null;
			for(int j=0; j<c.Commands.Count; j++)
			{
				if(c.Commands[j].Command == idcomando)
				{
					xc = c.Commands[j];
					break;
				}
			}
			return xc;
		}

		public bool CommandEnabled(int command)
		{
			bool bActivado = true;
			if(m_bModified)
			{
				XPADMenuCommand c=null;
				for(int i=0; i<ApplicationMenu.Count; i++)
				{
					// The first menu that holds the command decides; a command found in no menu
					// counts as enabled.
					c = ComandoGP(ApplicationMenu[i], command);
					if(c!=null)
					{
						bActivado = c.Enabled;
						break;
					}
				}
			}
			return bActivado;
		}

		public bool CommandEnabled(int idMenu, int command)
		{
			bool bActivado = true;
			if(m_bModified)
			{
				// An unknown menu ID or command number also yields enabled.
				XPADMenu encontrado = CabeceraGP(idMenu);
				if(encontrado!=null)
				{
					XPADMenuCommand c = null;
					c = ComandoGP(encontrado, command);
					if(c!=null)
					{
						bActivado = c.Enabled;
					}
				}
			}
			return bActivado;
		}


		/// <summary>
		/// If encoding throws, the raw string is written instead.
		/// </summary>
		private string encodeString(string stringToEncode)
		{
			try 
			{
				byte[] data = System.Text.Encoding.ASCII.GetBytes(stringToEncode);
				return System.Convert.ToBase64String(data);
			}
			catch	
			{
				return stringToEncode;
			}
		}
		/// <summary>
		/// Input that is not valid Base64 comes back unchanged, so a plain stored string still
		/// loads.
		/// </summary>
		private string decodeString(string stringToDecode)
		{
			try 
			{
				byte[] data = System.Convert.FromBase64String(stringToDecode);
				return System.Text.Encoding.ASCII.GetString(data);
			}
			catch
			{
				return stringToDecode;
			}
		}

	}
}
