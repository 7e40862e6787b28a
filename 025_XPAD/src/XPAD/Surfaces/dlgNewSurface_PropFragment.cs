/*
 * A support-library fragment holds the property form for a new surface: a title, a description
 * box, a type combo, an option combo and a color panel. OnCreateView runs InitData if no host
 * activity was given, then inflates the layout once. It finds the panels, captions them from the
 * host's Labels, hooks the option combo and color button, and calls RestoreState. OnPause copies
 * the description and both combo positions into the last* fields, and RestoreState writes those
 * fields back into the controls. Both lists and the default values depend on the dlgNewSurface
 * host's Labels, so InitData must run before any control is filled.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using MIRITIA.Components.UI;

using Fragment = Android.Support.V4.App.Fragment;

namespace XPAD.Surfaces
{
	// --------------------------------------------------------------------------------------
	#region Definizione Fragment

	public class dlgNewSurface_PropFragment : Fragment
	{

		#region Private Variables

		// parent activity
		dlgNewSurface parentActivity;

		// graphical controls
		PanelLabelInput titleLabel;
		/// <summary>
		/// Internal, so code in the same assembly can reach them; they stay null until the first
		/// OnCreateView finds them in the inflated layout.
		/// </summary>
		internal PanelTextInput descriptionInput;
		internal PanelComboInput typeComboInput;
		internal PanelComboInput optionComboInput;
		internal PanelColorInput colorInput;

		// data
		ArrayList typeList;
		/// <summary>
		/// Item sources for the two spinners, built in InitData; RestoreState passes the same list
		/// objects to SetSpinner each time.
		/// </summary>
		ArrayList optionList;

		// temporary data
		string lastDescription;
		/// <summary>
		/// Cached form values, seeded in InitData and refreshed in OnPause, that RestoreState
		/// pushes back into the controls.
		/// </summary>
		int lastTypeIndex;
		int lastOptionIndex;
		short lastColor;

		/// <summary>
		/// Kept after the first inflate, so later OnCreateView calls return this view unchanged and
		/// skip the whole setup block.
		/// </summary>
		public View view;

		#endregion
		#region Costruttori

		/// <summary>
		/// The parameterless constructor leaves parentActivity and both lists null; OnCreateView then
		/// fills them from the host activity.
		/// </summary>
		public dlgNewSurface_PropFragment()
		{
		}

		/// <summary>
		/// Fills the lists from the given activity at once, so OnCreateView later skips its
		/// InitData call.
		/// </summary>
		public dlgNewSurface_PropFragment(dlgNewSurface activity)
		{
			InitData(activity);
		}

		/// <summary>
		/// Sets parentActivity first, because every Labels lookup below reads it; calling it again
		/// rebuilds both lists and resets the cached values.
		/// </summary>
		private void InitData(dlgNewSurface activity)
		{

			// initialize data
			parentActivity = activity;
			typeList = new ArrayList();
			{ var withBlock = typeList;
			// Two type entries; their order fixes the positions that lastTypeIndex refers to.
			withBlock.Add(parentActivity.Labels[Surveying.ResourceIds.GetInt(274121)]);
			withBlock.Add(parentActivity.Labels[Surveying.ResourceIds.GetInt(274125)]); }
			optionList = new ArrayList();
			{ var withBlock = optionList;
			// Four option entries; OptionCombo_ItemSelected compares the chosen position with a
			// resource value.
			withBlock.Add(parentActivity.Labels[Surveying.ResourceIds.GetInt(274129)]);
			withBlock.Add(parentActivity.Labels[Surveying.ResourceIds.GetInt(274133)]);
			withBlock.Add(parentActivity.Labels[Surveying.ResourceIds.GetInt(274137)]);
			withBlock.Add(parentActivity.Labels[Surveying.ResourceIds.GetInt(274141)]); }

			// The description starts empty, while the start indices and color come from resource
			// values.
			lastDescription = "";
			lastTypeIndex = Surveying.ResourceIds.GetInt(274145);
			lastOptionIndex = Surveying.ResourceIds.GetInt(274149);
			lastColor = (short)Surveying.ResourceIds.GetInt(274153);
		}

		#endregion
		#region Metodi di gestione del Fragment

		// ---------------------------------------------------------
		public override void OnPause()
		{

			// base form
			base.OnPause();

			// save value
			lastDescription = descriptionInput.EditComponent.Text;
			// Storing positions lets a later RestoreState reselect the same entries in the
			// spinners.
			lastTypeIndex = (int)typeComboInput.ComboComponent.SelectedItemPosition;
			lastOptionIndex = (int)optionComboInput.ComboComponent.SelectedItemPosition;

		}

		// ---------------------------------------------------------
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			// Covers the parameterless constructor by casting the host Activity to dlgNewSurface;
			// any other host type throws InvalidCastException.
			if (parentActivity == null)
				InitData((dlgNewSurface)Activity);

			// The panels are found and the handlers added only inside this block, so a second call
			// does not add them twice.
			if (view == null)
			{

				// inflate
				view = inflater.Inflate(Surveying.ResourceIds.GetInt(274053), container, Surveying.ResourceIds.GetInt(274057) != 0);

				// initialize controls
				titleLabel = view.FindViewById<PanelLabelInput>(Surveying.ResourceIds.GetInt(274061));
				descriptionInput = view.FindViewById<PanelTextInput>(Surveying.ResourceIds.GetInt(274065));
				typeComboInput = view.FindViewById<PanelComboInput>(Surveying.ResourceIds.GetInt(274069));
				optionComboInput = view.FindViewById<PanelComboInput>(Surveying.ResourceIds.GetInt(274073));
				colorInput = view.FindViewById<PanelColorInput>(Surveying.ResourceIds.GetInt(274077));

				// set caption
				titleLabel.Caption = parentActivity.Labels[Surveying.ResourceIds.GetInt(274081)];
				// Captions are set before RestoreState, because SetSpinner receives each combo's
				// Caption.
				descriptionInput.Caption = parentActivity.Labels[Surveying.ResourceIds.GetInt(274085)];
				typeComboInput.Caption = parentActivity.Labels[Surveying.ResourceIds.GetInt(274089)];
				optionComboInput.Caption = parentActivity.Labels[Surveying.ResourceIds.GetInt(274093)];
				colorInput.Caption = parentActivity.Labels[Surveying.ResourceIds.GetInt(274097)];

				// hide type panel
				optionComboInput.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(OptionCombo_ItemSelected);

				// setup editbox color
				colorInput.ButtonColor.Click += new EventHandler(ButtonColor_Click);

				// inizializza le variabili globali
				RestoreState();

				// set focus
				descriptionInput.EditComponent.RequestFocus();

			}

			// define the returning view
			return view;
		}

		// ---------------------------------------------------------
		internal void RestoreState()
		{

			// description
			descriptionInput.EditComponent.Text = lastDescription;

			// setta il valore dello spinner
			typeComboInput.ComboComponent.SetSpinner(typeComboInput.Caption, typeList, lastTypeIndex);
			optionComboInput.ComboComponent.SetSpinner(optionComboInput.Caption, optionList, lastOptionIndex);

			// color
			colorInput.Color = lastColor;

		}

		#endregion
		#region Eventi

		// ---------------------------------------------------------
		private void OptionCombo_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{

			// hide type panel
			if (e.Position == Surveying.ResourceIds.GetInt(274101))
			{
				// One option position gives the color panel and the option separator one pair of
				// visibility states, and every other position gives the other pair.
				colorInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(274105);
				optionComboInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(274109);
			}
			else
			{
				colorInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(274113);
				optionComboInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(274117);
			}

		}

		// ---------------------------------------------------------
		private void ButtonColor_Click(object sender, EventArgs e)
		{
			// Opens the host's color picker, starting from the panel's current color.
			parentActivity.ColorPicker.ShowDialogColor(colorInput.Color);
		}

		#endregion

	}

	#endregion
	// --------------------------------------------------------------------------------------

}
