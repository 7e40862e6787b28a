/*
 * Runs a caller's procedure on a background thread behind a horizontal progress dialog scaled 0 to
 * 100. The constructor builds the dialog. Execute then calls OnPreExecute on the UI thread to show
 * and style the dialog. RunInBackground calls the main procedure with a progress callback and the
 * string parameters. OnPostExecute closes the dialog and passes the procedure's boolean to the
 * completion procedure.
 */
using System;
using Android.OS;
using Android.Content;
using Android.App;
using Android.Widget;

using MIRITIA.Core;
namespace MIRITIA.Dialogs
{
  public class ProgressDialogTask : AsyncTask<Java.Lang.String, int, bool>
  {
    /// <summary>The main procedure's result that reports the work done (the completion procedure gets it).</summary>
    public const bool RETURN_VALUE_OK = true;

    ProgressDialog dlgProgress;

    ProgressDialogTaskMainProc m_proc;
    ProgressDialogTaskCompleteProc m_procComplete;
    ProgressDialogTaskCancelProc m_procCancel;

    public ProgressDialogTask(Context context, string sTitle, string sMessage, ProgressDialogTaskMainProc proc, ProgressDialogTaskCompleteProc procComplete, bool cancelable = false, ProgressDialogTaskCancelProc procCancel = null)
    {
      // Store reference
      m_proc = proc;
      m_procComplete = procComplete;
      m_procCancel = procCancel;

      // Setup Waiting Dialog
      if ((int)Build.VERSION.SdkInt <= 10) {
        dlgProgress = new ProgressDialog(context);
      }
      else {
        dlgProgress = new ProgressDialog(context, Common.StyleManager.DialogProgress_Style);
      }

      dlgProgress.SetTitle(sTitle);
      dlgProgress.SetMessage(sMessage);
      dlgProgress.Indeterminate = false;
      // With Max at 100, the callback's value works as a percentage: 50 fills half the bar.
      dlgProgress.Max = 100;
      dlgProgress.SetProgressStyle(ProgressDialogStyle.Horizontal);
      dlgProgress.SetCancelable(cancelable);
      if (cancelable == true) {
        dlgProgress.SetCanceledOnTouchOutside(false);
        // The button only runs the cancel procedure and does not cancel this task, so stopping the
        // work is left to the caller's procedures.
        dlgProgress.SetButton((int)DialogButtonType.Negative, "Cancel", new EventHandler<DialogClickEventArgs>(CancelClicked));
      }

      if (Common.StyleManager.ProgressBarStyle != 0) {
        dlgProgress.SetProgressDrawable(context.Resources.GetDrawable(Common.StyleManager.ProgressBarStyle));
      }
    }

    void CancelClicked(object sender, DialogClickEventArgs e)
    {
      // Run the Cancel processing
      if (m_procCancel != null)
        m_procCancel();
    }

    protected override void OnPreExecute()
    {
			// Show comes first, because the title and message views below are only looked up once
			// it has created them.
			dlgProgress.Show();
      int titleId = dlgProgress.Context.Resources.GetIdentifier("alertTitle", "id", "android");
      TextView titleView = (TextView)dlgProgress.FindViewById(titleId);
      titleView.SetTextAppearance(dlgProgress.Context, Common.StyleManager.DialogTitle_Style);
      TextView msgView = (TextView)dlgProgress.FindViewById(Android.Resource.Id.Message);
      msgView.SetTextAppearance(dlgProgress.Context, Common.StyleManager.DialogProgress_Style);
    }

    protected override bool RunInBackground(params Java.Lang.String[] @params)
    {
      // A worker thread may have no looper; preparing one lets the main procedure create a Handler
      // on this thread.
      Looper looper=Looper.MyLooper();
			if(looper==null)
			{
				Looper.Prepare();
			}
      return (m_proc(UpdateProgressBar, @params));
    }

    void UpdateProgressBar(int iProgress)
    {
      dlgProgress.Progress = iProgress;
    }

    protected override void OnProgressUpdate(params int[] values)
    {
      // Show progress
      dlgProgress.Progress = values[0];
    }

    protected override void OnPostExecute(bool result)
    {
      try
      {// Window close problem
        // The dialog is closed before the completion procedure runs; an exception from either is
        // written to the log with logging switched on, not thrown.
        dlgProgress.Dismiss();
        // Handle processing completion
        if (m_procComplete != null)
          m_procComplete(result);
      }
      catch (System.Exception e)
      {
				LogManager.Active=true;
        LogManager.WriteLogFile(e.Message);
      }
    }
  }
}
