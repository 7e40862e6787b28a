/*
 * Declares callback signatures for progress and waiting dialog tasks. The main procedure receives
 * a progress or message updater plus string parameters and returns success. Separate handlers
 * cover cancel and completion.
 */
using System;

namespace MIRITIA.Dialogs
{
    public delegate void ProgressDialogTaskCancelProc();

    public delegate void ProgressDialogTaskCompleteProc(bool bResult);

    public delegate bool ProgressDialogTaskMainProc(ProgressDialogTaskUpdateProgressProc procUpdateProgress, params Java.Lang.String[] @params);

    public delegate void ProgressDialogTaskUpdateProgressProc(int iProgress);

    public delegate void WaitingDialogTaskCanceled();

    public delegate bool WaitingDialogTaskMainProc(WaitingDialogTaskUpdateMessage procUpdateMessage, params Java.Lang.String[] @params);

    public delegate void WaitingDialogTaskUpdateMessage(string sMessage);
}
