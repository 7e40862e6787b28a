/*
 * Toggles the total station's prism lock: a locked-in target is unlocked, otherwise a target
 * search is started. Execute asks the user to confirm unless the reflector is already tape, in
 * which case it proceeds as if Yes were pressed. The work runs in a waiting dialog, with polling
 * paused and restarted only if it was active. Completion calls onComplete; cancelling stops the
 * instrument operation.
 */
using System;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;

namespace XPAD.TPS
{  
	public class LockUnlockPrism
	{		
		Android.App.Activity context;
		TPSInstrument TpsInstrument;
		TPSFormLabels CellLabels;
		EventHandler onComplete; 
		/// <summary>
		/// When true, the target search never uses GPS and the GPS title is not shown.
		/// </summary>
		bool bOnlyPrism;
		public LockUnlockPrism(Android.App.Activity context, EventHandler onComplete, bool bOnlyTPSLockPrism = false)
		{
			this.bOnlyPrism = bOnlyTPSLockPrism; 
			this.context = context; 
			TpsInstrument = MainActivity.AppActivity.TpsInstrument; 
			this.onComplete = onComplete; 
			this.CellLabels = new TPSFormLabels(LanguageManager.LoadStrings("TPS"));
		}
		
		public void Execute()
		{
			if (TpsInstrument.TPSProfile.TPSSettings.ReflectorType != TPSReflectorType.Tape)
			{
				Messages.MessageInformationYesNo(context, 
				                                 CellLabels["OPERATION_MEASURE_DISTANCE"],
				                                 CellLabels["USE_360_PRISM"] + MIRITIA.Core.Common.CRCR + 
				                                 CellLabels["MESSAGE_PERMIT_CHANGE_PRISM"],
				                                 OnCwSetReflectorType);
			}
			else
				OnCwSetReflectorType(Messages.DialogButton.Yes);
		}
		void OnCwSetReflectorType(Messages.DialogButton button)
		{
			// Refreshed before choosing the title so the title matches what WaitingTask will do.
			TpsInstrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
			if (button == Messages.DialogButton.Yes)
			{
				string title; 
				if (TpsInstrument.CurrentLockStatus == TPSLockStatus.LockedIn)
					title = CellLabels["MESSAGE_UNLOCK_PRISM"]; 
				else if (TpsInstrument.UseGPSforFindPrism && !bOnlyPrism)
					title = CellLabels["MESSAGE_USE_GPS"]; 
				else 
					title = CellLabels["MESSAGE_ESTABLISH_LOCK"]; 
				WaitingDialogTask wait = new WaitingDialogTask(context, CellLabels["MESSAGE_PLEASE_WAIT"], title, true, 
				                                                  WaitingTask, CompleteTask, CanceledTask);
				wait.Execute("");
			}
		}
		bool WaitingTask(WaitingDialogTaskUpdateMessage fnProgress, params Java.Lang.String[] args)
		{
			// Polling is restored afterwards only if it was running here.
			bool bPoolingWasActive = TpsInstrument.PollingActive();
			TpsInstrument.StopPolling(); 
			// Set on both paths, whatever the previous reflector type was.
			TpsInstrument.SetReflectorType(TPSReflectorType.MiniPrism); 
			if (TpsInstrument.CurrentLockStatus == TPSLockStatus.LockedIn)
			{
				if (TpsInstrument.UnlockTarget()) 
				{
					// Laser pointer is re-applied only after a successful unlock.
					if (TpsInstrument.TPSProfile.TPSSettings.LaserPointer)
						TpsInstrument.SetLaserPointer(TpsInstrument.TPSProfile.TPSSettings.LaserPointer);
				}
			}
			else 
			{
            	if (bOnlyPrism)
					TpsInstrument.UseGPSforFindPrism = false; 
                TpsInstrument.FindTarget(true, context);
			}
			if (bPoolingWasActive)
				TpsInstrument.StartPolling(); 
            return true; 
		}
		
		void CompleteTask(bool bTaskCanceled)
		{
			// Called whether or not the task was cancelled.
			if (onComplete != null)
				onComplete(null, null);
		}
		void CanceledTask()
		{
			TpsInstrument.StopOperation();
		}
	}
}
