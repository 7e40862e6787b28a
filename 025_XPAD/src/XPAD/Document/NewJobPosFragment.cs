/*
 * Edits a new job's position as latitude and longitude inputs plus two address lines. Values come
 * either from the job's GpsLocation, scaled by factors read from Surveying.ResourceIds, or from
 * stored values, which in edit mode are the current document's saved position and address. Typing
 * in either coordinate converts the values back into Job.GpsLocation and starts a
 * reverse-geocoding lookup on a background thread, whose first result fills the address fields on
 * the UI thread. Code that writes the coordinate inputs itself detaches the TextChanged handler
 * first, so its own writes do not start a new conversion and lookup. The entered values are copied
 * into the stored fields on pause and after each lookup.
 */
using System;
using System.Threading;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Locations;
using Android.Text;
using System.Collections.Generic;

using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Monitor;
using R = XPAD.Resource;
using MIRITIA.Components.UI;

namespace XPAD.Document
{
  public class NewJobPosFragment : Android.Support.V4.App.Fragment
  {
    public View view;
    internal NewJob Job;

    private MIRITIA.Components.UI.PanelLatLongInput _panelLat;
    private MIRITIA.Components.UI.PanelLatLongInput _panelLon;
    private MIRITIA.Components.UI.PanelTextInput _panelAddr1;
    private MIRITIA.Components.UI.PanelTextInput _panelAddr2;
    /// <summary>
    /// These hold the values as they appear in the panels, and SetGPSState writes them back into
    /// the panels when GPS following is off.
    /// </summary>
    private double _dLatStored;
    private double _dLonStored;
    /// <summary>
    /// True when resource setting 100886 is nonzero; while it is true and the job is not being
    /// edited, the panels show Job.GpsLocation rather than the stored values.
    /// </summary>
    private bool _bShowFollowGPS;
    private string _strAddressStored1 = "";
    private string _strAddressStored2 = "";

    public NewJobPosFragment()
      : base()
    {
    }
    public NewJobPosFragment(NewJob activity) 
      : this()
    {
      _strAddressStored1 = "";
      _strAddressStored2 = "";
      Job = activity;
      _bShowFollowGPS = Surveying.ResourceIds.GetInt(100886) != 0;
      // In edit mode the stored fields start from the open document, so an existing job shows its
      // saved position and address.
      if (Job._bIsEdit)
      {
        _strAddressStored1 = MainActivity.AppActivity.Document.DocumentProperties.Address1;
        _strAddressStored2 = MainActivity.AppActivity.Document.DocumentProperties.Address2;
        _dLatStored = MainActivity.AppActivity.Document.VolumeStore.Position.Latitude;
        _dLonStored = MainActivity.AppActivity.Document.VolumeStore.Position.Longitude;
      }
    }
    
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      this.view = inflater.Inflate(R.Layout.NewJobPos, container, false);
      Button bt = view.FindViewById<Button>(R.Id.NewJobPosBtGetGPSPos); bt.Text = Job._aLangTab[24];
      // The button reloads the coordinates from Job.GpsLocation, which also starts a new address
      // lookup.
      bt.Click += Btn_DoGetGPSPos;
      _panelLat = view.FindViewById<PanelLatLongInput>(R.Id.NewJobPosEditLat); _panelLat.Caption = Job._aLangTab[29];
      _panelLat.EditComponent.LatitudeInput = true;
      _panelLat.EditComponent.AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.EditAngleType;
      _panelLat.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.LatLongOutDec;
      _panelLat.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
      _panelLon = view.FindViewById<PanelLatLongInput>(R.Id.NewJobPosEditLon); _panelLon.Caption = Job._aLangTab[30];
      _panelLon.EditComponent.LatitudeInput = false;
      _panelLon.EditComponent.AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.EditAngleType;
      _panelLon.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.LatLongOutDec;
      _panelLon.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
      _panelAddr1 = view.FindViewById<PanelTextInput>(R.Id.NewJobPosEditAddr1);
      _panelAddr1.Caption = Job._aLangTab[31];
      _panelAddr2 = view.FindViewById<PanelTextInput>(R.Id.NewJobPosEditAddr2);
      // Runs only after all four panels have been found, because its non-following branch writes
      // to them without null checks.
      SetGPSState();
      return view;
    }
    
    private void Position_Changed()
    {
      // A Location with an empty provider name is created when no fix exists yet, so typed
      // coordinates still have a place to be stored.
      if (Job.GpsLocation == null)
        Job.GpsLocation = new Location(string.Empty);
      // Converts the panel value by dividing by one resource factor and multiplying by another;
      // _ViewLatLonNew uses the opposite pattern, multiply then divide, with its own resource
      // values.
      Job.GpsLocation.Latitude = _panelLat.EditComponent.Value / Surveying.ResourceIds.GetDouble(100810) * Surveying.ResourceIds.GetDouble(100818);
      Job.GpsLocation.Longitude = _panelLon.EditComponent.Value / Surveying.ResourceIds.GetDouble(100826) * Surveying.ResourceIds.GetDouble(100834);
      _AddressNew();
    }
    private void NewJobPosFragment_TextChanged(object sender, TextChangedEventArgs e) { Position_Changed(); }
    
    public override void OnPause()
    {
      base.OnPause();
      // Saving on pause keeps the entered values for SetGPSState to restore when the view is
      // created again.
      NewSavePos();
    }
    private void NewSavePos()
    {
      _strAddressStored1 = _panelAddr1.EditComponent.Text; //Address1
      _strAddressStored2 = _panelAddr2.EditComponent.Text; //Address2
      _dLatStored = _panelLat.EditComponent.Value;
      _dLonStored = _panelLon.EditComponent.Value;
    }
    /// <summary>
    /// These read the live panel text, so they are only usable after OnCreateView.
    /// </summary>
    public string Address1 { get { return _panelAddr1.EditComponent.Text; } }
    public string Address2 { get { return _panelAddr2.EditComponent.Text; } }
    
    private void SetGPSState()
    {
      // In the non-following branch the stored values are written first, but UpdatePosition then
      // overwrites the coordinates and looks up the address again whenever Job.GpsLocation is set.
      if (_bShowFollowGPS && !Job._bIsEdit)
      {
        if (_panelLat != null && _panelLon != null)
        {
          _panelLat.EditComponent.TextChanged -= NewJobPosFragment_TextChanged;
          _panelLon.EditComponent.TextChanged -= NewJobPosFragment_TextChanged;
        }
        _bShowFollowGPS = true;
        UpdatePosition();
        if (_panelLat != null && _panelLon != null)
        {
          _panelLat.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
          _panelLon.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
        }
      }
      else
      {
        if (_panelLat != null && _panelLon != null)
        {
          _panelLat.EditComponent.TextChanged -= NewJobPosFragment_TextChanged;
          _panelLon.EditComponent.TextChanged -= NewJobPosFragment_TextChanged;
        }
        _panelAddr1.EditComponent.Text = _strAddressStored1;
        _panelAddr2.EditComponent.Text = _strAddressStored2;
        _panelLat.EditComponent.Value = _dLatStored;
        _panelLon.EditComponent.Value = _dLonStored;
        UpdatePosition();
        if (_panelLat != null && _panelLon != null)
        {
          _panelLat.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
          _panelLon.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
        }
      }
    }
    public void UpdatePosition()
    {
      if (_panelLat != null && _panelLon != null)
      {
        _panelLat.EditComponent.TextChanged -= NewJobPosFragment_TextChanged;
        _panelLon.EditComponent.TextChanged -= NewJobPosFragment_TextChanged;
      }
      // The handler is detached around this call so that writing Value does not run
      // Position_Changed; _ViewLatLonNew starts its own address lookup.
      _ViewLatLonNew();
      if (_panelLat != null && _panelLon != null)
      {
        _panelLat.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
        _panelLon.EditComponent.TextChanged += NewJobPosFragment_TextChanged;
      }
    }
    
    private void Btn_DoGetGPSPos(object source, EventArgs e)
    {
      UpdatePosition();
    }
    /// <summary>
    /// Does nothing until both a GPS location and the coordinate panels exist.
    /// </summary>
    private void _ViewLatLonNew()
    {
      if (Job.GpsLocation != null)
      {
        if (_panelLat!=null && _panelLon!=null)
        {
          _panelLat.EditComponent.Value = Job.GpsLocation.Latitude * Surveying.ResourceIds.GetDouble(100846) / Surveying.ResourceIds.GetDouble(100854);
          _panelLon.EditComponent.Value = Job.GpsLocation.Longitude * Surveying.ResourceIds.GetDouble(100862) / Surveying.ResourceIds.GetDouble(100870);
          _AddressNew();
        }
      }
    }
    
    private void _AddressNew()
    {
      // Geocoder.GetFromLocation blocks while it resolves the address, so it runs on a new thread
      // and only the field updates are posted to the UI thread.
      new Thread(delegate()
      {
        // If anything fails, for example there is no geocoder result or no connection, the
        // exception is swallowed and the address fields keep their current text.
        try
        {
          Geocoder cd = new Geocoder(Job);
          IList<Address> adrList = cd.GetFromLocation(Job.GpsLocation.Latitude, Job.GpsLocation.Longitude, 2);
          if (adrList != null)
          {
            if (adrList.Count > 0)
            {
              Job.RunOnUiThread(delegate()
              {
                if (adrList[0].MaxAddressLineIndex >= 0)
                {
                  if (_panelAddr1 != null)
                    _panelAddr1.EditComponent.Text = adrList[0].GetAddressLine(0); //Address1
                }
                if (adrList[0].MaxAddressLineIndex >= 1)
                {
                  if (_panelAddr2 != null)
                    _panelAddr2.EditComponent.Text = adrList[0].GetAddressLine(1); //Address2
                }
              });
            }
          }
          NewSavePos();
        }
        catch { }
      }).Start();
    }
  }
}
