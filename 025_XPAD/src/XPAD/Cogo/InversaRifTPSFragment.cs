/*
 * Shows a caption and a radio-group menu of five options for the owning COGO_InversaTPS activity,
 * taking labels from its ItemNames and ids from ResourceIds. While no menu exists, the selected
 * option is kept in rgMenuIndex: the constructor seeds it, OnPause saves it, and PopulateMenu
 * applies it again after rebuilding the items.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Cogo {
	public class InversaRifTPSFragment : Fragment {
		public View view;
		COGO_InversaTPS activity;

		CommandLineInvoker activeDocument;

		PanelLabelInput inversionType;
		internal PanelLabelInput titleInput;
		internal RadioGroupMenu optionMenu;

		LinearLayout layoutHorizontalSize;
		internal PanelDistanceInput distanceInput;

		int rgMenuIndex;

		public InversaRifTPSFragment() { }

		public InversaRifTPSFragment(COGO_InversaTPS activity) {
			this.activity = activity;
			activeDocument = MainActivity.AppActivity.Document;
			// In landscape the starting option follows the activity's ActivePage; otherwise it
			// comes from a resource value.
			if (MIRITIA.Core.Utils.IsLandscape(activity))
				rgMenuIndex = activity.ActivePage;
			else
				rgMenuIndex = ResourceIds.GetInt(349414);
		}

		public override void OnDestroy() {
			base.OnDestroy();
		}

		public override void OnResume() {
			base.OnResume();
		}

		public override void OnPause() {
			base.OnPause();
			// optionMenu is only set in OnCreateView, so this guards a pause before any view
			// exists.
			if (null != optionMenu)
				rgMenuIndex = optionMenu.SelectedItemIndex;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

			// The parameterless constructor leaves activity unset, so the host activity is used
			// instead.
			if (null == activity)
				activity = Activity as COGO_InversaTPS;
			view = inflater.Inflate(ResourceIds.GetInt(349314), container, ResourceIds.GetInt(349318) != 0);
			inversionType = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(349322));
			optionMenu = view.FindViewById<RadioGroupMenu>(ResourceIds.GetInt(349326));

			inversionType.Caption = activity.ItemNames[ResourceIds.GetInt(349330)];

			// Must follow the lookups above, since PopulateMenu uses optionMenu and activity.
			PopulateMenu();

			return view;
		}

		internal void PopulateMenu() {
			// Clearing first lets repeated calls rebuild the menu without duplicating items.
			optionMenu.Clear();

			optionMenu.AddItem(activity.ItemNames[ResourceIds.GetInt(349334)], ResourceIds.GetInt(349338) != 0, Resources.GetColor(ResourceIds.GetInt(349342)), ResourceIds.GetInt(349346));

			MIRITIA.Components.UI.MenuItem mi;
			mi = optionMenu.AddItem(activity.ItemNames[ResourceIds.GetInt(349350)], ResourceIds.GetInt(349354) != 0, Resources.GetColor(ResourceIds.GetInt(349358)), ResourceIds.GetInt(349362));
			mi = optionMenu.AddItem(activity.ItemNames[ResourceIds.GetInt(349366)], ResourceIds.GetInt(349370) != 0, Resources.GetColor(ResourceIds.GetInt(349374)), ResourceIds.GetInt(349378));
			mi = optionMenu.AddItem(activity.ItemNames[ResourceIds.GetInt(349382)], ResourceIds.GetInt(349386) != 0, Resources.GetColor(ResourceIds.GetInt(349390)), ResourceIds.GetInt(349394));
			mi = optionMenu.AddItem(activity.ItemNames[ResourceIds.GetInt(349398)], ResourceIds.GetInt(349402) != 0, Resources.GetColor(ResourceIds.GetInt(349406)), ResourceIds.GetInt(349410));
			// Set only after all items are added, so the stored index can refer to any of them.
			optionMenu.SelectedItemIndex = rgMenuIndex;
		}

		public int rgMenuItemIndex {
			get {
				// Before the view exists, the stored index stands in for the live selection.
				if (null == optionMenu)
					return rgMenuIndex;
				return optionMenu.SelectedItemIndex;
			}
		}
	}
}
