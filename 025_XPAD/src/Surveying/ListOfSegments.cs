/*
 * Supplies Android list adapters for four road-design lists: alignment elements, cross sections,
 * template positions and left/right slope values by station. Each adapter wraps a list owned by
 * the caller. In GetView it inflates or reuses a row layout, fills the row's text fields from the
 * item, and formats stations and lengths with the active document's unit and decimal settings.
 * Selection is kept per adapter in a SparseBooleanArray. SetItemChecked stores a single entry and
 * asks the list to redraw, GetView paints the checked row with a distinct background, and
 * FindFirstChecked reads the selection back as an index.
 */
using Android.OS;
using Android.App;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Util;
using Android.Content.PM;

using MIRITIA.Core;

using XPAD.Roads;
using static XPAD.MainActivity;

namespace Surveying
  {
  /// <summary>
  /// Adapter for alignment elements. Every item must be a TVALElement because GetView casts each
  /// one, and an element matching the curve type must also be a TVALCurve.
  /// </summary>
  internal class ElementAdapter : Android.Widget.BaseAdapter<CadEntity>
    {
    /// <summary>
    /// The activity supplies the LayoutInflater, and layoutResourceId is the row layout inflated
    /// whenever a new row view is needed.
    /// </summary>
    Android.App.Activity activity; int layoutResourceId;
    /// <summary>
    /// Count and the indexer read this collection directly rather than a copy, so editing or
    /// replacing it changes what the adapter reports at once.
    /// </summary>
    public EntityCollection Items;
    /// <summary>
    /// Row selection keyed by position. SetItemChecked keeps this to at most one entry.
    /// </summary>
    Android.Util.SparseBooleanArray checkedItems;
    /// <summary>
    /// Set by GetView to the row being bound, so after drawing it holds the last row rendered, not
    /// the selected one.
    /// </summary>
    internal XPAD.Roads.TVALElement currentElement;
    /// <summary>
    /// Localized labels, reloaded on every GetView call and indexed by a value that depends on the
    /// element type.
    /// </summary>
    string[] labels;

    /// <summary>
    /// The context argument is not stored; only the activity is kept and used.
    /// </summary>
    public ElementAdapter(Android.App.Activity activity, Android.Content.Context context, int layoutResourceId, EntityCollection items)
      {
      this.activity = activity;
      this.layoutResourceId = layoutResourceId;
      Items = items;
      checkedItems = new Android.Util.SparseBooleanArray();
      }

    /// <summary>
    /// The id is the position itself, so ids shift when items are inserted or removed before a row.
    /// </summary>
    public override long GetItemId (int position)
      {
      return position;
      }

    public override CadEntity this[int position]
      {
      get {return Items[position];}
      }

    public override int Count
      {
      get {return Items.Count;}
      }

    /// <summary>
    /// Binds one row: it picks a view, reads the element, then fills the icon, type label, a
    /// string-table text and a formatted distance according to the element type.
    /// </summary>
    public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
      {
      labels = MIRITIA.LanguageManager.LoadStrings (ResourceIds.GetInt (37576));
      // A convertView is reused only when its Tag is null; a null view or a tagged view leads to a
      // fresh inflation from layoutResourceId.
      Android.Views.View view; if (convertView == null || convertView.Tag != null)
        view = activity.LayoutInflater.Inflate (layoutResourceId, parent, false) as Android.Widget.LinearLayout;
      else view = convertView;
      // Throws InvalidCastException if the entity at this position is not a TVALElement.
      currentElement = (XPAD.Roads.TVALElement)Items[position];
      Android.Widget.ImageView image = (Android.Widget.ImageView)view.FindViewById (ResourceIds.GetInt (37584));
      Android.Widget.TextView typeText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37588));
      Android.Widget.TextView valueText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37592));
      Android.Widget.TextView lengthText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37596));
      // Each branch compares EntityType() with a resource-provided value and sets its own icon,
      // label index and string-table entry.
      if (currentElement.EntityType () == ResourceIds.GetInt (37600))
        {
        image.SetImageResource (ResourceIds.GetInt (37604));
        typeText.Text = labels [ResourceIds.GetInt (37608)];
        valueText.Text = StringTable.GetString2 (9155);
        // Formatted with the current document's distance unit and decimal digit count, read anew
        // on each call, so a settings change appears when rows are next bound.
        lengthText.Text = Maths.DistanceToString (currentElement.Length, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,
        (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, false);
        }
      else if (currentElement.EntityType () == ResourceIds.GetInt (37616))
        {
        image.SetImageResource (ResourceIds.GetInt (37620));
        typeText.Text = labels [ResourceIds.GetInt (37624)];
        valueText.Text = StringTable.GetString2 (9160);
        // For this type the last column shows the curve radius instead of the length, which
        // requires the cast to TVALCurve.
        lengthText.Text = Maths.DistanceToString (((TVALCurve)currentElement).Radius,
        XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, false);
        }
      else if (currentElement.EntityType () == ResourceIds.GetInt (37632))
        {
        image.SetImageResource (ResourceIds.GetInt (37636));
        typeText.Text = labels [ResourceIds.GetInt (37640)];
        valueText.Text = StringTable.GetString2 (9165);
        lengthText.Text = Maths.DistanceToString (currentElement.Length,
        XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,
        (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, false);
        }
      // Only a position stored as true gets the checked background. Every other row, including a
      // reused view, is reset to the normal background.
      if (checkedItems != null && checkedItems.Get (position))
        {
        view.SetBackgroundResource (ResourceIds.GetInt (37648));
        }
      else
        {
        view.SetBackgroundResource (ResourceIds.GetInt (37652));
        }
      return view;
      }

    /// <summary>
    /// Clearing before storing makes selection single: calling with 2 after 5 leaves only 2
    /// checked. Passing false leaves no row checked. NotifyDataSetChanged makes the list rebind its
    /// rows so the backgrounds update.
    /// </summary>
    public void SetItemChecked (int position, bool isChecked)
      {
      checkedItems.Clear();
      checkedItems.Put (position, isChecked);
      this.NotifyDataSetChanged();
      }

    /// <summary> La routine scorre tutti gli elementi della lista e restituisce l'indice del primo selezionato</summary>
    public int FindFirstChecked ()
      {
      int res = 0; //res viene inizializzato comunque a 0
      int i = 0;
      // Scans positions 0 to Count-1. With only row 3 checked it returns 3. With nothing checked
      // it returns 0, the same result as when row 0 is checked.
      while (i < Count)
        {
        if (checkedItems.Get (i))
          {
          res = i;
          break;
          }
        i++;
        }
      return res;
      }

    } //fine di ElementAdapter

  /// <summary>
  /// Lists cross sections, showing a one-based row number, the formatted station and the
  /// description in each row.
  /// </summary>
  internal class CrossSectionAdapter : Android.Widget.BaseAdapter<XPAD.Roads.TCrossSection>
    {
    Android.App.Activity activity; int layoutResourceId;
    /// <summary>
    /// Held by reference; Count and the indexer read it directly.
    /// </summary>
    List<XPAD.Roads.TCrossSection> items;
    Android.Util.SparseBooleanArray checkedItems;
    /// <summary>
    /// The last cross section bound by GetView, not the selected one.
    /// </summary>
    internal XPAD.Roads.TCrossSection currentCrossSection;

    public CrossSectionAdapter(Android.App.Activity activity,
    Android.Content.Context context, int layoutResourceId, List<XPAD.Roads.TCrossSection> items) 
      {
      this.activity = activity;
      this.layoutResourceId = layoutResourceId;
      this.items = items;
      checkedItems = new Android.Util.SparseBooleanArray();
      }

    public override long GetItemId (int position)
      {
      return position;
      }

    public override XPAD.Roads.TCrossSection this[int position]
      {
      get {return items[position];}
      }

    public override int Count
      {
      get {return items.Count;}
      }

    public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
      {
      Android.Views.View view;
      // Same reuse rule as ElementAdapter: only convert views with a null Tag are recycled.
      if (convertView == null || convertView.Tag != null)
        view = activity.LayoutInflater.Inflate (layoutResourceId, parent, false) as Android.Widget.LinearLayout;
      else view = convertView;
      currentCrossSection = items[position];
      Android.Widget.TextView numberText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37672));
      Android.Widget.TextView stationText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37676));
      Android.Widget.TextView descriptionText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37680));
      // The row number is one-based: position 0 shows "1" and position 4 shows "5".
      numberText.Text = (position + 1).ToString ();
      stationText.Text = Maths.DistanceToString (currentCrossSection.Station,
      XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, false);
      descriptionText.Text = currentCrossSection.Description;
      if (checkedItems != null && checkedItems.Get (position))
        {
        view.SetBackgroundResource (ResourceIds.GetInt (37692));
        }
      else view.SetBackgroundResource (ResourceIds.GetInt (37696));
      return view;
      }

    /// <summary>
    /// Single selection as in ElementAdapter. The previous entry is dropped before the new one is
    /// stored, then the list is told to redraw.
    /// </summary>
    public void SetItemChecked (int position, bool isChecked)
      {
      checkedItems.Clear();
      checkedItems.Put (position, isChecked);
      this.NotifyDataSetChanged();
      }

    /// <summary>
    /// Returns the index of the checked row, or 0 when no row is checked.
    /// </summary>
    public int FindFirstChecked ()
      {
      int res = 0; //res viene inizializzato comunque a 0
      int i = 0;
      while (i < Count)
        {
        if (checkedItems.Get (i))
          {
          res = i;
          break;
          }
        i++;
        }
      return res;
      }

    } //fine di CrossSectionAdapter

  /// <summary>
  /// Lists template positions, showing the left template name, the station and the right template
  /// name in each row.
  /// </summary>
  internal class TemplatePositionAdapter : Android.Widget.BaseAdapter<XPAD.Roads.TTemplatePosition>
    {
    Android.App.Activity activity; int layoutResourceId;
    List<XPAD.Roads.TTemplatePosition> items;
    Android.Util.SparseBooleanArray checkedItems;
    /// <summary>
    /// Overwritten by every GetView call, so these fields point at the text views of the last row
    /// bound.
    /// </summary>
    internal Android.Widget.TextView leftLabel, stationLabel, rightLabel;

    public TemplatePositionAdapter (Android.App.Activity activity,
    Android.Content.Context context, int layoutResourceId, List<XPAD.Roads.TTemplatePosition> items)
      {
      this.activity = activity;
      this.layoutResourceId = layoutResourceId;
      this.items = items;
      checkedItems = new Android.Util.SparseBooleanArray();
      }

    public override long GetItemId (int position)
      {
      return position;
      }

    public override XPAD.Roads.TTemplatePosition this[int position]
      {
      get {return items[position];}
      }

    public override int Count
      {
      get {return items.Count;}
      }

    public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
      {
      Android.Views.View view; if (convertView == null || convertView.Tag != null)
        view = activity.LayoutInflater.Inflate (layoutResourceId, parent, false) as Android.Widget.LinearLayout;
      else view = convertView;
      // Clearing the Tag means that when the list hands this view back as convertView, the
      // null-Tag check lets it be reused instead of inflated again.
      view.Tag = null;
      XPAD.Roads.TTemplatePosition templatePosition = items[position];
      leftLabel = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37716));
      stationLabel = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37720));
      rightLabel = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37724));
      leftLabel.Text = templatePosition.TemplateLeft;
      stationLabel.Text = Maths.DistanceToString (templatePosition.Station,
      XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,
      (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, false);
      rightLabel.Text = templatePosition.TemplateRight;
      if (checkedItems != null && checkedItems.Get (position))
        {
        view.SetBackgroundResource (ResourceIds.GetInt (37732));
        }
      else view.SetBackgroundResource (ResourceIds.GetInt (37736));
      return view;
      }

    /// <summary>
    /// Keeps at most one checked position, then triggers a rebind so the backgrounds reflect the
    /// new selection.
    /// </summary>
    public void SetItemChecked (int position, bool isChecked)
      {
      checkedItems.Clear();
      checkedItems.Put (position, isChecked);
      this.NotifyDataSetChanged();
      }

    public int FindFirstChecked ()
      {
      int res = 0; //res viene inizializzato comunque a 0
      // Same result rule as the other adapters, written as a for loop: the first checked index, or
      // 0 if none.
      for (int i = 0; i < Count; i++)
        {
        if (checkedItems.Get (i))
          {
          res = i;
          break;
          }
        }
      return res;
      }

    } //fine di TemplatePositionAdapter

  /// <summary>
  /// Lists slope values to the left and right of each station.
  /// </summary>
  internal class ValueByStationAdapter : Android.Widget.BaseAdapter<XPAD.Roads.TValueByStation>
    {
    Android.App.Activity activity; int layoutResourceId;
    List<XPAD.Roads.TValueByStation> items;
    Android.Util.SparseBooleanArray checkedItems;

    public ValueByStationAdapter(Android.App.Activity activity,
    Android.Content.Context context, int layoutResourceId, List<XPAD.Roads.TValueByStation> items)
      {
      this.activity = activity;
      this.layoutResourceId = layoutResourceId;
      this.items = items;
      checkedItems = new Android.Util.SparseBooleanArray();
      }

    public override long GetItemId (int position)
      {
      return position;
      }

    public override XPAD.Roads.TValueByStation this[int position]
      {
      get {return items[position];}
      }

    public override int Count
      {
      get {return items.Count;}
      }

    public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
      {
      Android.Views.View view; if (convertView == null || convertView.Tag != null)
        view = activity.LayoutInflater.Inflate (layoutResourceId, parent, false) as Android.Widget.LinearLayout;
      else view = convertView;
      // Resets the Tag for the same reuse check as in TemplatePositionAdapter.
      view.Tag = null;
      XPAD.Roads.TValueByStation valueByStation = items[position];
      Android.Widget.TextView leftText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37756));
      Android.Widget.TextView stationText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37760));
      Android.Widget.TextView rightText = (Android.Widget.TextView)view.FindViewById (ResourceIds.GetInt (37764));
      // Slopes use the document's slope unit and slope decimal digits, while the station between
      // them uses the distance unit and distance digits.
      leftText.Text = MIRITIA.Core.Maths.SlopeToString (valueByStation.ValueLeft, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnit,
      (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDecimalDigits, false);
      stationText.Text = MIRITIA.Core.Maths.DistanceToString(valueByStation.Station,
        XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, false);
      rightText.Text = MIRITIA.Core.Maths.SlopeToString (valueByStation.ValueRight, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnit,
      (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDecimalDigits, false);
      if (checkedItems != null && checkedItems.Get (position))
        {
        view.SetBackgroundResource (ResourceIds.GetInt (37780));
        }
      else view.SetBackgroundResource (ResourceIds.GetInt (37784));
      return view;
      }

    /// <summary>
    /// Stores one checked position only, clearing any earlier one, and asks the list to redraw.
    /// </summary>
    public void SetItemChecked (int position, bool isChecked)
      {
      checkedItems.Clear();
      checkedItems.Put (position, isChecked);
      this.NotifyDataSetChanged();
      }

    /// <summary>
    /// Returns the checked index, or 0 when nothing is checked, so callers that need to tell "none"
    /// from row 0 must check the selection separately.
    /// </summary>
    public int FindFirstChecked ()
      {
      int res = 0; //res viene inizializzato comunque a 0
      int i = 0;
      while (i < Count)
        {
        if (checkedItems.Get (i))
          {
          res = i;
          break;
          }
        i++;
        }
      return res;
      }

    } //fine di ValueByStationAdapter


  } //fine di namespace Surveying
