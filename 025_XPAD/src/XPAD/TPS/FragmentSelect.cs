/*
 * Builds the list of station setup modes shown inside TPSStationSetup and keeps the user's choice
 * in that list when the list is rebuilt. OnCreateView inflates the layout, sets the note caption
 * from the activity's labels and calls BuildMenuItems. BuildMenuItems clears the radio group and
 * adds items according to screen orientation, the activity's KeepStationData flag, license checks
 * and what the instrument supports, and it tags each item with a value in its Object. OnPause and
 * StoreData save the choice both as an index and as that Object, and BuildMenuItems looks the
 * Object up again so the same mode stays selected even when the item positions change.
 * SelectedMode exposes the current choice as a TPSSetupMode, and every member that touches the
 * list needs OnCreateView to have run first.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.TPS
{
	public class FragmentSelect : Fragment
	{
		/// <summary>
		/// Root of the inflated layout; it is replaced on each OnCreateView call.
		/// </summary>
		public Android.Views.View view;
		/// <summary>
		/// Host activity that supplies Labels, KeepStationData and Instrument. OnCreateView and
		/// BuildMenuItems read it, so it must be set by the constructor or taken from Activity
		/// before the view is built.
		/// </summary>
		TPSStationSetup mActivity;
		private PanelLabelInput noteTxt;
		/// <summary>
		/// The mode list. It stays null until OnCreateView runs, so OnPause, StoreData, RestoreData
		/// and SelectedMode all depend on the view having been created.
		/// </summary>
		private RadioGroupMenu _radioGroup;
		/// <summary>
		/// Set to true only by StoreData and checked by RestoreData, so RestoreData does nothing
		/// until StoreData has run at least once.
		/// </summary>
		private bool storeDataFlag = false;
		/// <summary>
		/// Last saved position in the list. IndexOfStoredMode uses it only when no mode object was
		/// saved, and RestoreData applies it as it is.
		/// </summary>
		private int storeSelectedItem = 0;
		/// <summary>
		/// The Object of the item that was selected at the last save, or null when no valid item
		/// was selected. It is compared with object.Equals, so a boxed enum value matches an equal
		/// value in a rebuilt list.
		/// </summary>
		private object storeSelectedMode = null;


		/// <summary>
		/// Lets the fragment be created without arguments; mActivity then stays null until
		/// OnCreateView fills it.
		/// </summary>
		public FragmentSelect()
		{
		}

		/// <summary>
		/// The parameterless constructor leaves mActivity null; OnCreateView then takes the hosting
		/// activity.
		/// </summary>
		public FragmentSelect(TPSStationSetup activity)
		{
			this.mActivity = activity;
			// Starts the saved selection at the first item, with RestoreData disabled.
			storeSelectedItem = 0;
			this.storeDataFlag = false;
		}

		public override void OnPause()
		{
			base.OnPause();
			// The index and its mode are kept so that BuildMenuItems can reselect the same mode
			// when the view is recreated, even if the item list changes in between (for example
			// after rotation, since landscape and portrait build different lists).
			storeSelectedItem = _radioGroup.SelectedItemIndex;
			StoreSelectedMode();
		}

		/// <summary>
		/// Saves the selected item's Object. An index outside the list stores null instead of
		/// throwing, and IndexOfStoredMode then falls back to the saved index.
		/// </summary>
		private void StoreSelectedMode()
		{
			int index = _radioGroup.SelectedItemIndex;
			storeSelectedMode = (index >= 0 && index < _radioGroup.Items.Count) ? _radioGroup.Items[index].Object : null;
		}

		/// <summary>
		/// Finds where the saved mode sits in the current list. Example: a mode saved at index 3
		/// that the rebuilt list holds second is found at index 1, and 1 is returned. A saved mode
		/// that is no longer in the list gives 0, not its old index. With no saved mode the old
		/// index is kept if it is in range, so index 3 in a two-item list gives 0.
		/// </summary>
		private int IndexOfStoredMode()
		{
			if (storeSelectedMode != null)
			{
				for (int i = 0; i < _radioGroup.Items.Count; i++)
				{
					if (object.Equals(_radioGroup.Items[i].Object, storeSelectedMode))
						return i;
				}
				return 0;
			}
			return (storeSelectedItem >= 0 && storeSelectedItem < _radioGroup.Items.Count) ? storeSelectedItem : 0;
		}

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
		{
			// Falls back to the hosting activity when the parameterless constructor was used; the
			// as cast yields null for any host that is not a TPSStationSetup.
			if (mActivity == null)
				mActivity = Activity as TPSStationSetup;
			// Inflated without attaching to the container (false), because the fragment manager
			// attaches the returned view.
			view = inflater.Inflate(Resource.Layout.TPSSetupSelect, container, false);

			noteTxt = view.FindViewById<PanelLabelInput>(Resource.Id.linfo);
			// The caption comes from the activity's label table at the fixed position 25.
			noteTxt.Caption = mActivity.Labels[25];

			_radioGroup = view.FindViewById<RadioGroupMenu>(Resource.Id.radiogroup1);
			// Must come after _radioGroup is assigned, because BuildMenuItems clears and fills it.
			BuildMenuItems();

			return view;
		}

		/// <summary>
		/// Rebuilds the whole list on each call and ends by selecting the saved mode. The branch is
		/// chosen first by orientation and then by KeepStationData. With KeepStationData set, one
		/// item is added, or three when LicenseManager.IsFeatureNine holds. Otherwise five fixed
		/// items are added, plus up to three conditional ones.
		/// </summary>
		internal void BuildMenuItems()
		{
			// Clearing first keeps repeated calls from appending duplicate items.
			_radioGroup.Clear();
			// Holds the most recently added item. Each block sets its sub text and Object through
			// it before the next AddItem replaces it.
			MenuItem help;

			// Landscape items get one sub text line built from eight joined pieces. Portrait
			// items, in the branches below, get two lines of four pieces each, through the AddItem
			// overload that takes an extra string argument.
			if (MIRITIA.Core.Utils.IsLandscape(mActivity))
			{
				if (mActivity.KeepStationData)
				{
					// Unlike most items, this one takes its boolean argument from the feature-nine
					// license check rather than from a resource value.
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(292725)], StringTable.GetString2(3642), LicenseManager.IsFeatureNine(), Resources.GetColor(ResourceIds.GetInt(292729)), ResourceIds.GetInt(292733));
					MIRITIA.Components.UI.MenuItem item = help;
					string[] strings = new string[8];
					strings[0] = mActivity.Labels[ResourceIds.GetInt(292745)];
					strings[1] = StringTable.GetString2(61386);
					strings[2] = mActivity.Labels[ResourceIds.GetInt(292757)];
					strings[3] = StringTable.GetString2(61395);
					strings[4] = mActivity.Labels[ResourceIds.GetInt(292769)];
					strings[5] = StringTable.GetString2(61386);
					strings[6] = mActivity.Labels[ResourceIds.GetInt(292781)];
					strings[7] = StringTable.GetString2(61408);
					// Html.FromHtml parses the joined pieces as HTML, so markup inside the labels
					// or table strings is rendered rather than shown as text.
					item.SubHTMLText1 = Html.FromHtml(String.Concat(strings));
					// This value is what SelectedMode returns and what IndexOfStoredMode matches
					// on after a rebuild.
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(292789);

					// These two further items depend only on the license, and they repeat the same
					// eight-piece pattern with their own resource ids.
					if (LicenseManager.IsFeatureNine())
					{
						help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(292793)], StringTable.GetString2(3642), ResourceIds.GetInt(292797) != 0, Resources.GetColor(ResourceIds.GetInt(292801)), ResourceIds.GetInt(292805));
						MIRITIA.Components.UI.MenuItem help1 = help;
						string[] strings1 = new string[8];
						strings1[0] = mActivity.Labels[ResourceIds.GetInt(292817)];
						strings1[1] = StringTable.GetString2(61386);
						strings1[2] = mActivity.Labels[ResourceIds.GetInt(292829)];
						strings1[3] = StringTable.GetString2(61395);
						strings1[4] = mActivity.Labels[ResourceIds.GetInt(292841)];
						strings1[5] = StringTable.GetString2(61386);
						strings1[6] = mActivity.Labels[ResourceIds.GetInt(292853)];
						strings1[7] = StringTable.GetString2(61408);
						help1.SubHTMLText1 = Html.FromHtml(String.Concat(strings1));
						help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(292861);

						help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(292865)], StringTable.GetString2(3642), ResourceIds.GetInt(292869) != 0, Resources.GetColor(ResourceIds.GetInt(292873)), ResourceIds.GetInt(292877));
						MIRITIA.Components.UI.MenuItem item1 = help;
						string[] strings2 = new string[8];
						strings2[0] = mActivity.Labels[ResourceIds.GetInt(292889)];
						strings2[1] = StringTable.GetString2(61386);
						strings2[2] = mActivity.Labels[ResourceIds.GetInt(292901)];
						strings2[3] = StringTable.GetString2(61395);
						strings2[4] = mActivity.Labels[ResourceIds.GetInt(292913)];
						strings2[5] = StringTable.GetString2(61386);
						strings2[6] = mActivity.Labels[ResourceIds.GetInt(292925)];
						strings2[7] = StringTable.GetString2(61408);
						item1.SubHTMLText1 = Html.FromHtml(String.Concat(strings2));
						help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(292933);
					}
				}
				else
				{
					// Landscape without KeepStationData: three fixed items come first, so their
					// positions do not depend on license or instrument.
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(292937)], StringTable.GetString2(3642), ResourceIds.GetInt(292941) != 0, Resources.GetColor(ResourceIds.GetInt(292945)), ResourceIds.GetInt(292949));
					MIRITIA.Components.UI.MenuItem item2 = help;
					string[] strings3 = new string[8];
					strings3[0] = mActivity.Labels[ResourceIds.GetInt(292961)];
					strings3[1] = StringTable.GetString2(61386);
					strings3[2] = mActivity.Labels[ResourceIds.GetInt(292973)];
					strings3[3] = StringTable.GetString2(61395);
					strings3[4] = mActivity.Labels[ResourceIds.GetInt(292985)];
					strings3[5] = StringTable.GetString2(61386);
					strings3[6] = mActivity.Labels[ResourceIds.GetInt(292997)];
					strings3[7] = StringTable.GetString2(61408);
					item2.SubHTMLText1 = Html.FromHtml(String.Concat(strings3));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293005);

					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293009)], StringTable.GetString2(3642), ResourceIds.GetInt(293013) != 0, Resources.GetColor(ResourceIds.GetInt(293017)), ResourceIds.GetInt(293021));
					MIRITIA.Components.UI.MenuItem item3 = help;
					string[] strings4 = new string[8];
					strings4[0] = mActivity.Labels[ResourceIds.GetInt(293033)];
					strings4[1] = StringTable.GetString2(61386);
					strings4[2] = mActivity.Labels[ResourceIds.GetInt(293045)];
					strings4[3] = StringTable.GetString2(61395);
					strings4[4] = mActivity.Labels[ResourceIds.GetInt(293057)];
					strings4[5] = StringTable.GetString2(61386);
					strings4[6] = mActivity.Labels[ResourceIds.GetInt(293069)];
					strings4[7] = StringTable.GetString2(61408);
					item3.SubHTMLText1 = Html.FromHtml(String.Concat(strings4));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293077);

					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293081)], StringTable.GetString2(3642), ResourceIds.GetInt(293085) != 0, Resources.GetColor(ResourceIds.GetInt(293089)), ResourceIds.GetInt(293093));
					MIRITIA.Components.UI.MenuItem help2 = help;
					string[] strings5 = new string[8];
					strings5[0] = mActivity.Labels[ResourceIds.GetInt(293105)];
					strings5[1] = StringTable.GetString2(61386);
					strings5[2] = mActivity.Labels[ResourceIds.GetInt(293117)];
					strings5[3] = StringTable.GetString2(61395);
					strings5[4] = mActivity.Labels[ResourceIds.GetInt(293129)];
					strings5[5] = StringTable.GetString2(61386);
					strings5[6] = mActivity.Labels[ResourceIds.GetInt(293141)];
					strings5[7] = StringTable.GetString2(61408);
					help2.SubHTMLText1 = Html.FromHtml(String.Concat(strings5));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293149);

					// In landscape this item also needs a robotic instrument, while the portrait
					// counterpart below checks only the license.
					if (LicenseManager.IsFeatureFive())
					{
						if (mActivity.Instrument.IsRobotic)
						{
							help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293153)], StringTable.GetString2(3642), ResourceIds.GetInt(293157) != 0, Resources.GetColor(ResourceIds.GetInt(293161)), ResourceIds.GetInt(293165));
							MIRITIA.Components.UI.MenuItem item4 = help;
							string[] strings6 = new string[8];
							strings6[0] = mActivity.Labels[ResourceIds.GetInt(293177)];
							strings6[1] = StringTable.GetString2(61386);
							strings6[2] = mActivity.Labels[ResourceIds.GetInt(293189)];
							strings6[3] = StringTable.GetString2(61395);
							strings6[4] = mActivity.Labels[ResourceIds.GetInt(293201)];
							strings6[5] = StringTable.GetString2(61386);
							strings6[6] = mActivity.Labels[ResourceIds.GetInt(293213)];
							strings6[7] = StringTable.GetString2(61408);
							item4.SubHTMLText1 = Html.FromHtml(String.Concat(strings6));
							help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293221);
						}
					}

					// The position of this fixed item shifts by one depending on whether the
					// robotic item above was added. That is why the saved choice is matched by
					// Object rather than by index.
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293225)], StringTable.GetString2(3642), ResourceIds.GetInt(293229) != 0, Resources.GetColor(ResourceIds.GetInt(293233)), ResourceIds.GetInt(293237));
					MIRITIA.Components.UI.MenuItem item5 = help;
					string[] str = new string[8];
					str[0] = mActivity.Labels[ResourceIds.GetInt(293249)];
					str[1] = StringTable.GetString2(61386);
					str[2] = mActivity.Labels[ResourceIds.GetInt(293261)];
					str[3] = StringTable.GetString2(61395);
					str[4] = mActivity.Labels[ResourceIds.GetInt(293273)];
					str[5] = StringTable.GetString2(61386);
					str[6] = mActivity.Labels[ResourceIds.GetInt(293285)];
					str[7] = StringTable.GetString2(61408);
					item5.SubHTMLText1 = Html.FromHtml(String.Concat(str));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293293);

					if (LicenseManager.IsFeatureFifteen())
					{
						// The one landscape item that uses the two-line overload, with
						// SubHTMLText1 and SubHTMLText2 set separately.
						help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293297)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293301) != 0, Resources.GetColor(ResourceIds.GetInt(293305)), ResourceIds.GetInt(293309));
						help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293313)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293317)], StringTable.GetString2(61408)));
						help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293321)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293325)], StringTable.GetString2(61408)));
						help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293329);
					}

					// Its boolean argument follows the instrument's read/write station setup
					// support, and the same check decides whether the extra item after it is
					// added.
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293333)], StringTable.GetString2(3642), mActivity.Instrument.SupportReadWriteStationSetup(), Resources.GetColor(ResourceIds.GetInt(293337)), ResourceIds.GetInt(293341));
					MIRITIA.Components.UI.MenuItem item6 = help;
					string[] strings7 = new string[8];
					strings7[0] = mActivity.Labels[ResourceIds.GetInt(293353)];
					strings7[1] = StringTable.GetString2(61386);
					strings7[2] = mActivity.Labels[ResourceIds.GetInt(293365)];
					strings7[3] = StringTable.GetString2(61395);
					strings7[4] = mActivity.Labels[ResourceIds.GetInt(293377)];
					strings7[5] = StringTable.GetString2(61386);
					strings7[6] = mActivity.Labels[ResourceIds.GetInt(293389)];
					strings7[7] = StringTable.GetString2(61408);
					item6.SubHTMLText1 = Html.FromHtml(String.Concat(strings7));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293397);

					if (mActivity.Instrument.SupportReadWriteStationSetup())
					{
						help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293401)], StringTable.GetString2(3642), ResourceIds.GetInt(293405) != 0, Resources.GetColor(ResourceIds.GetInt(293409)), ResourceIds.GetInt(293413));
						help.SubHTMLText1 = Html.FromHtml(mActivity.Labels[ResourceIds.GetInt(293417)]);
						help.Object = ResourceIds.GetInt(293421);
					}
				}
			}
			else if (mActivity.KeepStationData)
			{
				// Portrait with KeepStationData: one item whose boolean argument is the
				// feature-nine check, then two more items when that license holds.
				help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293425)], StringTable.GetString2(3642), StringTable.GetString2(3642), LicenseManager.IsFeatureNine(), Resources.GetColor(ResourceIds.GetInt(293429)), ResourceIds.GetInt(293433));
				help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293437)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293441)], StringTable.GetString2(61408)));
				help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293445)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293449)], StringTable.GetString2(61408)));
				help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293453);

				if (LicenseManager.IsFeatureNine())
				{
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293457)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293461) != 0, Resources.GetColor(ResourceIds.GetInt(293465)), ResourceIds.GetInt(293469));
					help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293473)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293477)], StringTable.GetString2(61408)));
					help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293481)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293485)], StringTable.GetString2(61408)));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293489);

					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293493)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293497) != 0, Resources.GetColor(ResourceIds.GetInt(293501)), ResourceIds.GetInt(293505));
					help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293509)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293513)], StringTable.GetString2(61408)));
					help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293517)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293521)], StringTable.GetString2(61408)));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293525);
				}
			}
			else
			{
				// Portrait without KeepStationData follows the landscape list in the same order,
				// with each item's sub text split into two lines.
				help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293529)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293533) != 0, Resources.GetColor(ResourceIds.GetInt(293537)), ResourceIds.GetInt(293541));
				help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293545)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293549)], StringTable.GetString2(61408)));
				help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293553)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293557)], StringTable.GetString2(61408)));
				help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293561);

				help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293565)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293569) != 0, Resources.GetColor(ResourceIds.GetInt(293573)), ResourceIds.GetInt(293577));
				help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293581)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293585)], StringTable.GetString2(61408)));
				help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293589)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293593)], StringTable.GetString2(61408)));
				help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293597);

				help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293601)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293605) != 0, Resources.GetColor(ResourceIds.GetInt(293609)), ResourceIds.GetInt(293613));
				help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293617)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293621)], StringTable.GetString2(61408)));
				help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293625)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293629)], StringTable.GetString2(61408)));
				help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293633);

				// Unlike the landscape branch, no robotic-instrument check is made here.
				if (LicenseManager.IsFeatureFive())
				{
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293637)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293641) != 0, Resources.GetColor(ResourceIds.GetInt(293645)), ResourceIds.GetInt(293649));
					help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293653)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293657)], StringTable.GetString2(61408)));
					help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293661)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293665)], StringTable.GetString2(61408)));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293669);
				}

				help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293673)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293677) != 0, Resources.GetColor(ResourceIds.GetInt(293681)), ResourceIds.GetInt(293685));
				help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293689)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293693)], StringTable.GetString2(61408)));
				help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293697)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293701)], StringTable.GetString2(61408)));
				help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293705);

				if (LicenseManager.IsFeatureFifteen())
				{
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293709)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293713) != 0, Resources.GetColor(ResourceIds.GetInt(293717)), ResourceIds.GetInt(293721));
					help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293725)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293729)], StringTable.GetString2(61408)));
					help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293733)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293737)], StringTable.GetString2(61408)));
					help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293741);
				}

				help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293745)], StringTable.GetString2(3642), StringTable.GetString2(3642), mActivity.Instrument.SupportReadWriteStationSetup(), Resources.GetColor(ResourceIds.GetInt(293749)), ResourceIds.GetInt(293753));
				help.SubHTMLText1 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293757)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293761)], StringTable.GetString2(61408)));
				help.SubHTMLText2 = Html.FromHtml(String.Concat(mActivity.Labels[ResourceIds.GetInt(293765)], StringTable.GetString2(61386), mActivity.Labels[ResourceIds.GetInt(293769)], StringTable.GetString2(61408)));
				help.Object = (XPAD.Document.TPSSetupMode)ResourceIds.GetInt(293773);

				// Added only when the instrument supports reading and writing the station setup,
				// directly after the item whose boolean argument carries the same check.
				if (mActivity.Instrument.SupportReadWriteStationSetup())
				{
					help = _radioGroup.AddItem(mActivity.Labels[ResourceIds.GetInt(293777)], StringTable.GetString2(3642), StringTable.GetString2(3642), ResourceIds.GetInt(293781) != 0, Resources.GetColor(ResourceIds.GetInt(293785)), ResourceIds.GetInt(293789));
					help.SubHTMLText1 = Html.FromHtml(mActivity.Labels[ResourceIds.GetInt(293793)]);
					help.SubHTMLText2 = Html.FromHtml("");
					help.Object = ResourceIds.GetInt(293797);
				}
			}
			// Reapplies the mode saved in OnPause or StoreData at its index in the items just
			// added; on first build it is 0, the first item.
			storeSelectedItem = IndexOfStoredMode();
			// Every branch adds at least one item unconditionally, so an index of 0 returned by
			// IndexOfStoredMode always points at an existing item.
			_radioGroup.SelectedItemIndex = storeSelectedItem;
		}

		/// <summary>
		/// Reads the Object of the selected item and unboxes it as a TPSSetupMode. It needs a built
		/// list and a selected index within that list.
		/// </summary>
		internal XPAD.Document.TPSSetupMode SelectedMode
		{
			get
			{
				return (XPAD.Document.TPSSetupMode)_radioGroup.Items[_radioGroup.SelectedItemIndex].Object;
			}
		}

		/// <summary>
		/// Saves the current choice the same way OnPause does, and also sets storeDataFlag, which
		/// enables RestoreData.
		/// </summary>
		public void StoreData()
		{
			storeDataFlag = true;
			storeSelectedItem = _radioGroup.SelectedItemIndex;
			StoreSelectedMode();
		}

		/// <summary>
		/// Applies the saved index directly rather than through the mode lookup. It therefore
		/// expects the list to hold the same items in the same order as when StoreData ran.
		/// </summary>
		public void RestoreData()
		{
			if (storeDataFlag)
			{
				_radioGroup.SelectedItemIndex = storeSelectedItem;
			}
		}
	}
}
