/*
 * Runs the LSS and MGEO exports of the current document in the background behind a progress dialog
 * and reports the outcome. It also supplies the pager adapter for the export tabs. Each Start
 * method builds a ProgressDialogTask that pairs a Run method with a Complete method. The Run
 * method creates the exporter for exportPath and the document file name, hooks its progress event,
 * passes survey callbacks to Export and unhooks the event. The Complete method calls OK on success
 * or shows a long error toast, and any exception in a Run method becomes false. The adapter
 * creates the two tab fragments on first use and caches them on the activity.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;

namespace XPAD.ImportExport
{
	public partial class MainExport : BaseTabFormActivity, ToolBar.IOnBarListener
	{
        /// <summary>
        /// ipYear is a YearExport value passed as an int; only Year_2012 switches RunLssExport to
        /// comma decimals.
        /// </summary>
        private void StartLssExport(int ipYear)
		{
			// The progress task takes Java string parameters, so the year is wrapped as a
			// one-element Java string array and parsed back in RunLssExport.
			Java.Lang.String[] Param = new Java.Lang.String[1];
			Param[0] = new Java.Lang.String(ipYear.ToString());

            // The export runs behind a progress dialog; RunLssExport does the work and
            // OnLssExportComplete receives its boolean result.
            ProgressDialogTask TheTask = new ProgressDialogTask(
                this,
                MainActivity.APP_NAME,
                messages[Cns.Intro_Progress_Export],
                new ProgressDialogTaskMainProc(RunLssExport),
                new ProgressDialogTaskCompleteProc(OnLssExportComplete)
            );

            // Execute hands Param to RunLssExport as its Value array, and the boolean it returns
            // goes to OnLssExportComplete.
            TheTask.Execute(Param);
		}
		
		private bool RunLssExport(
			ProgressDialogTaskUpdateProgressProc UpdateProgress,
			params Java.Lang.String[] Value)
		{
			try
			{
				// For example, ipYear equal to (int)YearExport.Year_2012 round-trips through the
				// string and gives true, and any other year gives false. A non-numeric or missing
				// value throws and is caught below as false.
				bool UseCommaDecimal = System.Convert.ToInt32(Value[0].ToString()) == (int)YearExport.Year_2012;
				UpdateProgressProc TheUpdateProgressProc = new UpdateProgressProc(UpdateProgress);

                // The output file is named after the document file name without its extension and
                // is placed in exportPath.
                TLSS TheTLSS = new TLSS(this, exportPath, Path.GetFileNameWithoutExtension(document.Filename));

				// Hooked only for the duration of the Export call, so the exporter's progress
				// drives the dialog.
				TheTLSS.OnSetProgressBar += TheUpdateProgressProc;

				bool Result =
					TheTLSS.Export(
                        MainActivity.APP_VERSION,
						document.VolumeStore.Timestamp,
						UseCommaDecimal,
						document.LineStore.DistanceUnits2.AngleUnit,
						new MIRITIA.ImportExport.TExternal_PointCount(document.Survey.External_PointCount),
						new MIRITIA.ImportExport.TExternal_ExportPoint(document.Survey.External_ExportRefPoint),
						new MIRITIA.ImportExport.TExternal_PointType(document.Survey.External_PointType),
                        new MIRITIA.ImportExport.TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
						new MIRITIA.ImportExport.TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
						new MIRITIA.ImportExport.TExternal_MeasBookType(document.Survey.External_MeasBookType),
						new MIRITIA.ImportExport.TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
                        new MIRITIA.ImportExport.TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
						new MIRITIA.ImportExport.TExternal_TGetPointImagePathByPointID(document.Survey.GetPointImagePathByPointID),
                        new MIRITIA.ImportExport.TExternal_ExportMeasBookNote(document.Survey.External_ExportMeasBookNote),
                        new MIRITIA.ImportExport.TExternal_FindMesureByID(document.Survey.External_FindMeasureByID),
                        new MIRITIA.ImportExport.TExternal_ExportMeasBookTPSSetup(document.Survey.External_ExportMeasBookTPSSetup),
						new MIRITIA.ImportExport.TExternal_GetLineNumberAndTestIfIsLastPoint(document.Survey.External_GetLineNumberAndTestIfIsLastPoint)
					);
					
				// This unhooking is skipped when Export throws, because control jumps straight to
				// the catch.
				TheTLSS.OnSetProgressBar -= TheUpdateProgressProc;				

				return Result;
			}
			catch
			{
				// Any failure, including a failed year parse, reports false, so
				// OnLssExportComplete shows the error toast.
				return false;
			}
		}

        /// <summary>
        /// Offers the written file on the share screen (OK) on success; on failure it stays open and shows a
        /// long toast.
        /// </summary>
        private void OnLssExportComplete(bool IsCompleted)
		{
			if(IsCompleted)
			{
				OK();
				return;
			}

			MIRITIA.Core.Toast.MakeText(this, 
				messages[Cns.Intro_Export_ExportError], 
				ToastLength.Long).Show();
		}

		/// <summary>
		/// The MGEO export takes no parameters, so, unlike StartLssExport, it has no year and no
		/// decimal-separator choice.
		/// </summary>
		private void StartMgeoExport()
		{
			dialogMessage = "PNT";

			ProgressDialogTask TheTask = new ProgressDialogTask(
				this,
				MainActivity.APP_NAME,
				messages[Cns.Intro_Progress_Export],
				new ProgressDialogTaskMainProc(RunMgeoExport),
				new ProgressDialogTaskCompleteProc(OnMgeoExportComplete)
			);

			// RunMgeoExport never reads Value, so no parameters are passed.
			TheTask.Execute();
		}
		
		/// <summary>
		/// Same pattern as RunLssExport with a shorter callback set: no measurement-book GPS, note,
		/// setup or line-number callbacks. Any exception becomes false.
		/// </summary>
		private bool RunMgeoExport(
			ProgressDialogTaskUpdateProgressProc UpdateProgress,
			params Java.Lang.String[] Value)
		{
			try
			{
				UpdateProgressProc TheUpdateProgressProc = new UpdateProgressProc(UpdateProgress);

                // The target is named the same way as in the LSS export: the document file name
                // without extension, in exportPath.
                TMGEO TheTMGEO = new TMGEO(this, exportPath, Path.GetFileNameWithoutExtension(document.Filename));

				TheTMGEO.OnSetProgressBar += TheUpdateProgressProc;

				bool Result =
					TheTMGEO.Export(
						new MIRITIA.ImportExport.TExternal_PointCount(document.Survey.External_PointCount),
						new MIRITIA.ImportExport.TExternal_ExportPoint(document.Survey.External_ExportRefPoint),
						new MIRITIA.ImportExport.TExternal_PointType(document.Survey.External_PointType),
                        new MIRITIA.ImportExport.TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
						new MIRITIA.ImportExport.TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
						new MIRITIA.ImportExport.TExternal_MeasBookType(document.Survey.External_MeasBookType),
						new MIRITIA.ImportExport.TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
						new MIRITIA.ImportExport.TExternal_TGetPointImagePathByPointID(document.Survey.GetPointImagePathByPointID)
					);

				TheTMGEO.OnSetProgressBar -= TheUpdateProgressProc;				

				return Result;
			}
			catch
			{
				return false;
			}
		}

        /// <summary>
        /// Same outcome handling as OnLssExportComplete: OK on success, otherwise a long error
        /// toast.
        /// </summary>
        private void OnMgeoExportComplete(bool IsCompleted)
		{
			if(IsCompleted)
			{
				OK();
				return;
			}

			MIRITIA.Core.Toast.MakeText(this, 
				messages[Cns.Intro_Export_ExportError], 
				ToastLength.Long).Show();
		}

        #region Fragment interface

        /// <summary>
        /// Tab 0 gives the standard fragment and tab 1 the desktop fragment. Both are stored on the
        /// activity, so repeated GetItem calls return the same instance.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            MainExport m_activity = null;

            public TabPageAdapter(FragmentManager fm, MainExport activity) : base(fm)
            {
                m_activity = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment Result = null;

                switch (position)
                {
                    case 0:
                        if (m_activity.m_ExportFragment_Standard == null)
                        {
                            m_activity.m_ExportFragment_Standard = new ExportFragment_Standard(m_activity);
                        }
                        Result = m_activity.m_ExportFragment_Standard;
                        break;

                    case 1:
                        if (m_activity.m_ExportFragment_Desktop == null)
                        {
                            m_activity.m_ExportFragment_Desktop = new ExportFragment_Desktop(m_activity);
                        }
                        Result = m_activity.m_ExportFragment_Desktop;
                        break;

                    // Count follows the length of TabsCaption, so positions above 1 occur if it
                    // has more than two entries; each such call creates a new empty fragment.
                    default:
                        Result = new Android.Support.V4.App.Fragment();
                        break;
                }

                return Result;
            }

            public override int Count
            {
                get { return m_activity.TabsCaption.Length; }
            }

            public String GetTitle(int position)
            {
                // The modulo keeps the index within TabsCaption; for example, with two captions,
                // position 3 reads caption 1. Titles are shown in upper case.
                return m_activity.TabsCaption[position % m_activity.TabsCaption.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab is reported as visible.
                return true;
            }
        }


        #endregion

    }
}
