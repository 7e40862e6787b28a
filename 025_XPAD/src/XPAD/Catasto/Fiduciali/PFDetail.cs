/*
 * Shows one reference point record, passed in through the launching Intent, in a screen of fields:
 * code, two descriptions, grid coordinates, two integer attributes, a part field and a geographic
 * position. InitControls sets which of these fields can be edited and which are visible. The
 * bottom bar drives the rest: OnBarItemClicked either closes with a result, opens a cached or
 * freshly downloaded document for the point, shows the position in an external map, starts GPS
 * stakeout, or saves the point into the current document. Saving branches on isArchUser between
 * SaveTopoPoint and the SaveDatumPoint/OnConvertAnswer/InsertDatumPoint chain. The download runs
 * inside a WaitingDialogTask whose main procedure, DownloadMonograph, fills downloadedFileName and
 * downloadError, and OnDownloadCompleted then reads both. OnCreate has to run first, because every
 * handler dereferences pointData.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using Surveying;
using System;
using XPAD;
using XPAD.Stakeout;
using XPAD.Survey;
namespace XPAD.Catasto.Fiduciali
{
    [Android.App.ActivityAttribute(Label = "PDDetail")]
    public class PFDetail : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        private const string MonografieUrl = "https://www1.agenziaentrate.gov.it/servizi/Monografie/risultato.php?";
        public const string PARAM_PF = "_object";
        public const string PARAM_PROVINCIA = "_provincia";
        public const string PARAM_CODPROVINCIA = "_codProvincia";
        public const string PARAM_ISARCHUSER = "_isArchUser";
        /// <summary>
        /// OnBarItemClicked compares the clicked position with these values, so they must stay in
        /// step with the order in which InitControls adds its five bottom bar buttons.
        /// </summary>
        private const short ButtonOk = 0;
        private const short ButtonMonograph = 1;
        private const short ButtonMap = 2;
        private const short ButtonStakeout = 3;
        private const short ButtonSave = 4;
        /// <summary>
        /// The record being shown. It is read once in OnCreate, and if it is null the activity
        /// finishes before any control or handler can use it.
        /// </summary>
        private TPFData pointData;
        /// <summary>
        /// Decides which collection the save button writes to (topographic points or datum points)
        /// and which set of visibility values InitControls applies to the coordinate fields.
        /// </summary>
        private bool isArchUser;
        private MIRITIA.Components.UI.PanelTextInput editCode;
        private Android.Widget.TextView textDesc;
        private Android.Widget.TextView textDescAlt;
        private MIRITIA.Components.UI.PanelDistanceInput editY;
        private MIRITIA.Components.UI.PanelDistanceInput editX;
        private MIRITIA.Components.UI.PanelDistanceInput editZ;
        private MIRITIA.Components.UI.PanelIntegerInput editAtt;
        private MIRITIA.Components.UI.PanelIntegerInput editAttAlt;
        private MIRITIA.Components.UI.PanelTextInput editPart;
        private MIRITIA.Components.UI.PanelLatLongInput editLatitude;
        private MIRITIA.Components.UI.PanelLatLongInput editLongitude;
        private MIRITIA.Components.UI.PanelDistanceInput editHeight;
        /// <summary>
        /// DownloadMonograph sets this only on its failure paths, and OnDownloadCompleted reads it
        /// only when the task reports false. Only OnCreate resets it to None, so it is not cleared
        /// at the start of each download.
        /// </summary>
        private PFDetail.DwlMonografiaError downloadError = PFDetail.DwlMonografiaError.None;
        /// <summary>
        /// Outcome of a download attempt. OnDownloadCompleted shows a specific message for
        /// FileNotFound and for Error, and shows nothing when the value is None.
        /// </summary>
        public enum DwlMonografiaError : int
        {
            None = 0,
            FileNotFound = 1,
            Error = 2,
        }
        /// <summary>
        /// Both province fields fall back to an empty string when the intent carries no matching
        /// extra, so they are never null.
        /// </summary>
        private string provinceName = "";
        private string provinceCode = "";
        /// <summary>
        /// Full path of the file DownloadMonograph saved. It is cleared at the start of every
        /// download and passed to OpenMonograph by OnDownloadCompleted on success.
        /// </summary>
        private string downloadedFileName = "";
        public PFDetail() : base((MIRITIA.Components.UI.AppBarOptions)ResourceIds.GetInt(234499))
        {
        }
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // The as-cast yields null both when the extra is missing and when it holds another
            // type, and both cases end in the Finish below.
            pointData = this.Intent.GetSerializableExtra(StringTable.GetString2(50086)) as TPFData;
            provinceName = (this.Intent.GetStringExtra(StringTable.GetString2(50101)) ?? "");
            provinceCode = (this.Intent.GetStringExtra(StringTable.GetString2(50122)) ?? "");
            // The second argument is the value used when the intent has no such boolean extra.
            isArchUser = this.Intent.GetBooleanExtra(StringTable.GetString2(50149), ResourceIds.GetInt(233871) != 0);
            // Clears any download outcome recorded earlier, so the completion messages only
            // reflect attempts made after this creation.
            downloadError = PFDetail.DwlMonografiaError.None;
            if (pointData == null)
            {
                this.Finish();
                return;
            }
            // The layout must be set before InitControls, because InitControls looks up every
            // control by id and would get null from FindViewById otherwise.
            this.SetContentView(ResourceIds.GetInt(233879));
            this.InitControls();
        }
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only clicks from the bottom bar are handled; events from any other toolbar are
            // ignored.
            if (sender == base.BottomBar)
            {
                switch (position)
                {
                    // Positions that match no button do nothing.
                    default:
                    {
                        return;
                    }
                    case ButtonOk:
                    {
                        // Sets the result code before Finish so the caller receives it when this
                        // activity closes.
                        base.SetResult((Android.App.Result)ResourceIds.GetInt(233883));
                        this.Finish();
                        return;
                    }
                    case ButtonMonograph:
                    {
                        this.ShowMonograph();
                        return;
                    }
                    case ButtonMap:
                    {
                        this.ShowOnMap();
                        return;
                    }
                    case ButtonStakeout:
                    {
                        this.StartStakeout();
                        return;
                    }
                    case ButtonSave:
                    {
                        // Save is the only case that leaves the switch instead of returning, which
                        // lets control reach the save branch below.
                        break;
                    }
                }
                // Archive users save into the topographic point collection; everyone else saves
                // into the datum points.
                if (isArchUser)
                {
                    this.SaveTopoPoint();
                    return;
                }
                this.SaveDatumPoint();
            }
        }
        private void InitControls()
        {
            base.AppBar.Title = StringTable.GetString2(56103);
            // The order of these five adds fixes the positions that OnBarItemClicked receives, so
            // it has to match the Button constants.
            base.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)ResourceIds.GetInt(233887));
            base.BottomBar.AddButtonWithImage(ResourceIds.GetInt(233891), StringTable.GetString2(56126), (ViewStates)ResourceIds.GetInt(233895), ResourceIds.GetInt(233899));
            base.BottomBar.AddButtonWithImage(ResourceIds.GetInt(233903), StringTable.GetString2(56147), (ViewStates)ResourceIds.GetInt(233907), ResourceIds.GetInt(233911));
            base.BottomBar.AddButtonWithImage(ResourceIds.GetInt(233915), StringTable.GetString2(56170), (ViewStates)ResourceIds.GetInt(233919), ResourceIds.GetInt(233923));
            base.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)ResourceIds.GetInt(233927), StringTable.GetString2(56183));
            base.BottomBar.RegisterBarListener(this);
            editCode = this.FindViewById<MIRITIA.Components.UI.PanelTextInput>(ResourceIds.GetInt(233931));
            textDesc = this.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(233935));
            textDescAlt = this.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(233939));
            editY = this.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(ResourceIds.GetInt(233943));
            editX = this.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(ResourceIds.GetInt(233947));
            editZ = this.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(ResourceIds.GetInt(233951));
            editAtt = this.FindViewById<MIRITIA.Components.UI.PanelIntegerInput>(ResourceIds.GetInt(233955));
            editAttAlt = this.FindViewById<MIRITIA.Components.UI.PanelIntegerInput>(ResourceIds.GetInt(233959));
            editPart = this.FindViewById<MIRITIA.Components.UI.PanelTextInput>(ResourceIds.GetInt(233963));
            ((TextView)editPart.EditComponent).Gravity = ((GravityFlags)ResourceIds.GetInt(233967));
            editLatitude = this.FindViewById<MIRITIA.Components.UI.PanelLatLongInput>(ResourceIds.GetInt(233971));
            editLongitude = this.FindViewById<MIRITIA.Components.UI.PanelLatLongInput>(ResourceIds.GetInt(233975));
            editHeight = this.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(ResourceIds.GetInt(233979));
            // The code field's read-only flag and the Enabled flags below decide which values the
            // user can alter. Saving reads only pointData, so edits made in these controls never
            // reach the saved point.
            editCode.EditComponent.ReadOnly = ResourceIds.GetInt(233983) != 0;
            ((View)editY.EditComponent).Enabled = ResourceIds.GetInt(233987) != 0;
            ((View)editX.EditComponent).Enabled = ResourceIds.GetInt(233991) != 0;
            ((View)editZ.EditComponent).Enabled = ResourceIds.GetInt(233995) != 0;
            ((View)editAtt.EditComponent).Enabled = ResourceIds.GetInt(233999) != 0;
            ((View)editAttAlt.EditComponent).Enabled = ResourceIds.GetInt(234003) != 0;
            ((View)editPart.EditComponent).Enabled = ResourceIds.GetInt(234007) != 0;
            ((View)editLatitude.EditComponent).Enabled = ResourceIds.GetInt(234011) != 0;
            ((View)editLongitude.EditComponent).Enabled = ResourceIds.GetInt(234015) != 0;
            ((View)editHeight.EditComponent).Enabled = ResourceIds.GetInt(234019) != 0;
            // The distance fields take their unit from the open document's settings, so values are
            // displayed in the user's chosen unit.
            editY.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            editX.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            editZ.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            ((DoubleEdit)editY.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            ((DoubleEdit)editX.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            ((DoubleEdit)editZ.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            // These flags tell each lat/long control which kind of angle it is editing.
            editLatitude.EditComponent.LatitudeInput = ResourceIds.GetInt(234023) != 0;
            editLongitude.EditComponent.LongitudeInput = ResourceIds.GetInt(234027) != 0;
            editHeight.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            ((DoubleEdit)editHeight.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDecimalDigits;
            ((TextView)editCode.EditComponent).Text = pointData.Nome;
            ((View)editCode.EditComponent).LongClick += OnEditCodeLongClick;
            // From here on, each control is filled from pointData; the GPS latitude and longitude
            // go into angle editors as stored.
            textDesc.Text = pointData.Desc;
            textDescAlt.Text = pointData.DescAlt;
            ((DoubleEdit)editY.EditComponent).Value = pointData.Position.Y;
            ((DoubleEdit)editX.EditComponent).Value = pointData.Position.X;
            ((DoubleEdit)editZ.EditComponent).Value = pointData.Position.Z.Value;
            // The two attribute values go into integer editors as they are.
            editAtt.EditComponent.Value = pointData.Att;
            editAttAlt.EditComponent.Value = pointData.AttAlt;
            ((TextView)editPart.EditComponent).Text = pointData.Part;
            ((AzimuthEdit)editLatitude.EditComponent).Value = pointData.GPSPosition.Latitude;
            ((AzimuthEdit)editLongitude.EditComponent).Value = pointData.GPSPosition.Longitude;
            ((DoubleEdit)editHeight.EditComponent).Value = pointData.GPSPosition.Height;
            // The two branches apply different visibility values to the same six coordinate
            // controls, and the return keeps the second set from overriding the first.
            if (isArchUser)
            {
                ((View)editY).Visibility = ((ViewStates)ResourceIds.GetInt(234031));
                ((View)editX).Visibility = ((ViewStates)ResourceIds.GetInt(234035));
                ((View)editZ).Visibility = ((ViewStates)ResourceIds.GetInt(234039));
                ((View)editLatitude).Visibility = ((ViewStates)ResourceIds.GetInt(234043));
                ((View)editLongitude).Visibility = ((ViewStates)ResourceIds.GetInt(234047));
                ((View)editHeight).Visibility = ((ViewStates)ResourceIds.GetInt(234051));
                return;
            }
            ((View)editY).Visibility = ((ViewStates)ResourceIds.GetInt(234055));
            ((View)editX).Visibility = ((ViewStates)ResourceIds.GetInt(234059));
            ((View)editZ).Visibility = ((ViewStates)ResourceIds.GetInt(234063));
            ((View)editLatitude).Visibility = ((ViewStates)ResourceIds.GetInt(234067));
            ((View)editLongitude).Visibility = ((ViewStates)ResourceIds.GetInt(234071));
            ((View)editHeight).Visibility = ((ViewStates)ResourceIds.GetInt(234075));
        }
        /// <summary>
        /// A long press on the code copies it to the clipboard and confirms with a toast.
        /// </summary>
        private void OnEditCodeLongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            // The legacy text ClipboardManager is used here; assigning its Text property replaces
            // the clipboard content with plain text.
            Android.Text.ClipboardManager clipboard = (Android.Text.ClipboardManager)this.GetSystemService(StringTable.GetString2(56200));
            clipboard.Text = ((TextView)editCode.EditComponent).Text;
            MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(56219), (ToastLength)ResourceIds.GetInt(234079)).Show();
        }
        /// <summary>
        /// Saves the record as a datum point only when no point with the same name exists yet. A
        /// GPS record combined with a valid geographic transformation first asks the user a yes/no
        /// question, and the answer arrives in OnConvertAnswer.
        /// </summary>
        private void SaveDatumPoint()
        {
            XPAD.Survey.TTopoPoint point;
            // FindPointByName returns true when a point with this name already exists, and in that
            // case the warning at the end is shown and nothing is saved.
            if (!MainActivity.AppActivity.Document.PointCollections.FindPointByName(pointData.Nome, ResourceIds.GetInt(234083) != 0, ResourceIds.GetInt(234087) != 0, out point))
            {
                if (pointData.bGPSPosition)
                {
                    if (MainActivity.AppActivity.Document.DocumentRefresher.IsGeoTransformationValid())
                    {
                        // The question is asynchronous, so the return leaves the insert to
                        // OnConvertAnswer and keeps it from running twice.
                        MIRITIA.Messages.MessageWarningYesNo(this, StringTable.GetString2(56278), StringTable.GetString2(56303) + MIRITIA.Core.Common.CRCR + StringTable.GetString2(56364), new MIRITIA.Messages.MessageProc(this.OnConvertAnswer));
                        return;
                    }
                }
                // Records without a GPS position, or documents with no valid transformation, are
                // inserted straight away with a fixed convertPosition value.
                this.InsertDatumPoint(ResourceIds.GetInt(234091) != 0);
                return;
            }
            // An existing name blocks the save, so a duplicate is never inserted.
            MIRITIA.Messages.MessageWarningOK(this, "", StringTable.GetString2(56524) + MIRITIA.Core.Common.CRCR + StringTable.GetString2(56563));
        }
        /// <summary>
        /// Maps the dialog button to the convertPosition flag. One button value selects one fixed
        /// flag, and every other button selects the other.
        /// </summary>
        private void OnConvertAnswer(MIRITIA.Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(234095))
            {
                this.InsertDatumPoint(ResourceIds.GetInt(234099) != 0);
                return;
            }
            this.InsertDatumPoint(ResourceIds.GetInt(234103) != 0);
        }
        /// <summary>
        /// Builds a new point from pointData, stores it in the database, and then adds it to the
        /// in-memory datum point list.
        /// </summary>
        private void InsertDatumPoint(bool convertPosition)
        {
            XPAD.Survey.TTopoPoint point = new XPAD.Survey.TTopoPoint();
            point.PointName = pointData.Nome;
            // The description joins the main and alternative descriptions with a separator string
            // taken from the string table.
            point.PointDesc = pointData.Desc + StringTable.GetString2(3645) + pointData.DescAlt;
            point.LayerIndex = MainActivity.AppActivity.Document.LayerCollections.LayerDatumPoints;
            // Grid coordinates come from converting the GPS position only when the record has one
            // and conversion was requested.
            if (pointData.bGPSPosition && convertPosition)
            {
                double east, north;
                MIRITIA.Core.XDouble height;
                height = default(MIRITIA.Core.XDouble);
                // If GeographicToGrid returns false, XYZData and PointPosition keep the defaults
                // of a new TTopoPoint, so the point is saved without converted grid coordinates.
                if (MainActivity.AppActivity.Document.DocumentRefresher.GeographicToGrid(pointData.GPSPosition.Latitude, pointData.GPSPosition.Longitude, pointData.GPSPosition.Height, out east, out north, out height))
                {
                    point.XYZData = ResourceIds.GetInt(234107) != 0;
                    // The height's IsValue flag is passed along, so a conversion that yields no
                    // height gives a point whose Z is marked as absent.
                    point.PointPosition = new MIRITIA.Core.XYZPoint(east, north, height.Value, height.IsValue);
                }
            }
            else
            {
                point.XYZData = ResourceIds.GetInt(234111) != 0;
                // Without conversion, the record's own grid position is copied unchanged.
                point.PointPosition = pointData.Position;
            }
            point.GPSData = pointData.bGPSPosition;
            point.PointGPSPosition = pointData.GPSPosition;
            point.PointType = ((XPAD.Survey.TPointType)ResourceIds.GetInt(234115));
            // The point is written to the database before it is inserted into the collection, at
            // the index given by the resource value.
            point.SaveWithSound(MainActivity.AppActivity.Document.Database);
            MainActivity.AppActivity.Document.PointCollections.DatumPoints.Insert(ResourceIds.GetInt(234119), point);
        }
        /// <summary>
        /// Saves the record as a topographic point when its name is not taken yet. Unlike the datum
        /// path, it never asks the user; it converts the GPS position whenever a valid
        /// transformation exists. The record's own grid Position is never copied here, so the point
        /// only gets grid coordinates from a successful conversion.
        /// </summary>
        private void SaveTopoPoint()
        {
            XPAD.Survey.TTopoPoint point;
            if (!MainActivity.AppActivity.Document.PointCollections.FindPointByName(pointData.Nome, ResourceIds.GetInt(234123) != 0, ResourceIds.GetInt(234127) != 0, out point))
            {
                point = new XPAD.Survey.TTopoPoint();
                point.PointName = pointData.Nome;
                point.PointDesc = pointData.Desc + StringTable.GetString2(3645) + pointData.DescAlt;
                point.LayerIndex = MainActivity.AppActivity.Document.LayerCollections.LayerPoints;
                // XYZData gets a default flag first and is overwritten only when the conversion
                // below succeeds.
                point.XYZData = ResourceIds.GetInt(234131) != 0;
                if (pointData.bGPSPosition)
                {
                    if (MainActivity.AppActivity.Document.DocumentRefresher.IsGeoTransformationValid())
                    {
                        double east, north;
                        MIRITIA.Core.XDouble height;
                        height = default(MIRITIA.Core.XDouble);
                        if (MainActivity.AppActivity.Document.DocumentRefresher.GeographicToGrid(pointData.GPSPosition.Latitude, pointData.GPSPosition.Longitude, pointData.GPSPosition.Height, out east, out north, out height))
                        {
                            point.XYZData = ResourceIds.GetInt(234135) != 0;
                            point.PointPosition = new MIRITIA.Core.XYZPoint(east, north, height.Value, height.IsValue);
                        }
                    }
                }
                point.GPSData = pointData.bGPSPosition;
                point.PointGPSPosition = pointData.GPSPosition;
                point.PointType = ((XPAD.Survey.TPointType)ResourceIds.GetInt(234139));
                point.SaveWithSound(MainActivity.AppActivity.Document.Database);
                MainActivity.AppActivity.Document.PointCollections.TopoPoints.Insert(ResourceIds.GetInt(234143), point);
                return;
            }
            // Same duplicate-name warning as in SaveDatumPoint.
            MIRITIA.Messages.MessageWarningOK(this, "", StringTable.GetString2(56524) + MIRITIA.Core.Common.CRCR + StringTable.GetString2(56563));
        }
        /// <summary>
        /// Opens an external viewer for the GPS position. Nothing happens when the position is not
        /// valid.
        /// </summary>
        private void ShowOnMap()
        {
            if (pointData.GPSPosition.ValidPosition())
            {
                // The stored latitude and longitude are in radians and are converted to degrees
                // for the LatLng.
                LatLng position = new LatLng(MIRITIA.Core.Maths.RadiansToDegrees(pointData.GPSPosition.Latitude, ResourceIds.GetInt(234147) != 0), MIRITIA.Core.Maths.RadiansToDegrees(pointData.GPSPosition.Longitude, ResourceIds.GetInt(234151) != 0));
                Android.Net.Uri uri;
                Android.Content.Intent intent;
                string[] parts = new string[ResourceIds.GetInt(234155)];
                parts[ResourceIds.GetInt(234159)] = StringTable.GetString2(14589);
                // Each coordinate is formatted with a fixed format string and the app's shared
                // NumberFormatInfo, so the decimal separator comes from that object rather than
                // from the device locale.
                parts[ResourceIds.GetInt(234163)] = position.Latitude.ToString(StringTable.GetString2(9916), MIRITIA.Core.Common.nfs.nfi);
                parts[ResourceIds.GetInt(234167)] = StringTable.GetString2(2246);
                parts[ResourceIds.GetInt(234171)] = position.Longitude.ToString(StringTable.GetString2(9916), MIRITIA.Core.Common.nfs.nfi);
                parts[ResourceIds.GetInt(234175)] = StringTable.GetString2(14636);
                // The URI is the concatenation of the five parts: string-table text around the
                // formatted latitude and longitude.
                uri = Android.Net.Uri.Parse(string.Concat(parts));
                // This intent names only an action and a URI, so the system picks the app that
                // handles it.
                intent = new Android.Content.Intent(StringTable.GetString2(10730), uri);
                this.StartActivity(intent);
            }
        }
        private void StartStakeout()
        {
            // Stakeout needs a valid GPS position, a GPS that ConnectInstrument managed to create, and the
            // point stakeout feature to be enabled. If any of these is missing it silently does
            // nothing.
            if (pointData.GPSPosition.ValidPosition())
            {
                // ConnectInstrument is called before Gps is checked, because that call is what may
                // create the GPS instance.
                MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(234179) != 0);
                if (MainActivity.AppActivity.Gps != null)
                {
                    if (MainActivity.AppActivity.StakeoutGPS_PointEnabled())
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(XPAD.Stakeout.GPSStakeoutPoint));
                        // The stakeout activity receives fixed mode values, the point name, and
                        // the latitude and longitude in radians, exactly as stored in the record.
                        intent.PutExtra(StringTable.GetString2(2821), ResourceIds.GetInt(234183));
                        intent.PutExtra(StringTable.GetString2(2826), ResourceIds.GetInt(234187));
                        intent.PutExtra(StringTable.GetString2(12542), ResourceIds.GetInt(234191));
                        intent.PutExtra(StringTable.GetString2(12553), ResourceIds.GetInt(234195) != 0);
                        intent.PutExtra(StringTable.GetString2(2786), pointData.Nome);
                        intent.PutExtra(StringTable.GetString2(12562), ResourceIds.GetInt(234199) != 0);
                        intent.PutExtra(StringTable.GetString2(12575), pointData.GPSPosition.Latitude);
                        intent.PutExtra(StringTable.GetString2(12584), pointData.GPSPosition.Longitude);
                        intent.PutExtra(StringTable.GetString2(12593), ResourceIds.GetInt(234203));
                        intent.PutExtra(StringTable.GetString2(456), ResourceIds.GetInt(234207) != 0);
                        intent.PutExtra(StringTable.GetString2(936), ResourceIds.GetInt(234211) != 0);
                        this.StartActivity(intent);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the local file name for a point's document. A name that is long enough and has
        /// the two expected characters at fixed positions is cut into three pieces and reassembled
        /// as rest, separator, second, separator, first, plus a suffix. Any other name just has one
        /// character replaced and gets the same suffix. ShowMonograph looks for a cached copy at
        /// this path and DownloadMonograph saves to it, so both refer to the same file.
        /// </summary>
        private string GetMonographFileName(string name)
        {
            if (name.Length >= ResourceIds.GetInt(234215))
            {
                if (name[ResourceIds.GetInt(234219)] == ResourceIds.GetInt(234223))
                {
                    if (name[ResourceIds.GetInt(234227)] == ResourceIds.GetInt(234231))
                    {
                        string first = name.Substring(ResourceIds.GetInt(234235), ResourceIds.GetInt(234239));
                        string second = name.Substring(ResourceIds.GetInt(234243), ResourceIds.GetInt(234247));
                        string rest = name.Substring(ResourceIds.GetInt(234251));
                        string[] parts = new string[ResourceIds.GetInt(234255)];
                        parts[ResourceIds.GetInt(234259)] = rest;
                        parts[ResourceIds.GetInt(234263)] = StringTable.GetString2(2689);
                        parts[ResourceIds.GetInt(234267)] = second;
                        parts[ResourceIds.GetInt(234271)] = StringTable.GetString2(2689);
                        parts[ResourceIds.GetInt(234275)] = first;
                        parts[ResourceIds.GetInt(234279)] = StringTable.GetString2(56628);
                        return string.Concat(parts);
                    }
                }
            }
            return (name.Replace((char)ResourceIds.GetInt(234283), (char)ResourceIds.GetInt(234287)) + StringTable.GetString2(56628));
        }
        /// <summary>
        /// Returns an empty string unless the name has the same recognized shape as in
        /// GetMonographFileName. DownloadMonograph treats an empty result as nothing to search for.
        /// </summary>
        private string GetMonographSearchUrl(string name)
        {
            string url = "";
            if (name.Length >= ResourceIds.GetInt(234291))
            {
                if (name[ResourceIds.GetInt(234295)] == ResourceIds.GetInt(234299))
                {
                    if (name[ResourceIds.GetInt(234303)] == ResourceIds.GetInt(234307))
                    {
                        string sheetText = name.Substring(ResourceIds.GetInt(234319), ResourceIds.GetInt(234323));
                        // The sheet number is parsed from a fixed slice of the name, and the code
                        // part after it is truncated when it is longer than the limit.
                        int sheet = MIRITIA.Core.Common.StringToInt(sheetText);
                        string code = name.Substring(ResourceIds.GetInt(234327));
                        if (code.Length > ResourceIds.GetInt(234331))
                        {
                            code = code.Substring(ResourceIds.GetInt(234335), ResourceIds.GetInt(234339));
                        }
                        // The search URL is string-table text, then the code, then more text, then
                        // the sheet number in decimal.
                        url = StringTable.GetString2(56637) + code + StringTable.GetString2(56783) + sheet.ToString();
                    }
                }
            }
            return (url);
        }
        /// <summary>
        /// Prefers a cached copy. Otherwise it downloads when a connection is available, and if not
        /// it only shows a warning.
        /// </summary>
        private void ShowMonograph()
        {
            string folder = MainActivity.AppDataFolder + StringTable.GetString2(49401);
            string fileName = this.GetMonographFileName(pointData.Nome);
            fileName = System.IO.Path.Combine(folder, fileName);
            if (System.IO.File.Exists(fileName))
            {
                this.AskOpenMonograph(fileName);
                return;
            }
            if (MIRITIA.Core.Utils.CheckInternet(this))
            {
                // The task runs DownloadMonograph and then hands its boolean result to
                // OnDownloadCompleted. The string array passed to Execute is never read by
                // DownloadMonograph.
                new MIRITIA.Dialogs.WaitingDialogTask(this, pointData.Nome, StringTable.GetString2(56800), new MIRITIA.Dialogs.WaitingDialogTaskMainProc(this.DownloadMonograph), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(this.OnDownloadCompleted)).Execute(new Java.Lang.String[ResourceIds.GetInt(234343)]);
                return;
            }
            MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString2(37464), StringTable.GetString2(55516));
        }
        /// <summary>
        /// Offers three choices for an existing file: open it, download it again through
        /// OnDownloadAgainClicked, or dismiss the dialog.
        /// </summary>
        private void AskOpenMonograph(string filePath)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(new Android.Views.ContextThemeWrapper(this, MIRITIA.Core.Common.StyleManager.Dialog_Style));
            builder.SetIcon(ResourceIds.GetInt(234347));
            builder.SetTitle(pointData.Nome);
            builder.SetMessage(StringTable.GetString2(56863));
            builder.SetPositiveButton(StringTable.GetString2(56914), (sender, args) => this.OpenMonograph(filePath));
            builder.SetNeutralButton(StringTable.GetString2(55039), new System.EventHandler<Android.Content.DialogClickEventArgs>(this.OnDownloadAgainClicked));
            builder.SetNegativeButton(StringTable.GetString2(54757), (sender, args) => { });
            Android.App.AlertDialog dialog = builder.Create();
            // The dialog is shown before its views are looked up, because an AlertDialog builds
            // its content views when it is first shown.
            dialog.Show();
            // The title view's id is resolved by name at run time through GetIdentifier, and its
            // text appearance is then restyled along with the message view.
            int titleId = this.Resources.GetIdentifier(StringTable.GetString2(16183), StringTable.GetString2(16204), StringTable.GetString2(16209));
            dialog.FindViewById<TextView>(titleId).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.DialogTitle_Style);
            dialog.FindViewById<TextView>(ResourceIds.GetInt(234351)).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.Dialog_Style);
        }
        /// <summary>
        /// Asks another app to display the file using a fixed MIME type.
        /// </summary>
        private void OpenMonograph(string filePath)
        {
            Android.Net.Uri uri = Android.Net.Uri.FromFile(new Java.IO.File(filePath));
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(StringTable.GetString2(10730));
                intent.SetDataAndType(uri, StringTable.GetString2(56923));
                intent.SetFlags((Android.Content.ActivityFlags)ResourceIds.GetInt(234355));
                this.StartActivity(intent);
            }
            catch (Android.Content.ActivityNotFoundException)
            {
                // ActivityNotFoundException means no installed app handles this type of file, and
                // the user gets a warning instead of a crash.
                MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString2(37464), StringTable.GetString2(56954) + MIRITIA.Core.Common.CR + StringTable.GetString2(57033));
            }
        }
        /// <summary>
        /// Runs as the WaitingDialogTask's main procedure. It requests the search page, scans it
        /// line by line for a link ending in a key built from the point name, and downloads that
        /// link to the path given by GetMonographFileName. It returns true only after DownloadFile
        /// completes. A miss sets FileNotFound, and any exception sets Error.
        /// </summary>
        private bool DownloadMonograph(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
        {
            bool result = ResourceIds.GetInt(234359) != 0;
            downloadedFileName = "";
            string searchUrl = this.GetMonographSearchUrl(pointData.Nome);
            // With an empty search URL the method returns its initial result and leaves
            // downloadError untouched.
            if (searchUrl.Length > ResourceIds.GetInt(234363))
            {
                // The name is cut into the same three pieces that GetMonographFileName reorders,
                // so the key below can match the file name on the server.
                string first = pointData.Nome.Substring(ResourceIds.GetInt(234367), ResourceIds.GetInt(234371));
                string second = pointData.Nome.Substring(ResourceIds.GetInt(234375), ResourceIds.GetInt(234379));
                string rest = pointData.Nome.Substring(ResourceIds.GetInt(234383));
                try
                {
                    // ServicePointManager settings are process-wide, so this protocol choice and
                    // validation callback apply to every later request in the app, not only this
                    // one.
                    System.Net.ServicePointManager.SecurityProtocol = ((System.Net.SecurityProtocolType)ResourceIds.GetInt(234387));
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.AcceptAllCertifications);
                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(new System.Uri(searchUrl));
                    request.Timeout = ResourceIds.GetInt(234391);
                    request.Method = StringTable.GetString2(57140);
                    string line = "";
                    string[] keyParts = new string[ResourceIds.GetInt(234395)];
                    keyParts[ResourceIds.GetInt(234399)] = StringTable.GetString2(57147);
                    keyParts[ResourceIds.GetInt(234403)] = rest;
                    keyParts[ResourceIds.GetInt(234407)] = StringTable.GetString2(2689);
                    keyParts[ResourceIds.GetInt(234411)] = second;
                    keyParts[ResourceIds.GetInt(234415)] = StringTable.GetString2(2689);
                    keyParts[ResourceIds.GetInt(234419)] = first;
                    // The key is a prefix followed by rest, separator, second, separator, first,
                    // which matches the file name layout without its suffix.
                    string key = string.Concat(keyParts);
                    int keyIndex = ResourceIds.GetInt(234423);
                    string fileUrl = "";
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                    try
                    {
                        System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                        try
                        {
                            // Lines are read until the stream ends, and the loop stops early at
                            // the first line that yields a link.
                            while (reader.BaseStream.CanRead && !reader.EndOfStream)
                            {
                                line = reader.ReadLine();
                                if (line != null)
                                {
                                    line = line.Trim();
                                    Android.Util.Log.Debug(StringTable.GetString2(57166), line);
                                    keyIndex = line.IndexOf(key);
                                    if (keyIndex >= ResourceIds.GetInt(234427))
                                    {
                                        int x = keyIndex;
                                        // Walks backwards from the start of the key to the nearest
                                        // delimiter character, which marks where the link's path
                                        // begins.
                                        for (; x >= ResourceIds.GetInt(234443); x -= ResourceIds.GetInt(234439))
                                        {
                                            if (line[x] == ResourceIds.GetInt(234435))
                                            {
                                                break;
                                            }
                                        }
                                        // The link is used only when a delimiter was found before
                                        // the key. The text between the delimiter and the key is
                                        // the path, and the URL becomes base text + path + key.
                                        if (x >= ResourceIds.GetInt(234447) && x < keyIndex)
                                        {
                                            fileUrl = line.Substring(x + ResourceIds.GetInt(234451), keyIndex - x - ResourceIds.GetInt(234455));
                                            fileUrl = StringTable.GetString2(57173) + fileUrl + key;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Disposing the reader, and then the response in the outer finally,
                            // releases the connection even when reading throws.
                            if (reader != null)
                            {
                                reader.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (response != null)
                        {
                            response.Dispose();
                        }
                    }
                    // Only a non-empty link leads to a download. Otherwise the outcome is
                    // FileNotFound, and result keeps its initial value.
                    if (fileUrl.Length > ResourceIds.GetInt(234459))
                    {
                        // The link was taken from HTML text, so entities such as &amp; have to be
                        // decoded before the URL is requested.
                        fileUrl = System.Web.HttpUtility.HtmlDecode(fileUrl);
                        // WebClient.DownloadFile writes the file to this path and replaces any
                        // copy already saved there.
                        System.Net.WebClient client = new System.Net.WebClient();
                        string folder = MainActivity.AppDataFolder + StringTable.GetString2(49401);
                        string fileName = this.GetMonographFileName(pointData.Nome);
                        downloadedFileName = System.IO.Path.Combine(folder, fileName);
                        client.DownloadFile(fileUrl, downloadedFileName);
                        result = ResourceIds.GetInt(234463) != 0;
                    }
                    else
                    {
                        downloadError = PFDetail.DwlMonografiaError.FileNotFound;
                    }
                }
                catch (System.Exception)
                {
                    downloadError = PFDetail.DwlMonografiaError.Error;
                    result = ResourceIds.GetInt(234475) != 0;
                }
            }
            return (result);
        }
        /// <summary>
        /// Returns true only when the SSL policy reports no errors, so the validation result is the
        /// same as the default check.
        /// </summary>
        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
        }
        /// <summary>
        /// On success it confirms with a toast and opens the saved file. On failure it chooses the
        /// message from downloadError, and None shows nothing.
        /// </summary>
        private void OnDownloadCompleted(bool success)
        {
            if (success)
            {
                MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(57280), (ToastLength)ResourceIds.GetInt(234483)).Show();
                this.OpenMonograph(downloadedFileName);
                return;
            }
            if (downloadError == PFDetail.DwlMonografiaError.FileNotFound)
            {
                MIRITIA.Messages.MessageWarningOK(this, pointData.Nome, StringTable.GetString2(57343));
                return;
            }
            if (downloadError == PFDetail.DwlMonografiaError.Error)
            {
                MIRITIA.Messages.MessageWarningOK(this, pointData.Nome, StringTable.GetString2(57392));
            }
        }
        /// <summary>
        /// Repeats the download from ShowMonograph without checking for a cached copy, so the
        /// existing file at the same path is overwritten.
        /// </summary>
        private void OnDownloadAgainClicked(object sender, Android.Content.DialogClickEventArgs e)
        {
            if (MIRITIA.Core.Utils.CheckInternet(this))
            {
                new MIRITIA.Dialogs.WaitingDialogTask(this, pointData.Nome, StringTable.GetString2(56800), new MIRITIA.Dialogs.WaitingDialogTaskMainProc(this.DownloadMonograph), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(this.OnDownloadCompleted)).Execute(new Java.Lang.String[ResourceIds.GetInt(234495)]);
                return;
            }
            MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString2(37464), StringTable.GetString2(55516));
        }
    }
}
