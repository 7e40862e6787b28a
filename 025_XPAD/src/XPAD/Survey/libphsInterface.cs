/*
 * Supports an optical recognition feature: license checks, camera calibration lookup and photo
 * alignment, all as static helpers that share no state except files on disk. The license helpers
 * look for a key file under external storage and check its first line with Rgls; when that file is
 * missing they write a host-info file instead. The calibration helpers turn a camera SSID and a
 * resolution into a file name in the app's Config folder, then copy or parse that file.
 * CreateSessionTest chains these steps: it copies photos into a session folder, copies calibration
 * files, reads camera parameters, aligns the photos, computes frustums and saves a fieldbook
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Android.Content;
using Android.OS;

using IT.Syrotra.Rgls;

using MIRITIA.Core;

using Surveying;

namespace XPAD.Survey
{
	/// <summary>
	/// Interface to optical recognition library
	/// </summary>
	public static class libphsInterface
	{
		public const String CONFIG_PATH  = "Config/"; // Needs to be a relative path for Rgls

		/// <summary>
		/// Tells if the license file is present on system
		/// </summary>
		public static bool LicenseExists()
		{
			// The folder is external storage, then CloudClientId, AppFolder and DataFolder;
			// ValidLicense builds the same path, so a change here must be made in both places.
			string licenseDirectory = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
												   CommandLineInvoker.CloudClientId,
												   CommandLineInvoker.AppFolder,
												   CommandLineInvoker.DataFolder);

			// Check license file
			if (!Directory.Exists(licenseDirectory))
			{
				// Even a plain presence check creates the folder, so on a first run the folder
				// appears and the method returns false.
				Directory.CreateDirectory(licenseDirectory);
			}
			string fileLicense = Path.Combine(licenseDirectory, MainActivity.LICENSE_FILE);
			// Only presence is tested here; ValidLicense is the method that checks the file's
			// content.
			if (!File.Exists(fileLicense)) return false;

			return true;
		}

		/// <summary>
		/// Tells if license is valid
		/// </summary>
		/// <param name="context">Context.</param>
		public static bool ValidLicense(Context context)
		{
			// valid becomes false only when Rgls.Verify returns false; the missing-file path and
			// the exception path leave it at its starting value.
			bool valid = true;

			string licenseDirectory = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
												   CommandLineInvoker.CloudClientId,
												   CommandLineInvoker.AppFolder,
				                                   CommandLineInvoker.DataFolder);

			// Check license file
			if (!Directory.Exists(licenseDirectory))
			{
				DirectoryInfo directory = Directory.CreateDirectory(licenseDirectory);
			}
			string fileLicense = Path.Combine(licenseDirectory, MainActivity.LICENSE_FILE);
			if (File.Exists(fileLicense))
			{
				StreamReader reader = null;
				try
				{
					reader = new StreamReader(fileLicense);

					// Only the first line of the file is used as the key; an empty file gives
					// ReadLine a null result, and that null is what Verify receives.
					string sKey = reader.ReadLine();
					valid = Rgls.Verify(context, sKey);

					if (!valid)
					{
						MIRITIA.Messages.MessageWarningOK(context, MainActivity.APP_NAME, "Invalid license");
					}
				}
				catch (Exception )
				{
					MIRITIA.Messages.MessageWarningOK(context, MainActivity.APP_NAME, "Invalid license");
				}
			}
			else // No license file
			{
				// With no license file, a host ID file is written and the user is told to send it
				// off to obtain a license.
				if (CreateHostID(context))
				{
					MIRITIA.Messages.MessageWarningOK(context, MainActivity.APP_NAME, "A new Host ID file has been created to activate the Optical Time Travel Photo feature. Please, send the host ID to G-Maps for getting a license");
				}
			}

			return valid;
		}

		/// <summary>
		/// Create a file with the hostID
		/// </summary>
		/// <param name="context">Context.</param>
		public static bool CreateHostID(Context context)
		{
			try
			{
				//We need to save a file with device identification
				string sData = Rgls.GetHostInfo(context);
				// The host file sits in a Config folder at the root of external storage, not in
				// the CloudClientId folder used for the license file.
				String sHostPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
				sHostPath += "/Config/Rgls.hid";

				// Any earlier host file is removed first, so the new file holds only the current
				// host info.
				if (File.Exists(sHostPath))
				{
					File.Delete(sHostPath);
				}

				StreamWriter writer = null;
				// Write failures are caught here and not passed on. The method returns true once
				// host info has been read and any old file removed; only an exception before this
				// block gives false.
				try
				{
					writer = new StreamWriter(sHostPath);
					writer.Write(sData + Common.CR);
				}
				catch
				{
				}
				finally
				{
					if (writer != null)
					{
						writer.Close();
						writer.Dispose();
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Get the photo resolution
		/// </summary>
		public static PhotoResolution GetPhotoResolution(string sFileName, out int iPhotoWidth, out int iPhotoHeight)
		{
			// The outputs are zeroed first, so a failed read reports 0 by 0 and the default middle
			// size.
			iPhotoWidth = 0;
			iPhotoHeight = 0;
			PhotoResolution resolution = PhotoResolution.PhotoResolutionMiddleSize;

			try
			{
				int xTags;
				RasterOverlay.TryReadImageInfo(sFileName, out xTags, out iPhotoWidth, out iPhotoHeight);
				// Width times height gives the pixel count, e.g. 4000 by 3000 gives 12,000,000,
				// which is compared with the MainActivity thresholds.
				int iResolution = iPhotoWidth * iPhotoHeight;
				// A count below MaxResolutionMiddle stays middle size. A count at or above it
				// becomes full size, unless it also reaches MaxResolutionSmall, which sets middle
				// size again.
				if (iResolution >= MainActivity.MaxResolutionMiddle)
				{
					resolution = PhotoResolution.PhotoResolutionFullSize;

					if (iResolution >= MainActivity.MaxResolutionSmall)
					{
						resolution = PhotoResolution.PhotoResolutionMiddleSize;
					}
				}
			}
			catch
			{
				// Any error while reading the image leaves the default resolution in place.
				;
			}

			return resolution;
		}

		/// <summary>
		/// Copy the calibration file
		/// </summary>
		public static void CopyCalibrationFile(String sCameraSSID, String sDestPath)
		{
			// Both the full and the medium calibration file are copied when present; a missing one
			// is skipped without error.
			CopyCalibrationFile(sCameraSSID, PhotoResolution.PhotoResolutionFullSize, sDestPath);
			CopyCalibrationFile(sCameraSSID, PhotoResolution.PhotoResolutionMiddleSize, sDestPath);
		}

		private static void CopyCalibrationFile(String sCameraSSID, PhotoResolution resolution, String sDestPath)
		{
			// Calibration files are read from the Config folder under AppDataFolder, the same
			// source used by CalibrationFileExists and GetCameraParameter.
			String sHostPath = Path.Combine(
				                   MainActivity.AppDataFolder,
				                  "Config");

			// Get the calibration file name
			sCameraSSID = sCameraSSID.Replace(MainActivity.SSID_PHOTO_PREFIX, "");
			// The name is built from the SSID: the photo prefix is removed, the WiFi prefix
			// becomes the calibration prefix, and a suffix for the resolution is added. For
			// example, photo prefix plus WiFi prefix plus X becomes calibration prefix plus X plus
			// suffix.
			String sCalibrationFile = sCameraSSID.Replace(MainActivity.SSID_WIFI_PREFIX, Alignment.CALIBRATION_PREFIX);
			// A resolution other than full or middle gets no suffix.
			if (resolution == PhotoResolution.PhotoResolutionFullSize)
			{
				sCalibrationFile += Alignment.CALIBRATION_FULL_SUFFIX;
			}
			else if (resolution == PhotoResolution.PhotoResolutionMiddleSize)
			{
				sCalibrationFile += Alignment.CALIBRATION_MED_SUFFIX;
			}
			sCalibrationFile = Path.Combine(sHostPath, sCalibrationFile);

			if (File.Exists(sCalibrationFile))
			{
				try
				{
					string sDest = Path.Combine(sDestPath, Path.GetFileName(sCalibrationFile));
					// The copy overwrites any file already at the destination, and copy errors are
					// ignored so the caller goes on.
					File.Copy(sCalibrationFile, sDest, true);
				}
				catch
				{
				}
			}

		}

		/// <summary>
		/// Tells if the calibration files exists in system
		/// </summary>
		public static bool CalibrationFileExists(String sCameraSSID)
		{
			bool bExists = false;

			String sHostPath = Path.Combine(
				                   MainActivity.AppDataFolder,
				                  "Config");

			// Get the calibration file name
			sCameraSSID = sCameraSSID.Replace(MainActivity.SSID_PHOTO_PREFIX, "");
			// This derivation must match the one in CopyCalibrationFile and GetCameraParameter, or
			// files that are copied and parsed will not be found here.
			sCameraSSID = sCameraSSID.Replace(MainActivity.SSID_WIFI_PREFIX, Alignment.CALIBRATION_PREFIX);
			string sMedFileName = Path.Combine(sHostPath, sCameraSSID + Alignment.CALIBRATION_MED_SUFFIX);
			string sFullFileName = Path.Combine(sHostPath, sCameraSSID + Alignment.CALIBRATION_FULL_SUFFIX);

			// Do a little patch when the camera is a THETA S
			if (sCameraSSID.ToUpper().IndexOf(MainActivity.SSID_THETA_S) >= 0)
			{
				if (File.Exists(sMedFileName))
				{
					bExists = true;
				}
			}
			else
			{
				if (File.Exists(sMedFileName))
				{
					if (File.Exists(sFullFileName))
					{
						bExists = true;
					}
				}
			}

			return bExists;
		}

		/// <summary>
		/// Gets the camera parameter.
		/// </summary>
		/// <returns><c>true</c>, if camera parameter was gotten, <c>false</c> otherwise.</returns>
		/// <param name="context">Context.</param>
		/// <param name="sCameraSSID">S camera SS.</param>
		/// <param name="resolution">Resolution.</param>
		/// <param name="iWidth">Width.</param>
		/// <param name="iHeight">Height.</param>
		/// <param name="camera">Camera.</param>
		/// <param name="calibrationData">Calibration data.</param>
		/// <param name="dOffsetGPS">d offset GP.</param>
		/// <param name="dOffsetTPS">d offset TP.</param>
		public static bool GetCameraParameter(Context context,
											  String sCameraSSID, PhotoResolution resolution,
											  int iWidth, int iHeight,
											  out PinholeCameraModel camera,
											  out double[] calibrationData,
											  out double dOffsetGPS,
											  out double dOffsetTPS)
		{
			bool bResult = false;

			// Every output is given a value before parsing, so callers always receive an object, a
			// 1000-element zero array and UNDEFINED_DOUBLE offsets, even when the method returns
			// false.
			camera = new PinholeCameraModel();
			calibrationData = new double[1000];
			dOffsetGPS = Common.UNDEFINED_DOUBLE;
			dOffsetTPS = Common.UNDEFINED_DOUBLE;

			try
			{
				String sHostPath = Path.Combine(
					                   MainActivity.AppDataFolder,
					                  "Config");

				// Get the calibration file name
				sCameraSSID = sCameraSSID.Replace(MainActivity.SSID_PHOTO_PREFIX, "");
				String sCalibrationFile = sCameraSSID.Replace(MainActivity.SSID_WIFI_PREFIX, Alignment.CALIBRATION_PREFIX);
				if (resolution == PhotoResolution.PhotoResolutionFullSize)
				{
					sCalibrationFile += Alignment.CALIBRATION_FULL_SUFFIX;
				}
				else if (resolution == PhotoResolution.PhotoResolutionMiddleSize)
				{
					sCalibrationFile += Alignment.CALIBRATION_MED_SUFFIX;
				}
				sCalibrationFile = Path.Combine(sHostPath, sCalibrationFile);

				// A missing calibration file returns false with those default outputs.
				if (File.Exists(sCalibrationFile))
				{
					// Parse the calibration file
					XmlDocument calibrationXml = new XmlDocument();
					calibrationXml.Load(sCalibrationFile);

					XmlNodeList xmlNodeList;
					xmlNodeList = calibrationXml.GetElementsByTagName("image_size");
					if (xmlNodeList.Count > 0)
					{
						// When an image_size element is present, fixed camera parameters are set;
						// the element's content is not read.
						camera.SetCameraParams("0", "0", "1");
					}

					xmlNodeList = calibrationXml.GetElementsByTagName("distortion");
					if (xmlNodeList.Count > 0)
					{
						// Distortion and inner parameters are set only when the distortion element
						// has at least MinDistortionParams children; otherwise the camera keeps
						// its defaults.
						if (xmlNodeList[0].ChildNodes.Count >= MainActivity.MinDistortionParams)
						{
							float fK1 = MainActivity.DefaultDistortionParam;
							float fK2 = MainActivity.DefaultDistortionParam;
							float fK3 = MainActivity.DefaultDistortionParam;
							float fP1 = MainActivity.DefaultDistortionParam;
							float fP2 = MainActivity.DefaultDistortionParam;
							float fC = MainActivity.DefaultDistortionParam;
							float fD = MainActivity.DefaultDistortionParam;
							float fE = MainActivity.DefaultDistortionParam;
							float f_inv_degree = MainActivity.DefaultDistortionParam;
							float fIr_limit = MainActivity.DefaultDistortionParam;
							float fB1 = MainActivity.DefaultDistortionParam;
							float fB2 = MainActivity.DefaultDistortionParam;
							float fLimit_dist = MainActivity.DefaultDistortionParam;
							float l = MainActivity.DefaultDistortionParam;
							// Tag names are matched without regard to case. Unknown tags are
							// ignored, missing ones keep DefaultDistortionParam, and when a tag
							// appears twice the last one wins.
							for (int i = 0; i < xmlNodeList[0].ChildNodes.Count; i++)
							{
								XmlNode tag = xmlNodeList[0].ChildNodes[i];
								if (tag.Name.ToUpper() == "K1")
								{
									fK1 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "K2")
								{
									fK2 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "K3")
								{
									fK3 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "P1")
								{
									fP1 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "P2")
								{
									fP2 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "C")
								{
									fC = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "D")
								{
									fD = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "E")
								{
									fE = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "F_INV_DEGREE")
								{
									f_inv_degree = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "IR_LIMIT")
								{
									fIr_limit = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "B1")
								{
									fB1 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "B2")
								{
									fB2 = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "LIMIT_DIST")
								{
									fLimit_dist = (float)Common.StringToDouble(tag.InnerText);
								}
								else if (tag.Name.ToUpper() == "L")
								{
									l = (float)Common.StringToDouble(tag.InnerText);
								}
							}

							camera.SetDistortionParams(fK1, fK2, fK3, fP1, fP2);
							camera.SetDistortionParamsExt(fE, f_inv_degree, fIr_limit, fC, fD);
							// The image size given by the caller, not one read from the file, goes
							// into the inner parameters.
							camera.SetInnerParams(fB1, fB2, fLimit_dist, l, iWidth, iHeight);
						}
					}

					xmlNodeList = calibrationXml.GetElementsByTagName("rotation_angles");
					// The indexer gives null when no rotation_angles element exists; the call on
					// it then throws, the catch below runs, and the method returns false.
					XmlNode node = xmlNodeList[0].SelectSingleNode("Cam1Ang1");
					if (node != null)
					{
						if (node.ChildNodes.Count >= 3)
						{
							// Cam1Ang1 fills the first three orientation slots from its first
							// three children; with fewer than three children those slots stay
							// zero.
							calibrationData[Alignment.PARAMS_INNER_ORIENT] = Common.StringToDouble(node.ChildNodes[0].InnerText);
							calibrationData[Alignment.PARAMS_INNER_ORIENT + 1] = Common.StringToDouble(node.ChildNodes[1].InnerText);
							calibrationData[Alignment.PARAMS_INNER_ORIENT + 2] = Common.StringToDouble(node.ChildNodes[2].InnerText);
						}
					}

					node = xmlNodeList[0].SelectSingleNode("Cam1Ang2");
					if (node != null)
					{
						if (node.ChildNodes.Count >= 3)
						{
							// Cam1Ang2 fills slots 3 to 5 after PARAMS_INNER_ORIENT, and Cam1Ang3
							// then fills slot 6 from its own text.
							calibrationData[Alignment.PARAMS_INNER_ORIENT + 3] = Common.StringToDouble(node.ChildNodes[0].InnerText);
							calibrationData[Alignment.PARAMS_INNER_ORIENT + 4] = Common.StringToDouble(node.ChildNodes[1].InnerText);
							calibrationData[Alignment.PARAMS_INNER_ORIENT + 5] = Common.StringToDouble(node.ChildNodes[2].InnerText);
						}
					}

					node = xmlNodeList[0].SelectSingleNode("Cam1Ang3");
					if (node != null)
					{
						calibrationData[Alignment.PARAMS_INNER_ORIENT + 6] = Common.StringToDouble(node.InnerText);
					}

					xmlNodeList = calibrationXml.GetElementsByTagName("offset");
					if ((xmlNodeList != null) && (xmlNodeList.Count >= 1))
					{
						// The first offset element's first child gives the GPS offset. A second
						// offset element, if present, gives the TPS offset.
						dOffsetGPS = Common.StringToDouble(xmlNodeList[0].ChildNodes[0].InnerText); ;
						if (xmlNodeList.Count >= 2)
						{
							dOffsetTPS = Common.StringToDouble(xmlNodeList[1].ChildNodes[0].InnerText); ;
						}
					}

					// True is returned only when the whole file has been parsed without an
					// exception.
					bResult = true;
				}
			}
			catch (System.Exception )
			{
				bResult = false;
			}

			return bResult;
		}


		/// <summary>
		/// lstPhotos holds file names joined by Alignment.STRING_PHOTO_LIST_SEPARATOR, in the same
		/// order as the control points in pts.
		/// </summary>
		public static bool AlignPhotos(String sSessionPath,
									  String lstPhotos,
									  PinholeCameraModel cameraData,
									  double[] calibrationData,
									  double[] pts,
									  out AlignmentQuality quality)
		{
			bool bResult = false;

			DateTime dtStart = DateTime.Now;

			quality = AlignmentQuality.AlignmentQualityUndefined;

			int iStatus = Common.MIRITIA_OK;
			Alignment alignment = new Alignment(sSessionPath, lstPhotos);
			if (alignment != null)
			{
				// Camera, external calibration and control points are all given to the alignment
				// before Run is called.
				alignment.SetCamera(cameraData);
				iStatus = Common.MIRITIA_OK;

				if (iStatus == Common.MIRITIA_OK)
				{
					alignment.SetExternalCalib(calibrationData);

					if (iStatus == Common.MIRITIA_OK)
					{
						alignment.SetControlPoints(pts);

						if (iStatus == Common.MIRITIA_OK)
						{
							try
							{
								// Run returns an array of statistics read through Alignment's
								// STATISTICS indexes.
								double[] adStatistics = alignment.Run();

								iStatus = Common.MIRITIA_OK;

								// Check the alignment quality
								quality = AlignmentQuality.OK;
								// The first grade uses the mean control-point error. At or below
								// MAX_MEAN_ERROR_FOR_QUAL_OK it is OUTSTANDING. Above
								// MAX_MEAN_ERROR_FOR_QUAL_OUTSTANDING with a level-2 residual
								// below its limit it is also OUTSTANDING. Otherwise it is OK.
								if (adStatistics[Alignment.STATISTICS_MEAN_ERRROR_CONTROL_PTS] <= MainActivity.MAX_MEAN_ERROR_FOR_QUAL_OK)
								{
									quality = AlignmentQuality.OUTSTANDING;
								}
								else if ((adStatistics[Alignment.STATISTICS_MEAN_ERRROR_CONTROL_PTS] > MainActivity.MAX_MEAN_ERROR_FOR_QUAL_OUTSTANDING) &&
								         (adStatistics[Alignment.STATISTICS_MEAN_RESIDUAL_ERROR_LEVEL_2] < MainActivity.MAX_RESIDUAL_ERROR_FOR_QUALITY_OUTSTANDING))
								{
									quality = AlignmentQuality.OUTSTANDING;
								}
								else if (adStatistics[Alignment.STATISTICS_MEAN_ERRROR_CONTROL_PTS] > MainActivity.MAX_MEAN_ERROR_FOR_QUAL_OK)
								{
									quality = AlignmentQuality.OK;
								}

								// Every branch above leaves quality as OK or OUTSTANDING, so the
								// final grade comes from the photo-count check that follows.
								if ((quality == AlignmentQuality.OUTSTANDING) || (quality == AlignmentQuality.OK))
								{
									// Check the extent of the resultant photo area, if it is too small it is not safe
									double dNumOfPhotos = adStatistics[Alignment.STATISTICS_NUMBER_PHOTOS_AFT_AORT] * MainActivity.INTERVAL_PHOTO_VALID; // The interval of valid photo number
									if (dNumOfPhotos < MainActivity.MIN_PHOTOS_FOR_QUAL_OK)
									{
										quality = AlignmentQuality.MINIMUM;
									}
									else if ((dNumOfPhotos >= MainActivity.MIN_PHOTOS_FOR_QUAL_OK) && (dNumOfPhotos <= MainActivity.MAX_PHOTOS_FOR_QUAL_OK))
									{
										quality = AlignmentQuality.OK;
									}
									else
									{
										quality = AlignmentQuality.OUTSTANDING;
									}
								}
							}
							catch (Exception )
							{
								// An exception from Run or from reading the statistics makes the
								// method return false.
								iStatus = Common.MIRITIA_ERR;
							}
						}
					}
				}
				// The alignment is disposed before the result is computed, on both the success and
				// the caught-error paths.
				alignment.Dispose();

				bResult = (iStatus == Common.MIRITIA_OK);
			}
			return bResult;
		}







		/// <summary>
		/// Create a measure session for the phs computing (OLD METHOD)
		/// </summary>
		public static bool CreateSessionTest(
			Context context,
			String sCameraSSID,
			CommandLineInvoker document,
			String sSessionName,
			List<TTopoPoint> points,
			List<String> photos)
		{
			// Any exception below is swallowed, so false covers both failed checks and runtime
			// errors.
			bool bResult = false;

			try
			{
				// At least one point is needed, and photos must match points one to one by index.
				if (points.Count > 0)
				{
					if (points.Count == photos.Count)
					{
						List<PicPoint> topoPoints = new List<PicPoint>();

						// Photos are kept in a folder next to the document file, named after the
						// file without its extension plus PHOTOS_FOLDER_EXTENSION.
						String sSessionDocumentsPath = Path.Combine(
							Path.GetDirectoryName(document.FilePath),
							Path.GetFileNameWithoutExtension(document.FilePath) + CommandLineInvoker.PHOTOS_FOLDER_EXTENSION);
						if (!Directory.Exists(sSessionDocumentsPath))
						{
							Directory.CreateDirectory(sSessionDocumentsPath);
						}

						String sSessionHostPath = Path.Combine(
							document.SessionPathUrl,
							sSessionName);

						// If the measure session exists on optical recognition data base, remove this one
						FieldbookMeasurePicPoint existingSession = null;
						// A session already stored under this name is removed from the survey and
						// its folder is wiped, so running again replaces it.
						if (document.Survey.FindRemotePointSessionByName(sSessionName, out existingSession))
						{
							document.Survey.DeleteMeasureRemotePoint(existingSession);
						}

						// If folder already exists, delete this one
						if (Directory.Exists(sSessionHostPath))
						{
							Directory.Delete(sSessionHostPath, true);
						}
						if (!Directory.Exists(sSessionHostPath))
						{
							DirectoryInfo directory = Directory.CreateDirectory(sSessionHostPath);
						}

						// Save the picture files in the session's folder
						PhotoResolution resolution = PhotoResolution.PhotoResolutionMiddleSize;
						String sPhotoList = "";
						String sFileName = "";

						int iWidth = 0, iHeight = 0;
						// Coordinates are stored flat as x, y, z per point; with two points the
						// array holds 6 doubles and the second point sits at indexes 3 to 5.
						double[] tpsPoints = new double[3 * points.Count];

						for (int i = 0; i < points.Count; i++)
						{
							// Each point is saved and added to the survey before alignment, so
							// these points remain even if a later step fails.
							points[i].Save(document.Database);
							document.Survey.TopoPoints.Add(points[i]);

							// photo
							String sPointName = points[i].PointName.Replace(MainActivity.CHAR_FORBIDDEN_NAME, MainActivity.CHAR_ALLOWED_NAME);
							// Each photo is copied into the documents folder and renamed after its
							// point, with forbidden characters replaced.
							System.IO.File.Copy(photos[i], System.IO.Path.Combine(sSessionDocumentsPath, sPointName + CommandLineInvoker.ImageExtension), true);

							//tps
							tpsPoints[i * 3] = points[i].PointPosition.X;
							tpsPoints[i * 3 + 1] = points[i].PointPosition.Y;
							// Z is read through Value, so a point without Z throws; the outer
							// catch then returns false.
							tpsPoints[i * 3 + 2] = points[i].PointPosition.Z.Value;

							sPointName = points[i].PointName;
							sPointName = sPointName.Replace(MainActivity.CHAR_FORBIDDEN_NAME, MainActivity.CHAR_ALLOWED_NAME);
							sFileName = Path.Combine(sSessionDocumentsPath, sPointName + CommandLineInvoker.ImageExtension);
							if (File.Exists(sFileName))
							{
								if (i == 0)
								{
									// The resolution and size of the first photo are used for the
									// whole session.
									resolution = GetPhotoResolution(sFileName, out iWidth, out iHeight);
								}
								// The file list is built in point order, so position i in
								// sPhotoList matches topoPoints[i] and the frustum index used
								// below.
								File.Copy(sFileName, Path.Combine(sSessionHostPath, Path.GetFileName(sFileName)), true);

								if (sPhotoList != "")
								{
									sPhotoList += Alignment.STRING_PHOTO_LIST_SEPARATOR;
								}
								sPhotoList += Path.GetFileName(sFileName);
							}

							PicPoint pic = new PicPoint();
							pic.PointID = points[i].DataFlags;
							pic.PointName = points[i].PointName;
							pic.PointPos = points[i].PointPosition;
							pic.PointGPSPos = points[i].PointGPSPosition;
							topoPoints.Add(pic);
						}

						//Copy camera calibration files in the session's folder
						CopyCalibrationFile(sCameraSSID, PhotoResolution.PhotoResolutionFullSize, sSessionHostPath);
						CopyCalibrationFile(sCameraSSID, PhotoResolution.PhotoResolutionMiddleSize, sSessionHostPath);

						// Get the camera parameter
						double dOffsetGPS, dOffsetTPS;
						PinholeCameraModel camera;
						double[] calibrationData;
						// Camera parameters are read for the first photo's resolution, using its
						// width and height.
						if (GetCameraParameter(context, sCameraSSID, resolution, iWidth, iHeight, out camera, out calibrationData, out dOffsetGPS, out dOffsetTPS))
						{
							int iRet = Common.MIRITIA_FAIL;

							AlignmentQuality alignmentQuality;
							if (AlignPhotos(sSessionHostPath, sPhotoList, camera, calibrationData, tpsPoints, out alignmentQuality))
							{
								iRet = Common.MIRITIA_OK;
							}

							if (iRet == Common.MIRITIA_OK)
							{
								// Create the measurement object to compute the frustums
								Measurement measurement = new Measurement(sSessionHostPath, sPhotoList);

								// Create the fieldbook measure pic point structure
								FieldbookMeasurePicPoint session = new FieldbookMeasurePicPoint();
								session.LayerIndex = document.CadConfig.LayerMeasures;
								session.SessionName = sSessionName;
								session.Camera_SSID = sCameraSSID;
								session.Aligned = true;
								for (int i = 0; i < topoPoints.Count; i++)
								{
									if (measurement != null)
									{
										try
										{
											// When a frustum fails, FrustumCalculate is set false
											// but the point is still added to the session.
											topoPoints[i].Frustum = measurement.CameraFrustum(i); // Number whitin photo list
											topoPoints[i].FrustumCalculate = true;
										}
										catch
										{
											topoPoints[i].FrustumCalculate = false;
										}
									}
									session.Points.Add(topoPoints[i]);
								}
								if (measurement != null)
								{
									measurement.Dispose();
								}

								// The session is saved, put into the fieldbook, and made the
								// current session before LineStore is written back to the
								// database.
								session.Save(document.Database);
								document.Survey.Fieldbook.Insert(-1, session);

								document.LineStore.PicPoints.CurrentSessionName = sSessionName;
								document.LineStore.WriteTo(document.Database);

								bResult = true;
							}
							else
							{
								// When alignment fails, only the session folder is deleted; the
								// copied photos and the saved points remain.
								if (Directory.Exists(sSessionHostPath))
								{
									Directory.Delete(sSessionHostPath, true);
								}
							}
						}
					}
				}
			}
			catch (System.Exception )
			{
			}
			return bResult;
		}

	}
}
