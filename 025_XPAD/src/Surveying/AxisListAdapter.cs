/*
 * Shows a list of TAxis records as Android list rows built from a caller-given layout, each with
 * an icon chosen by axis type, the label, the formatted start station and the formatted length.
 * Row highlighting comes from a SparseBooleanArray keyed by list position. SetItemSelected clears
 * that array, marks one position and asks the list to redraw, so GetView repaints every visible
 * background. FindSelectedAxis scans the same array for the first marked position and resolves
 * that axis through the document's axis store. currentAxis is overwritten on every GetView call,
 * so it holds the last row drawn, not the selected one.
 */
#region

using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AllaDex;
using XPAD.Roads;
using Math = System.Math;

#endregion

namespace Surveying {
  internal class AxisListAdapter : BaseAdapter<TAxis> {
    RoadManager act;
    int Item_Layout;

    /// <summary>
    /// Holds the caller's list reference itself, so changes to that list appear after
    /// NotifyDataSetChanged.
    /// </summary>
    internal List<TAxis> axes;

    SparseBooleanArray myItemCheckedState;
    internal TAxis currentAxis;

    public AxisListAdapter (RoadManager _act, Context context, int layout, List<TAxis> lstSetting) {
      act = _act;
      Item_Layout = layout;
      axes = lstSetting;

      myItemCheckedState = new SparseBooleanArray ();
    }

    public override long GetItemId (int position) {
      // The position doubles as the id, so ids shift whenever items are inserted or removed.
      return position;
    }

    public override TAxis this[int position] {
      get { return axes[position]; }
    }

    public override int Count {
      get { return axes.Count; }
    }

    public override View GetView (int position, View convertView, ViewGroup parent) {
      currentAxis = (TAxis) GetItem (position);

      View row;
      if (convertView == null || convertView.Tag != null) {
        row = act.LayoutInflater.Inflate (Item_Layout, parent, ResourceIds.GetInt (35592) != 0) as LinearLayout;

      } else {
        row = convertView;

      }
      row.Tag = null;

      ImageView img = row.FindViewById<ImageView> (ResourceIds.GetInt (35596));

      // The icon is picked by comparing the enum's integer value with a resource value.
      if ((int) currentAxis.AxisType == ResourceIds.GetInt (35600)) {
        img.SetImageResource (ResourceIds.GetInt (35604));
      } else {
        img.SetImageResource (ResourceIds.GetInt (35608));
      }

      TextView txt = row.FindViewById<TextView> (ResourceIds.GetInt (35612));
      txt.Text = currentAxis.Label;

      TextView txtLunghezza = row.FindViewById<TextView> (ResourceIds.GetInt (35616));
      txtLunghezza.Text = act.strings[ResourceIds.GetInt (35620)] + StringTable.GetString2 (5410);

      TextView txtInizio = row.FindViewById<TextView> (ResourceIds.GetInt (35624));
      txtInizio.Text = act.Document.LineStore.FormatStation (currentAxis.StartStation);

      TextView txtT = row.FindViewById<TextView> (ResourceIds.GetInt (35628));
      txtT.Text = StringTable.GetString2 (6824);

      TextView txtFine = row.FindViewById<TextView> (ResourceIds.GetInt (35632));
      txtFine.Text = act.Document.LineStore.FormatDistance (currentAxis.Length);

      // show rispective color for each marker rows
      if (myItemCheckedState != null && myItemCheckedState.Get (position)) {
        row.SetBackgroundResource (ResourceIds.GetInt (35636));
      } else {
        // Set explicitly because a recycled row may still carry the highlight background.
        row.SetBackgroundResource (ResourceIds.GetInt (35640));
      }

      return row;
    }

    // on selection of any marker, fill the array with true value at respective position of the item,
    //clear the array before filling any position as we need to show only one selection at a time
    public void SetItemSelected (int position, bool state) {
      myItemCheckedState.Clear ();
      // Passing false leaves no position marked, so FindSelectedAxis then returns its default.
      myItemCheckedState.Put (position, state);

      NotifyDataSetChanged ();
    }

    public int FindSelectedAxis () {
      // This starting value is returned unchanged when no position is marked.
      var Id = ResourceIds.GetInt (35644);

      for (var i = ResourceIds.GetInt (35648); i < Count; i += ResourceIds.GetInt (35652)) {
        if (myItemCheckedState.Get (i)) {
          var t = axes[i];
          // Returns the result of FindAxisById for the record's id rather than the list position,
          // and stops at the first marked row.
          Id = act.Document.Axis.FindAxisById (t.RecordId);
          break;
        }
      }

      return Id;
    }
  }
}
