/*
 * Shows the import activity's column mappings as a list and lets the user rearrange them and
 * switch them between two states. Each entry of Activity.ColumnMappings is an int whose absolute
 * value picks a field name and whose sign picks the row's icon and text style. The adapter reads
 * that same list, while SwapRow and the row icon's click handler change it in place. FillData
 * resets the selection and the bottom bar. A row click, when the activity allows switching,
 * selects one row and changes which bottom-bar buttons show.
 */
namespace XPAD.ImportExport
{
	using System;
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Runtime;
	using Android.Support.V4.App;
	using Android.Views;
	using Android.Widget;
	using MIRITIA.Components.UI;
	using MIRITIA.ImportExport;

	//**************************************************************************
	public class ImportASCII_Page2Fragment : Android.Support.V4.App.Fragment
	{
		//**********************************************************************
		public View view;
		private SwipeListAdapter mydlaPunti;
		private ListView mylstPunti;
		private PanelLabelInput mypnlStileAcquisizione;
		/// <summary>
		/// Hides the base Activity property with the typed host, so the members below need no cast.
		/// </summary>
		internal new ImportASCIIActivity Activity;
		//**********************************************************************
		public ImportASCII_Page2Fragment()
		{
		}

		//**********************************************************************
		public ImportASCII_Page2Fragment(ImportASCIIActivity activity)
		{
			// Activity is set through this constructor. A fragment recreated by the system
			// through the parameterless constructor leaves it null, and OnCreateView then
			// takes it from the host activity.
			Activity = activity;
		}

		//**********************************************************************
		/// <summary >Inflates he Layout for this Fragment</summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (Activity == null)
				Activity = base.Activity as ImportASCIIActivity;

			// The container is not passed as the root to attach to, because the fragment manager
			// adds the returned view itself.
			view = inflater.Inflate(Resource.Layout.ImportExportASCII_Page2, container, false);

			mypnlStileAcquisizione = view.FindViewById<PanelLabelInput>(Resource.Id.pnlProfileMap);
			mylstPunti = view.FindViewById<ListView>(Resource.Id.lstPunti);

			// The adapter's data is the activity's own ColumnMappings list, not a copy, so the
			// swaps and sign changes made below act on the data the activity keeps.
			mydlaPunti = new SwipeListAdapter(Activity, Activity, mylstPunti, Activity.ColumnMappings, Resource.Layout.Toolbars_ListRow_ImportASCII_Page2);
			mydlaPunti.DeleteWithSwipe = true;
			mydlaPunti.MultiDelete = true;

			mydlaPunti.OnItemClick += dlaPunti_OnItemClick;
			mylstPunti.Adapter = mydlaPunti;

			return view;
		}

		//**********************************************************************
		public override void OnPause()
		{
			base.OnPause();
		}

		//**********************************************************************
		public override void OnDestroy()
		{
			// Dispose UI objects
			mydlaPunti.Dispose();

			base.OnDestroy();
		}

		//**********************************************************************
		public void FillData()
		{
			// Puts the bottom bar back to its state with no selection, the opposite of what
			// dlaPunti_OnItemClick sets.
			mypnlStileAcquisizione.Caption = Activity.TabTitles[ImportASCIIActivity.FieldsPageIndex];
			mydlaPunti.ClearSelection();
			Activity.BottomBar.SetButtonVisibility(Resource.Id.btn2Punti, ViewStates.Gone);
			Activity.BottomBar.SetButtonVisibility(Resource.Id.btnTutti, ViewStates.Visible);
			Activity.BottomBar.SetSpaceVisibility(ViewStates.Gone);
		}

		//**********************************************************************
		public void SwapRow(bool up)
		{
			// Moves the selected entry one place and moves the selection with it. Example:
			// mappings [3, -1, 5] with p = 1 and up gives [-1, 3, 5] with row 0 selected. A first
			// row moved up, a last row moved down, or a negative index changes nothing.
			int p = mydlaPunti.SelectedItemIndex;

			if (up)
			{
				if (p > 0)
				{
					// The ArrayList holds boxed values, so the temporary is unboxed here and boxed
					// again when it is stored back.
					int s = (int)Activity.ColumnMappings[p];
					Activity.ColumnMappings[p] = Activity.ColumnMappings[p - 1];
					Activity.ColumnMappings[p - 1] = s;

					mydlaPunti.ClearSelection();
					mydlaPunti.SetSelectedItem(p - 1, true);
				}
			}
			else
			{
				if (p >= 0 && p < Activity.ColumnMappings.Count - 1)
				{
					int s = (int)Activity.ColumnMappings[p];
					Activity.ColumnMappings[p] = Activity.ColumnMappings[p + 1];
					Activity.ColumnMappings[p + 1] = s;

					mydlaPunti.ClearSelection();
					mydlaPunti.SetSelectedItem(p + 1);
				}
			}
		}

		//**********************************************************************
		private void dlaPunti_OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Without the switch option, clicks leave the selection and the bottom bar unchanged.
			if (Activity.HasSwitchOption)
			{
				// Clearing first keeps at most one row selected.
				mydlaPunti.ClearSelection();
				mydlaPunti.SetSelectedItem(e.Position);

				if (mydlaPunti.SelectedItemsCount > 0)
				{
					Activity.BottomBar.SetButtonVisibility(Resource.Id.btn2Punti, ViewStates.Visible);
					Activity.BottomBar.SetButtonVisibility(Resource.Id.btnTutti, ViewStates.Gone);
					Activity.BottomBar.SetSpaceVisibility(ViewStates.Gone);
				}
			}
		}

		//**********************************************************************
		private class SwipeListAdapter : AdvanceListViewAdapter
		{
			private ImportASCIIActivity myparent;
			private ListView mylst;

			public SwipeListAdapter(ImportASCIIActivity activity, Context context, ListView listView, System.Collections.ArrayList data, int rowViewResourceId)
				: base(activity, context, listView, data, rowViewResourceId, Resource.Id.cmdClearSelection)
			{
				myparent = activity;
				mylst = listView;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				// Rows come from the base adapter. Each row is then styled from the sign of its
				// mapping and labelled from its absolute value.
				View view = base.GetView(position, convertView, parent);

				if (view != null)
				{
					int p = (int)myparent.ColumnMappings[position];

					ImageView btn = view.FindViewById<ImageView>(Resource.Id.btnPuntoCampo);
					TextView lbl = view.FindViewById<TextView>(Resource.Id.lblNomePunto);
					// Default label, kept when DataMode matches none of the branches below.
					lbl.Text = myparent.GetString(Resource.String.NullString);

					// The handler is attached only when no recycled view was passed in, so a
					// reused row does not get a second handler. Because a row can later show a
					// different entry, the handler finds its position from the row's parent view
					// at click time and does not use the captured position.
					if (convertView == null)
					{
						btn.Click += delegate
						{
							if (myparent.HasSwitchOption)
							{
								View vMyRow = btn.Parent as View;
								int nPosition = mylst.GetPositionForView(vMyRow);

								// Flipping the sign toggles the entry. A zero stays zero, so its
								// row keeps the non-positive look.
								myparent.ColumnMappings[nPosition] = -(int)myparent.ColumnMappings[nPosition];
								NotifyDataSetChanged();
							}
						};
					}

					// Se altrimenti č stato selezionato per in impoort o no
					if (p > 0)
					{
						btn.SetImageResource(Resource.Drawable.image_options);
						lbl.SetTextAppearance(myparent, Resource.Style.TextBold);
					}
					else
					{
						btn.SetImageResource(Resource.Drawable.image_titles);
						lbl.SetTextAppearance(myparent, Resource.Style.Text);
					}

					// Math.Abs lets a negated entry still show its field name. Each data mode has
					// its own name lookup on the import exporter.
					if ((myparent.DataMode == TImportExportASCIIData.measuresOnTotalStationMonitoringPoints) || (myparent.DataMode == TImportExportASCIIData.codes) || (myparent.DataMode == TImportExportASCIIData.measures) || (myparent.DataMode == TImportExportASCIIData.totalStationPoints))
					{
						// Altrimenti porta in visualizzazione una stringa mnemonica della colonna
						lbl.Text = myparent.ImportExporter.PointFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.GPSMeasures)
					{
						lbl.Text = myparent.ImportExporter.MeasureGPSFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.codesFromLIeCA)
					{
						lbl.Text = myparent.ImportExporter.CodeFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.measuresOnTotalStationMonitoringPointsFromLIeCA)
					{
						lbl.Text = myparent.ImportExporter.MeasureTPSFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.monitoringPoints)
					{
						lbl.Text = myparent.ImportExporter.MonitoringPointFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.monitoringPointsFromLIeCA)
					{
						lbl.Text = myparent.ImportExporter.MonitoringPointFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.measuresOnMonitoringPointsFromLIeCA)
					{
						lbl.Text = myparent.ImportExporter.MonitoringMeasureTPSFieldName(Math.Abs(p));
					}
					else if (myparent.DataMode == TImportExportASCIIData.measuresOnMonitoringPoints)
					{
						lbl.Text = myparent.ImportExporter.PointFieldName(Math.Abs(p));
					}
				}

				return view;
			}
		}
	}
}
