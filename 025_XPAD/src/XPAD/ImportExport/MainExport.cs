/*
 * This activity lets the user pick an export format from a menu, runs the matching export, and
 * then passes the produced files to a share screen. OnCreate loads the localized strings and the
 * layout, then LoadUI aims the default output at a fixed XML filename in the open document's
 * folder and sets up the bottom bar and the tabbed pager. Each menu item built by addMenuItemView
 * carries its export code as its Tag, and MenuItem_Click dispatches on that code. Replies from
 * launched activities arrive in OnActivityResult, keyed by request code. The share intent is built
 * from fields the export steps fill in, so those fields must be set before BuildPathFilename runs.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Util;
using Android.Content.Res;
using Android.Graphics.Drawables;

using Android.Views.Animations;

using Color = Android.Graphics.Color;

using Android.Graphics;

using Android.Net;

using Java.Net;
using Java.IO;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Media;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.ImportExport;

using Surveying;

using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using Android.Webkit;
using Android.Text;
using Path = System.IO.Path; // also the name of a class in Android.Graphics

namespace XPAD.ImportExport
{
	[Activity(Label = "MainExport")]
	public partial class MainExport : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		private const short MENU_ITEM_HEIGHT = 0;

		// 012's AppBarOptions is a set of flags, with no content-view class, title visibility or
		// resource id to give it, so the screen takes the plain app bar.
		public MainExport()
			: base(MIRITIA.Components.UI.AppBarOptions.None)
		{
		}

		#region Private

		#region Constants

		/// <summary>
		/// Export codes serve as menu item tags and as the case labels in MenuItem_Click, so each
		/// must stay distinct. EXPORT_NONE (-1) has no case there.
		/// </summary>
		public const short EXPORT_NONE = -1;
		public const short EXPORT_DXF = 0;
		public const short EXPORT_ASCII = 1;
		public const short EXPORT_GSI = 2;
		public const short EXPORT_LANDXML = 3;
		public const short EXPORT_GOOGLEKML = 4;
		public const short EXPORT_STARNET = 5;
		public const short EXPORT_1200_TOPKO = 6;
        public const short EXPORT_1200_LGE = 7;
        public const short EXPORT_MERIDIANA = 8;
		public const short EXPORT_LEONARDO = 9;
		public const short EXPORT_GEOMAP = 10;
        public const short EXPORT_RTK_LATVIA = 11;
        public const short EXPORT_VZD_LATVIA = 12;
		public const short EXPORT_NETCAD = 13;
		public const short EXPORT_3DSYSTEM = 14;
        public const short EXPORT_GPX = 15;
        public const short EXPORT_REPORT_POLSKI_RTK = 16;
        public const short EXPORT_REPORT_POLSKI_RTK_SUD = 17;
        public const short EXPORT_SHAPEFILE = 18;
        public const short EXPORT_ALRINOR_IDX = 19;
        public const short EXPORT_XPAD_OFFICE = 20;
        public const short EXPORT_SOKKIA_SDR = 21;
        public const short EXPORT_MICROSTATION = 22;
        public const short EXPORT_BRIMETONIS = 23;
        public const short EXPORT_12D = 24;
        public const short EXPORT_N4CE = 25;
        public const short EXPORT_KOF = 26;
        public const short EXPORT_SBG = 27;
        public const short EXPORT_KLI = 28;
        public const short EXPORT_GML = 29;
        public const short EXPORT_MAPA2 = 30;
        public const short EXPORT_LSS = 31;
        public const short EXPORT_MGEO = 32;

		private const short EXPORT_OPTION_1 = 1;
		private const short EXPORT_OPTION_2 = 2;
		private const short EXPORT_OPTION_3 = 3;

		#endregion

		PanelLabelInput filenameInput = null;

		LinearLayout menuView = null;

		internal String[] messages = null;

		/// <summary>
		/// Document currently open in the main activity, taken in LoadUI. Its FilePath decides
		/// where exports are written, and it is passed on to the Polish report exporters.
		/// </summary>
		CommandLineInvoker document = null;
		String exportPath;

		/// <summary>
		/// Files handed to the share screen as the "filenames" extra. Every menu click resets this
		/// to just exportPath.
		/// </summary>
		String[] exportResults = null;

		/// <summary>
		/// Export code of the last menu item clicked, stored before dispatch so the chosen handler
		/// can read it.
		/// </summary>
		short exportType;
		/// <summary>
		/// These three values go to ExportReport under other names: exportedCount as "pointType",
		/// exportFlags as "exportSelection" and exportMode as "descriptorType".
		/// </summary>
		int exportedCount;
		int exportFlags;
		int exportMode;

		internal String[] clickList = null;
		ExportFragment_Standard m_ExportFragment_Standard = null;
		ExportFragment_Desktop m_ExportFragment_Desktop = null;

		/// <summary>
		/// Sent to the share screen as "descFilename" and "imageFilename". Both are cleared on each
		/// menu click so values from an earlier export do not carry over.
		/// </summary>
		String dialogMessage = "";
		String imageFilename = "";

		#region Load Activity

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Strings are loaded before LoadUI because LoadUI reads messages[0] for the title, and
			// the menu handlers use messages[1] and messages[2].
			messages = LanguageManager.LoadStrings("IMPEXP");

			SetContentView(Resource.Layout.ImportExportMain_View);

			LoadUI();
		}

		private void LoadUI()
		{
			exportType = EXPORT_XPAD_OFFICE;
			document = MainActivity.AppActivity.Document;

			// For a document at /data/job/site.xml, the folder is /data/job, and the export target
			// becomes that folder joined with EXPORT_XML_FILENAME.
			String path = Path.GetDirectoryName(document.FilePath);

			exportPath = Path.Combine(path, CommandLineInvoker.EXPORT_XML_FILENAME);

			// Until a format is chosen, the share list holds just the default XML target.
			exportResults = new String[] { exportPath };

			AppBar.Title = messages[0];

			BottomBar.AddButton(BottomBarButton.OK);
			BottomBar.AddButton(BottomBarButton.Share);
			BottomBar.AddButton(BottomBarButton.Cancel);

			// After registration, taps on the bottom bar reach OnBarItemClicked.
			BottomBar.RegisterBarListener(this);

			LoadListPageUI();
		}

		private void LoadListPageUI()
		{
			clickList = new String[] { CommandLineInvoker.EXPORT_XML_FILENAME, "-" };

			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

			// The adapter is attached before SetViewPager so the indicator binds to a pager that
			// already has its pages.
			PageControl = FindViewById<ViewPager>(Resource.Id.ImportExportMain_TabPageControl);
			PageControl.Adapter = PageAdapter;

			Indicator = FindViewById<TabPageIndicator>(Resource.Id.ImportExportMain_TabPageIndicator);
			Indicator.SetViewPager(PageControl);
		}

		#endregion

		#region AppBar/BottomBar Events

		/// <summary>
		/// Only taps from BottomBar are acted on. Position BOTTOM_BUTTON_OK returns Result.Ok to
		/// the caller and closes this screen; other positions have no case in this switch.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				switch(position)
				{
					case ToolBar.BOTTOM_BUTTON_OK:
						SetResult(Android.App.Result.Ok);
						Finish();
						break;
				}
			}
		}

		#endregion

		#region Result Handling

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Request 20 opens the share screen whatever the resultCode is, and data may be null.
			if (requestCode == 20)
			{
				OK();
			}
			else if (requestCode == 30 && resultCode == Android.App.Result.Ok && data != null)
			{
				// Each extra falls back to a default when absent: 0 cast to
				// TImportExportASCIIData, false for the flags and "" for the filename. These
				// values then go unchanged to RunExportByType.
				var dataType = (TImportExportASCIIData)data.GetShortExtra("dataType", (short)0);
				bool option1 = data.GetBooleanExtra("option1", false);
				string filename = data.GetStringExtra("filename") ?? "";
				bool option2 = data.GetBooleanExtra("option2", false);
				bool option3 = data.GetBooleanExtra("option3", false);
				bool option4 = data.GetBooleanExtra("option4", false);

				RunExportByType(dataType, option1, filename, option2, option3, option4);
			}
			else if (requestCode == 50 && data != null)
			{
				// If the reply has no "zipFilename" extra, an empty path is used for the broadcast
				// and the scan below.
				var filenameFullPath = data.GetStringExtra("zipFilename") ?? "";

				// On versions that allow it, this broadcasts a media-mounted intent for the file URI
				// before the scan, so the exported file is announced to the system.
				if (Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
				{
					SendBroadcast(new Intent(Intent.ActionMediaMounted, Android.Net.Uri.Parse("file://" + filenameFullPath)));
				}

				// Scanning the absolute path registers the file with the media store so other apps
				// and USB hosts can see it.
				MediaScannerConnection.ScanFile(this, new[] { new Java.IO.File(filenameFullPath).AbsolutePath }, null, null);
			}
		}

		#endregion

		#region Menu

		/// <summary>
		/// The menuIndex stored as Tag is the export code that MenuItem_Click reads back. The
		/// optional separator is added right after the item, so it sits below that item in the
		/// menu.
		/// </summary>
		internal void addMenuItemView(LinearLayout menu, short menuIndex, String text, bool showSeperator)
		{
			var menuItem = new MenuItem(this)
			{
				Text = text,
				Tag = menuIndex
			};

			menuItem.MenuIcon.Visibility = ViewStates.Gone;

			var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

			menuItem.SetVerticalGravity(GravityFlags.Center);
			menuItem.LayoutParameters = layoutParams;
			menuItem.Click += MenuItem_Click;

			menuItem.SetTextApparance(Resource.Style.TextAppearance_Small_LightTheme_Primary);
			menuItem.SetBackgroundResource(Resource.Drawable.xml_selectable_item_highlight_white);
			// Padding values are passed straight to SetPadding, which takes pixels, so the spacing
			// is not scaled by screen density.
			menuItem.SetPadding(25, 15, 25, 15);

			menu.AddView(menuItem);

			if (showSeperator)
			{
				var separator = new Separator(this, Separator.SeparatorOriantation.orizontal, Resource.Dimension.underline_thick, Resources.GetColor(Resource.Color.theme_purple), 6);
				separator.Tag = "esparador";
				menu.AddView(separator);
			}
		}

		/// <summary>
		/// Handles a tap on any menu item built by addMenuItemView. It resets the share state and
		/// records exportType before choosing a handler, so each handler starts with a clean state.
		/// </summary>
		internal void MenuItem_Click(object sender, EventArgs e)
		{
			var menuItem = (MenuItem)sender;
			var tag = (int)menuItem.Tag;

			exportResults = new String[] { exportPath };
			dialogMessage = "";
			imageFilename = "";

			exportType = (short)tag;

			switch (tag)
			{
				case EXPORT_DXF:
					StartExportDxf();
					break;

				case EXPORT_ASCII:
					StartExportAscii();
					break;

				case EXPORT_GSI:
					StartExportGsi();
					break;

				// The 1200 TOPKO and LGE exports first show a warning built from messages[1] and
				// messages[2]. The export itself runs from the dialog's callback, not here.
				case EXPORT_1200_TOPKO:
					MIRITIA.Messages.MessageWarningOK(this,
							 messages[1], messages[2],
							 new MIRITIA.Messages.MessageProc(StartTopkoExport), true);
					break;

				case EXPORT_1200_LGE:
					MIRITIA.Messages.MessageWarningOK(this,
							 messages[1], messages[2],
							 new MIRITIA.Messages.MessageProc(StartLgeExport), true);
					break;

				case EXPORT_LANDXML:
					StartLandXmlExport();
					break;

				case EXPORT_GOOGLEKML:
					OpenKmlExport();
					break;

				case EXPORT_STARNET:
					StartStarNetExport();
					break;

				case EXPORT_MERIDIANA:
					StartMeridianaExport();
					break;

				case EXPORT_LEONARDO:
					StartLeonardoExport();
					break;

				case EXPORT_GEOMAP:
					StartGeoMapExport();
					break;

				case EXPORT_RTK_LATVIA:
					StartRtkLatviaExport();
					break;

				case EXPORT_VZD_LATVIA:
					StartLatviaExport();
					break;

				case EXPORT_NETCAD:
					StartNetCadExport();
					break;

				case EXPORT_3DSYSTEM:
					StartSystem3DExport();
					break;

				case EXPORT_GPX:
					StartGpxExport();
					break;

				// The two Polish RTK reports run at once through a new TRKPolskiExport, built from
				// the current exportPath, document and messages.
				case EXPORT_REPORT_POLSKI_RTK:
					new TRKPolskiExport(this, exportPath, document, messages).ExportReportPolskiGPS();
					break;

				case EXPORT_REPORT_POLSKI_RTK_SUD:
					new TRKPolskiExport(this, exportPath, document, messages).ExportReportPolskiGPS_Sud();
					break;

				// Shapefile, KLI and LSS open a further menu instead of exporting right away. A
				// tag with no case here changes nothing beyond the reset state and exportType.
				case EXPORT_SHAPEFILE:
					ShowExportTypeMenu();
					break;

				case EXPORT_ALRINOR_IDX:
					StartAlrinorExport();
					break;

				case EXPORT_SOKKIA_SDR:
					StartSokkiaExport();
					break;

				case EXPORT_XPAD_OFFICE:
					StartDefaultExport();
					break;

				case EXPORT_MICROSTATION:
					StartMicroStationExport();
					break;

				case EXPORT_BRIMETONIS:
					StartBrimetoNisExport();
					break;

				case EXPORT_12D:
					StartT12DExport();
					break;

				case EXPORT_N4CE:
					StartN4ceExport();
					break;

				case EXPORT_KOF:
					StartKofExport();
					break;

				case EXPORT_SBG:
					StartSbgExport();
					break;

				case EXPORT_KLI:
					ShowKliMenu();
					break;
				case EXPORT_GML:
					StartGmlExport();
					break;
				case EXPORT_MAPA2:
					StartMapaExport();
					break;
				case EXPORT_LSS:
					ShowLssMenu();
					break;
				case EXPORT_MGEO:
					StartMgeoExport();
					break;
			}
		}

		#endregion

		#region Procedures
		#region DXF Export

		/// <summary>
		/// Starts ExportReport with request code 10. It passes the XML path, the type code as a
		/// short, and the three export settings fields.
		/// </summary>
		private void callDxfExportView(String xmlFilePath, ImportExportType typeCode)
		{
			Intent intent = new Intent(this, typeof(ExportReport));

			intent.PutExtra("xpadFilename", xmlFilePath);
			intent.PutExtra("typeCode", (short) typeCode);
			intent.PutExtra("pointType", exportedCount);
			intent.PutExtra("exportSelection", exportFlags);
			intent.PutExtra("descriptorType", exportMode);

			StartActivityForResult(intent, 10);
		}

		/// <summary>
		/// An empty filename means BuildPathFilename adds no "zipFilename" extra, and keepFile is
		/// false.
		/// </summary>
		private void OK()
		{
			BuildPathFilename("", false);
		}

		private void OK(String filenameFullPath, Boolean keepFile)
		{
			BuildPathFilename(filenameFullPath, keepFile);
		}

		private void BuildPathFilename(String filenameFullPath, bool keepFile)
		{
			Intent intent = new Intent(this, typeof(ShareFileActivity2));

			intent.PutExtra("filenames", exportResults);

			// "zipFilename" is added only when a path was given, so a call from OK() sends just
			// the list and the description fields.
			if (filenameFullPath.Length > 0)
			{
				intent.PutExtra("zipFilename", filenameFullPath);
			}

			intent.PutExtra("descFilename", dialogMessage);
			intent.PutExtra("imageFilename", imageFilename);
			intent.PutExtra("keepFile", keepFile);

			// Request code 50 sends the share screen's reply to the media-scan branch of
			// OnActivityResult.
			StartActivityForResult(intent, 50);
		}

		#endregion
		#endregion

		#endregion
	}
}
