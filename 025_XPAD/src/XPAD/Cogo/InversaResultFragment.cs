/*
 * Shows the results of an inverse computation between a first point, passed in as coordinates, and
 * the activity's CurrentPoint2 as a list of text rows. ShowResults builds each row as one joined
 * string through Row and adds it to mItems. The ResultListAdapter holds that same list object and
 * splits each string back into pieces when a row is drawn. The constructor that takes the activity
 * must run before OnCreateView, which reads mActivity and hands mItems to the adapter.
 * ResetResults and ShowResults use mAdapter, so they depend on OnCreateView having run first.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Cogo
{
	public class InversaResultFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Holds the layout inflated in OnCreateView, which is also the value that method returns.
		/// </summary>
		public View view;

		/// <summary>
		/// Source of the field labels, the second point, HorizontalDistance, ReferenceLength and
		/// the auto-save and menu settings that ShowResults reads.
		/// </summary>
		COGO_InversaGPS mActivity;
		MIRITIA.Components.UI.PanelLabelInput pnlLabelIn_Caption;
		ListView mListView;
		/// <summary>
		/// Shared by reference with the adapter, so clearing or adding here changes what the list
		/// shows once NotifyDataSetChanged is called.
		/// </summary>
		List<string> mItems;
		ResultListAdapter mAdapter;
		/// <summary>
		/// Taken from MainActivity.AppActivity at construction; supplies the survey configuration
		/// and the LineStore formatters for every value row.
		/// </summary>
		CommandLineInvoker mAppGlobal;

		public InversaResultFragment() { }
		/// <summary>
		/// Sets up the activity, the document and an empty item list before the view exists, so
		/// OnCreateView can hand the list to the adapter.
		/// </summary>
		public InversaResultFragment(COGO_InversaGPS activity)
		{
			mActivity = activity;
			mAppGlobal = MainActivity.AppActivity.Document;
			mItems = new List<string>();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override void OnResume()
		{
			base.OnResume();
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.COGO_InversaResultFragment, container, false);
			pnlLabelIn_Caption = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.COGO_InversaResultFragment_PanelLabelInput_Caption);
			// The caption comes from the first entry of the activity's FieldValues.
			pnlLabelIn_Caption.Caption = mActivity.FieldValues[0];
			mListView = view.FindViewById<ListView>(Resource.Id.COGO_InversaResultFragment_ListView_Codice);
			// The activity is passed both as the owning activity and as the Context; the adapter
			// keeps the mItems reference rather than a copy.
			mAdapter = new ResultListAdapter(mActivity, mActivity, mItems);

			mListView.Adapter = mAdapter;
			return view;
		}

		/// <summary>
		/// Empties the shared list and redraws it; mAdapter must already exist, so this needs
		/// OnCreateView to have run first.
		/// </summary>
		internal void ResetResults()
		{
			mItems.Clear();
			mAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Rebuilds the rows from scratch on each call. If AutoSaveEnabled is false, the list stays
		/// empty after the clear. With RifFragment menu index 0, the rows show distances, azimuth,
		/// zenith, slope and coordinate differences. Otherwise they show Elev2, ReferenceLength and
		/// the second point's coordinates.
		/// </summary>
		internal void ShowResults(double East1, double North1, XDouble Elev1, double Elev2)
		{
			mItems.Clear();
			if (mActivity.AutoSaveEnabled)
			{
				string sDist = "";
				// Both XDouble values are filled in each branch below, so every later IsValue
				// check reads an assigned value.
				XDouble hDist, vDist;
				if (Elev1.IsValue && mActivity.CurrentPoint2.Z.IsValue)
				{
					// Computed only when both elevations are valid. hDist holds the 3D distance
					// between the two points. vDist is the first elevation minus the second, for
					// example 105 and 100 give 5.
					hDist.Value = Maths.Distance3D(East1, North1, Elev1.Value,
						mActivity.CurrentPoint2.X, mActivity.CurrentPoint2.Y, mActivity.CurrentPoint2.Z.Value);
					hDist.IsValue = true;
					vDist.Value = Elev1.Value - mActivity.CurrentPoint2.Z.Value;
					vDist.IsValue = true;
				}
				else
				{
					// When either elevation is missing, both values are marked invalid, and the
					// rows that use them get an empty value text.
					hDist.Value = Double.NaN;
					hDist.IsValue = false;
					vDist.Value = Double.NaN;
					vDist.IsValue = false;
				}
				// With a combined scale factor, a grid-to-ground converted distance row is added
				// first, and sDist becomes a suffix appended to later labels. Without one, sDist
				// stays empty, so those labels carry no suffix.
				if (mAppGlobal.SurveyConfig.IsCombinedScaleFactor)
				{
					double GridDist = mAppGlobal.SurveyConfig.GridToGround(mActivity.HorizontalDistance);
					mItems.Add(Row(String.Concat(mActivity.FieldValues[ResourceIds.GetInt(346322)], StringTable.GetString2(2669), mActivity.FieldValues[ResourceIds.GetInt(346326)], StringTable.GetString2(2681)),
						mActivity.FieldValues[ResourceIds.GetInt(346330)], "", mAppGlobal.LineStore.FormatName(GridDist)));
					if (vDist.IsValue)
					{
						// Combines the height difference with HorizontalDistance as the two legs of a
						// right triangle, for example vDist 3 and HorizontalDistance 4 give 5.
						GridDist = Math.Sqrt(vDist.Value * vDist.Value + mActivity.HorizontalDistance * mActivity.HorizontalDistance);
						mItems.Add(Row("", mActivity.FieldValues[ResourceIds.GetInt(346334)], "", mAppGlobal.LineStore.FormatName(GridDist)));
					}
					// This suffix is appended to the labels of the HorizontalDistance row and of
					// the Elev2 and ReferenceLength rows.
					sDist = String.Concat(StringTable.GetString2(2669), mActivity.FieldValues[ResourceIds.GetInt(346338)], StringTable.GetString2(2681));
				}
				// This row shows HorizontalDistance as stored, without the grid-to-ground
				// conversion used above.
				mItems.Add(Row(String.Concat(mActivity.FieldValues[ResourceIds.GetInt(346342)], sDist), mActivity.FieldValues[ResourceIds.GetInt(346346)], "",
					mAppGlobal.LineStore.FormatName(mActivity.HorizontalDistance)));
				if (hDist.IsValue)
				{
					mItems.Add(Row("", mActivity.FieldValues[ResourceIds.GetInt(346350)], "", mAppGlobal.LineStore.FormatName(hDist.Value)));
				}
				else
				{
					// Keeps the row present with a blank value, so the row layout does not shift
					// when elevations are missing.
					mItems.Add(Row("", mActivity.FieldValues[ResourceIds.GetInt(346354)], "", ""));
				}
				if (vDist.IsValue)
				{
					mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346358)], "", "", mAppGlobal.LineStore.FormatHeight(vDist.Value)));
				}
				else
				{
					mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346362)], "", "", ""));
				}
				if (mActivity.RifFragment.rgMenuItemIndex == 0)
				{
					double Ue, Un, NewEast, NewNorth, Elev;
					// Only Ue and Un from this call are used; Versore2Ang turns them into the
					// azimuth that FormatAngle-style formatting shows.
					Maths.Versore(East1, North1, mActivity.CurrentPoint2.X, mActivity.CurrentPoint2.Y, out Ue, out Un, out NewEast, out NewNorth, out Elev);
					mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346366)], "", "",
						mAppGlobal.LineStore.FormatAzimuth(Maths.Versore2Ang(Ue, Un))));
					if (vDist.IsValue)
					{
						// The zenith is derived from Atan2 of the height difference over
						// HorizontalDistance. Atan2 handles a zero second argument without dividing.
						mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346370)], "", "",
							Maths.AngleToString(ResourceIds.GetDouble(346374) - Math.Atan2(vDist.Value, mActivity.HorizontalDistance),
								mAppGlobal.LineStore.DistanceUnits2.AngleUnits, (AngleDirection)ResourceIds.GetInt(346382),
								(int)mAppGlobal.LineStore.Precision.AngleDecimals, ResourceIds.GetInt(346386) != 0, ResourceIds.GetInt(346390) != 0)));
					}
					else
					{
						mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346394)], "", "", ""));
					}
					if (vDist.IsValue)
					{
						// The slope is a plain ratio, for example a height difference of 3 over 4
						// gives 0.75. In double arithmetic a zero HorizontalDistance yields an
						// infinite or NaN ratio rather than an exception.
						mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346398)], "", "",
							Maths.SlopeToString(vDist.Value / mActivity.HorizontalDistance, mAppGlobal.LineStore.DistanceUnits2.SlopeStep,
								(int)mAppGlobal.LineStore.Precision.LengthDecimals, ResourceIds.GetInt(346402) != 0)));
					}
					else
					{
						mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346406)], "", "", ""));
					}
					// CoordOrderXY only changes which difference is listed first. Each difference
					// is the first point minus the second, for example East1 1010 and X 1000 give
					// 10.
					if (mAppGlobal.LineStore.CoordinateOptions.CoordOrderXY)
					{
						mItems.Add(Row(String.Concat(StringTable.GetString2(10289), mAppGlobal.LineStore.CoordinateOptions.EastName), "", "",
							mAppGlobal.LineStore.FormatAngle(East1 - mActivity.CurrentPoint2.X)));
						mItems.Add(Row(String.Concat(StringTable.GetString2(10289), mAppGlobal.LineStore.CoordinateOptions.NorthName), "", "",
							mAppGlobal.LineStore.FormatAngle(North1 - mActivity.CurrentPoint2.Y)));
					}
					else
					{
						mItems.Add(Row(String.Concat(StringTable.GetString2(10289), mAppGlobal.LineStore.CoordinateOptions.NorthName), "", "",
							mAppGlobal.LineStore.FormatAngle(North1 - mActivity.CurrentPoint2.Y)));
						mItems.Add(Row(String.Concat(StringTable.GetString2(10289), mAppGlobal.LineStore.CoordinateOptions.EastName), "", "",
							mAppGlobal.LineStore.FormatAngle(East1 - mActivity.CurrentPoint2.X)));
					}
				}
				else
				{
					// With a combined scale factor, converted versions of Elev2 and
					// ReferenceLength are listed before their unconverted rows below.
					if (mAppGlobal.SurveyConfig.IsCombinedScaleFactor)
					{
						mItems.Add(Row(String.Concat(mActivity.FieldValues[ResourceIds.GetInt(346410)], StringTable.GetString2(2669), mActivity.FieldValues[ResourceIds.GetInt(346414)], StringTable.GetString2(2681)), "", "",
							mAppGlobal.LineStore.FormatCoordinate(mAppGlobal.SurveyConfig.GridToGround(Elev2))));
						mItems.Add(Row(String.Concat(mActivity.FieldValues[ResourceIds.GetInt(346418)], StringTable.GetString2(2669), mActivity.FieldValues[ResourceIds.GetInt(346422)], StringTable.GetString2(2681)), "", "",
							mAppGlobal.LineStore.FormatCoordinate(mAppGlobal.SurveyConfig.GridToGround(mActivity.ReferenceLength))));
					}
					mItems.Add(Row(String.Concat(mActivity.FieldValues[ResourceIds.GetInt(346426)], sDist), "", "", mAppGlobal.LineStore.FormatCoordinate(Elev2)));
					mItems.Add(Row(String.Concat(mActivity.FieldValues[ResourceIds.GetInt(346430)], sDist), "", "", mAppGlobal.LineStore.FormatCoordinate(mActivity.ReferenceLength)));
					if (mAppGlobal.LineStore.CoordinateOptions.CoordOrderXY)
					{
						mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346434)], mAppGlobal.LineStore.CoordinateOptions.EastName, "",
							mAppGlobal.LineStore.FormatAngle(mActivity.CurrentPoint2.X)));
						mItems.Add(Row("", mAppGlobal.LineStore.CoordinateOptions.NorthName, "",
							mAppGlobal.LineStore.FormatAngle(mActivity.CurrentPoint2.Y)));
					}
					else
					{
						mItems.Add(Row(mActivity.FieldValues[ResourceIds.GetInt(346438)], mAppGlobal.LineStore.CoordinateOptions.NorthName, "",
							mAppGlobal.LineStore.FormatAngle(mActivity.CurrentPoint2.Y)));
						mItems.Add(Row("", mAppGlobal.LineStore.CoordinateOptions.EastName, "",
							mAppGlobal.LineStore.FormatAngle(mActivity.CurrentPoint2.X)));
					}
					// The elevation row is added in both cases; its value is left blank when the
					// second point has no valid Z.
					if (mActivity.CurrentPoint2.Z.IsValue)
					{
						mItems.Add(Row("", mAppGlobal.LineStore.CoordinateOptions.ElevName, "", mAppGlobal.LineStore.FormatHeight(mActivity.CurrentPoint2.Z.Value)));
					}
					else
					{
						mItems.Add(Row("", mAppGlobal.LineStore.CoordinateOptions.ElevName, "", ""));
					}
				}
			}
			// Runs even when auto-save is off, so the cleared, empty list is still redrawn.
			mAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Builds one list entry by placing the four texts, with a separator string from
		/// StringTable between them, into an array whose size and slots come from ResourceIds. It
		/// then joins them into a single string, which GetView later splits apart.
		/// </summary>
		private string Row(string row1Name, string colName, string row2Name, string value)
		{
			string[] RowStrs = new string[ResourceIds.GetInt(346442)];
			
			RowStrs[ResourceIds.GetInt(346446)] = row1Name;
			RowStrs[ResourceIds.GetInt(346450)] = StringTable.GetString2(2983);
			RowStrs[ResourceIds.GetInt(346454)] = colName;
			RowStrs[ResourceIds.GetInt(346458)] = StringTable.GetString2(2983);
			RowStrs[ResourceIds.GetInt(346462)] = row2Name;
			RowStrs[ResourceIds.GetInt(346466)] = StringTable.GetString2(2983);
			RowStrs[ResourceIds.GetInt(346470)] = value;
			
			return String.Concat(RowStrs);			
		}

		//
		//	Adapter
		//

		private class ResultListAdapter: BaseAdapter<String>
		{
			/// <summary>
			/// Keeps the activity for its LayoutInflater and the shared item list that Count and
			/// the indexer read directly.
			/// </summary>
			COGO_InversaGPS mActivity;
			IList<string> mListItems;

			public ResultListAdapter(COGO_InversaGPS activity, Context context, IList<string> listItems)
			{
				mActivity = activity;
				mListItems = listItems;
			}

			/// <summary>
			/// The item id is simply the row position.
			/// </summary>
			public override long GetItemId(int position)
			{
				return position;
			}

			public override string this[int position]
			{
				get
				{
					return mListItems[position];
				}
			}

			public override int Count
			{
				get
				{
					return mListItems.Count;
				}
			}

			/// <summary>
			/// Reuses convertView when one is supplied and inflates the row layout otherwise. It
			/// then splits the stored string on a single separator character built from
			/// ResourceIds. Each nested length check guards the next array index, so a string with
			/// fewer pieces fills fewer text views.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				LinearLayout rowView;
				if (convertView == null)
					rowView = mActivity.LayoutInflater.Inflate(Resource.Layout.COGO_InversaResultListRow, parent, false) as LinearLayout;
				else
					rowView = (LinearLayout)convertView;

				TextView colName = (TextView)rowView.FindViewById(Resource.Id.COGO_InversaResultListRow_TextView_ColumnName);
				TextView row1Name = (TextView)rowView.FindViewById(Resource.Id.COGO_InversaResultListRow_TextView_RowName);
				TextView lblName = (TextView)rowView.FindViewById(Resource.Id.COGO_InversaResultListRow_TextView_LblName);
				TextView txtValue = (TextView)rowView.FindViewById(Resource.Id.COGO_InversaResultListRow_TextView_Valore);
				string v = mListItems[position];
				// Strings not longer than this threshold clear all four text views instead of
				// being split.
				if (v.Length > ResourceIds.GetInt(346498))
				{
					char[] separators = new char[ResourceIds.GetInt(346502)];
					separators[ResourceIds.GetInt(346506)] = (char)ResourceIds.GetInt(346510);
					string[] strs = v.Split(separators);
					if (strs.Length > ResourceIds.GetInt(346514))
					{
						colName.Text = strs[ResourceIds.GetInt(346518)];
						if (strs.Length > ResourceIds.GetInt(346522))
						{
							row1Name.Text = strs[ResourceIds.GetInt(346526)];
							if (strs.Length > ResourceIds.GetInt(346530))
							{
								// When this piece is long enough, both the label and the value are
								// shown. Otherwise lblName is set to Gone, which removes it from
								// the row's layout, and only the value is set.
								if (strs[ResourceIds.GetInt(346534)].Length > ResourceIds.GetInt(346538))
								{
									lblName.Visibility = ViewStates.Visible;
									lblName.Text = strs[ResourceIds.GetInt(346546)];
									txtValue.Visibility = ViewStates.Visible;
									txtValue.Text = strs[ResourceIds.GetInt(346566)];
								}
								else if (strs.Length > ResourceIds.GetInt(346554))
								{
									lblName.Visibility = ViewStates.Gone;
									txtValue.Visibility = ViewStates.Visible;
									txtValue.Text = strs[ResourceIds.GetInt(346566)];
								}
							}
						}
					}
				}
				else
				{
					colName.Text = "";
					row1Name.Text = "";
					lblName.Text = "";
					txtValue.Text = "";
				}
				return rowView;
			}
		}
	}
}
