/*
 * Switches a multi-page point-capture screen between a picture-collection state and a
 * locate/orientate check state, and saves the entered point in the background. ChangeState records
 * the new cause in State, refreshes the summary text, and sets the page indicator and bottom bar
 * buttons for that state. Saving starts in CheckPointExists or the dialog handlers, which confirm
 * overwriting a point of the same name before calling RunSaveTask. RunSaveTask runs
 * SaveInBackground behind a waiting dialog and picks the completion callback from its measurement
 * flag.
 */
using System;
using System.IO;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Util;
using Android.Content.PM;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Webkit;
using Android.Hardware;
using MIRITIA;
using MIRITIA.Core;
using XPAD;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

namespace XPAD.Survey
    {
	public partial class RemotePointActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        #region " Methods "

        /// <summary>
        /// Applies a page request cause to the screen: for the four picture-point causes it returns
        /// to page 0 and refreshes the picture-point count, and for the locate/orientate checks
        /// cause it moves to page 1 with next and cancel shown.
        /// </summary>
        private void ChangeState(PageRequest questionCause)
        {
        // True when the same cause is applied again, so it must be read before State is
        // overwritten.
        bool firstPageSet = (State == questionCause);
        State = questionCause;

        UpdateSummaryText();

        // All four causes share the page 0 layout; only the empty-creation cause also discards the
        // collected picture points.
        if (State == PageRequest.OnEmptyPointCreationCause || State == PageRequest.OnInvalidPointNameCause || State == PageRequest.OnDuplicatedPointNameCause || State == PageRequest.OnPicPointAddedCause)
            {
            if (State == PageRequest.OnEmptyPointCreationCause)
                {
                picPoints.Clear();
                PointPage.ResetData();
                // Called a second time because clearing picPoints changes the count that the
                // summary text shows.
                UpdateSummaryText();
                }

            // The indicator and bottom bar are set only when the pager has left page 0, so a
            // repeated picture-point cause leaves the current layout as it is.
            if (PageControl.CurrentItem != 0)
                {
                Indicator.SetCurrentItem(0);
                BottomBar.SetSpaceVisibility(Android.Views.ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_exit_button, Android.Views.ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_next_button, Android.Views.ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_cancel_button, Android.Views.ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_plus_button, Android.Views.ViewStates.Visible);
                }
					
                // Shows the number already collected, with no offset; with three picture points
                // the button reads the count label followed by 3.
                BottomBar.SetButtonText(Resource.Id.toolbar_plus_button, Labels[KeyLabels.KeyPicPointsCount] + " " + (picPoints.Count + 0));

            if (firstPageSet)
                {
                FirstPage.ScheduleLayoutUpdate();
                }

            // Reads the last entry as the newest picture point, so its name selects the preview
            // image.
            if (State == PageRequest.OnPicPointAddedCause && AppHost.Settings.PicPoints.CameraWizard)
                {
                FirstPage.ShowPreviewImage(picPoints[picPoints.Count - 1].PointName);
                }
            }
        else if (State == PageRequest.OnLocateOrientatePointChecksCause)
            {
                BottomBar.SetSpaceVisibility(Android.Views.ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_exit_button, Android.Views.ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_next_button, Android.Views.ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_cancel_button, Android.Views.ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.toolbar_plus_button, Android.Views.ViewStates.Gone);
                Indicator.SetCurrentItem(1);
            }
        }

        /// <summary>
        /// Sets the summary text from State; any state not tested here leaves the current text in
        /// place.
        /// </summary>
        internal void UpdateSummaryText()
        {
        // Counts one past the collected points, which gives the number of the next picture; with
        // two points collected the text ends in 3.
        if (State == PageRequest.OnEmptyPointCreationCause)
            {
            if (AppHost.Settings.PicPoints.CameraWizard)
                {
                SummaryText.Text = Labels[KeyLabels.KeyRemotePoint] + Common.CR + Labels[KeyLabels.KeyScanPic] + " " + (picPoints.Count + 1);
                }
            else
                { 
                SummaryText.Text = Labels[KeyLabels.KeyRemotePoint] + Common.CR + Labels[KeyLabels.KeyLocateOrientate] + " " + (picPoints.Count + 1);
                }
            }
        else if (State == PageRequest.OnInvalidPointNameCause || State == PageRequest.OnDuplicatedPointNameCause || State == PageRequest.OnPicPointAddedCause)
            {
            if (AppHost.Settings.PicPoints.CameraWizard)
                {
                SummaryText.Text = Labels[KeyLabels.KeyRemotePoint] + Common.CR + Labels[KeyLabels.KeyScanPic] + " " + (picPoints.Count + 1);
                }
            else
                {
                SummaryText.Text = Labels[KeyLabels.KeyRemotePoint] + Common.CR + Labels[KeyLabels.KeyLocateOrientate] + " " + (picPoints.Count + 1);
                }
            }
        else if (State == PageRequest.OnLocateOrientatePointChecksCause)
            {
            SummaryText.Text = Labels[KeyLabels.KeyRemotePointMeasurement];
            }
        }

        #endregion

        #region " Private Methods "

        /// <summary>
        /// Returns the text currently typed in the point page's input field, so every read reflects
        /// the latest edit.
        /// </summary>
        internal string PointName
            {
            get
                {
                return ((TextView)PointPage.textInput.EditComponent).Text;
                }
            }

        private string BuildPointPath()
            {
            return System.IO.Path.Combine(PhotoFolder, this.PointName);
            }

        /// <summary>
        /// Asks before overwriting when a remote point session with the typed name already exists;
        /// otherwise it saves straight away as a picture-point save without measurement.
        /// </summary>
        private void CheckPointExists()
            {
            FieldbookMeasurePicPoint pointSession;

            if (AppHost.Survey.FindRemotePointSessionByName(this.PointName, out pointSession))
                {
                MIRITIA.Messages.MessageInformationYesNo(this, this.AppBar.Title, Labels[KeyLabels.KeyPointAlreadyExists] + Common.CR + Labels[KeyLabels.KeyOverwriteQuestion],
                    this.OnCancelDialog);
                }
            else
                {
                RunSaveTask(true, false);
                }
            }

        /// <summary>
        /// On Yes it looks the name up again, asks once more if the session still exists, and saves
        /// at once if it does not.
        /// </summary>
        private void OnOverwriteDialog(MIRITIA.Messages.DialogButton dialogButton)
            {
            if (dialogButton == MIRITIA.Messages.DialogButton.Yes)
                {
                FieldbookMeasurePicPoint pointSession;

                if (AppHost.Survey.FindRemotePointSessionByName(this.PointName, out pointSession))
                    {
                    MIRITIA.Messages.MessageInformationYesNo(this, this.AppBar.Title, Labels[KeyLabels.KeyBorrarPuntoIntentadoYaExisteSingularAPI] + Common.CR + Labels[KeyLabels.KeyOverwriteQuestion],
                        this.OnRetryDialog);
                    }
                else
                    {
                    RunSaveTask(true, false);
                    }
                }
            }

        private void OnRetryDialog(MIRITIA.Messages.DialogButton dialogButton)
            {
            if (dialogButton == MIRITIA.Messages.DialogButton.Yes)
                {
                RunSaveTask(true, false);
                }
            }

        /// <summary>
        /// Despite its name, a Yes answer here goes on to save.
        /// </summary>
        private void OnCancelDialog(MIRITIA.Messages.DialogButton dialogButton)
            {
            if (dialogButton == MIRITIA.Messages.DialogButton.Yes)
                {
                RunSaveTask(true, false);
                }
            }

        /// <summary>
        /// Packs the two flags into Java strings ("True"/"False") so they can pass through the
        /// task's parameter array.
        /// </summary>
        private void RunSaveTask(bool remoteScan, bool remoteMeasurement)
            {
            Java.Lang.String[] parameters = new Java.Lang.String[2]
                {
                new Java.Lang.String(remoteScan.ToString()),
                new Java.Lang.String(remoteMeasurement.ToString())
                };

            // The measurement save shows a calculating message and ends in ShowAlignmentResult;
            // every other save shows a saving message and ends in FinishWithResult.
            if (remoteMeasurement)
                {
                WaitingDialogTask task = new WaitingDialogTask(this, this.AppBar.Title, Labels[KeyLabels.KeyCalculating], SaveInBackground,
                    ShowAlignmentResult);

                task.Execute(parameters);
                }
            else
                {
                WaitingDialogTask task = new WaitingDialogTask(this, this.AppBar.Title, Labels[KeyLabels.KeySaving], SaveInBackground,
                    FinishWithResult);

                task.Execute(parameters);
                }
            }

        /// <summary>
        /// Runs as the task's background work and turns the string arguments back into the two
        /// flags in the order RunSaveTask packed them.
        /// </summary>
        private bool SaveInBackground(WaitingDialogTaskUpdateMessage proc, params Java.Lang.String[] args)
            {
            bool remoteScan = Convert.ToBoolean(args[0].ToString());
            bool remoteMeasurement = Convert.ToBoolean(args[1].ToString());

            return SaveMeasurement(remoteScan, remoteMeasurement);
            }

        #endregion

    }

}
