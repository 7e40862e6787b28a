/*
 * Builds one row of the field-book list. Each entry is shown with its icon, name, date, time,
 * description lines and flag icons. A row view is inflated once with a view holder that caches its
 * child views, or reused from a recycled row. Every field is cleared first, and then the runtime
 * type of the entry in Books picks one branch that fills the row. The method also reads state from
 * the enclosing adapter: the multi-select State, the host Activity and the Document that owns the
 * file path, formatting and point lookup.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using System;
using System.Linq;

using XPAD;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using System.IO;

using Android.Util;
using PubNubMessaging.Core;

using static MIRITIA.Components.UI.PopupWindows;
using Android.Support.V4.App;
using Android.Text;
using MIRITIA.Components.UI;
using Android.Graphics.Drawables;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        public partial class FieldBooksAdapter : AdvanceListViewAdapter
        {
            /// <summary>
            /// Binds the entry at position to a row view and returns that view. The first type test
            /// that matches wins, so the order of the else-if chain decides which layout a type
            /// matching several tests gets.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View convList = base.GetView(position, convertView, parent);

                FieldBooksAdapter.ViewHolder loHolder = null;

                // A null convertView means there is no row to reuse. A new layout is inflated and
                // each child view is looked up once here. They are stored in a ViewHolder on the
                // view's Tag, so later binds skip the FindViewById calls.
                if (convertView == null)
                {
                    convList = ((Android.App.Activity)Activity).LayoutInflater.Inflate(Resource.Layout.XROUNDFieldBookList1, null);

                    loHolder = new FieldBooksAdapter.ViewHolder();

                    loHolder.ico = convList.FindViewById<ImageView>(Resource.Id.FieldBookListIcon);
                    loHolder.icoFlag = convList.FindViewById<ImageView>(Resource.Id.FieldBookListFlag);
                    loHolder.icoRTKExtraSafe = convList.FindViewById<ImageView>(Resource.Id.FieldBookListRTKExtraSafe);
                    loHolder.lbPointName = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbPointName);
                    loHolder.lbData = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbData);
                    loHolder.lbOra = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbOra);
                    loHolder.lbDescr1 = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbDescr1);
                    loHolder.lbDescr2 = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbDescr2);
                    loHolder.lbInfo1 = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbInfo1);
                    loHolder.lbInfo2 = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbInfo2);
                    loHolder.lbInfo3 = convList.FindViewById<TextView>(Resource.Id.FieldBookListLbInfo3);

                    loHolder.chDelete = convList.FindViewById<CheckBox>(Resource.Id.FieldBookListChDelete);
                    // The delete checkbox is made visible when the view is first inflated in
                    // multi-selection mode. A recycled view has its visibility set again below.
                    if (State == AdvanceListViewAdapter.AdapterState.MultiSelect)
                    {
                        loHolder.chDelete.Visibility = ViewStates.Visible;
                    }

                    // Storing the holder on the Tag is what lets the recycled path below cast it
                    // back. A view inflated elsewhere without this Tag would give a null holder
                    // there.
                    convList.Tag = loHolder;
                }
                else
                {
                    // A recycled row still carries the values of whatever entry it last showed.
                    // That is why the code after this point resets every field before filling it.
                    convList = convertView;

                    loHolder = (FieldBooksAdapter.ViewHolder)convList.Tag;
                    // Visibility is set both ways here because a recycled row may have been bound
                    // while the adapter was in a different state.
                    loHolder.chDelete.Visibility = State == AdvanceListViewAdapter.AdapterState.MultiSelect ? ViewStates.Visible : ViewStates.Gone;
                }

                // When the entry is null, all binding below is skipped and the view is returned
                // with the content it was inflated or recycled with.
                Surveying.CadEntity loEntity = Books[position];

                if (loEntity != null)
                {

                    FieldbookBase loFieldBook = null;
                    // TPS setup entries are left out of the FieldbookBase cast. For them
                    // loFieldBook stays null, so the date and time are cleared and their branch
                    // reads loEntity directly.
                    if (!(loEntity is FieldbookTPSSetup))
                    {
                        loFieldBook = Books[position] as FieldbookBase;
                    }

                    if (loFieldBook != null)
                    {
                        // The record time goes through ToLocalTime before formatting, so the row
                        // shows it in the device's local time zone. The date and time go into
                        // separate labels.
                        loHolder.lbData.Text = Common.DateToStringShort(loFieldBook.RecordDateTime.ToLocalTime());
                        loHolder.lbOra.Text = Common.TimeToStringLong(loFieldBook.RecordDateTime.ToLocalTime());
                    }
                    else
                    {
                        loHolder.lbData.Text = "";
                        loHolder.lbOra.Text = "";
                    }

                    loHolder.lbPointName.Text = "";
                    // The title style is reapplied on every bind because the note branch switches
                    // lbPointName to the plain text style. Without this, a recycled note row would
                    // keep that style when it shows a measurement.
                    loHolder.lbPointName.SetTextAppearance(Activity, Resource.Style.XPADListItemTitle);

                    loHolder.lbDescr1.Text = "";
                    loHolder.lbDescr2.Text = "";
                    loHolder.lbInfo1.Text = "";
                    loHolder.lbInfo2.Text = "";
                    loHolder.lbInfo3.Text = "";

                    // These start hidden on every bind. The branches below fill in text and make
                    // these views visible again for the GPS and total station measurements (the
                    // point code for each), lbDescr1 for split notes and lbInfo3 for sounder lines.
                    loHolder.lbDescr1.Visibility = ViewStates.Gone;
                    loHolder.lbInfo1.Visibility = ViewStates.Gone;
                    loHolder.lbInfo2.Visibility = ViewStates.Gone;
                    loHolder.lbInfo3.Visibility = ViewStates.Gone;

                    loHolder.icoFlag.Visibility = ViewStates.Gone;
                    loHolder.icoRTKExtraSafe.Visibility = ViewStates.Gone;
                    // Clearing the main icon means an entry whose type matches none of the
                    // branches gets a blank icon rather than one left from a recycled row.
                    loHolder.ico.SetImageDrawable(null);

                    if (loEntity is FieldbookMeasureGPS)
                    {
                        // A deleted record keeps its row, but it gets the deleted variant of the
                        // icon instead of the normal one.
                        if (loFieldBook.Deleted)
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuregps_deleted_24);
                        }
                        else
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuregps_24);
                        }

                        loHolder.lbPointName.Text = ((FieldbookMeasureGPS)loFieldBook).PointName;

                        loHolder.lbDescr1.Text = ((FieldbookMeasureGPS)loFieldBook).PointCode;

                        // The second line holds the horizontal and vertical RMS values, each
                        // formatted with the shared number format and followed by the meter unit.
                        // They are joined by the separator from Utility.getVS3.
                        loHolder.lbDescr2.Text = Common.CR + Common.sVS4 + ((FieldbookMeasureGPS)loFieldBook).HRMS.ToString(Common.nfs.format, Common.nfs.nfi) + Common.cMETER
                            + Utility.getVS3() + ((FieldbookMeasureGPS)loFieldBook).VRMS.ToString(Common.nfs.format, Common.nfs.nfi) + Common.cMETER;

                        // The rover antenna height goes through Document.Formatting.FormatHeight,
                        // so it follows the document's height formatting rather than a fixed
                        // format.
                        loHolder.lbInfo1.Text = Common.sVS4 + Common.sROU + Document.Formatting.FormatHeight(((FieldbookMeasureGPS)loFieldBook).RoverAntennaHeight);

                        // The fix quality value becomes its display text through
                        // GPS_Data.GetFixQualityText. Together with the point code and antenna
                        // height, it is one of the three rows made visible for a GPS measurement.
                        loHolder.lbInfo3.Text = GPS_Data.GetFixQualityText(((FieldbookMeasureGPS)loFieldBook).Quality);
                        loHolder.lbDescr1.Visibility = ViewStates.Visible;
                        loHolder.lbInfo1.Visibility = ViewStates.Visible;
                        loHolder.lbInfo3.Visibility = ViewStates.Visible;

                        // The RTK extra-safe icon is hidden during the reset and shown again only
                        // when the record's RTKExtraSafe flag is set.
                        if (((FieldbookMeasureGPS)loFieldBook).RTKExtraSafe)
                        {
                            loHolder.icoRTKExtraSafe.Visibility = ViewStates.Visible;
                        }

                        // The record's point id and the flag view are handed to ShowSketchIcon.
                        // The sketch flag for measured points comes from there, while notes build
                        // their own sketch path below.
                        ShowSketchIcon(((FieldbookMeasureGPS)loFieldBook).PointID, loHolder.icoFlag);


                    }
                    else if (loEntity is FieldbookMeasureGPSDistDist)
                    {
                        if (loFieldBook.Deleted)
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuregpsdistdist_deleted_24);
                        }
                        else
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuregpsdistdist_24);
                        }

                        loHolder.lbPointName.Text = ((FieldbookMeasureGPSDistDist)loFieldBook).PointName;

                        loHolder.lbDescr1.Text = ((FieldbookMeasureGPSDistDist)loFieldBook).PointCode;

                        // Distance-distance measurements show the names of their two reference
                        // points on the second line, joined by the same separator used elsewhere.
                        loHolder.lbDescr2.Text = Common.CR + Common.sVS4 + ((FieldbookMeasureGPSDistDist)loFieldBook).Point1Name
                            + Utility.getVS3() + ((FieldbookMeasureGPSDistDist)loFieldBook).Point2Name;

                        loHolder.lbInfo1.Text = "";

                        loHolder.lbInfo3.Text = "";
                        // Only the point code row is shown for this type. The info rows keep the
                        // hidden state from the reset.
                        loHolder.lbDescr1.Visibility = ViewStates.Visible;
                        ShowSketchIcon(((FieldbookMeasureGPSDistDist)loFieldBook).PointID, loHolder.icoFlag);

                    }
                    else if (loEntity is FieldbookMeasureGPSAlignOffset)
                    {
                        if (loFieldBook.Deleted)
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuregpsalignoffset_deleted_24);
                        }
                        else
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuregpsalignoffset_24);
                        }

                        loHolder.lbPointName.Text = ((FieldbookMeasureGPSAlignOffset)loFieldBook).PointName;

                        loHolder.lbDescr1.Text = ((FieldbookMeasureGPSAlignOffset)loFieldBook).PointCode;

                        // Alignment-offset measurements are laid out like distance-distance ones:
                        // the two reference point names on the second line, and only the code row
                        // visible.
                        loHolder.lbDescr2.Text = Common.CR + Common.sVS4 + ((FieldbookMeasureGPSAlignOffset)loFieldBook).Point1Name
                            + Utility.getVS3() + ((FieldbookMeasureGPSAlignOffset)loFieldBook).Point2Name;

                        loHolder.lbInfo1.Text = "";

                        loHolder.lbInfo3.Text = "";
                        loHolder.lbDescr1.Visibility = ViewStates.Visible;

                        ShowSketchIcon(((FieldbookMeasureGPSAlignOffset)loFieldBook).PointID, loHolder.icoFlag);

                    }
                    else if (loEntity is FieldbookMeasureTPS)
                    {
                        string sData;
                        string sData2;

                        // The measure mode is turned into a label shown on the second line.
                        // Single, first and last vertex, first and last axis, and remote height
                        // each get their own string, and any other mode falls back to the generic
                        // TPS label.
                        if (((FieldbookMeasureTPS)loFieldBook).MeasureMode == FieldbookMeasureTPS.TMeasureMode.Single)
                        {
                            sData = Resource_en_US.SURVEY_TPS_SINGLE;
                        }
                        else if (((FieldbookMeasureTPS)loFieldBook).MeasureMode == FieldbookMeasureTPS.TMeasureMode.Vertex_First)
                        {
                            sData = Resource_en_US.SURVEY_TPS_VERTEXFIRST;
                        }
                        else if (((FieldbookMeasureTPS)loFieldBook).MeasureMode == FieldbookMeasureTPS.TMeasureMode.Vertex_Last)
                        {
                            sData = Resource_en_US.SURVEY_TPS_VERTEXLAST;
                        }
                        else if (((FieldbookMeasureTPS)loFieldBook).MeasureMode == FieldbookMeasureTPS.TMeasureMode.Axis_First)
                        {
                            sData = Resource_en_US.SURVEY_TPS_AXISFIRST;
                        }
                        else if (((FieldbookMeasureTPS)loFieldBook).MeasureMode == FieldbookMeasureTPS.TMeasureMode.Axis_Last)
                        {
                            sData = Resource_en_US.SURVEY_TPS_AXISLAST;
                        }
                        else if (((FieldbookMeasureTPS)loFieldBook).MeasureMode == FieldbookMeasureTPS.TMeasureMode.Remote_Height)
                        {
                            sData = Resource_en_US.SURVEY_TMEASURE_REMOTEHEIGHTDATA;
                        }
                        else
                        {
                            sData = Resource_en_US.INSTRUMENTS_TPS;
                        }

                        // A deleted total station record always gets the deleted icon, whatever
                        // its reflector. Otherwise the icon follows the reflector type: Prism and
                        // Tape have their own icons, and any other reflector gets the no-prism
                        // icon.
                        if (loFieldBook.Deleted)
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuretps_deleted_24);
                        }
                        else
                        {
                            if (((FieldbookMeasureTPS)loFieldBook).ReflectorType == MIRITIA.Instruments.TPS.TPSReflectorType.Prism)
                            {
                                loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuretps_24);
                            }
                            else if (((FieldbookMeasureTPS)loFieldBook).ReflectorType == MIRITIA.Instruments.TPS.TPSReflectorType.Tape)
                            {
                                loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuretps_refstick_24);
                            }
                            else
                            {
                                loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measuretps_noprism_24);
                            }
                        }


                        loHolder.lbPointName.Text = ((FieldbookMeasureTPS)loFieldBook).PointName;

                        loHolder.lbDescr1.Text = ((FieldbookMeasureTPS)loFieldBook).PointCode;

                        loHolder.lbDescr2.Text = sData;

                        sData2 = "";
                        // The slope distance is shown only when SlopeDist holds a value. Otherwise
                        // lbInfo3 is still made visible below, but with empty text.
                        if (((FieldbookMeasureTPS)loFieldBook).SlopeDist.IsValue)
                        {
                            sData2 = Common.sVS4 + Document.Formatting.FormatName(((FieldbookMeasureTPS)loFieldBook).SlopeDist.Value);
                        }

                        // The prism height always goes through FormatHeight, unlike the slope
                        // distance, which is optional.
                        loHolder.lbInfo1.Text = Common.sVS4 + Document.Formatting.FormatHeight(((FieldbookMeasureTPS)loFieldBook).PrismHeight);

                        loHolder.lbInfo3.Text = sData2;
                        loHolder.lbDescr1.Visibility = ViewStates.Visible;
                        loHolder.lbInfo1.Visibility = ViewStates.Visible;
                        loHolder.lbInfo3.Visibility = ViewStates.Visible;

                        ShowSketchIcon(((FieldbookMeasureTPS)loFieldBook).PointID, loHolder.icoFlag);

                    }
                    else if (loEntity is FieldbookNote)
                    {
                        // Notes use one fixed icon and have no deleted variant. They also switch
                        // the title to the text style so the note body reads as text, not as a
                        // point name.
                        loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_code_24);

                        loHolder.lbDescr1.Visibility = ViewStates.Gone;
                        loHolder.lbInfo1.Visibility = ViewStates.Gone;
                        loHolder.lbInfo3.Visibility = ViewStates.Gone;
                        loHolder.lbPointName.SetTextAppearance(Activity, Resource.Style.XPADListItemText);

                        loHolder.lbPointName.Text = "";
                        // The note is split at the first remote image note separator. For example,
                        // if the separator is found at index 3, lbPointName gets the note's first
                        // three characters and lbDescr1 gets everything from index 4 on. Exactly
                        // one character after the prefix is skipped.
                        int liPos = ((FieldbookNote)loFieldBook).Note.IndexOf(Remote.REMOTE_IMAGE_NOTE_SEPARATOR);
                        if (liPos >= 0)
                        {
                            // A non-empty code is placed on its own line above the note text. An
                            // empty code leaves the title holding just the note text.
                            if (((FieldbookNote)loFieldBook).Code.Length > 0)
                            {
                                loHolder.lbPointName.Text = ((FieldbookNote)loFieldBook).Code + Common.CR;
                            }
                            loHolder.lbPointName.Text += ((FieldbookNote)loFieldBook).Note.Substring(0, liPos);

                            loHolder.lbDescr1.Text = ((FieldbookNote)loFieldBook).Note.Substring(liPos + 1);
                            loHolder.lbDescr1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            if (((FieldbookNote)loFieldBook).Code.Length > 0)
                            {
                                loHolder.lbPointName.Text = ((FieldbookNote)loFieldBook).Code + Common.CR;
                            }
                            // With no separator, the whole note goes into the title and the second
                            // description stays empty and hidden.
                            loHolder.lbPointName.Text += ((FieldbookNote)loFieldBook).Note;
                            loHolder.lbDescr1.Text = "";
                        }

                        // The sketch folder sits next to the document file. It is named after the
                        // file without its extension plus FilesFolderSuffix, and the image is
                        // PathSketch plus ImageExtension inside that folder. For example, a
                        // document at dir/job.ext gives dir/job followed by the suffix.
                        string pathPictDir = Path.Combine(Path.GetDirectoryName(Document.FilePath), Path.GetFileNameWithoutExtension(Document.FilePath) + Surveying.CommandLineInvoker.FilesFolderSuffix);
                        string pathImage = Path.Combine(pathPictDir, ((FieldbookNote)loFieldBook).PathSketch + Surveying.CommandLineInvoker.ImageExtension);
                        // The sketch flag is shown only when PathSketch is non-empty and the image
                        // file exists on disk. Otherwise icoFlag stays hidden from the reset.
                        if (((FieldbookNote)loFieldBook).PathSketch.Length > 0)
                        {
                            if (File.Exists(pathImage))
                            {
                                loHolder.icoFlag.SetImageResource(Resource.Drawable.imagefilesketch_24x24);
                                loHolder.icoFlag.Visibility = ViewStates.Visible;
                            }
                        }


                    }
                    else if (loEntity is FieldbookMeasureMonitorTPS)
                    {
                        if (loFieldBook.Deleted)
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measurotpstreach_deleted_24);
                        }
                        else
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_measurotpstreach_24);
                        }

                        TTopoPoint loPoint;
                        // Monitoring records show the name and code of the point looked up by
                        // PointID, not values stored on the record itself. When the lookup leaves
                        // loPoint null, those fields stay empty.
                        Document.LineProcessor.FindPointByID(((FieldbookMeasureMonitorTPS)loFieldBook).PointID, out loPoint);

                        loHolder.lbPointName.Text = "";
                        loHolder.lbDescr1.Text = "";
                        loHolder.lbDescr2.Text = "";
                        loHolder.lbInfo1.Text = "";
                        loHolder.lbInfo3.Text = "";

                        if (loPoint != null)
                        {
                            loHolder.lbPointName.Text = loPoint.PointName;
                            loHolder.lbDescr1.Text = loPoint.PointCode;
                            loHolder.lbDescr2.Text = "";
                        }
                        // The code row is made visible even when the point was not found, in which
                        // case it shows empty text.
                        loHolder.lbDescr1.Visibility = ViewStates.Visible;

                        ShowSketchIcon(((FieldbookMeasureMonitorTPS)loFieldBook).PointID, loHolder.icoFlag);

                    }
                    else if (loEntity is ESounderLine)
                    {
                        // Sounder lines are read through loEntity rather than loFieldBook. The
                        // date and time labels are cleared because the start and end times are
                        // shown on their own lines instead.
                        ESounderLine loAcquisition = (ESounderLine)loEntity;
                        loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_scan_24);

                        loHolder.lbData.Text = "";
                        loHolder.lbOra.Text = "";
                        loHolder.lbPointName.Text = loAcquisition.Name;

                        loHolder.lbInfo2.Visibility = ViewStates.Gone;

                        // The start and end timestamps are each converted to local time and
                        // written as date followed by time, on the first and second description
                        // lines.
                        loHolder.lbDescr1.Text = Common.sVS4 + Common.DateToStringShort(loAcquisition.dtStart.ToLocalTime()) + Common.sVS4 + Common.TimeToStringLong(loAcquisition.dtStart.ToLocalTime());

                        loHolder.lbDescr2.Text = Common.sVS4 + Common.DateToStringShort(loAcquisition.dtEnd.ToLocalTime()) + Common.sVS4 + Common.TimeToStringLong(loAcquisition.dtEnd.ToLocalTime());

                        // The vertex count and the formatted line length are each put on a new
                        // line. The length goes through FormatName, the same formatter used for
                        // the TPS slope distance.
                        loHolder.lbInfo2.Text = Common.CR + Common.sVS4 + loAcquisition.Vertices.Count.ToString();

                        loHolder.lbInfo3.Text = Common.CR + Common.sVS4 + Document.Formatting.FormatName(loAcquisition.Length());

                        // lbInfo3 is made visible here because the reset above hides it.
                        loHolder.lbInfo3.Visibility = ViewStates.Visible;
                    }
                    else if (loEntity is FieldbookMeasurePicPoint)
                    {
                        if (loFieldBook.Deleted)
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_mosaicoset_deleted_24);
                        }
                        else
                        {
                            loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_mosaicoset_24);
                        }


                        // Picture-point sets use the session name as the title, and the main icon
                        // switches to its deleted variant for deleted records.
                        loHolder.lbPointName.Text = ((FieldbookMeasurePicPoint)loFieldBook).SessionName;

                        loHolder.lbDescr1.Text = "";

                        loHolder.lbDescr2.Text = "";
                        // The point names are joined with the getVS3 separator, which goes only
                        // between names. For example, points A, B and C give A, separator, B,
                        // separator, C, all after a leading sVS4. An empty list leaves the second
                        // line blank.
                        if (((FieldbookMeasurePicPoint)loFieldBook).Points.Count >= 1)
                        {
                            string sPoints = "";
                            foreach (PicPoint loPoint in ((FieldbookMeasurePicPoint)loFieldBook).Points)
                            {
                                if (sPoints != "") { sPoints += Utility.getVS3(); }
                                sPoints += loPoint.PointName;
                            }
                            loHolder.lbDescr2.Text = Common.sVS4 + sPoints;
                        }

                        // The info fields are cleared and nothing is made visible for this type,
                        // so only the title and the second line show content.
                        loHolder.lbInfo1.Text = "";

                        loHolder.lbInfo3.Text = "";

                    }
                    else if (loEntity is FieldbookTPSSetup)
                    {
                        // Setup entries show the station name and a label for the setup type. The
                        // label comes from GetSetupModeLabel on the host activity's FieldBookPage.
                        loHolder.ico.SetImageResource(Resource.Drawable.icofieldbook_tpssetup_24);

                        loHolder.lbPointName.Text = ((FieldbookTPSSetup)loEntity).StationName;

                        loHolder.lbDescr2.Text = Activity.FieldBookPage.GetSetupModeLabel(((FieldbookTPSSetup)loEntity).SetupType);
                    }
                }

                // The holder's views are updated in place, so the returned view is the inflated or
                // recycled row with the new content applied.
                return convList;
            }
        }
    }

}
