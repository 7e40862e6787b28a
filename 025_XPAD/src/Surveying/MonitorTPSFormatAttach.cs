/*
 * Lets the user choose which data formats to attach to TPS monitoring data and returns the choice
 * as an encoded string to the calling activity. OnCreate reads the incoming format string, and
 * loadAttachments builds the format list in FRFlist. That list holds six fixed formats followed by
 * schemes loaded for three data kinds, shows it in FmiMenu, and restores the selections from the
 * string. On save, makeFormat walks FRFlist against the menu's selection state to rebuild the
 * string. FRFlist order is shared state: menu indices, FindFormat results and encoded entries all
 * rely on it.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using MIRITIA.Components.UI;
using Surveying;

namespace Surveying
{
	/// <summary>
	/// Pairs a menu label and description with the Key that is written into the format string and
	/// matched by FindFormat.
	/// </summary>
	class FormatItem
	{
		public string Label;
		public string Description;
		public string Key;

		/// <summary>
		/// Empty strings rather than null keep Key usable by ToUpper in FindFormat.
		/// </summary>
		public FormatItem()
		{
			Label = "";
			Key = "";
			Description = "";
		}

		public FormatItem(string aLabel, string aKey, string aDescription)
		{
			Label = aLabel;
			Key = aKey;
			Description = aDescription;
		}
	};
}

namespace XPAD.Monitor
{
	[Activity(Label = "MonitorTPSFormatAttach")]
	public class MonitorTPSFormatAttach : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Keys of the first two fixed formats, written into the format string as "1" and "0".
		/// </summary>
		const short Akimoto1 = (short)1;
		const short GSI7 = (short)0;

		PanelLabelInput FpiLevel;
		RadioGroupMenu FmiMenu;

		List<FormatItem> FRFlist;

		string FdFormat;
		/// <summary>
		/// Localized strings, read by index 0 to 11 for the title, the caption and the format
		/// descriptions.
		/// </summary>
		string[] CellLabels;

		public const string PARAM_DATAFORMAT = "_dataFormat";
		public const string PARAM_DATAFORMAT_TEXT = "_dataFormatText";

		public MonitorTPSFormatAttach() : base(AppBarOptions.None)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			CellLabels = MIRITIA.LanguageManager.LoadStrings("TPSCommon");
			// A missing extra becomes an empty string, so the Split in loadAttachments still works
			// and restores no selection.
			FdFormat = Intent.GetStringExtra(PARAM_DATAFORMAT) ?? "";

			SetContentView(Resource.Layout.MonitorTPSFormatAttach);
			// Must follow SetContentView for FindViewById, and CellLabels and FdFormat must
			// already be set because loadAttachments reads both.
			initializeComponent();
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Position 0 cancels and position 3 saves; other positions are ignored.
			if (sender == BottomBar)
			{
				if (position == 0)
				{
					SetResult(Result.Canceled);
					Finish();
				}
				else if (position == 3)
				{
					string sText;
					FdFormat = makeFormat(out sText);
					var intent = new Android.Content.Intent();
					intent.PutExtra(PARAM_DATAFORMAT, FdFormat);
					intent.PutExtra(PARAM_DATAFORMAT_TEXT, sText);
					SetResult(Result.Ok, intent);
					Finish();
				}
			}
		}

		private void initializeComponent()
		{
			AppBar.Title = CellLabels[0];
			BottomBar.AddButton(Resource.Drawable.TPS_Monitor_Attach);
			BottomBar.AddButton(Resource.Drawable.Save_Format_Attach);
			BottomBar.AddButton(Resource.Drawable.Activate_Attachment_Format);
			BottomBar.RegisterBarListener(this);
			FpiLevel = FindViewById<PanelLabelInput>(Resource.Id.Viewer);
			FmiMenu = FindViewById<RadioGroupMenu>(Resource.Id.FormatAttachMenu);

			FpiLevel.Caption = CellLabels[1];
			loadAttachments();
		}

		private void loadAttachments()
		{
			try
			{
				FmiMenu.Clear();
				FmiMenu.MultiSelect = false;
				var sstrings = FdFormat.Split(new char[1] {(char)0x7f});

				FRFlist = new List<FormatItem>
				{
					new FormatItem(CellLabels[2], Akimoto1.ToString(), CellLabels[3]),
					new FormatItem(CellLabels[4], GSI7.ToString(), CellLabels[5]),
					new FormatItem("Akimoto (Samlan AKML03)", ((short)2).ToString(), CellLabels[6]),
					new FormatItem("Japan (B64 text message)", ((short)3).ToString(), CellLabels[7]),
					new FormatItem("Japan (binary data)", ((short)4).ToString(), CellLabels[8]),
					new FormatItem("Raader Techology ( TPS300/400 OEM)", ((short)5).ToString(), CellLabels[9])
				};

				var lSchemeList = new System.Collections.ArrayList();
				var lImpExp = new MIRITIA.ImportExport.TImpExpASCII(this, MainActivity.AppDataFolder);
				lSchemeList.Clear();

				// Suffixes _MEAS, _PROFILE and _LEDG give distinct keys when a scheme name appears
				// in more than one data kind.
				lImpExp.LoadSchemes(lSchemeList, MIRITIA.ImportExport.TImportExportASCIIData.GiaTPS);
				for (var i = 0; i < lSchemeList.Count; i += 1)
				{
					FRFlist.Add(new FormatItem((string) lSchemeList[i], (string) lSchemeList[i] + "_MEAS",
						CellLabels[10]));
				}

				lSchemeList.Clear();
				lImpExp.LoadSchemes(lSchemeList, MIRITIA.ImportExport.TImportExportASCIIData.GiaTPSProfile);
				for (var i = 0; i < lSchemeList.Count; i += 1)
				{
					FRFlist.Add(new FormatItem((string)lSchemeList[i],
						(string)lSchemeList[i] + "_PROFILE", CellLabels[11]));
				}

				lSchemeList.Clear();
				lImpExp.LoadSchemes(lSchemeList, MIRITIA.ImportExport.TImportExportASCIIData.GiaTPSLedg);
				for (var i = 0; i < lSchemeList.Count; i++)
				{
					FRFlist.Add(new FormatItem((string)lSchemeList[i],
						(string)lSchemeList[i] + "_LEDG", CellLabels[11]));
				}

				// The third argument is false only for the last item.
				for (var i = 0; i < FRFlist.Count; i++)
				    FmiMenu.AddItem(FRFlist[i].Label, FRFlist[i].Description, (i < (FRFlist.Count - 1)),
					    Resources.GetColor(Resource.Color.Black), Resource.Color.Black);

				// Entries are separated by two 0x7f characters, so the split alternates entry and
				// empty piece. For example, "1", char 31, "1", 0x7f, 0x7f splits into "1", char
				// 31, "1" followed by two empty pieces, and stepping by 2 reads the entries. An
				// empty FdFormat yields one piece and is skipped.
				if (sstrings.Length > 1)
				{
					for (var i = 0; i < sstrings.Length; i += 2)
					{
						if (sstrings[i].Length > 1)
						{
							var TPsStrings1 = sstrings[i].Split(new char[1] {(char)31});
							if (TPsStrings1.Length >= 2)
							{
								var iTmp = FindFormat(TPsStrings1[0]);
								if (iTmp >= (short) 0 && iTmp < FRFlist.Count)
								{
									// Only "1" selects; any other flag passes false.
									FmiMenu.SetSelectItem(iTmp, (TPsStrings1[1] == "1"));
								}
							}
						}
					}
				}
			}	
			catch
			{
				return;
			}
		}

		/// <summary>
		/// Returns the index of the first item whose key matches case-insensitively, or -1 if none
		/// does.
		/// </summary>
		private int FindFormat(string sFormat)
		{
			int iFormat = -1;
			for (int i = 0; i < FRFlist.Count; i++)
			{
				if (FRFlist[i].Key.ToUpper() == sFormat.ToUpper())
				{
					iFormat = i;
					break;
				}
			}
			return iFormat;
		}

		/// <summary>
		/// This emits one entry per item in list order, for example "1", char 31, "1", then two 0x7f.
		/// sText lists the selected labels, each ending in CRLF, and is empty when nothing is
		/// selected.
		/// </summary>
		private string makeFormat(out string sText)
		{
			var sformat = "";
			var s1 = "";
			sText = "";

			for (var i = 0; i < FRFlist.Count; i++)
			{
				// Menu index i matches FRFlist[i] because items were added to the menu in list
				// order.
				if (FmiMenu.IsSelected(i))
				{
					s1 = "1";
					sText = sText + FRFlist[i].Label + "\r\n";
				}
				else
				{
					s1 = "0";
				}
				sformat = sformat + FRFlist[i].Key + (char) 31 + s1 + (char) 0x7f + (char) 0x7f;	
			}
			return sformat;
		}
	}
}
