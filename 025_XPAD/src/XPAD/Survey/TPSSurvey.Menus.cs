/*
 * Builds the TPS survey screen's measurement saving and its menu commands. SaveMeasurement turns
 * the stored angles, station settings, instrument profile and input fields into a fieldbook
 * measure. It writes the measure to the database, inserts it into the survey fieldbook and then
 * moves the inputs on to the next point name. ProcessMeasurement either opens the GIS data dialog
 * or saves the point directly. ShowQuickActions builds a command list whose chosen value
 * HandleMenuItem dispatches to fieldbook editing, point deletion or sharing, notes, job data,
 * settings or remote points. Deleting and sharing take two steps: a confirm method finds the point
 * with FindTopoPoint, and the dialog callback searches again before it acts.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using Messages = MIRITIA.Messages;
using UI = MIRITIA.Components.UI;
using Util = MIRITIA.Core.Common;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener , MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        #region "Metodi"

        /// <summary>
        /// Hands the point to the averaging screen through the survey's temporary point list, not
        /// the intent. Clearing the list first leaves this point as its only entry; the result
        /// arrives later through the activity result callback with this request code.
        /// </summary>
        private void StartPointAverage(TTopoPoint topoPoint)
        {
            Intent i = new Intent(this, typeof(PointAverageActivity));
            surveyContext.Survey.ClearTmpTopoPointList();
            surveyContext.Survey.AddTmpTopoPointObj(topoPoint);
            StartActivityForResult(i, ResourceIds.GetInt(267013));
        }

        /// <summary>
        /// Trims and upper-cases the name and code inputs before using them, so "p12 " is stored as
        /// "P12". They are copied into topoPoint and then into the record, together with the
        /// horizontalAngle and verticalAngle fields and the profile's target height.
        /// </summary>
        private void SaveMeasurement()
        {
            this.topoPoint.PointName = pointNameInput.EditComponent.Text.Trim().ToUpper();
            this.topoPoint.PointCode = codesInputPanel.EditComponent.Text.Trim().ToUpper();

            FieldbookMeasureTPS fieldbookMeasTPS = new FieldbookMeasureTPS();
            fieldbookMeasTPS.LayerIndex = surveyContext.CadConfig.LayerMeasures;
            fieldbookMeasTPS.AzimutCorr = surveyContext.TpsConfig.CorrectionAngle;
            fieldbookMeasTPS.Refraction = tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity;
            fieldbookMeasTPS.HorizAngle = horizontalAngle;
            fieldbookMeasTPS.VertAngle = verticalAngle;
            // The slope distance flag and value come from ResourceIds lookups, not from an
            // instrument reading.
            fieldbookMeasTPS.SlopeDist.IsValue = ResourceIds.GetInt(267061) != 0;
            fieldbookMeasTPS.SlopeDist.Value = ResourceIds.GetDouble(267065);
            fieldbookMeasTPS.InstrumentHeight = surveyContext.TpsConfig.InstrumHeight;
            fieldbookMeasTPS.StationID = surveyContext.TpsConfig.StationID;
            fieldbookMeasTPS.StationName = surveyContext.TpsConfig.StationName;
            fieldbookMeasTPS.StationPos = surveyContext.TpsConfig.StationPos;

            fieldbookMeasTPS.PointName = this.topoPoint.PointName;
            fieldbookMeasTPS.PointCode = this.topoPoint.PointCode;
            fieldbookMeasTPS.PointDesc = this.topoPoint.PointDesc;
            fieldbookMeasTPS.PrismHeight = GetTargetHeight();

            fieldbookMeasTPS.ReflectorType = tpsInstrument.TPSProfile.TPSSettings.ReflectorType;
            fieldbookMeasTPS.MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(267073);
            // Narrows the IDs to short through int. In the default unchecked context, a value
            // above 32767 wraps instead of throwing.
            fieldbookMeasTPS.TPSModelID = (short)(int)tpsInstrument.TPSProfile.IDInstrument;
            fieldbookMeasTPS.TargetModelID = (short)(int)TPSUtilities.GetPrismType(tpsInstrument.TPSProfile);
            fieldbookMeasTPS.PrismConstant = TPSUtilities.TargetConstant(tpsInstrument);
            fieldbookMeasTPS.PrismAimMode = TPSUtilities.PrismAimMode(tpsInstrument);
            fieldbookMeasTPS.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(267077) != 0, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, surveyContext.SurveyConfig.AverageElevation, surveyContext.SurveyConfig.ScaleFactor);
            // The record is saved to the database first and then inserted into the in-memory
            // fieldbook at the position given by ResourceIds.
            fieldbookMeasTPS.Save(surveyContext.Database);

            surveyContext.Survey.Fieldbook.Insert(ResourceIds.GetInt(267081), fieldbookMeasTPS);
            if (this.topoPoint != null)
            {
                // The line store's last point takes the name and code just saved, before topoPoint
                // is moved on to the next name.
                surveyContext.LineStore.LastPoint.PointName = this.topoPoint.PointName;
                surveyContext.LineStore.LastPoint.PointCode = this.topoPoint.PointCode;
            }
            // Only the name advances. The code stays in topoPoint, and the code input is rewritten
            // only when its text differs from the stored, trimmed and upper-cased code.
            this.topoPoint.PointName = surveyContext.NextPointName();
            pointNameInput.EditComponent.Text = this.topoPoint.PointName;
            if (this.topoPoint.PointCode != codesInputPanel.EditComponent.Text)
                codesInputPanel.EditComponent.Text = this.topoPoint.PointCode;

           
            // CancelMeasure runs last, after the inputs already show the next point.
            CancelMeasure();
            
        }

        /// <summary>
        /// Keeps both positions in startPoint and endPoint before branching. When the GIS dialog
        /// opens, SaveMeasuredPoint is not called here, so saving then depends on that dialog's
        /// result. Because &amp;&amp; evaluates left to right, sInfo.Length is read only when every
        /// earlier condition holds.
        /// </summary>
        private void ProcessMeasurement(string sInfo, bool dataValid, MIRITIA.Core.XYZPoint mStationPosition, MIRITIA.Core.XYZPoint mTargetPosition, bool fromMeasure, double hAngle)
        {
            startPoint = mStationPosition;
            endPoint = mTargetPosition;
            if (!isRecording && !gisPromptDone && surveyContext.LibraryGIS.CheckIfAskForGIS() && LicenseManager.IsFeatureTen() && surveyContext.LibraryGIS.InputGISData && sInfo.Length > ResourceIds.GetInt(267085))
            {
                Intent i = new Intent(this, typeof(XPAD.GIS.dlgEditGISData));
                i.PutExtra(StringTable.GetString2(10426), sInfo);
                i.PutExtra(StringTable.GetString2(10439), ResourceIds.GetInt(267089) != 0);
                i.PutExtra(StringTable.GetString2(10458), ResourceIds.GetInt(267093) != 0);
                i.PutExtra(StringTable.GetString2(26867), dataValid);
                StartActivityForResult(i, ResourceIds.GetInt(267097));
            }
            else
                SaveMeasuredPoint(mStationPosition, mTargetPosition, dataValid, "", fromMeasure, hAngle);
        }

        /// <summary>
        /// Each QuickAction pairs a label from messages with a value that HandleMenuItem receives.
        /// Two entries appear only when a license feature or job survey data is enabled, so the
        /// list's length and order change with those checks.
        /// </summary>
        private void ShowQuickActions()
        {
            List<UI.QuickAction> listQuickAction = new List<UI.QuickAction>();

            if (LicenseManager.IsFeatureFourteen())
                listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267101)], (long)ResourceIds.GetInt(267105)));
            listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267109)], (long)ResourceIds.GetInt(267113)));
            listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267117)], (long)ResourceIds.GetInt(267121)));
            listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267125)], (long)ResourceIds.GetInt(267129)));
            listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267133)], (long)ResourceIds.GetInt(267137)));
            if (MainActivity.AppActivity.JobSurveyDataEnabled())
                listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267141)], (long)ResourceIds.GetInt(267145)));
            listQuickAction.Add(new UI.QuickAction(messages[ResourceIds.GetInt(267149)], (long)ResourceIds.GetInt(267153)));

            UI.Dialogs.DialogMenuList(this, messages[ResourceIds.GetInt(267157)], listQuickAction,
                ResourceIds.GetInt(267161) != 0,
                ResourceIds.GetInt(267165) != 0,
                (int)Resources.GetDimension(ResourceIds.GetInt(267169)),
                HandleMenuItem);
        }

        /// <summary>
        /// Compares item with ResourceIds values in order, and the first match wins. An unmatched
        /// value does nothing. Any exception from a branch is caught and dropped, so no message is
        /// shown.
        /// </summary>
        private void HandleMenuItem(int item)
        {
            try
            {
                if (item == ResourceIds.GetInt(267173))
                {
                    OpenFieldbookMeasure();
                }
                else if (item == ResourceIds.GetInt(267177))
                {
                    ConfirmDeletePoint();
                }
                else if (item == ResourceIds.GetInt(267181))
                {
                    ConfirmSharePoint();
                }
                else if (item == ResourceIds.GetInt(267185))
                {
                    Intent i1 = new Intent(this, typeof(FieldBookNoteActivity));
                    i1.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(267189) != 0);
                    StartActivityForResult(i1, ResourceIds.GetInt(267193));
                }
                else if (item == ResourceIds.GetInt(267197))
                {
                    // StartActivity returns at once, so the Regen below runs while the job data
                    // screen opens, not after it closes.
                    Intent i2 = new Intent(this, typeof(JobSurveyDataActivity));
                    StartActivity(i2);
                    if (cadView != null && cadView.Visibility == ViewStates.Visible)
                        cadView.Regen();
                }
                else if (item == ResourceIds.GetInt(267201))
                {
                    // Records CheckEBubble in eBubbleEnabled before settings open, which keeps the
                    // value as it was before the user edits it.
                    eBubbleEnabled = surveyContext.SurveyConfig.CheckEBubble;
                    Intent i3 = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
                    i3.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(267205));
                    StartActivityForResult(i3, ResourceIds.GetInt(267209));
                }
                else if (item == ResourceIds.GetInt(267213) && LicenseManager.IsFeatureFourteen())
                {
                    // The remote point screen opens only after the second license check passes;
                    // otherwise the choice does nothing.
                    if (libphsInterface.ValidLicense(this))
                    {
                        Intent i4 = new Intent(this, typeof(RemotePointActivity));
                        StartActivity(i4);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Passes the found index as an intent extra and the entry itself through the temporary
        /// measure list, which is cleared first. When no entry is found, a warning is shown
        /// instead.
        /// </summary>
        void OpenFieldbookMeasure()
        {
            int index;
            FieldbookBase entry;

            entry = FindFieldbookEntry(out index);

            if (entry != null)
            {
                Intent i = new Intent(this, typeof(FieldBookMeasActivity));
                i.PutExtra(StringTable.GetString2(14007), index);
                surveyContext.Survey.ClearTmpMeasureList();
                surveyContext.Survey.AddTmpMeasureObj(entry);
                StartActivityForResult(i, ResourceIds.GetInt(267217));
                return;
            }
            MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[ResourceIds.GetInt(267221)]);
        }

        /// <summary>
        /// Scans the fieldbook linearly from a start index with a step, both read from ResourceIds,
        /// and stops at the first entry whose EntityType matches. On an empty fieldbook the loop
        /// never runs, entry stays null and index keeps its initial value.
        /// </summary>
        FieldbookBase FindFieldbookEntry(out int index)
        {
            bool entFound = ResourceIds.GetInt(267225) != 0;
            index = ResourceIds.GetInt(267229);
            FieldbookBase entry = null;
            // The loop leaves the last examined item in entry even when nothing matched. The
            // entFound flag is what decides whether it is returned.
            for (int i = ResourceIds.GetInt(267233); i < surveyContext.Survey.Fieldbook.Count; i += ResourceIds.GetInt(267245))
            {
                entry = (FieldbookBase)surveyContext.Survey.Fieldbook[i];
                if (entry.EntityType() == ResourceIds.GetInt(267237))
                {
                    entFound = ResourceIds.GetInt(267241) != 0;
                    index = i;
                    break;
                }
            }
            if (entFound)
                return entry;
            return null;
        }

        /// <summary>
        /// Scans TopoPoints in the same way as FindFieldbookEntry, matching on PointType. The
        /// confirm methods and their callbacks each call it, so a callback acts on whatever point
        /// matches when the user answers.
        /// </summary>
        TTopoPoint FindTopoPoint(out int index)
        {
            bool entFound = ResourceIds.GetInt(267249) != 0;
            index = ResourceIds.GetInt(267253);
            TTopoPoint point = null;
            for (int i = ResourceIds.GetInt(267257); i < surveyContext.Survey.TopoPoints.Count; i += ResourceIds.GetInt(267269))
            {
                point = (TTopoPoint)surveyContext.Survey.TopoPoints[i];
                if ((int)point.PointType == ResourceIds.GetInt(267261))
                {
                    entFound = ResourceIds.GetInt(267265) != 0;
                    index = i;
                    break;
                }
            }
            if (entFound)
                return point;
            return null;
        }

        void ConfirmDeletePoint()
        {
            int index;
            TTopoPoint point;

            point = FindTopoPoint(out index);

            if (point != null)
            {  
                // The prompt is the message text, then Util.CRCR, then the point's name.
                MIRITIA.Messages.MessageInformationYesNo(this, "", messages[ResourceIds.GetInt(267285)] + Util.CRCR + point.PointName, DeletePointConfirmed);
            }
            else
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[ResourceIds.GetInt(267289)]);

        }
        
        void DeletePointConfirmed(MIRITIA.Messages.DialogButton button)
        {

            // The button is cast to int and compared with a ResourceIds value, and any other
            // button does nothing.
            if ((int)button == ResourceIds.GetInt(267293))
            {
                int index;
                TTopoPoint point;

                point = FindTopoPoint(out index);

                if (point != null)
                {
                    // Lines are processed before the point leaves the list. After that come the
                    // removal by index, the stored deletion, flag handling, measure removal, the
                    // DB update and the GIS cleanup. Later steps use point, which is still held
                    // after it is removed from the list.
                    surveyContext.Survey.ProcessLines();
                    // Removes the item at the index found by this second search, not the one from
                    // the confirm step.
                    surveyContext.Survey.TopoPoints.RemoveItemAt(index);

                    point.Delete(surveyContext.Database);

                    surveyContext.AddDeletedTopoId(point.DataFlags);
                    surveyContext.Survey.DeleteMeasure(point);
                    
                    surveyContext.FlushTopoChanges();
                    surveyContext.LineWorkManager.AfterDeleteLastPoint(point);

                    // After deletion, topoPoint.XYZData and gpsFollowEnabled are reset from
                    // ResourceIds flags.
                    this.topoPoint.XYZData = ResourceIds.GetInt(267297) != 0;
                    gpsFollowEnabled = ResourceIds.GetInt(267301) != 0;

                    // Regen is called after every data change above.
                    cadView.Regen();
                }

            }
        }

        void ConfirmSharePoint()
        {
            int index;
            TTopoPoint point;

            point = FindTopoPoint(out index);

            if (point != null)
                MIRITIA.Messages.MessageInformationYesNo(this, "", messages[ResourceIds.GetInt(267273)] + Util.CRCR + point.PointName, SharePointConfirmed);
            else
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[ResourceIds.GetInt(267277)]);
        }

        /// <summary>
        /// Searches again before sharing, so when no point matches at answer time, the answer does
        /// nothing.
        /// </summary>
        void SharePointConfirmed(MIRITIA.Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(267281))
            {
                int index;
                TTopoPoint point = FindTopoPoint(out index);               
                if (point != null)
                    point.SharePoint(this, surveyContext);                

            }
        }

        /// <summary>
        /// Posts the snackbar to the UI thread anchored on pointNameInput, so other threads can
        /// call this method.
        /// </summary>
        void ShowMessageOnUiThread(string message)
        {
            RunOnUiThread(delegate { XPAD.Utility.SnackMessageLong(pointNameInput, this, message); });
        }

        /// <summary>
        /// Posts RefreshTargetDisplay to the UI thread, so callers need not be on it.
        /// </summary>
        void RefreshUi()
        {
            RunOnUiThread(RefreshTargetDisplay);
        }

        void OnSelectTargetClick(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(XPAD.TPS.TPSSelectTarget));
            // The only extra is a boolean keyed by the string for ActionCode12.
            i.PutExtra(StringTable.GetString2(ActionCode12), ResourceIds.GetInt(267305) != 0);
            StartActivityForResult(i, ResourceIds.GetInt(267309));
        }

        void OnTargetHeightClick(System.Object sender, EventArgs e)
        {
            // Creates the DistanceEdit on the first click and reuses it afterwards. Its digits,
            // unit type and step are set only at creation, while Value is reloaded from
            // TargetHeight on every click.
            if (distanceEdit == null)
            {
                distanceEdit = new MIRITIA.Components.UI.DistanceEdit(this);
                distanceEdit.DecDigits = (int)surveyContext.LineStore.Precision.Distance;
                distanceEdit.DistanceType = surveyContext.LineStore.Units.DistanceType;
                distanceEdit.StepIncrease = ResourceIds.GetDouble(267313);
            }
            distanceEdit.Value = tpsInstrument.TPSProfile.TargetHeight;
            // The editor is registered with SetDlgKeyboard before the activity starts, because the
            // intent itself carries no extras.
            BaseDlgKeyboardActivity.SetDlgKeyboard(messages[ResourceIds.GetInt(267321)], distanceEdit);
            Intent j = new Intent(this, typeof(BaseDlgKeyboardActivity));

            StartActivityForResult(j, ResourceIds.GetInt(267325));
            return;
        }

        void OnRefreshClick()
        {
            RefreshUi();
        }

        /// <summary>
        /// Supplies the profile's target height, which SaveMeasurement stores as PrismHeight.
        /// </summary>
        float GetTargetHeight()
        {
            return tpsInstrument.TPSProfile.TargetHeight;
        }

        #endregion

    }
}
