/*
 * Saves a remote-point photo session: it copies the photos that exist on disk into the point
 * folder, packs their camera centres, reads camera parameters from the first photo, and asks
 * libphsInterface to align them; only on success are frustums stored and a fieldbook record
 * written. SaveMeasurement sets AlignmentResult, so it must run before ShowAlignmentResult reads
 * it. ShowAlignmentResult can hand control to StartPickPoint, which opens the pick-point activity.
 * The measurement part polls the GPS receiver or TPS instrument by adding pollTimer.Interval to a
 * counter, tracks camera status changes, and picks the target icon and height label for the
 * measure button.
 */
using System;
using System.IO;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using SolriTra;
using IT.Syrotra.Rgls;

using XPAD.GPS;
using XPAD.TPS;
using Path = System.IO.Path;

namespace XPAD.Survey {
	public partial class RemotePointActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener {
		#region Building Frustum
		/// <summary>
		/// Save the frustums in the fieldbook, and copy the photos in the point folder.
		/// </summary>
		/// <param name="bCreateNewSession">If true, replace the session with the same name</param>
		/// <param name="bAlign">If true, align the photos and calculate the frustums</param>
		/// <returns>true if the photos and frustum are successfully saved</returns>
		bool SaveMeasurement(bool bCreateNewSession, bool bAlign) {
			try {
				// AlignPhotos overwrites this through its out parameter, so a run that never
				// aligns leaves it at Excellent.
				AlignmentResult = AlignmentQuality.Excellent;

				string strPhotoFolder = BuildPointPath();

				FieldbookMeasurePicPoint pModel = null;

				// A new session removes the fieldbook session with the same point name but keeps
				// the folder, so File.Copy overwrites files there; otherwise the whole folder is
				// wiped.
				if (bCreateNewSession) {
					if (AppHost.Survey.FindRemotePointSessionByName(PointName, out pModel)) {
						AppHost.Survey.DeleteMeasureRemotePoint(pModel);
					}
				} else {
					if (Directory.Exists(strPhotoFolder))
						Directory.Delete(strPhotoFolder, true);
				}

				if (!Directory.Exists(strPhotoFolder))
					Directory.CreateDirectory(strPhotoFolder);

				PinholeCameraModel CameraType = new PinholeCameraModel();
				double[] RotPitch = new double[9];
				double h_Ant_GPS = 0.0;
				double h_Ref_TPS = 0.0;
				PhotoResolution nRes = PhotoResolution.P_Default;
				string strSelPhoto = "";
				string strSourceFile = "";

				// Camera centres are packed flat as X, Y, Z per selected photo, so the n-th
				// selected photo uses slots 3n..3n+2; with 4 photos the array has 12 entries.
				double[] CenterPoint = new double[3 * picPoints.Count];
				// Marks which picPoints entries had a source file, so the frustum loop can skip
				// the rest.
				bool[] found = new bool[picPoints.Count];
				int nSel = 0;

				bool aligned = false;
				bool ok = false;

				for (int i = 0; i < picPoints.Count; i++) {
					string strImageName = picPoints[i].PointName;

					// Colons in point names become underscores to match the photo file names on
					// disk.
					strImageName = strImageName.Replace(':', '_');

					strSourceFile = Path.Combine(PhotoFolder, strImageName + Surveying.CommandLineInvoker.ImageExtension);

					if (File.Exists(strSourceFile)) {
						// Camera parameters come only from the photo at index 0; if that file is
						// missing, ok stays false and nothing is aligned or saved.
						if (i == 0) {
							int w = 0, h = 0;

							nRes = libphsInterface.GetPhotoResolution(strSourceFile, out w, out h);
							ok = libphsInterface.GetCameraParameter(this, cameraManager.CameraDevice.SSID, nRes, w, h,
																       out CameraType, out RotPitch, out h_Ant_GPS, out h_Ref_TPS);
						}

						CenterPoint[nSel * 3] = picPoints[i].PointPos.X;

						CenterPoint[nSel * 3 + 1] = picPoints[i].PointPos.Y;

						// Z is raised by the antenna height for GPS or the reference height for
						// TPS; with neither instrument the Z slot stays 0.
						if (gpsReceiver != null)
							CenterPoint[nSel * 3 + 2] = picPoints[i].PointPos.Z.Value + h_Ant_GPS;
						else if (tpsInstrument != null)
							CenterPoint[nSel * 3 + 2] = picPoints[i].PointPos.Z.Value + h_Ref_TPS;

						File.Copy(strSourceFile, Path.Combine(strPhotoFolder, Path.GetFileName(strSourceFile)), true);

						// Builds a pipe-separated list, e.g. "a.jpg|b.jpg", in the same order as
						// CenterPoint.
						if (strSelPhoto != "")
							strSelPhoto += "|";

						strSelPhoto += Path.GetFileName(strSourceFile);
						found[i] = true;
						nSel++;
					}
				}

				// Trims to the photos actually found: 4 points with 3 files leaves 9 entries.
				Array.Resize(ref CenterPoint, 3 * nSel);

				// The calibration file is copied even when alignment is then skipped.
				libphsInterface.CopyCalibrationFile(cameraManager.CameraDevice.SSID, strPhotoFolder);

				// Both bAlign and valid camera parameters are required; otherwise ok becomes false
				// and no record is saved.
				if (bAlign && ok) {
					aligned = libphsInterface.AlignPhotos(strPhotoFolder, strSelPhoto, CameraType, RotPitch, CenterPoint, out AlignmentResult);
					ok = aligned;
				} else
					ok = false;

				if (ok) {
					Measurement pMeasure = null;

					if (bAlign)
						pMeasure = new Measurement(strPhotoFolder, strSelPhoto);

					FieldbookMeasurePicPoint pFieldbookPicPoint = new FieldbookMeasurePicPoint();

					pFieldbookPicPoint.LayerIndex = AppHost.CadConfig.LayerMeasures;
					pFieldbookPicPoint.SessionName = PointName;
					pFieldbookPicPoint.Aligned = aligned;
					pFieldbookPicPoint.Camera_SSID = cameraManager.CameraDevice.SSID;


					// Frustum indices follow the photo order given to AlignPhotos, so only the
					// photos whose source file existed take the next frustum.
					int nFrustum = 0;
					for (int i = 0; i < picPoints.Count; i++) {
						// Every point is added to the record, but only found photos receive a
						// frustum.
						if (bAlign && pMeasure != null && found[i]) {
							picPoints[i].Frustum = pMeasure.CameraFrustum(nFrustum++);
							picPoints[i].FrustumCalculate = true;
						}

						// Add the picture to the list of points
						pFieldbookPicPoint.Points.Add(picPoints[i]);
					}

					// The record is saved to the database, then inserted into the fieldbook, and
					// the line store is set to this session and written.
					pFieldbookPicPoint.Save(AppHost.Database);

					AppHost.Survey.Fieldbook.Insert(-1, pFieldbookPicPoint);

					AppHost.LineStore.PicPoints.CurrentSessionName = PointName;
					AppHost.LineStore.WriteTo(AppHost.Database);

					if (pMeasure != null)
						pMeasure.Dispose();
				} else
					ok = false;

				return ok;
			} catch (System.Exception) {
				return false;
			}

		}

		/// <summary>
		/// On success, Anomalous, GeometricalProblem and NotAcceptable each show Labels[6], their
		/// own label and Labels[0], with StartPickPoint as the dialog callback; other qualities
		/// show nothing. On failure Labels[3] is shown.
		/// </summary>
		void ShowAlignmentResult(bool bOk) {
			if (bOk) {
				switch (AlignmentResult) {
				case AlignmentQuality.Anomalous:
					Messages.MessageInformationOK(this, AppBar.Title, Labels[6] + Common.CRCR +
														Labels[7] + Common.CR + Common.CR +
																				   Labels[0], StartPickPoint, false);
					return;

				case AlignmentQuality.GeometricalProblem:
					Messages.MessageInformationOK(this, AppBar.Title, Labels[6] + Common.CRCR +
														Labels[8] + Common.CR + Common.CR +
																				   Labels[0], StartPickPoint, false);
					return;
				case AlignmentQuality.NotAcceptable:
					Messages.MessageInformationOK(this, AppBar.Title, Labels[6] + Common.CRCR +
														Labels[9] + Common.CR + Common.CR +
																				   Labels[0], StartPickPoint, false);
					return;
				default:
					return;
				}
			}

			Messages.MessageInformationOK(this, AppBar.Title, Labels[3]);
		}

		/// <summary>
		/// Passes the point folder and session name to RemotePickPointActivity; its result returns
		/// under pointSelectRequestCode.
		/// </summary>
		void StartPickPoint(Messages.DialogButton button) {
			string FolderName = BuildPointPath();

			//call 'Pickpoint' form
			Intent oIntent = new Intent(this, typeof(RemotePickPointActivity));

			oIntent.PutExtra(RemotePickPointActivity.PARAM_PICPOINT_PATH, FolderName);
			oIntent.PutExtra(RemotePickPointActivity.PARAM_PICPOINT_SESSION, PointName);

			StartActivityForResult(oIntent, pointSelectRequestCode);

			(PointPage.textInput.EditComponent as TextView).Text = AppHost.LineStore.PicPoints.CurrentSessionName;
		}

		/// <summary>
		/// The activity finishes only on success; on failure it stays open.
		/// </summary>
		void FinishWithResult(bool bOk) {
			if (bOk) {
				SetResult(Android.App.Result.Ok);
				Finish();
			}
		}
		#endregion

		#region Measurement of frustum
		private void StartGpsPolling() {
			MainActivity.AppActivity.StartFirstGPSPolling(this, null);
		}

		/// <summary>
		/// Get location information
		/// </summary>
		private void PollInstruments() {
			// gpsEpochCount accumulates elapsed interval; the GPS panel refreshes only when the
			// counter is 0, i.e. once each time it reaches Common.SECOND and resets.
			if (gpsReceiver != null) {
				if (gpsEpochCount == 0)
					GpsPanel.Update();

				gpsReceiver.KeepAlive();

				gpsEpochCount += (int)pollTimer.Interval;

				if (gpsEpochCount >= Common.SECOND) 
					gpsEpochCount = 0;
			} else if (tpsInstrument != null) {
				// heightPrecision is used here as an elapsed-time counter against UpdateFrequency;
				// an UpdateFrequency of 0 disables these panel updates.
				heightPrecision += (int)pollTimer.Interval;

				if ((tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency > 0) &&
					((heightPrecision >= tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency) || !Panel.IsInitialized)) {
					heightPrecision = 0;

					Panel.Update(false);

					if (progressBar.Visibility == ViewStates.Visible) {
						// The progress bar cycles 0 to 59 and then wraps to 0.
						progressBar.Progress = (progressBar.Progress + 1) % 60;
					}
				}
			}

			if (cameraManager.CameraDevice != null) {
				// The UI refresh runs only when the camera status changes, not on every poll.
				if (cameraStatus != cameraManager.CameraDevice.Status) {
					cameraStatus = cameraManager.CameraDevice.Status;

					RefreshUiOnThread();
				}
			}
		}

		private void ResetProgress() {
			// Restores the progress saved elsewhere before rechecking the local system.
			progressBar.Progress = savedProgress;

			CheckLocalSystem();
		}

		/// <summary>
		/// With PrismEnabled the height goes to distanceView; otherwise it is appended to the
		/// button text after Common.CR.
		/// </summary>
		private void UpdateTargetViews() {
			if (PrismEnabled) {
				(measureButton as TextView).Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, true);

				(distanceView as TextView).Text = "h: " + AppHost.LineStore.FormatHeight((double)GetTargetHeight());
			} else {
				(measureButton as TextView).Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, PrismEnabled) + Common.CR +
													   "h: " + AppHost.LineStore.FormatHeight((double)GetTargetHeight());
			}

			int HiResID = Resource.Drawable.HiReflector;

			// The reflector type chooses the icon first; for prisms the prism type refines it,
			// e.g. MiniZero gives HiMiniZero.
			if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism) {
				if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism) {
					HiResID = Resource.Drawable.HiMini;
				} else if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniZero) {
					HiResID = Resource.Drawable.HiMiniZero;
				} else if ((tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RoundPrism) ||
						   (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.HDS)) {
					HiResID = Resource.Drawable.HiPrism;
				} else if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Tape) {
					HiResID = Resource.Drawable.HiTape;
				} else {
					HiResID = Resource.Drawable.HiReflector;
				}
			} else if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Tape) {
				HiResID = Resource.Drawable.HiTape;
			} else if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.MiniPrism) {
				HiResID = Resource.Drawable.HiMini;
			} else if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess) {
				HiResID = Resource.Drawable.HiReflectorless;
			}

			// HiReflector means no icon is set, so any earlier drawable remains; otherwise the
			// icon sits on top with PrismEnabled and on the left without.
			if (HiResID != Resource.Drawable.HiReflector) {
				if (PrismEnabled)
					(measureButton as TextView).SetCompoundDrawablesWithIntrinsicBounds(0, HiResID, 0, 0);
				else
					(measureButton as TextView).SetCompoundDrawablesWithIntrinsicBounds(HiResID, 0, 0, 0);
			}
		}

		/// <summary>
		/// Restarts the measurement with false so the prism mode change takes effect.
		/// </summary>
		private void RefreshPrismMode() {
			StartMeasure(false);
		}
		#endregion
	}
}
