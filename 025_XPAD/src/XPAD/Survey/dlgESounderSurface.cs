/*
 * Collects the settings for a new surface (a name, whether to draw contours, a contour step
 * distance and a contour color) and hands them back to the calling activity as result extras.
 * OnCreate loads the localized strings and sets the layout before Init runs, because Init looks up
 * views by id and reads strings by index. The bottom bar's listener either cancels, or checks the
 * name and returns the values. The contour switch shows or hides the step and color panels. The
 * color button opens a shared ColorDialog whose selection is written back into the color panel.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

using MIRITIA.Components.UI;

namespace XPAD.Survey
{
	[Activity (Label = "dlgESounderSurface")]			
	public class dlgESounderSurface : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener

	{
		// *** Parameters passed in/returned
		public const string PARAM_SURFACE_NAME = "_name";
		/// <summary>
		/// Extra keys under which the OK branch returns its values; the caller must read them with
		/// the same keys.
		/// </summary>
		public const string PARAM_SURFACE_CONTOUR = "_contour";
		public const string PARAM_SURFACE_CONTOUR_STEP = "_contourStep";
		public const string PARAM_SURFACE_CONTOUR_COLOR = "_contourColor";

		private const short INDEX_BUTTON_CANCEL = 0;
		private const short INDEX_BUTTON_OK = 1;

		private PanelLabelInput itemType;
		private PanelTextInput itemName;
		private PanelLabelInput itemDescription;
		private PanelSwitchInput itemContour;
		private PanelDistanceInput itemStep;
		private PanelColorInput itemColor;
		/// <summary>
		/// The strings loaded from resources
		/// </summary>
		internal String[] localizedStrings;

		/// <summary>
		/// References to the active document
		/// </summary>
		internal Surveying.CommandLineInvoker surveyDocument;
		/// <summary>
		/// Dialog to select colors
		/// </summary>
		internal ColorDialog colorDialog;

		public dlgESounderSurface () : base(AppBarOptions.None)
		{
		}
		protected override void  OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			
			// Create your application here
			localizedStrings = MIRITIA.LanguageManager.LoadStrings("dlgESounderSurface");
			
			SetContentView(Resource.Layout.dlgESounderSurface);
			this.Init();
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy ();
		}

		public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
		{
			// Positions follow the order of AddButton calls in Init: 0 is Cancel and 1 is OK. Any
			// other position, such as the third button, matches no case and does nothing here.
			if (sender == BottomBar) {
				switch (position) {
					case 0:
						//
						// Cancelar
						//
						SetResult(Result.Canceled);
						Finish();
						break;
					case 1:
						//
						// OK
						//
						if (CheckName()) {
							// The step is returned in the edit component's value and the color as
							// the panel's short color code.
							Intent intent = new Intent()
								.PutExtra(PARAM_SURFACE_NAME, itemName.EditComponent.Text)
								.PutExtra(PARAM_SURFACE_CONTOUR, itemContour.SwitchComponent.Checked)
								.PutExtra(PARAM_SURFACE_CONTOUR_STEP, itemStep.EditComponent.Value)
								.PutExtra(PARAM_SURFACE_CONTOUR_COLOR, itemColor.Color);
							SetResult(Result.Ok, intent);
							Finish();
						}
						break;
				}
			}
		}
		/// <summary>
		/// Sets the initial values
		/// </summary>
		private void Init()
		{
			// The active document supplies the distance precision used for the step field below.
			surveyDocument = MainActivity.AppActivity.Document;
			
			// The strings are read by fixed index, so the loaded string list must have at least
			// eleven entries.
			AppBar.Title = localizedStrings[3];

			BottomBar.AddButton(BottomBarButton.Cancel); // Cancel
			BottomBar.AddButton(BottomBarButton.OK); 		// OK!
			BottomBar.AddButton(BottomBarButton.GPS);

			BottomBar.RegisterBarListener(this);

			itemType = FindViewById<PanelLabelInput>(Resource.Id.itemType);
			itemName = FindViewById<PanelTextInput>(Resource.Id.itemName);
			itemDescription = FindViewById<PanelLabelInput>(Resource.Id.itemDescription);
			itemContour = FindViewById<PanelSwitchInput>(Resource.Id.itemContour);
			itemStep = FindViewById<PanelDistanceInput>(Resource.Id.itemStep);
			itemColor = FindViewById <PanelColorInput>(Resource.Id.itemColor);

			itemType.Caption = localizedStrings[5];
			itemName.Caption = localizedStrings[6];
			itemDescription.Caption = localizedStrings[7];
			itemContour.Caption = localizedStrings[8];
			itemStep.Caption = localizedStrings[9];
			itemColor.Caption = localizedStrings[10];

			itemContour.SwitchComponent.OnChangedValue += new EventHandler(itemContour_OnChangedValue);
			itemContour.SwitchComponent.Checked = false;
			itemStep.EditComponent.MinValue = 0.01;
			// The number of decimals shown follows the document's distance precision setting.
			itemStep.EditComponent.DecDigits = (int)surveyDocument.Formatting.Precision.Distance;
			itemStep.EditComponent.CheckMinValue = false;
			// The initial contour step is 0.05, with 0.01 given as the minimum.
			itemStep.EditComponent.Value = 0.05;
			itemColor.ButtonColor.Click += new EventHandler(itemColor_Click);
			itemColor.Color = Surveying.EntityLayer.DefaultColor;
			// A single dialog is created here, starting at the layer default color, and reused on
			// every color click.
			colorDialog = new ColorDialog(this, this.Resources.GetDrawable(Resource.Drawable.colorbar), Surveying.EntityLayer.DefaultColor);
			colorDialog.OnSelectedColor += new ColorDialog.EventHandler_SelectedColor(pColorDialog_OnSelectedColor);

			itemName.EditComponent.RequestFocus();
		}
		/// <summary>
		/// Checks if the name is filled or not
		/// </summary>
		private bool CheckName()
		{
			bool blnRet = true;
			
			// Trim makes a whitespace-only name such as "   " count as empty, since it trims to
			// length 0.
			if (itemName.EditComponent.Text.Trim().Length == 0) {
				blnRet = false;
				MIRITIA.Messages.MessageInformationOK(this, localizedStrings[4], localizedStrings[2]);
				itemName.EditComponent.RequestFocus();
			}
			
			return blnRet;
		}
		/// <summary>
		/// Handles selecting a color
		/// </summary>
		private void pColorDialog_OnSelectedColor(int color)
		{
			// The dialog reports an int, and it is narrowed to the panel's short color value.
			itemColor.Color = (short)color;
		}
		/// <summary>
		/// Handles clicking at button color
		/// </summary>
		private void itemColor_Click(object sender, EventArgs e)
		{
			// The dialog opens on the panel's current color, so the last choice is preselected.
			colorDialog.ShowDialogColor(itemColor.Color);
		}
		/// <summary>
		/// Handles changing mark
		/// </summary>
		private void itemContour_OnChangedValue(object sender, EventArgs e)
		{
			ChangeContour();
		}
		/// <summary>
		/// Shows or hides the contour options
		/// </summary>
		private void ChangeContour()
		{
			// Gone removes the step and color panels from the layout entirely rather than just
			// hiding them, so no blank space is left.
			if (itemContour.SwitchComponent.Checked) {
				itemContour.Separator_Visibility = ViewStates.Visible;
				itemStep.Visibility = ViewStates.Visible;
				itemColor.Visibility = ViewStates.Visible;
			} else {
				itemContour.Separator_Visibility = ViewStates.Gone;
				itemStep.Visibility = ViewStates.Gone;
				itemColor.Visibility = ViewStates.Gone;
			}
		}
	}
}
