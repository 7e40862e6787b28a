/*
 * Copies default assets once after an install or upgrade. IsNewVersion compares the app version
 * with a "ReinstallVer" value kept in the "Settings" preferences. When the stored value is older,
 * CopyDefaultAsset creates the Nuvole folder and runs CopyAsset inside a progress dialog task.
 * CopyAsset records the current version only after its copy steps succeed, so later checks skip
 * the copy.
 */
using System;
using System.Text;
using System.IO;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Dialogs;

using MIRITIA.Report;



namespace XPAD.Misc
{
    public class AssetManager
    {
        public AssetManager()
        {   
            
        }

        public static bool IsNewVersion(Context context)
        {
            Version appVer = new Version(MainActivity.APP_VERSION);
            ISharedPreferences sharedPreferences = context.GetSharedPreferences("Settings", FileCreationMode.Private);
            Version reinstallVer = new Version(sharedPreferences.GetString("ReinstallVer", "0.0.0.0"));
            return reinstallVer < appVer;
        }
        
        public static void CopyDefaultAsset()
        {
            string[] stringsCurrentLanguage = MIRITIA.LanguageManager.LoadStrings("XPad");
            if (IsNewVersion(MainActivity.AppActivity))
            {
                string ptgFolder = Path.Combine(MainActivity.AppDataFolder, "Nuvole");
                if (!Directory.Exists(ptgFolder))
                {
                    Directory.CreateDirectory(ptgFolder);
                }

                string message =  stringsCurrentLanguage[14];
                // The task gets no completion or cancel callback, so nothing here acts on the
                // value CopyAsset returns.
                new ProgressDialogTask(
                (Context)MainActivity.AppActivity,
                MainActivity.APP_NAME,
                message,
                CopyAsset,
                (ProgressDialogTaskCompleteProc)null,
                    true,
                (ProgressDialogTaskCancelProc)null).Execute("");
            }
            
        }  

        static bool CopyAsset(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args)
        {
            try
            {
                string[] sounds = { "ding.ogg", "shoot.ogg" };
                Sound.CopyDefaultSoundFiles(sounds);

                // Progress is reported after each finished step, at 25, 50 and 75.
                updateProgress(25);
                MainActivity.AppActivity.CoordSystems.CopyDefaultAsset();

                updateProgress(50);
                // The version is written last: if either copy throws, the catch returns false with
                // the key unchanged, and the next IsNewVersion check triggers the copy again.
                ISharedPreferences sharedPreferences = ((Context)MainActivity.AppActivity).GetSharedPreferences("Settings", FileCreationMode.Private);
                ISharedPreferencesEditor sharedPreferencesEditor = sharedPreferences.Edit();
                sharedPreferencesEditor.PutString("ReinstallVer", MainActivity.APP_VERSION);
                sharedPreferencesEditor.Commit();

                updateProgress(75);
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
