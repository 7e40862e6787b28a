/*
 * Runs one total-station reading off the UI thread for the dlgWhereIAmTPS dialog. OnPreExecute
 * first applies the dialog's layout state. RunInBackground has the instrument read into the
 * dialog's saved fields, and any exception is caught and turned into a flag. OnPostExecute returns
 * early for one EDM mode; otherwise it either measures the point or applies another dialog state.
 */
using System;

using Android.OS;

using MIRITIA.Instruments.TPS;

namespace Surveying
{

    using XPAD.Roads;

     class BackgroundTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>

{
     dlgWhereIAmTPS dialog;

    
     public BackgroundTask(dlgWhereIAmTPS owner)
		{
			dialog = owner;
		}
		
        protected override void  OnPreExecute()
		{
			dialog.ApplyState(dialog.LayoutResId);
		}
		
        protected override bool RunInBackground(params Java.Lang.String[] @params)
		{
			try
			{
				// The out arguments write straight into the dialog's fields, so the dialog already
				// holds the reading when OnPostExecute runs on the UI thread.
				if (dialog.tpsInstrument.ReadTPSData(ResourceIds.GetInt(32692) != 0, ResourceIds.GetInt(32696) != 0, out dialog.FirstSavedDouble, out dialog.SecondSavedDouble, out dialog.SavedXDouble))
				{
					return ResourceIds.GetInt(32700) != 0;
				}
				return ResourceIds.GetInt(32704) != 0;
			}
			catch
			{
				return ResourceIds.GetInt(32708) != 0;
			}
		}
		
        protected override void  OnPostExecute(bool result)
		{
			if ((int)dialog.tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(32712))
			{
				// do nothing
				return;
			}
			
			if (result)
			{
				dialog.MeasurePoint(ResourceIds.GetInt(32716) != 0);
			}
			else
			{
				dialog.ApplyState(ResourceIds.GetInt(32720));
			}
		}
	}
}
