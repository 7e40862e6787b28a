/*
 * Shows the GPS quality values of one survey measurement in six read-only, disabled text panels.
 * The two-argument constructor supplies the owning activity and the measurement. OnCreateView
 * inflates the layout, finds the panels, sets their captions from Activity.Strings and locks them,
 * then calls FillData, which writes the formatted values once. Nothing in this class refreshes the
 * panels after that.
 */
using System;

using Android.OS;
using Android.Net;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;

using Android.Support.V4.App;

using MIRITIA.Core;
using static MIRITIA.Core.Common;




using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;

using MIRITIA.Components;
using MIRITIA.Components.UI;
using Environment = System.Environment;



namespace XPAD.Survey
{
  public class FieldBookMeas_GPSQualityPageFragment : Android.Support.V4.App.Fragment
  {

    #region Private Fields

    /// <summary>
    /// Hides the base Fragment.Activity property. Only the two-argument constructor sets it, and
    /// OnCreateView and FillData use it without a check, so the fragment must be built with that
    /// constructor before its view is created.
    /// </summary>
    internal new FieldBookMeasActivity Activity;

    /// <summary>
    /// Holds the measurement whose values are shown; only FillData reads it.
    /// </summary>
    private FieldbookMeasureGPS measure;

    internal PanelTextInput QualityInput;
    internal PanelTextInput PositionInput;
    internal PanelTextInput PdopInput;
    internal PanelTextInput GdopInput;
    internal PanelTextInput SatellitesInput;
    internal PanelTextInput EpochsInput;

    #endregion

    #region View Fields

    public View view;

    #endregion

    #region Initialization

    public FieldBookMeas_GPSQualityPageFragment() { }

    public FieldBookMeas_GPSQualityPageFragment(FieldBookMeasActivity activity, FieldbookMeasureGPS measure)
    {

      this.Activity = activity;

      this.measure = measure;

    }

    #endregion

    #region Creation / Deletion

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {

      view = inflater.Inflate(Resource.Layout.FrgFieldBookMeasGPSQuality, container, false);

      QualityInput = view.FindViewById<PanelTextInput>(Resource.Id.edtStatus);
      PositionInput = view.FindViewById<PanelTextInput>(Resource.Id.edtRMS);
      PdopInput = view.FindViewById<PanelTextInput>(Resource.Id.edtPDOP);
      GdopInput = view.FindViewById<PanelTextInput>(Resource.Id.edtGDOP);
      SatellitesInput = view.FindViewById<PanelTextInput>(Resource.Id.edtSatelites);
      EpochsInput = view.FindViewById<PanelTextInput>(Resource.Id.edtEpochs);

      // The captions are looked up by index in the activity's string table.
      QualityInput.Caption = Activity.Strings[84];
      PositionInput.Caption = Activity.Strings[86];
      PdopInput.Caption = Activity.Strings[807];
      GdopInput.Caption = Activity.Strings[808];
      SatellitesInput.Caption = Activity.Strings[733];
      EpochsInput.Caption = Activity.Strings[734];

      // ReadOnly together with Enabled set to false below makes every panel display-only.
      QualityInput.EditComponent.ReadOnly = true;
      PositionInput.EditComponent.ReadOnly = true;
      PdopInput.EditComponent.ReadOnly = true;
      GdopInput.EditComponent.ReadOnly = true;
      SatellitesInput.EditComponent.ReadOnly = true;
      EpochsInput.EditComponent.ReadOnly = true;

      QualityInput.EditComponent.Enabled = false;
      PositionInput.EditComponent.Enabled = false;
      PdopInput.EditComponent.Enabled = false;
      GdopInput.EditComponent.Enabled = false;
      SatellitesInput.EditComponent.Enabled = false;
      EpochsInput.EditComponent.Enabled = false;

      PdopInput.EditComponent.Gravity = GravityFlags.Right;
      GdopInput.EditComponent.Gravity = GravityFlags.Right;

      // This runs after the panels are bound because it writes into their EditComponent. Because
      // it runs on every view creation, a recreated view shows the same values again.
      FillData();

      return view;
    }


    public override void OnPause()
    {
      base.OnPause();
    }

    #endregion

    #region Data

    private void FillData()
    {

      // GPS

      QualityInput.EditComponent.Text = MIRITIA.Instruments.GPS.GPS_Data.GetFixQualityText(measure.Quality);

      // When RTKExtraSafe is set, Activity.Strings[84], the same text used as the quality caption,
      // is added on a second line below the fix-quality text.
      if (measure.RTKExtraSafe)
      {
        QualityInput.EditComponent.Text += Environment.NewLine + Activity.Strings[84];
      }

      // Builds two lines: label 514 with HRMS, then label 515 with VRMS. Each value has three
      // decimals from "N3" and uses the separators in nfs.nfi, so 0.5 and 1.25 show as 0.500 and
      // 1.250.
      PositionInput.EditComponent.Text =

          Activity.Strings[514] +

          measure.HRMS.ToString("N3", nfs.nfi) +

          Environment.NewLine +

         Activity.Strings[515] +

         measure.VRMS.ToString("N3", nfs.nfi);

      // "N2" gives two decimals, so a PDOP of 1.5 shows as 1.50.
      PdopInput.EditComponent.Text = measure.PDOP.ToString("N2", nfs.nfi);
      GdopInput.EditComponent.Text = measure.GDOP.ToString("N2", nfs.nfi);

      // Builds four lines. The GPS and GLS counts get labels from the string table, while BDU and
      // GAL use fixed prefixes.
      SatellitesInput.EditComponent.Text =

        Activity.Strings[736] +

        measure.SatCountGPS.ToString() +

        Environment.NewLine +

        Activity.Strings[737] +

        measure.SatCountGLS.ToString() +

        Environment.NewLine +

        "BDU: " +

        measure.SatCountBDU.ToString() +

        Environment.NewLine +

        "GAL: " +

        measure.SatCountGAL.ToString();

      EpochsInput.EditComponent.Text = measure.EpochsCount.ToString();

    }
    #endregion


  }

}
