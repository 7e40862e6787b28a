/*
 * Handles the field book list's popup menu and the edits, replacements and deletions it starts.
 * OnPopUpMenuItemClick reads the clicked row from popupMenu.Tag and routes it to editing, delete
 * confirmation, re-saving the point, the echo view, photo alignment or remote picking. Delete
 * confirmation hands the user's answer to callbacks such as DeleteItem, which reads popupMenu.Tag
 * again, so the tag must still hold that row when the dialog answers. Editors run as activities
 * started for a result, with the entry placed in the survey's temporary measure list, and AddNote,
 * ReplaceNote and ReplaceEntry take their results back. Changes are written through
 * surveyConfig.Connection, and most paths end by clearing BookAdapter's selection and scrolling
 * ItemList.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using static MIRITIA.Messages;
using System;
using System.Collections.Generic;
using System.IO;

namespace XPAD.Survey 
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
       {


        /// <summary>
        /// Dispatches a popup menu choice: the case is actionId minus a base value from the
        /// constant table, so an id of base plus one asks to delete and base plus four opens remote
        /// picking. Any other offset falls through the switch and does nothing. Each case that does
        /// work reads the row index from popupMenu.Tag, so the tag must be set when the menu is
        /// shown.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId) {
            switch (actionId - Surveying.ConstantTable.GetInt(170143)) {
                case 0: {
                        //点击的是"编辑"
                        this.BookAdapter.ClearSelection();
                        // EditItem checks this index against a table lower bound and the adapter
                        // Count itself, so an out-of-range tag opens nothing.
                        int index = (int)this.popupMenu.Tag;
                        this.EditItem(index);
                        break;
                    }
                case 1: {
                        //点击的是“删除”
                        int index = (int)this.popupMenu.Tag;
                        // Only a confirmation is shown here; removal happens later in the dialog
                        // callback, and DeleteItem rereads popupMenu.Tag for the row.
                        this.ConfirmDeleteItem(index);
                        break;
                    }
                case 2: {
                        //点击的是“重设点位”
                        int index = (int)this.popupMenu.Tag;
                        this.SaveItemAt(index);
                        break;
                    }
                case 3: {
                        //点击的是“查看回波”
                        int index = (int)this.popupMenu.Tag;
                        // The as cast leaves line null for rows that are not ESounderLine objects;
                        // then only the selection is cleared and nothing opens.
                        ESounderLine line = this.BookAdapter.Items[index] as ESounderLine;
                        this.BookAdapter.ClearSelection();
                        if(line != null) {
                            if(this.surveyConfig.ESounderLines == null) {
                                this.surveyConfig.ESounderLines = new List<ESounderLine>();
                            }
                            // The echo view reads the shared surveyConfig.ESounderLines list,
                            // so it is emptied and given only this line before the activity
                            // starts.
                            this.surveyConfig.ESounderLines.Clear();
                            this.surveyConfig.ESounderLines.Add(line);
                            // Started without a request code, so no result comes back to this
                            // fragment when the echo view closes.
                            Intent intent = new Intent(this.SurveyActivity, typeof(dlgESounderView));
                            this.SurveyActivity.StartActivity(intent);
                        }
                        break;
                    }
                // This case sits before case 4 in the source; order has no effect because every
                // path through each case ends in break.
                case 5: {
                        //点击是“扫描图像，刷新点位”
                        if(libphsInterface.ValidLicense(SurveyActivity)) {
                            // The stored alignment quality is reset to a table value before any
                            // prompt or alignment starts.
                            this.Quality = (AlignmentQuality)Surveying.ConstantTable.GetInt(170147);
                            int index = (int)this.popupMenu.Tag;
                            FieldbookMeasurePicPoint picPoint = this.BookAdapter.Items[index] as FieldbookMeasurePicPoint;
                            this.BookAdapter.ClearSelection();
                            if(picPoint != null) {
                                // The session folder is the session root joined with the point's
                                // SessionName, and the camera's calibration file, keyed by
                                // Camera_SSID, is copied into it before the existence check below.
                                string sessionDir = Path.Combine(this.surveyConfig.SessionPathUrl, picPoint.SessionName);
                                libphsInterface.CopyCalibrationFile(picPoint.Camera_SSID, sessionDir);
                                // If calibration is missing a warning is shown; if it exists but
                                // the point has fewer photo points than the table threshold, the
                                // case ends silently.
                                if(libphsInterface.CalibrationFileExists(picPoint.Camera_SSID)) {
                                    if(picPoint.Points.Count >= Surveying.ConstantTable.GetInt(170151)) {
                                        // An already aligned point is not aligned again here; the
                                        // user is asked first and the answer goes to
                                        // HandleDialogButton.
                                        if(picPoint.Aligned) {
                                            MessageInformationYesNo(this.SurveyActivity, this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170155)],
                                                this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170159)] + MIRITIA.Core.Common.CRCR +
                                                this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170163)],
                                                new MessageProc(this.HandleDialogButton));
                                            break;
                                        }else {
                                            // An unaligned point is aligned in the background: the
                                            // waiting task runs AlignPhotos and hands completion
                                            // to ShowQualityResult.
                                            WaitingDialogTask waitingTask = new WaitingDialogTask(this.SurveyActivity,
                                            this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170167)],
                                            this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170171)],
                                            new WaitingDialogTaskMainProc(this.AlignPhotos), new ProgressDialogTaskCompleteProc(this.ShowQualityResult));
                                            // The size of the parameter array and the slot that is
                                            // filled both come from the constant table.
                                            Java.Lang.Object[] taskParams = new Java.Lang.Object[Surveying.ConstantTable.GetInt(170175)];
                                            taskParams[Surveying.ConstantTable.GetInt(170179)] = (Java.Lang.Object)"";
                                            waitingTask.Execute(taskParams);
                                            break;
                                        }
                                    }
                                }else {
                                    // Title and body are built from PageTitles entries, with CRCR
                                    // between the two body parts.
                                    MessageWarningOK(this.SurveyActivity, this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170183)],
                                        this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170187)] + MIRITIA.Core.Common.CRCR +
                                        this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170191)]);
                                    break;
                                }
                            }
                            break;
                        }else {
                            break;
                        }
                    }
                case 4: {
                        //点击的是“远程拾取”
                        if(libphsInterface.ValidLicense(SurveyActivity)) {
                            // Remote picking uses the same license check and session-folder rule
                            // as alignment but checks no calibration file.
                            int remoteIndex = (int)this.popupMenu.Tag;
                            FieldbookMeasurePicPoint remotePoint = this.BookAdapter.Items[remoteIndex] as FieldbookMeasurePicPoint;
                            this.BookAdapter.ClearSelection();
                            if(remotePoint != null) {
                                string remoteSessionDir = Path.Combine(this.surveyConfig.SessionPathUrl, remotePoint.SessionName);
                                // Below the table threshold of photo points nothing opens. The
                                // folder and session name travel as intent extras under lookup
                                // keys, and the result returns under the activity's ThirdCountCode
                                // request code.
                                if(remotePoint.Points.Count >= Surveying.ConstantTable.GetInt(170195)) {
                                    //extra params
                                    Intent remoteIntent = new Intent(this.SurveyActivity, typeof(RemotePickPointActivity));
                                    remoteIntent.PutExtra(Surveying.StringLookup.GetString2(10340), remoteSessionDir);
                                    remoteIntent.PutExtra(Surveying.StringLookup.GetString2(10361), remotePoint.SessionName);
                                    ((Activity)this.SurveyActivity).StartActivityForResult(remoteIntent, (int)this.SurveyActivity.ThirdCountCode);
                                }
                            }
                            break;
                        }else {
                            break;
                        }
                    }
            }
        }

        /// <summary>
        /// Closing the menu without a choice clears the row highlight, the same selection reset
        /// that most menu cases perform.
        /// </summary>
        public void OnPopupDismiss() {
            this.BookAdapter.ClearSelection();
        }

        /// <summary>
        /// Stores a new note: it is saved to the database first, then inserted into the in-memory
        /// Fieldbook, and the list is scrolled to a table-given row. A null note is ignored.
        /// </summary>
        internal void AddNote(FieldbookNote note) {
            if(note != null) {
                note.Save(this.surveyConfig.Connection);
                // The insert position comes from ResourceIds, not ConstantTable like the other
                // values here.
                this.surveyConfig.Survey.Fieldbook.Insert(Surveying.ResourceIds.GetInt(170199), (XPAD.FieldbookBase)note);
                this.BookAdapter.ClearSelection();
                MIRITIA.Components.UI.Utils.EnsureVisible(this.ItemList, Surveying.ConstantTable.GetInt(170203));
                // Recomputes the empty state after the list has gained a row.
                this.UpdateEmptyState();
            }
        }

        /// <summary>
        /// Writes back an edited note. Null notes and positions outside the range from a table
        /// lower bound up to the adapter Count are ignored without saving. The note is saved before
        /// it overwrites the Fieldbook slot at that same position.
        /// </summary>
        internal void ReplaceNote(int position, FieldbookNote note) {
            if(note != null) {
                if(position >= Surveying.ConstantTable.GetInt(170207)) {
                    if(position < ((Android.Widget.BaseAdapter)this.BookAdapter).Count) {
                        note.Save(this.surveyConfig.Connection);
                        this.surveyConfig.Survey.Fieldbook[position] = (XPAD.FieldbookBase)note;
                        this.BookAdapter.ClearSelection();
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.ItemList, position);
                    }
                }
            }
        }

        /// <summary>
        /// Writes back an edited measurement. Unlike ReplaceNote, the Fieldbook slot is found by
        /// GetMeasureIndex from the entry's DataFlags, while the adapter row is replaced at
        /// position, so the two indices need not match. Only the four entity types tested below are
        /// saved; any other type is replaced in memory only.
        /// </summary>
        internal void ReplaceEntry(int position, FieldbookBase entry) {
            if(entry != null) {
                if(position >= Surveying.ConstantTable.GetInt(170211)) {
                    if(position < ((Android.Widget.BaseAdapter)this.BookAdapter).Count) {
                        int measureIndex = this.surveyConfig.Survey.GetMeasureIndex(entry.DataFlags);
                        this.surveyConfig.Survey.Fieldbook[measureIndex] = entry;
                        // Each branch casts the stored object to its concrete class so that
                        // class's Save runs; this relies on EntityType agreeing with the actual
                        // class.
                        if(entry.EntityType() == Surveying.ConstantTable.GetInt(170215)) {
                            ((FieldbookMeasureGPS)((object)this.surveyConfig.Survey.Fieldbook[measureIndex])).Save(this.surveyConfig.Connection);
                        }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170219)) {
                            ((FieldbookMeasureGPSAlignOffset)((object)this.surveyConfig.Survey.Fieldbook[measureIndex])).Save(this.surveyConfig.Connection);
                        }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170223)) {
                            ((FieldbookMeasureGPSDistDist)((object)this.surveyConfig.Survey.Fieldbook[measureIndex])).Save(this.surveyConfig.Connection);
                        }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170227)) {
                            ((FieldbookMeasureTPS)((object)this.surveyConfig.Survey.Fieldbook[measureIndex])).Save(this.surveyConfig.Connection);
                        }
                        // The adapter row is replaced at the view position, not at measureIndex.
                        this.BookAdapter.Replace(position, (object)entry);
                        this.BookAdapter.ClearSelection();
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.ItemList, position);
                    }
                }
            }
        }

        /// <summary>
        /// Dialog callback for deleting every checked row. Only the button equal to a table value
        /// proceeds; any other answer just clears the selection. The loop index starts at the
        /// checked count less a table value and drops by a table step each pass, ending at a table
        /// lower limit.
        /// </summary>
        internal void DeleteCheckedItems(DialogButton button) {
            if((int)button == Surveying.ConstantTable.GetInt(170231)) {
                int count = this.BookAdapter.CheckedItems.Count;
                for(int i = count - Surveying.ConstantTable.GetInt(170235);
                    i >= Surveying.ConstantTable.GetInt(170279);
                    i -= Surveying.ConstantTable.GetInt(170275)) {
                    // Checked items that are not FieldbookBase become null and are skipped.
                    XPAD.FieldbookBase item = this.BookAdapter.CheckedItems[i] as XPAD.FieldbookBase;
                    if(item != null) {
                        // Items of one table entity type take the else branch, where they are
                        // handled as ESounderLine; all others are treated as field book entries.
                        if(item.EntityType() != Surveying.ConstantTable.GetInt(170239)) {
                            FieldbookBase fieldbookEntry = item as FieldbookBase;
                            if(fieldbookEntry != null) {
                                // Notes are deleted from the database and removed from Fieldbook
                                // outright.
                                if(fieldbookEntry.EntityType() == Surveying.ConstantTable.GetInt(170243)) {
                                    ((FieldbookNote)((object)fieldbookEntry)).Delete(this.surveyConfig.Connection);
                                    this.surveyConfig.Survey.Fieldbook.Remove(fieldbookEntry);
                                }else {
                                    // Measurements are not removed from the list: Deleted is set
                                    // from a table flag, the entry is saved, and SavePoint runs
                                    // for its PointID. A type not matched below keeps the table
                                    // default pointId and is not saved, yet SavePoint still runs.
                                    uint pointId = (uint)Surveying.ConstantTable.GetInt(170247);
                                    fieldbookEntry.Deleted = Surveying.ConstantTable.GetInt(170251) != 0;
                                    if(fieldbookEntry.EntityType() == Surveying.ConstantTable.GetInt(170255)) {
                                        pointId = ((FieldbookMeasureGPS)((object)fieldbookEntry)).PointID;
                                        ((FieldbookMeasureGPS)((object)fieldbookEntry)).Save(this.surveyConfig.Connection);
                                    }else if(fieldbookEntry.EntityType() == Surveying.ConstantTable.GetInt(170259)) {
                                        pointId = ((FieldbookMeasureGPSDistDist)((object)fieldbookEntry)).PointID;
                                        ((FieldbookMeasureGPSDistDist)((object)fieldbookEntry)).Save(this.surveyConfig.Connection);
                                    }else if(fieldbookEntry.EntityType() == Surveying.ConstantTable.GetInt(170263)) {
                                        pointId = ((FieldbookMeasureGPSAlignOffset)((object)fieldbookEntry)).PointID;
                                        ((FieldbookMeasureGPSAlignOffset)((object)fieldbookEntry)).Save(this.surveyConfig.Connection);
                                    } else if (fieldbookEntry.EntityType() == Surveying.ConstantTable.GetInt(170267)) {
                                        pointId = ((FieldbookMeasureTPS)((object)fieldbookEntry)).PointID;
                                        ((FieldbookMeasureTPS)((object)fieldbookEntry)).Save(this.surveyConfig.Connection);
                                    }
                                    this.SavePoint(pointId, Surveying.ConstantTable.GetInt(170271) != 0);
                                }
                            }
                        }else {
                            // The hard cast throws InvalidCastException if an item of this entity
                            // type is not an ESounderLine.
                            ESounderLine line = (ESounderLine)((object)item);
                            // Echo lines are deleted from the database, removed from the drawing
                            // data and dropped from the adapter's Items directly.
                            item.Delete(this.surveyConfig.Connection);
                            this.surveyConfig.Survey.SurveyDrawingData.RemoveItem(item);
                            this.BookAdapter.Items.Remove(item);
                        }
                    }
                }
                // After the batch, selection is cleared in this list and in FirstPointsFragment's
                // points list, the list is scrolled to a table row and the empty state is
                // recomputed.
                this.SurveyActivity.FirstPointsFragment.PointsAdapter.ClearSelection();
                this.BookAdapter.ClearSelection();
                MIRITIA.Components.UI.Utils.EnsureVisible(this.ItemList, Surveying.ConstantTable.GetInt(170283));
                this.UpdateEmptyState();
            }else {
                this.BookAdapter.ClearSelection();
            }
        }

        /// <summary>
        /// Opens the editor for one row. The intent carries only the row position; the entry itself
        /// is left as the sole item of the survey's temporary measure list, which is cleared first.
        /// </summary>
        private void EditItem(int position) {
            if(position >= Surveying.ConstantTable.GetInt(170287)) {
                if(position < ((Android.Widget.BaseAdapter)this.BookAdapter).Count) {
                    // Every in-range row must be a FieldbookBase, because the as result is used
                    // without a null check.
                    FieldbookBase entry = this.BookAdapter.Items[position] as FieldbookBase;
                    // Notes open FieldBookNoteActivity with a flag extra and the EditNoteRequest
                    // code; every other type opens FieldBookMeasActivity with ThirdFlagCode, so
                    // returning results are told apart by request code.
                    if(entry.EntityType() == Surveying.ConstantTable.GetInt(170291)) {
                        Intent intent = new Intent((Context)base.Activity, typeof(FieldBookNoteActivity));
                        intent.PutExtra(Surveying.StringLookup.GetString2(25646), Surveying.ConstantTable.GetInt(170295) != 0);
                        intent.PutExtra(Surveying.StringLookup.GetString2(14007),  position);
                        this.surveyConfig.Survey.ClearTmpMeasureList();
                        this.surveyConfig.Survey.AddTmpMeasureObj(entry);
                        ((Activity)base.Activity).StartActivityForResult(intent, (int)this.SurveyActivity.EditNoteRequest);
                    }else {
                        Intent measIntent = new Intent((Context)base.Activity, typeof(FieldBookMeasActivity));
                        measIntent.PutExtra(Surveying.StringLookup.GetString2(14007),  position);
                        this.surveyConfig.Survey.ClearTmpMeasureList();
                        this.surveyConfig.Survey.AddTmpMeasureObj(entry);
                        ((Activity)base.Activity).StartActivityForResult(measIntent, (int)this.SurveyActivity.ThirdFlagCode);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the confirmation dialog by entity type, and each dialog sends its answer to a
        /// different callback. One table type goes to ConfirmDeleteLine, four types go to
        /// DeleteItem, and two more go to ConfirmDeleteRemotePoint and ConfirmDeleteNote; any other
        /// type shows no dialog.
        /// </summary>
        private void ConfirmDeleteItem(int position) {
            if(position >= Surveying.ConstantTable.GetInt(170299)) {
                if(position < ((Android.Widget.BaseAdapter)this.BookAdapter).Count) {
                    // The direct cast requires the row to be a FieldbookBase.
                    XPAD.FieldbookBase item = (XPAD.FieldbookBase)this.BookAdapter.Items[position];
                    if(item.EntityType() == Surveying.ConstantTable.GetInt(170303)) {
                        MessageWarningYesNo((Context)base.Activity, this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170307)],
                            this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170311)],
                            new MessageProc(this.ConfirmDeleteLine));
                    }else {
                        FieldbookBase entry = this.BookAdapter.Items[position] as FieldbookBase;
                        if(entry.EntityType() == Surveying.ConstantTable.GetInt(170315) || 
                            entry.EntityType() == Surveying.ConstantTable.GetInt(170319) || 
                            entry.EntityType() == Surveying.ConstantTable.GetInt(170323) || 
                            entry.EntityType() == Surveying.ConstantTable.GetInt(170327)) {
                            MessageWarningYesNo((Context)base.Activity, this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170331)],
                                this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170335)],
                                new MessageProc(this.DeleteItem));
                        }else {
                            if(entry.EntityType() == Surveying.ConstantTable.GetInt(170339)) {
                                MessageWarningYesNo((Context)base.Activity, this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170343)],
                                    this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170347)],
                                    new MessageProc(this.ConfirmDeleteRemotePoint));
                            }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170351)) {
                                MessageWarningYesNo((Context)base.Activity, this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170355)],
                                    this.SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(170359)],
                                    new MessageProc(this.ConfirmDeleteNote));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback for the single-row delete dialog. It proceeds only for the button equal to a
        /// table value and rereads the row from popupMenu.Tag, checked against a table lower bound
        /// and the adapter Count. The entry is flagged Deleted and saved rather than removed, then
        /// SavePoint runs for its PointID; a type outside the four branches keeps the table default
        /// pointId and is not saved.
        /// </summary>
        private void DeleteItem(DialogButton button) {
            if((int)button == Surveying.ConstantTable.GetInt(170363)) {
                int index = (int)this.popupMenu.Tag;
                if(index >= Surveying.ConstantTable.GetInt(170367)) {
                    if(index < ((Android.Widget.BaseAdapter)this.BookAdapter).Count) {
                        uint pointId = (uint)Surveying.ConstantTable.GetInt(170371);
                        FieldbookBase entry = this.BookAdapter.Items[index] as FieldbookBase;
                        entry.Deleted = Surveying.ConstantTable.GetInt(170375) != 0;
                        if(entry.EntityType() == Surveying.ConstantTable.GetInt(170379)) {
                            ((FieldbookMeasureGPS)((object)entry)).Save(this.surveyConfig.Connection);
                            pointId = ((FieldbookMeasureGPS)((object)entry)).PointID;
                        }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170383)) {
                            ((FieldbookMeasureGPSDistDist)((object)entry)).Save(this.surveyConfig.Connection);
                            pointId = ((FieldbookMeasureGPSDistDist)((object)entry)).PointID;
                        }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170387)) {
                            ((FieldbookMeasureGPSAlignOffset)((object)entry)).Save(this.surveyConfig.Connection);
                            pointId = ((FieldbookMeasureGPSAlignOffset)((object)entry)).PointID;
                        }else if(entry.EntityType() == Surveying.ConstantTable.GetInt(170391)) {
                            ((FieldbookMeasureTPS)((object)entry)).Save(this.surveyConfig.Connection);
                            pointId = ((FieldbookMeasureTPS)((object)entry)).PointID;
                        }
                        // After the point is saved, both lists' selections are cleared, ItemList
                        // is scrolled to the same index and the empty state is recomputed.
                        this.SavePoint(pointId, Surveying.ConstantTable.GetInt(170395) != 0);
                        this.SurveyActivity.FirstPointsFragment.PointsAdapter.ClearSelection();
                        this.BookAdapter.ClearSelection();
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.ItemList, index);
                        this.UpdateEmptyState();
                    }
                }
            }
        }
    }
}
