/*
 * Handles the field book list's commands. Confirmation callbacks delete a note, an echo-sounder
 * line or a remote picture point at the list position stored in popupMenu.Tag. A toggle deletes or
 * restores a measurement and re-averages its linked topo point, and a name search selects a
 * matching entry. An echo-sounder surface is built on a progress dialog task, and small padding
 * helpers write a centred report header. The delete callbacks and SaveItemAt follow one pattern:
 * check the position against BookAdapter.Count, act by item type, clear the selection and scroll
 * back to the position. BuildSurface fills the Points and Surface fields that BuildSurfaceWork and
 * OnSurfaceBuilt later read, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Database;

using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using static MIRITIA.Messages;
using MIRITIA.Instruments;
using MIRITIA.Cad;

using MIRITIA.Report;

using XPAD.Document;
using XPAD.Surfaces;

using Surveying;

using Fragment = Android.Support.V4.App.Fragment;
using StringBuilder = System.Text.StringBuilder;
using String = System.String;
using System.IO;
using Android.Support.V4.App;
using XPAD.Settings;
using Utils = MIRITIA.Components.UI.Utils;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Fragment, IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// Dialog callback for deleting a note. The position is read from popupMenu.Tag, so the tag
        /// must hold an int before the dialog is shown; any answer other than Yes leaves the
        /// selection as it is.
        /// </summary>
        private void ConfirmDeleteNote(DialogButton Sender)
        {
            if (Sender == DialogButton.Yes)
            {
                int Position = (int)popupMenu.Tag;
                // A position outside the adapter's range does nothing at all.
                if ((Position >= 0) && (Position < BookAdapter.Count))
                {
                    FieldbookBase Item = BookAdapter.Items[Position] as FieldbookBase;
                    // Items that are not notes are not deleted, but the selection is still cleared
                    // and the list scrolled.
                    if (Item is FieldbookNote)
                    {
                        (Item as FieldbookNote).Delete(surveyConfig.Database);
                        // The note is deleted from the database first and then removed from the
                        // survey's field book; the adapter's own item list is not edited here,
                        // unlike ConfirmDeleteLine.
                        surveyConfig.Survey.Fieldbook.Remove(Item);
                    }
                    BookAdapter.ClearSelection();
                    Utils.EnsureVisible(ItemList, Position);
                    // Refreshes the empty-list state, since the list may now have no items.
                    UpdateEmptyState();
                }
            }
        }

        /// <summary>
        /// Same flow for echo-sounder lines, except that any answer other than Yes also clears the
        /// selection.
        /// </summary>
        private void ConfirmDeleteLine(DialogButton Sender)
        {
            if (Sender == DialogButton.Yes)
            {
                int Position = (int)popupMenu.Tag;
                if ((Position >= 0) && (Position < BookAdapter.Count))
                {
                    CadEntity Item = BookAdapter.Items[Position];
                    if (Item is ESounderLine)
                    {
                        (Item as ESounderLine).Delete(surveyConfig.Database);
                        // Besides the database record, the line's depth image is taken out of the
                        // quick surfaces held in the survey drawing data.
                        surveyConfig.Survey.SurveyDrawingData.RemoveESounderDepthImageFromQuickSurfaces(Item as ESounderLine);
                        // The line is removed directly from the adapter's item list.
                        BookAdapter.Items.Remove(Item);
                    }
                    BookAdapter.ClearSelection();
                    Utils.EnsureVisible(ItemList, Position);
                    UpdateEmptyState();
                }
            }
            else
            {
                BookAdapter.ClearSelection();
            }
        }

        /// <summary>
        /// Remote picture points are removed through the survey's DeleteMeasureRemotePoint; the
        /// adapter list is not edited here.
        /// </summary>
        private void ConfirmDeleteRemotePoint(DialogButton Sender)
        {
            if (Sender == DialogButton.Yes)
            {
                int Position = (int)popupMenu.Tag;
                if ((Position >= 0) && (Position < BookAdapter.Count))
                {
                    FieldbookBase Item = BookAdapter.Items[Position] as FieldbookBase;
                    if (Item is FieldbookMeasurePicPoint)
                    {
                        surveyConfig.Survey.DeleteMeasureRemotePoint(Item as FieldbookMeasurePicPoint);
                    }
                    BookAdapter.ClearSelection();
                    Utils.EnsureVisible(ItemList, Position);
                    UpdateEmptyState();
                }
            }
        }

        /// <summary>
        /// Flips the Deleted flag of the measurement at Position, saves it and re-averages its
        /// linked point. LinkID stays 0 for types other than the four GPS and TPS kinds below, so
        /// SavePoint then does nothing.
        /// </summary>
        private void SaveItemAt(int Position)
        {
            if ((Position >= 0) && (Position < BookAdapter.Count))
            {
                uint LinkID = 0;
                FieldbookBase Item = BookAdapter.Items[Position] as FieldbookBase;
                // The Deleted flag is toggled, so a deleted measurement is restored and a live
                // one is marked deleted.
                Item.Deleted = !Item.Deleted;
                // Each of the four measurement types is saved through its own Save and supplies
                // the PointID of its linked point.
                if (Item is FieldbookMeasureGPS)
                {
                    (Item as FieldbookMeasureGPS).Save(surveyConfig.Database);
                    LinkID = (Item as FieldbookMeasureGPS).PointID;
                }
                else if (Item is FieldbookMeasureGPSDistDist)
                {
                    (Item as FieldbookMeasureGPSDistDist).Save(surveyConfig.Database);
                    LinkID = (Item as FieldbookMeasureGPSDistDist).PointID;
                }
                else if (Item is FieldbookMeasureGPSAlignOffset)
                {
                    (Item as FieldbookMeasureGPSAlignOffset).Save(surveyConfig.Database);
                    LinkID = (Item as FieldbookMeasureGPSAlignOffset).PointID;
                }
                else if (Item is FieldbookMeasureTPS)
                {
                    (Item as FieldbookMeasureTPS).Save(surveyConfig.Database);
                    LinkID = (Item as FieldbookMeasureTPS).PointID;
                }
                // The new Deleted state is passed as Remove: true when the measurement was just
                // deleted, false when it was restored.
                SavePoint(LinkID, Item.Deleted);
                // Clears the selection in the points page adapter as well as in this list.
                SurveyActivity.FirstPointsFragment.PointsAdapter.ClearSelection();
                BookAdapter.ClearSelection();
                Utils.EnsureVisible(ItemList, Position);
            }
        }

        /// <summary>
        /// Re-averages the point linked to a measurement. Remove true marks a topo point deleted only
        /// when no average could be computed, after its position is zeroed.
        /// </summary>
        private void SavePoint(UInt32 PointNumber, bool Remove)
        {
            // Zero means no linked point, so nothing happens.
            if (PointNumber > 0)
            {
                TTopoPoint MyTopoPoint;
                // A negative result means the point was not found; the out point is also checked
                // for null below.
                if (surveyConfig.Survey.FindPointByID(PointNumber, out MyTopoPoint, true) >= 0)
                {
                    TTopoPoint FoundTopoPoint;
                    bool SaveIt = false;
                    if (MyTopoPoint != null)
                    {
                        if (MyTopoPoint.PointType == TPointType.ptTopo)
                        {
                            // Recomputes the point from its remaining measurements; on success the
                            // point is marked as having XYZ data and saved at once.
                            if (surveyConfig.Survey.CalcPointAverage(MyTopoPoint, true))
                            {
                                SaveIt = true;
                                MyTopoPoint.XYZData = true;
                                MyTopoPoint.Save(surveyConfig.Database);
                            }
                            else
                            {
                                // When no average can be computed, X and Y are reset to 0, Z is
                                // marked as having no value and XYZData is cleared. This branch
                                // does not save; only the Remove path below persists it.
                                MyTopoPoint.PointPosition.X = 0;
                                MyTopoPoint.PointPosition.Y = 0;
                                MyTopoPoint.PointPosition.Z.IsValue = false;
                                MyTopoPoint.PointPosition.Z.Value = 0;
                                MyTopoPoint.XYZData = false;
                            }
                        }
                    }
                    // Example: Remove true and averaging failed, so SaveIt is false and the point
                    // is marked deleted and saved with its zeroed position. Remove true and
                    // averaging succeeded, so the point stays live with its new average.
                    if (Remove)
                    {
                        if (!SaveIt && (MyTopoPoint != null) && (MyTopoPoint.PointType == TPointType.ptTopo))
                        {
                            MyTopoPoint.Deleted = Remove;
                            MyTopoPoint.Save(surveyConfig.Database);
                        }
                    }
                    else
                    {
                        // Restore path: it only acts when the average succeeded.
                        if (SaveIt)
                        {
                            // A previously deleted point is revived and saved only when
                            // FindPointByName finds no other point with its name; it then returns
                            // without the call below.
                            if (MyTopoPoint.Deleted)
                            {
                                if (!surveyConfig.Survey.FindPointByName(MyTopoPoint.PointName, true, true, out FoundTopoPoint))
                                {
                                    // Remove is false on this path, so this clears the Deleted
                                    // flag.
                                    MyTopoPoint.Deleted = Remove;
                                    MyTopoPoint.Save(surveyConfig.Database);
                                    return;
                                }
                            }
                            // Otherwise ConfirmDeleteItem is called with the position in
                            // popupMenu.Tag, so the tag must still hold the field book position.
                            if (MyTopoPoint.PointType != TPointType.ptCalculated)
                            {
                                int SelectedIndex = (int)popupMenu.Tag;
                                ConfirmDeleteItem(SelectedIndex);
                            }
                        }
                    }
                }
            }
        }

        internal void ShowNamePrompt()
        {
            // Asks for a point name; the answer goes to OnMeasureNameEntered.
            Messages.MessagePrompt_Text(SurveyActivity, SurveyActivity.PageTitles[IDB.IDB_SURFACE], SurveyActivity.PageTitles[IDB.IDB_SURFACE_NAME], new MessagePromptTextProc(OnMeasureNameEntered));
        }

        private void OnMeasureNameEntered(DialogButton Sender, string Text)
        {
            if (Sender == DialogButton.Yes)
            {
                bool Found = false;
                FieldbookBase TopoPoint;
                // Looks up the measurement for the named point, then scans the adapter for the
                // first item with equal DataFlags; only that first match is selected and scrolled
                // into view.
                if (surveyConfig.Survey.FindMeasureToPointByName(Text, out TopoPoint))
                {
                    for (int I = 0; I < (BookAdapter.Count); I++)
                    {
                        if ((BookAdapter.Items[I] as FieldbookBase).DataFlags == TopoPoint.DataFlags)
                        {
                            Found = true;
                            BookAdapter.SetSelectedItem(I);
                            Utils.EnsureVisible(ItemList, I);
                            break;
                        }
                    }
                }
                // An unknown name and a name with no matching list item both show the same
                // not-found message; a Cancel answer shows nothing.
                if (!Found)
                {
                    Messages.MessageInformationOK(SurveyActivity, SurveyActivity.PageTitles[IDB.IDB_SURFACE], SurveyActivity.PageTitles[IDB.IDB_POINT_NOT_FOUND]);
                }
            }
        }

        internal void OpenSessions()
        {
            Intent MyIntent = new Intent(SurveyActivity, typeof(ESounderSessions));
            // Get mode and multi-select are combined with a bitwise OR; the result returns to the
            // activity under the FieldbookRefreshRequest code.
            MyIntent.PutExtra(ESounderSessions.PARAM_MODE_TYPE, (short)(dlgESounderSessionType.MODE_GET | dlgESounderSessionType.MULTI_SELECT));
            ((Activity)SurveyActivity).StartActivityForResult(MyIntent, (int)SurveyActivity.FieldbookRefreshRequest);
        }

        /// <summary>
        /// Collects the vertex locations of all echo-sounder lines into Points and sets up a new
        /// surface named by the trimmed Label, then starts the background build. An exception while
        /// collecting or configuring is swallowed, and in that case no build starts.
        /// </summary>
        internal void BuildSurface()
        {
            try
            {
                Points = new List<XYZPoint>();
                ESounderLine MyESounderLine;
                for (int I = 0; I < surveyConfig.ESounderLines.Count; I++)
                {
                    MyESounderLine = surveyConfig.ESounderLines[I];
                    for (int J = 0; J < MyESounderLine.Vertices.Count; J++)
                    {
                        Points.Add(MyESounderLine.Vertices[J].Location);
                    }
                }
                Surface = new TSurface(surveyConfig, Label.Trim());
                Surface.ColorStyle = TColorStyle.csLevel;
                // Contours are drawn only when FilterActive is set.
                Surface.DrawContour = FilterActive;
                Surface.ContourStep = ContourStep;
                Surface.ContourColor = ContourColor;
                RunBuildTask();
            }
            catch
            {
            }
        }

        private void RunBuildTask()
        {
            // The task runs BuildSurfaceWork and hands its bool result to OnSurfaceBuilt.
            ProgressDialogTask ProgressDialogTask = new ProgressDialogTask(SurveyActivity, MainActivity.APP_NAME,
                                                                         SurveyActivity.PageTitles[IDB.IDB_ESOUNDER_SURFACE_BUILD],
                                                                         BuildSurfaceWork,
                                                                         OnSurfaceBuilt,
                                                                         true,
                                                                         null);
            ProgressDialogTask.Execute();
        }

        private bool BuildSurfaceWork(ProgressDialogTaskUpdateProgressProc Sender, params Java.Lang.String[] Params)
        {
            // The progress callback is passed through so the build can report progress; the
            // returned bool becomes Success.
            return Surface.BuildESounderSurface(surveyConfig.Database, Points, Sender);
        }

        /// <summary>
        /// On success the surface index is destroyed before the surface is saved and added to the
        /// survey's surfaces. ESounderLines is cleared whether or not the build succeeded.
        /// </summary>
        private void OnSurfaceBuilt(bool Success)
        {
            if (Success)
            {
                Surface.DestroyIndex();
                Surface.Save(surveyConfig.Database);
                surveyConfig.Surfaces.Add(Surface);
            }
            surveyConfig.ESounderLines.Clear();
        }

        /// <summary>
        /// Maps each TPS setup mode to its page title text; any other mode returns an empty string.
        /// </summary>
        internal string GetSetupModeLabel(TPSSetupMode Value)
        {
            if (Value == TPSSetupMode.tsmKnownPoint)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_KNOWN_POINT];
            }
            else if (Value == TPSSetupMode.tsmKnownAzimuth)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_KNOWN_AZIMUTH];
            }
            else if (Value == TPSSetupMode.tsmResection)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_RESECTION];
            }
            else if (Value == TPSSetupMode.tsmLocalResection)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_LOCAL_RESECTION];
            }
            else if (Value == TPSSetupMode.tsmHeightTransfer)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_HEIGHT_TRANSFER];
            }
            else if (Value == TPSSetupMode.tsmMultiplePoints)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_MULTIPLE_POINTS];
            }
            else if (Value == TPSSetupMode.tsmQuickSetup)
            {
                return SurveyActivity.PageTitles[IDB.IDB_TPS_SETUP_QUICK];
            }
            return "";
        }

        private string PadColumn(string Text, int Width)
        {
            // Centres Text in Width. Example: "ABC" in 9 is padded left to (9-3)/2+3 = 6
            // characters, "   ABC", then right to 9, "   ABC   "; an odd leftover space goes to
            // the right. Text longer than Width is returned unchanged, not cut.
            return Text.PadLeft((Width - Text.Length)/2 + Text.Length).PadRight(Width);
        }

        private string PadRightFill(string Text, int Width)
        {
            return Text.PadRight(Width, ' ');
        }

        private string PadLeftFill(string Text, int Width)
        {
            return Text.PadLeft(Width, ' ');
        }

        private string CreateBlankField(int Length)
        {
            // Builds a run of Length dashes, for example 4 gives "----".
            return "".PadRight(Length, '-');
        }

        private void WriteLine2(StreamWriter OutputFile, string Text)
        {
            // Appends Common.CR instead of using StreamWriter.WriteLine's own line terminator.
            OutputFile.Write(Text + Common.CR);
        }

        /// <summary>
        /// Writes the report title centred, then the current date and time centred, both in
        /// PDFLineWidth, followed by a blank line.
        /// </summary>
        private void WriteReportHeader(StreamWriter OutputFile)
        {
            WriteLine2(OutputFile, PadColumn(SurveyActivity.PageTitles[IDB.IDB_REPORT_TITLE], PDFLineWidth));
            WriteLine2(OutputFile, PadColumn(Common.DateToStringShort(System.DateTime.Now) + " " + Common.TimeToStringLong(System.DateTime.Now), PDFLineWidth));
            WriteLine2(OutputFile, "");
        }

    }
}
