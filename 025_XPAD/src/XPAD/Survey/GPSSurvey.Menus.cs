/*
 * Builds and handles the menus of the GPS survey screen, and stores a measured point as a drawn
 * circle entity. ShowSurveyMenu and ShowInstrumentMenu build quick-action lists and pass them to
 * Dialogs.DialogMenuList, which calls OnSurveyMenuItemClick or OnHiddenPointsMenuItemClick with
 * the chosen item's number. Those handlers compare the number against resource ids and either open
 * another activity, passing it state through intent extras and a request code, or run a local
 * action such as stopping GPS logging. Deleting and sharing a point first ask for confirmation;
 * the confirmation callbacks call FindTopoPoint again, so they act on whichever point matches when
 * the user answers. The methods share the activity's surveyContext, gpsReceiver, labels,
 * lstHiddePoints and calibrationPending.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Java.IO;
using Java.Util.Zip;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Collaborative;
using MIRITIA.XDoButton;
using XPAD.Settings;
using XPAD.Monitor;
using XPADImpExp;
using Surveying;

namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, IOnBarListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Builds a CircleEntity from the point's position and DataFlags, the survey record id and
        /// the configured scan radius. It saves the entity to the database, adds it to the survey's
        /// drawing data, then draws it on each viewer that is present.
        /// </summary>
        private void SavePoint(TTopoPoint topoPoint)
        {
            CircleEntity p = new CircleEntity();

            p.SecondaryFlags = surveyContext.Survey.RecordId;
            p.Center = topoPoint.PointPosition;
            p.CenterPointId = topoPoint.DataFlags;
            p.ColorIndex = (short)ResourceIds.GetInt(146337);
            p.Filled = ResourceIds.GetInt(146341) != 0;
            p.Radius = surveyContext.SurveyConfig.ScanningSettings.ScanRadius;

            // The entity is saved and listed in SurveyDrawingData before any viewer draws it, so
            // both the database and the drawing list hold it even if a later draw step fails.
            p.Save(surveyContext.Database);

            surveyContext.Survey.SurveyDrawingData.Add(p);


            // The CAD view is drawn whenever it exists, while the map and GL viewers are drawn
            // only when they are visible.
            if (cadView != null)
            {
                p.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(146345));
            }

            if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
            {
                p.DrawOnOsmMap(surveyContext, mapViewer, (DrawingMode)ResourceIds.GetInt(146349));
                // Invalidating the map fragment makes the map redraw, so the new entity shows at
                // once.
                mapViewer.MapFragment.Map.Invalidate();
            }

            if (glViewer != null)
            {
                if (glViewer.Visibility == ViewStates.Visible)
                {
                    // DrawBaseGL3DViewer fills this list, and the whole list is handed to the GL
                    // view in a single AddGLEntities call.
                    List<GLBasicEntity> Polyline = new List<GLBasicEntity>();

                    p.DrawBaseGL3DViewer(p.GetLayerColor(surveyContext), glViewer.GLView.GetRenderer(), Polyline);

                    glViewer.GLView.AddGLEntities(Polyline);
                }
            }
        }

        /// <summary>
        /// The menu is rebuilt each time it is shown, so its entries follow the current license,
        /// job data setting, survey mode, logging state and collaboration state. Each QuickAction
        /// pairs a label from labels with an id that OnSurveyMenuItemClick compares against.
        /// </summary>
        private void ShowSurveyMenu()
        {
            List<QuickAction> lstQuickActions = new List<QuickAction>();

            // Gates the remote-point entry; the click handler checks IsFeatureFourteen again and
            // also requires libphsInterface.ValidLicense.
            if (LicenseManager.IsFeatureFourteen())
            {
                lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146353)], (long)ResourceIds.GetInt(146357)));
            }

            lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146361)], (long)ResourceIds.GetInt(146365)));
            lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146369)], (long)ResourceIds.GetInt(146373)));
            lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146377)], (long)ResourceIds.GetInt(146381)));
            lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146385)], (long)ResourceIds.GetInt(146389)));
            lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146393)], (long)ResourceIds.GetInt(146397)));

            if (MainActivity.AppActivity.JobSurveyDataEnabled())
            {
                lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146401)], (long)ResourceIds.GetInt(146405)));
            }

            lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146409)], (long)ResourceIds.GetInt(146413)));

            // No logging entry is added in one survey mode. While file logging runs, the label
            // carries LoggingFileTime, so the menu shows the logging time each time it opens.
            if ((int)surveyMode != ResourceIds.GetInt(146417))
            {
                if (gpsReceiver.IsFileLogging == true)
                {
                    lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146421)] + StringTable.GetString2(26964) + gpsReceiver.LoggingFileTime() + StringTable.GetString2(2681), (long)ResourceIds.GetInt(146425)));
                }
                else
                {
                    lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146429)], (long)ResourceIds.GetInt(146433)));
                }
            }

            // Collaboration entries appear only while connected. Which of the two is added depends
            // on SurveyChannel being longer than a threshold and IsChannelConnected reporting that
            // channel as connected.
            if (Collaboration.Connected == true)
            {
                if (Collaboration.SurveyChannel.Length > ResourceIds.GetInt(146437) && Collaboration.IsChannelConnected(Collaboration.SurveyChannel))
                {
                    lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146441)], (long)ResourceIds.GetInt(146445)));
                }
                else
                {
                    lstQuickActions.Add(new QuickAction(labels[ResourceIds.GetInt(146449)], (long)ResourceIds.GetInt(146453)));
                }
            }

            // The menu width comes from a dimension resource, cast from float to int, which drops
            // the fraction.
            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(146457)], lstQuickActions, ResourceIds.GetInt(146461) != 0,
                ResourceIds.GetInt(146465) != 0, (int) this.Resources.GetDimension(ResourceIds.GetInt(146469)), OnSurveyMenuItemClick);
        }

        /// <summary>
        /// Compares Number with each resource id in turn and runs the first branch that matches; a
        /// number matching none does nothing. Activities started for a result return through the
        /// request code given here.
        /// </summary>
        private void OnSurveyMenuItemClick(int Number)
        {
            try
            {
                if (Number == ResourceIds.GetInt(146473))
                {
                    ShowInstrumentMenu();
                }
                else if (Number == ResourceIds.GetInt(146477))
                {
                    StartFieldBookMeasure();
                }
                else if (Number == ResourceIds.GetInt(146481))
                {
                    ConfirmDeletePoint();
                }
                else if (Number == ResourceIds.GetInt(146485))
                {
                    ConfirmSharePoint();
                }
                else if (Number == ResourceIds.GetInt(146489))
                {
                    var intent = new Intent(this, typeof(FieldBookNoteActivity));
                    intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(146493) != 0);
                    StartActivityForResult(intent, fieldBookNoteRequestCode);
                }
                else if (Number == ResourceIds.GetInt(146497))
                {
                    // StartActivity returns at once, so RestoreViewVisibility runs as soon as
                    // JobSurveyDataActivity is launched, not after it closes.
                    var intent = new Intent(this, typeof(JobSurveyDataActivity));
                    StartActivity(intent);

                    RestoreViewVisibility();
                }
                else if (Number == ResourceIds.GetInt(146501))
                {
                    // CheckEBubble is copied into eBubbleEnabled before the settings screen opens,
                    // so the field holds the setting as it stood before the user could change it.
                    eBubbleEnabled = surveyContext.SurveyConfig.CheckEBubble;

                    Intent intent = new Intent(this, typeof(SettingsActivity));
                    intent.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(146505));
                    StartActivityForResult(intent, settingsRequestCode);
                }
                else if (Number == ResourceIds.GetInt(146509))
                {
                    // The same menu id both stops and starts logging: IsFileLogging is read again
                    // here, so the action follows the state at click time rather than the label
                    // shown.
                    if (gpsReceiver.IsFileLogging == true)
                    {
                        StopSurveyLogging();
                    }
                    else
                    {
                        var intent = new Intent((Context)this, typeof(LogGPSDataActivity));
                        intent.PutExtra(StringTable.GetString2(12478), ResourceIds.GetInt(146513) != 0);
                        StartActivityForResult(intent, logDataRequestCode);
                    }
                }
                else if (Number == ResourceIds.GetInt(146517))
                {
                    // If either check fails, nothing happens and no message is shown.
                    if (LicenseManager.IsFeatureFourteen())
                    {
                        if (libphsInterface.ValidLicense(this) == true)
                        {
                            var intent = new Intent(this, typeof(RemotePointActivity));
                            StartActivity(intent);
                        }
                    }
                }
                else if (Number == ResourceIds.GetInt(146521))
                {
                    var intent = new Intent(this, typeof(dlgXLive));
                    StartActivityForResult(intent, xLiveMenuRequestCode);
                }
            }
            catch { }
        }

        // Here extra buttons
        private void ShowInstrumentMenu()
        {
            // Two hidden-point entries with icons are always added, and a third only when
            // InstrumentsProfiles matches the receiver profile's IDInstrument against the series
            // it checks.
            List<QuickAction> lstQuickActions = new List<QuickAction>();

            lstQuickActions.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(146525)), labels[ResourceIds.GetInt(146529)], (long)ResourceIds.GetInt(146533)));
            lstQuickActions.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(146537)), labels[ResourceIds.GetInt(146541)], (long)ResourceIds.GetInt(146545)));

            if (XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(gpsReceiver.GPSProfile.IDInstrument) == true)
            {
                lstQuickActions.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(146549)), labels[ResourceIds.GetInt(146553)], (long)ResourceIds.GetInt(146557)));
            }

            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(146561)], lstQuickActions, ResourceIds.GetInt(146565) != 0,
                ResourceIds.GetInt(146569) != 0, (int) this.Resources.GetDimension(ResourceIds.GetInt(146573)), OnHiddenPointsMenuItemClick);
        }

        /// <summary>
        /// Each branch clears lstHiddePoints before opening its hidden-point activity, so the list
        /// is empty when that activity's result comes back. The calibrationPending flag is passed
        /// to every one of the three screens.
        /// </summary>
        private void OnHiddenPointsMenuItemClick(int Number)
        {
            if (Number == ResourceIds.GetInt(146577))
            {
                lstHiddePoints.Clear();

                var intent = new Intent(this, typeof(HiddenPointsDistDist));
                intent.PutExtra(StringTable.GetString2(5823), calibrationPending);
                StartActivityForResult(intent, distDistRequestCode);
            }
            else if (Number == ResourceIds.GetInt(146581))
            {
                lstHiddePoints.Clear();

                var intent = new Intent(this, typeof(HiddenPointsAlignOff));
                intent.PutExtra(StringTable.GetString2(5823), calibrationPending);
                StartActivityForResult(intent, alignOffRequestCode);
            }
            else if (Number == ResourceIds.GetInt(146585))
            {
                lstHiddePoints.Clear();

                var intent = new Intent(this, typeof(HiddenPointsPoleCone));
                intent.PutExtra(StringTable.GetString2(5823), calibrationPending);
                // The pole-cone screen also receives the survey mode, the line-work type and icon,
                // and the action button's current text.
                intent.PutExtra(StringTable.GetString2(696), (int)surveyMode);
                // Put as a short, so the receiving activity must read this key as a short extra.
                intent.PutExtra(StringTable.GetString2(10847), (short)surveyContext.LineWorkManager.Type);
                intent.PutExtra(StringTable.GetString2(10874), ActionButton.Text);
                intent.PutExtra(StringTable.GetString2(10909), surveyContext.LineWorkManager.LineWorkIcon);
                StartActivityForResult(intent, poleConeRequestCode);
            }
        }

        // Here run the measure program
        private void StartFieldBookMeasure()
        {
            // Sends the first matching fieldbook entry to FieldBookMeasActivity, together with its
            // index in Fieldbook. When no entry matches, a warning is shown and nothing starts.
            int index;
            FieldbookBase fieldbook = FindFieldbook(out index);

            if (fieldbook != null)
            {
                var intent = new Intent(this, typeof(FieldBookMeasActivity));
                intent.PutExtra(StringTable.GetString2(14007), index);
                // Clearing before adding leaves exactly this one entry in the temporary measure
                // list handed to the measure activity.
                surveyContext.Survey.ClearTmpMeasureList();
                surveyContext.Survey.AddTmpMeasureObj(fieldbook);
                StartActivityForResult(intent, fieldBookMeasRequestCode);
            }
            else
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(146589)]);
            }
        }

        /// <summary>
        /// Scans Fieldbook linearly from a start index with a resource-defined step and stops at
        /// the first entry whose EntityType equals one of three values, setting index to its
        /// position. Whether entry or null is returned depends only on result, which the loop sets
        /// on a match. With an empty Fieldbook the loop never runs, so index and result keep their
        /// initial values.
        /// </summary>
        private FieldbookBase FindFieldbook(out int index)
        {
            bool result = ResourceIds.GetInt(146593) != 0;

            index = ResourceIds.GetInt(146597);
            FieldbookBase entry = null;

            for (int i = ResourceIds.GetInt(146601); i < surveyContext.Survey.Fieldbook.Count; i += ResourceIds.GetInt(146621))
            {
                entry = (FieldbookBase) surveyContext.Survey.Fieldbook[i];
                if (entry.EntityType() == ResourceIds.GetInt(146605) || entry.EntityType() == ResourceIds.GetInt(146609) || entry.EntityType() == ResourceIds.GetInt(146613))
                {
                    result = ResourceIds.GetInt(146617) != 0;
                    index = i;
                    break;
                }
            }

            if (result == true)
            {
                return entry;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same scan as FindFieldbook but over TopoPoints, matching on one of three
        /// PointType values. The share and delete paths both call it, once to build the prompt and
        /// again after the user confirms.
        /// </summary>
        private TTopoPoint FindTopoPoint(out int index)
        {
            bool result = ResourceIds.GetInt(146625) != 0;

            index = ResourceIds.GetInt(146629);
            TTopoPoint point = null;

            // The loop keeps assigning point even for points that do not match; only the result flag
            // decides whether point is returned, so a non-matching last element is never handed
            // back.
            for (int i = ResourceIds.GetInt(146633); i < surveyContext.Survey.TopoPoints.Count; i += ResourceIds.GetInt(146653))
            {
                point = (TTopoPoint) surveyContext.Survey.TopoPoints[i];
                if ((int)point.PointType == ResourceIds.GetInt(146637) || (int)point.PointType == ResourceIds.GetInt(146641) || (int)point.PointType == ResourceIds.GetInt(146645))
                {
                    result = ResourceIds.GetInt(146649) != 0;
                    index = i;
                    break;
                }
            }

            if (result == true)
            {
                return point;
            }
            else
            {
                return null;
            }
        }

        private void ConfirmSharePoint()
        {
            int index;
            TTopoPoint point = FindTopoPoint(out index);

            if (point != null)
            {
                // This point is used only for its name in the yes/no prompt; the name follows the
                // two-line separator CRCR.
                MIRITIA.Messages.MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(146657)] + MIRITIA.Core.Common.CRCR + point.PointName, OnSharePointConfirmed);
            }
            else
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(146661)]);
            }
        }

        private void OnSharePointConfirmed(MIRITIA.Messages.DialogButton button)
        {
            // The dialog button is compared as an int against a resource value. The point is
            // looked up again, so if TopoPoints changed while the prompt was open, the point
            // shared is the one found now.
            if ((int)button == ResourceIds.GetInt(146665))
            {
                int index;

                TTopoPoint point = FindTopoPoint(out index);

                if (point != null)
                {
                    point.SharePoint(this, surveyContext);
                }
            }
        }

        // Here remove a measured point
        private void ConfirmDeletePoint()
        {
            int index;
            TTopoPoint point = FindTopoPoint(out index);

            if (point != null)
            {
                // As with sharing, the point found here only supplies the name shown in the
                // confirmation prompt.
                MIRITIA.Messages.MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(146669)] + MIRITIA.Core.Common.CRCR + point.PointName, OnDeletePointConfirmed);
            }
            else
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(146673)]);
            }
        }

        private void OnDeletePointConfirmed(MIRITIA.Messages.DialogButton button)
        {
            // Deleting touches the in-memory list, the stored record, the vectors, the measure,
            // the external database and the line work, in that order.
            if ((int)button == ResourceIds.GetInt(146677))
            {
                int index;

                TTopoPoint point = FindTopoPoint(out index);

                if (point != null)
                {
                    // ProcessLines runs while the point is still in TopoPoints, before any of the
                    // removals below.
                    surveyContext.Survey.ProcessLines();

                    // The point is taken out of the in-memory list before its stored record,
                    // vectors and measure are deleted, so every later step works on an entity the
                    // survey no longer lists; index comes from the same FindTopoPoint pass, so the
                    // position matches point.
                    surveyContext.Survey.TopoPoints.RemoveAt(index);
                    point.Delete(surveyContext.Database);

                    // Vectors are found by the point's DataFlags, the same value SavePoint stores
                    // as a circle's CenterPointId.
                    surveyContext.DeleteVectorsFromPoint(point.DataFlags);

                    surveyContext.Survey.DeleteMeasure(point);

                    // The external database is saved only after the record, vectors and measure
                    // are gone, so it reflects all three deletions.
                    surveyContext.SaveExternalDataBase();

                    surveyContext.LineWorkManager.AfterDeleteLastPoint(point);

                    // XYZData on the current point is reset to a resource-defined flag after the
                    // deletion, and the views are restored last.
                    currentPoint.XYZData = ResourceIds.GetInt(146681) != 0;

                    RestoreViewVisibility();
                }
            }
        }
    }
}
