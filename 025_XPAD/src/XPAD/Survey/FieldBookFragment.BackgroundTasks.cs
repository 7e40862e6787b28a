/*
 * Runs the field book's long jobs behind a waiting dialog and reacts when they end. The UI-thread
 * method fills shared fields such as report, SearchText, FilterText, TopoPoints and Names, then
 * starts a WaitingDialogTask. That task's worker reads those fields and its completion callback
 * updates the screen. ExportReport feeds RunRtkExport, and LoadPointFile parses a point list file
 * and feeds CreateSessionWorker and OnLoadCompleted. AlignPhotos, with the same worker signature,
 * solves a photo set against its surveyed points and stores the frusta, while ValidLicense checks
 * a license file on external storage.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using IT.Syrotra.Base;
using IT.Syrotra.Rgls;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;
using MIRITIA.Report;
using XPAD.ImportExport;

namespace XPAD.Survey
{
	public partial class FieldBookFragment : global::Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
	{

		/// <summary>
		/// The report file sits next to the survey file under a fixed name and takes its
		/// orientation, cell margin and header from the app's report settings before the task
		/// starts, because RunRtkExport writes into this same report field from the worker.
		/// </summary>
		internal void ExportReport(bool _withMeasurementTab)
		{
			string parent = Path.GetDirectoryName(surveyConfig.FilePath);
			string fileName = Path.Combine(parent, Surveying.CommandLineInvoker.ReportFileName);
			report = new XPADReport(fileName, Resources.GetString(Resource.String.Report_Title_RTK), new XPADReport.TExternal_ShowShareFile(ShareFileActivity2.ShowShareFile));
			report.Orientation = (ReportOrientation)MainActivity.AppActivity.AppSettings.ReportSettings.PageOrientation;
			report.UseCellMargin = (MainActivity.AppActivity.AppSettings.ReportSettings.UseCellMargin != 0);
			report.SetReportHeader(MainActivity.AppActivity.AppSettings.ReportSettings.Header, MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);
			// The flag travels as a Java string because the task takes Java strings. bool.ToString
			// gives "True" or "False", which Convert.ToBoolean in RunRtkExport reads back, and
			// OnReportBuilt receives the worker's result.
			new WaitingDialogTask(SurveyActivity, SurveyActivity.PageTitles[90], SurveyActivity.PageTitles[129], new WaitingDialogTaskMainProc(RunRtkExport), new ProgressDialogTaskCompleteProc(OnReportBuilt))
				.Execute(new Java.Lang.String[]
				{
					new Java.Lang.String(_withMeasurementTab.ToString())
				});
		}

		/// <summary>
		/// Worker of ExportReport: exports the survey file into the shared report, using the
		/// survey's callbacks to count, type and write measurement books, plus the line store's
		/// east, north and elevation names.
		/// </summary>
		private bool RunRtkExport(WaitingDialogTaskUpdateMessage _updateMessage, params Java.Lang.String[] _params)
		{
			bool _withMeasurementTab = Convert.ToBoolean(_params[0].ToString());
			bool cancelled = false;
			XPADImpExp.RTKExport _export = new XPADImpExp.RTKExport(surveyConfig.FilePath, report, _withMeasurementTab);
			bool exported = _export.Export(
										new TExternal_MeasBookCount(surveyConfig.Survey.External_MeasBookCount),
										new TExternal_MeasBookType(surveyConfig.Survey.External_MeasBookType),
										new TExternal_ExportMeasBookGPS(surveyConfig.Survey.External_ExportMeasBookGPS),
										surveyConfig.LineStore.CoordinateOptions.EastName,
										surveyConfig.LineStore.CoordinateOptions.NorthName,
										surveyConfig.LineStore.CoordinateOptions.ElevName
									);
			// Nothing sets cancelled, so this returns false only when Export fails; the report is
			// then not saved.
			return exported && !cancelled;
		}

		/// <summary>
		/// Returns true only when rgls.bin exists in the data folder and its first line passes
		/// Rgls.Verify; every other path returns false.
		/// </summary>
		public bool ValidLicense(Context context)
		{
			#region License by telephone
			bool valid = false;
			string dir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Surveying.CommandLineInvoker.CloudClientId + "/" + Surveying.CommandLineInvoker.AppFolder + "/" + Surveying.CommandLineInvoker.DataFolder + "/";
			if (!System.IO.Directory.Exists(dir))
			{
				System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(dir);
			}

			dir = System.IO.Path.Combine(dir, "rgls.bin");
			if (System.IO.File.Exists(dir))
			{
				StreamReader sr = null;
				try
				{
					sr = new StreamReader(dir);
					String line = sr.ReadLine();
					// Only the first line is verified; an exception while reading or verifying
					// leaves valid false and shows the same warning.
					valid = Rgls.Verify(context, line);
					if (!valid)
						MIRITIA.Messages.MessageWarningOK(context, MainActivity.APP_NAME, "License not valid.\r\nContact Fabrikam or your Contoso Sales Engineer.");

				}
				catch (System.Exception)
				{
					MIRITIA.Messages.MessageWarningOK(context, MainActivity.APP_NAME, "License not valid.\r\nContact Fabrikam or your Contoso Sales Engineer.");
				}
			}
			else if (libphsInterface.CreateHostID(context)) //26/03/2018 : crea il file host nel caso non esista 
			{
				// Reached only when the license file is missing and CreateHostID returns true;
				// when it returns false, no message is shown and false is returned.
				MIRITIA.Messages.MessageWarningOK(context, MainActivity.APP_NAME, "Not found license.\r\nInstall valid license or Contact Fabrikam or your Contoso Sales Engineer.");
			}

			return valid;
			#endregion
		}

		/// <summary>
		/// The first line is taken whole as SearchText and the second as FilterText. Each later
		/// line with at least six comma fields becomes one control point, and shorter lines are
		/// skipped. If a license and a calibration for SearchText exist, the session is then built
		/// in a background task.
		/// </summary>
		internal void LoadPointFile()
		{
			string rgbInfoFullpath = Path.Combine(Path.GetDirectoryName(surveyConfig.FilePath), AppBase.RGB_INFO_FILENAME);

			if (File.Exists(rgbInfoFullpath))
			{
				bool okToSave = false;
				// Resetting first keeps a shorter or unreadable file from leaving data of an
				// earlier load.
				SearchText = "";
				FilterText = AppBase.EMPTY_NAME;
				TopoPoints = new List<TTopoPoint>();
				Names = new List<string>();

				StreamReader sr = new StreamReader(rgbInfoFullpath);
				try
				{
					int index = 0;
					int photoCount = 0;
					string line = sr.ReadLine();
					string[] words = null;

					while (line != null)
					{
						words = line.Split(',');
						// Header lines are chosen by line index, so the first two lines never
						// become points, even with six fields.
						if (index == 0) //MakeModel
						{
							SearchText = line;
						}
						else if (index == 1) //OwnerName
						{
							FilterText = line;
						}
						else if (words.Length >= 6) //Point
						{
							photoCount++;
							TTopoPoint _point = new TTopoPoint();

							// The default name is a page title plus the count of accepted points,
							// so the third accepted line gets that title followed by 3. A first
							// field longer than one character replaces it.
							_point.PointName = SurveyActivity.PageTitles[159] + photoCount.ToString();
							if (words[0].Length > 1) //correzione per errore in registrazione: 06/03/2018 (solo nel caso ci sia troppa spazzatura nella riga, il controllo andrebbe spostato prima)
							{
								_point.PointName = words[0];			//PhotoName 
							}
							// Fields 1 to 3 are X, Y and Z, and field 4 is not read. Field 5 is a
							// file name resolved against the survey folder, so Names stays
							// index-aligned with TopoPoints.
							double x = Common.StringToDouble(words[1]);
							double y = Common.StringToDouble(words[2]);
							double z = Common.StringToDouble(words[3]);
							_point.PointPosition = new XYZPoint(x, y, z, true);
							_point.PointType = TPointType.tptControlPoint;
							_point.XYZData = true;
							TopoPoints.Add(_point);
							Names.Add(Path.Combine(Path.GetDirectoryName(surveyConfig.FilePath), words[5]));	//filename
						}

						line = sr.ReadLine();
						index += 1;
					}

					// Names grows with TopoPoints, so this needs a non-empty first line and at
					// least one point. An exception while reading leaves okToSave false, so
					// nothing further happens and no message is shown.
					okToSave = (SearchText.Length > 0 && TopoPoints.Count > 0 && Names.Count > 0);
				}
				catch
				{
				}
				finally
				{
					sr.Close();
				}

				if (okToSave && libphsInterface.ValidLicense(this.SurveyActivity))
				{
					if (libphsInterface.CalibrationFileExists(SearchText))
					{
						WaitingDialogTask task = new WaitingDialogTask(
							this.SurveyActivity,
							this.SurveyActivity.PageTitles[154],
							this.SurveyActivity.PageTitles[155],
							new WaitingDialogTaskMainProc(this.CreateSessionWorker),
							new ProgressDialogTaskCompleteProc(this.OnLoadCompleted)
						);
						WaitingDialogTask waitingDialogTask = task;
						// The task gets one empty argument; CreateSessionWorker ignores its
						// arguments and reads the fields set above.
						Java.Lang.Object[] array = new Java.Lang.Object[1];
						array[0] = "";
						AsyncTask asyncTask = waitingDialogTask.Execute(array);
					}
					else
					{
						MIRITIA.Messages.MessageWarningOK(this.SurveyActivity, this.SurveyActivity.PageTitles[26], this.SurveyActivity.PageTitles[157] + Common.CR + this.SurveyActivity.PageTitles[156]);
					}
				}
			}
			else
			{
				MIRITIA.Messages.MessageWarningOK(
					this.SurveyActivity,
					this.SurveyActivity.PageTitles[26],
					this.SurveyActivity.PageTitles[156] + Common.CR + this.SurveyActivity.PageTitles[158] + Common.CR + "rgb_info.dat"
				);
			}
		}

		/// <summary>
		/// Task worker: checks the license again and builds the session from the fields
		/// LoadPointFile filled. Any exception becomes false, so OnLoadCompleted shows the failure
		/// message.
		/// </summary>
		private bool CreateSessionWorker(WaitingDialogTaskUpdateMessage _updateMessage, params Java.Lang.String[] _params)
		{
			try
			{
				if (libphsInterface.ValidLicense(SurveyActivity))
				{
					return libphsInterface.CreateSessionTest(SurveyActivity, SearchText, surveyConfig, FilterText, TopoPoints, Names);
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void OnLoadCompleted(bool success)
		{
			if (success)
			{
				// Reapplies the document's notes setting and the empty state so the list reflects
				// the new session before the confirmation.
				BookAdapter.ShowNotes(MainActivity.AppActivity.Document.DocumentSettings.ShowNotes);
				UpdateEmptyState();
				MIRITIA.Messages.MessageInformationOK(this.SurveyActivity, SurveyActivity.PageTitles[159], SurveyActivity.PageTitles[160]);
			}
			else
			{
				MIRITIA.Messages.MessageInformationOK(this.SurveyActivity, SurveyActivity.PageTitles[159], SurveyActivity.PageTitles[163]);
			}
		}

		/// <summary>
		/// Aligns the photos of the field-book item whose index is in popupMenu's Tag. Each point
		/// with a PNG in the session folder adds one photo name and four numbers. On success the
		/// item is marked aligned, gets a frustum per photo, and is saved.
		/// </summary>
		private bool AlignPhotos(WaitingDialogTaskUpdateMessage _updateMessage, params Java.Lang.String[] _params)
		{
			const int _totalPoints = 4;
			int index = (int)popupMenu.Tag;
			FieldbookMeasurePicPoint _fieldbookPoint = BookAdapter.Items[index] as FieldbookMeasurePicPoint;
			string sessionNameFullPath = Path.Combine(surveyConfig.SessionPathUrl, _fieldbookPoint.SessionName);
			PinholeCameraModel camera = new PinholeCameraModel();
			double[] distortion = new double[17];
			// Placeholders, replaced by GetCameraParameter once the first photo is found.
			double absAlt = 66.66;
			double relAlt = 88.88;
			PhotoResolution _wantResolution = PhotoResolution.PHRES_12; //12Mpixel

			string _firstPhotoName = "";
			string photoName = "";
			// Four slots per point: X, Y, Z plus an altitude offset, and a fourth left at zero.
			// Sized for every point, then cut to the photos found, so five points with three
			// photos give 20 slots, cut to 12.
			double[] points3d = new double[_totalPoints * _fieldbookPoint.Points.Count];

			bool ret = false;
			bool retCameraParam = true;
			int photoIndex = 0;
			// The field-book points whose photo exists, in the order of the photo list.
			List<int> photoPoints = new List<int>();

			for (int i = 0; i < _fieldbookPoint.Points.Count; i++)
			{
				string validString = _fieldbookPoint.Points[i].PointName;
				// Dots in point names become underscores in photo file names.
				validString = validString.Replace(AppBase.DOT, AppBase.UNDERSCORE);
				photoName = System.IO.Path.Combine(sessionNameFullPath, validString + RGBAplha_PNG_EXT);

				if (System.IO.File.Exists(photoName))
				{
					// la prima foto determino la risoluzione
					if (photoIndex == 0)
					{
						int columns = 0;
						int rows = 0;
						// Only the first existing photo sets the resolution, camera model,
						// distortion and both altitude offsets used for all photos.
						_wantResolution = libphsInterface.GetPhotoResolution(photoName, out columns, out rows);
						retCameraParam = libphsInterface.GetCameraParameter(
															SurveyActivity, _fieldbookPoint.Camera_SSID, _wantResolution,
															columns, rows, out camera, out distortion, out absAlt, out relAlt);
					}

					points3d[photoIndex * _totalPoints] = _fieldbookPoint.Points[i].PointPos.X;
					points3d[photoIndex * _totalPoints + 1] = _fieldbookPoint.Points[i].PointPos.Y;

					TTopoPoint nextpoint;
					surveyConfig.Survey.FindPointByID(_fieldbookPoint.Points[i].PointID, out nextpoint);
					// If the point ID is not found, the Z slot stays zero. GPS points add absAlt
					// and others add relAlt.
					if (nextpoint != null)
					{
						if (nextpoint.GPSData)
							points3d[photoIndex * _totalPoints + 2] = ((double)_fieldbookPoint.Points[i].PointPos.Z) + absAlt; // Abs
						else
							points3d[photoIndex * _totalPoints + 2] = ((double)_fieldbookPoint.Points[i].PointPos.Z) + relAlt; //Rel
					}

					// Builds a comma-joined list of photo file names in the same order as points3d
					// and photoPoints.
					if (_firstPhotoName != "")
						_firstPhotoName += AppBase.COMMA;
					_firstPhotoName += System.IO.Path.GetFileName(photoName);
					photoPoints.Add(i);
					photoIndex++;
				}
			}
			Array.Resize(ref points3d, photoIndex * _totalPoints);

			// With no photo found, retCameraParam stays true and AlignPhotos is still called with
			// an empty name list, no points and the placeholder camera.
			if (retCameraParam)
			{
				// Quality is a field, set through the out parameter whatever the result.
				ret = libphsInterface.AlignPhotos(sessionNameFullPath, _firstPhotoName, camera, distortion, points3d, out Quality);
				if (ret)
				{
					_fieldbookPoint.Aligned = ret;

					Measurement measurement = new Measurement(sessionNameFullPath, _firstPhotoName);
					try
					{
						// Frustum k belongs to photo k of the list, so it goes to the point of that
						// photo; points without a photo get none. Any exception stops the loop and
						// leaves later points without a frustum.
						for (int k = 0; k < photoPoints.Count; ++k)
						{
							_fieldbookPoint.Points[photoPoints[k]].Frustum = measurement.CameraFrustum(k);
							_fieldbookPoint.Points[photoPoints[k]].FrustumCalculate = true;
						}
					}
					catch
					{
					}
					// Runs even when the frustum loop throws, since the catch swallows it; the
					// item is then saved with Aligned set and whatever frusta were assigned.
					measurement.Dispose();
					_fieldbookPoint.Save(surveyConfig.Database);
				}
			}

			return ret;
		}
	}
}
