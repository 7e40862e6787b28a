/*
 * Runs a caller's procedure on a background thread behind an indeterminate progress dialog whose
 * message the procedure can change as it works. Execute shows and styles the dialog on the UI
 * thread and calls the main procedure with a message callback and the string parameters. It then
 * closes the dialog and passes the procedure's boolean to the completion procedure. When the
 * dialog is cancelable, its button or a cancel of the dialog stops the task and runs the cancel
 * procedure.
 */
using Android.OS;
using Android.Content;
using Android.App;
using Android.Widget;

using MIRITIA.Core;

namespace MIRITIA.Dialogs
{
  public class WaitingDialogTask : AsyncTask<Java.Lang.String, int, bool>, IDialogInterfaceOnCancelListener
  {
    ProgressDialog dlgProgress;

    WaitingDialogTaskMainProc m_proc;
    ProgressDialogTaskCompleteProc m_procComplete;
    WaitingDialogTaskCanceled m_procCanceled;

    /// <summary>
    /// Background for the dialog's button, read in OnPreExecute, so SetButtonBackground must be
    /// called before Execute; 0 keeps the platform look.
    /// </summary>
    int m_ButtonBackground;

    public WaitingDialogTask(Context context, string sTitle, string sMessage, WaitingDialogTaskMainProc proc, ProgressDialogTaskCompleteProc procComplete)
    {
      // No cancel button and no cancel procedure.
      Init(context, sTitle, sMessage, false, proc, procComplete, null);
    }

    public WaitingDialogTask(Context context, string sTitle, string sMessage, bool Cancelable, WaitingDialogTaskMainProc proc, ProgressDialogTaskCompleteProc procComplete, WaitingDialogTaskCanceled procCanceled)
    {
      Init(context, sTitle, sMessage, Cancelable, proc, procComplete, procCanceled);
    }

    void Init(Context context, string sTitle, string sMessage, bool Cancelable, WaitingDialogTaskMainProc proc, ProgressDialogTaskCompleteProc procComplete, WaitingDialogTaskCanceled procCanceled)
    {
      // Store reference
      m_proc = proc;
      m_procComplete = procComplete;
      m_procCanceled = procCanceled;

      m_ButtonBackground = Android.Resource.Drawable.BtnDefault;

      // Setup Waiting Dialog
      if ((int)Build.VERSION.SdkInt <= 10) {
        dlgProgress = new ProgressDialog(context);
       }
       else {
        dlgProgress = new ProgressDialog(context, Common.StyleManager.DialogProgress_Style);
       }

      dlgProgress.SetTitle(sTitle);
      dlgProgress.SetMessage(sMessage);
      dlgProgress.Indeterminate = true;
      dlgProgress.SetCancelable(Cancelable);
      if (Cancelable==true) {
        Common.SetStrings();
        // This SetButton overload places the button in the Button1 slot, which OnPreExecute looks
        // up to set its background.
        dlgProgress.SetButton(Common.strList[(int)Common.lst.Cancel], new System.EventHandler<Android.Content.DialogClickEventArgs>(CancelButtonClick));
        // Registering this object as the cancel listener routes a back-key cancel of the dialog to
        // OnCancel.
        dlgProgress.SetOnCancelListener(this);
      }
    }

    public void SetButtonBackground(int background)
    {
      m_ButtonBackground = background;
    }

    protected override void OnPreExecute()
    {
			dlgProgress.Show();
      int titleId = dlgProgress.Context.Resources.GetIdentifier("alertTitle", "id", "android");
      TextView titleView = (TextView)dlgProgress.FindViewById(titleId);
      titleView.SetTextAppearance(dlgProgress.Context, Common.StyleManager.DialogTitle_Style);
      TextView msgView = (TextView)dlgProgress.FindViewById(Android.Resource.Id.Message);
      msgView.SetTextAppearance(dlgProgress.Context, Common.StyleManager.DialogProgress_Style);
      Button okButton = (Button)dlgProgress.FindViewById(Android.Resource.Id.Button1);
      if (okButton != null && m_ButtonBackground != 0) 
        okButton.SetBackgroundResource(m_ButtonBackground);
    }

    protected override bool RunInBackground(params Java.Lang.String[] @params)
    {
      Looper looper = Looper.MyLooper();
      if (looper == null) {
        Looper.Prepare();
      }
      bool bOK = m_proc(UpdateMessage, @params);
      return (bOK);
    }

    void UpdateMessage(string sMessage)
    {
      // The callback runs on the worker thread, so the new message is posted to the main looper's
      // queue.
      new Handler(Looper.MainLooper).Post(() => dlgProgress.SetMessage(sMessage));
    }

    public void OnCancel(IDialogInterface dialog)
    {
      // After Cancel(true) the task's OnPostExecute is not called, so the completion procedure
      // does not run; the cancel procedure is then the caller's only notice.
      Cancel(true);

      // Run procedure
      if (m_procCanceled != null)
        m_procCanceled();
    }

    void CancelButtonClick(object sender, DialogClickEventArgs e)
    {
      // Signal the task to cancel
      Cancel(true);

      // Run procedure
      if (m_procCanceled != null)
        m_procCanceled();
    }

    protected override void OnPostExecute(bool result)
    {
      try
      {// Window close problem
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
