/*
 * Holds MainActivity's menu actions. Each action mostly opens another activity with an Intent,
 * after checking preconditions where it needs to. Instrument actions first call ConnectInstrument,
 * then check that the GPS or TPS object exists and is connected. TPS actions also require
 * CheckTPSSetup to pass before anything opens. The file-dialog and DXF actions use
 * StartActivityForResult on the caller's Activity, so the result comes back there under the given
 * request code. The Catasto actions open only when a license feature flag is above a configured
 * threshold, and do nothing otherwise.
 */
using System.IO;

using MIRITIA;
using MIRITIA.Cloud;
using MIRITIA.CoordTransf;
using MIRITIA.Core;
using MIRITIA.FileDialogs;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Net;
using Android.Hardware;
using Android.Provider;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Lang;
using Android.Content.PM;
using Android.Preferences;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using Surveying;

using XPAD.Catasto;
using XPAD.Catasto.Misurate;
using XPAD.Document;
using XPAD.Survey;
using XPAD.Settings;
using XPAD.ImportExport;
using XPAD.TPS;
using XPAD.GPS;
using XPAD.CoordSystems;
using XPAD.Cogo;
using XPAD.Stakeout;
using XPAD.Surfaces;
using XPAD.Roads;

namespace XPAD
{
    public partial class MainActivity : MIRITIA.Components.UI.BaseTabFormActivity, IOnBarListener, ISensorEventListener
    {
        #region Public attributes and methods

        #region Simulation
        /// <summary>
        /// Opens the TPS simulation screen, but only when the TPS instrument exists, is connected
        /// after the connect attempt, and passes CheckTPSSetup. If any check fails it returns
        /// silently.
        /// </summary>
        private void StartTpsSimulation()
        {
            // TpsInstrument is read after this call, so the connection attempt has to come first.
            ConnectInstrument(null, ResourceIds.GetInt(63036) != 0);
            if (TpsInstrument == null) return;
            if (TpsInstrument.IsConnected)
            {
                if (CheckTPSSetup())
                {
                    Intent newIntent = new Intent(this, typeof(XPAD.TPS.TPSSimulation));
                    StartActivity(newIntent);
                }
            }
        }
        #endregion

        #region Job Survet Data
        public void JobSurveyData()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.Survey.JobSurveyDataActivity));
            StartActivity(newIntent);
        }
        #endregion

        #region Job Coord System
        public void JobCoordSystem()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.CoordSystems.CoordSystemsActivity));
            StartActivity(newIntent);
        }
        #endregion

        #region External Documents
        public void ExternalDocuments()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.Document.dlgExtDocs));
            StartActivity(newIntent);
        }
        #endregion

        #region Job Import Data
        public void JobImportData()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.ImportExport.MainImport));
            StartActivity(newIntent);
        }
        #endregion

        #region Job Export Data
        public void JobExportData()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.ImportExport.MainExport));
            StartActivity(newIntent);
        }
        #endregion

        #region Job Utility
        public void JobUtility()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.Document.JobUtilities));
            StartActivity(newIntent);
        }
        #endregion

        #region Opens the file dialog
        public void DoOpenFileDialog(Context context, string filter, int command)
        {
            // Fills in the folder, cloud and import-folder options from ResourceIds values; the
            // caller gives only the filter and request code.
            bool allowChangeFolder = ResourceIds.GetInt(63040) != 0;
            bool cloudEnabled = ResourceIds.GetInt(63044) != 0;
            bool bImportFolder = ResourceIds.GetInt(63048) != 0;
            // An empty path never passes the Directory.Exists test in StartOpenFileActivity, so
            // the start location comes from the document path or the site default.
            StartOpenFileActivity(context, "", filter, allowChangeFolder, cloudEnabled, bImportFolder, command);
        }

        /// <summary>
        /// The caller chooses cloud and import-folder behaviour here; only the change-folder
        /// permission comes from ResourceIds.
        /// </summary>
        public void DoOpenFileDialog(Context context, string filter, int command, bool cloudEnabled, bool bImportFolder)
        {
            StartOpenFileActivity(context, "", filter, ResourceIds.GetInt(63052) != 0, cloudEnabled, bImportFolder, command);
        }

        /// <summary>
        /// The caller chooses whether the folder can change; cloud and import-folder flags come
        /// from ResourceIds.
        /// </summary>
        public void DoOpenFileDialog(Context context, string filter, bool allowChangeFolder, int command)
        {
            StartOpenFileActivity(context, "", filter, allowChangeFolder, ResourceIds.GetInt(63056) != 0, ResourceIds.GetInt(63060) != 0, command);
        }

        /// <summary>
        /// This is the only overload that passes a caller-chosen start path. It is used only if
        /// that path is long enough and is an existing directory.
        /// </summary>
        public void DoOpenFileDialog(Context context, string sPath, string filter, bool allowChangeFolder, int command)
        {
            StartOpenFileActivity(context, sPath, filter, allowChangeFolder, ResourceIds.GetInt(63064) != 0, ResourceIds.GetInt(63068) != 0, command);
        }

        /// <summary>
        /// Builds the file-picker Intent and starts it for a result, with command as the request
        /// code. The start location is chosen in this order: the caller's path, then the open
        /// document's file path, then a job file path built from the current site. context must be
        /// an Activity, because the final cast throws InvalidCastException otherwise.
        /// </summary>
        private void StartOpenFileActivity(Context context, string path, string filter, bool allowChangeFolder, bool cloudEnabled, bool bImportFolder, int command)
        {
            var newIntent = new Intent(context, typeof (OpenFileActivity));
            // Directory.Exists is false for a missing or empty path, so only a real directory is
            // used here.
            if (path.Length > ResourceIds.GetInt(63072) && Directory.Exists(path))
            {
                newIntent.PutExtra(StringTable.GetString2(245), path);
                // When an explicit directory is used, the import-folder flag the caller passed is
                // replaced by a resource value.
                bImportFolder = ResourceIds.GetInt(63076) != 0;
            }
            else if (Document.FilePath.Length > ResourceIds.GetInt(63080))
            {
                newIntent.PutExtra(StringTable.GetString2(245), Document.FilePath);
            }
            else
            {
                // Builds the default location as the sites root, a separator string, the current
                // site name and the job folder suffix. The job file name is appended below with
                // Path.Combine.
                var path0 = AppActivity.AppSettings.SitesPath + StringTable.GetString2(966) + AppActivity.AppSettings.CurrentSite + CommandLineInvoker.JobFolderSuffix;
                newIntent.PutExtra(StringTable.GetString2(245), System.IO.Path.Combine(path0, CommandLineInvoker.JobFileName));
            }
            newIntent.PutExtra(StringTable.GetString2(1894), filter);
            // Gives the picker the cloud client id joined to the app folder, with the same
            // separator string used for the site path.
            newIntent.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + StringTable.GetString2(966) + CommandLineInvoker.AppFolder);
            newIntent.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
            newIntent.PutExtra(StringTable.GetString2(3615), allowChangeFolder);
            newIntent.PutExtra(StringTable.GetString2(12520), cloudEnabled);
            newIntent.PutExtra(StringTable.GetString2(12533), bImportFolder);

            ((Activity)context).StartActivityForResult(newIntent, command);
        }
        #endregion

        #region Import DXF
        /// <summary>
        /// Opens the DXF import screen for an existing file, and returns the result to context
        /// under iRequestCode. A missing file makes it return without any feedback.
        /// </summary>
        public void JobImportDXF(Context context, string fileName, int iRequestCode)
        {
            if (!System.IO.File.Exists(fileName))
                return;
            
            Intent newIntent = new Intent(context, typeof(XPAD.ImportExport.ImportDXFActivity));

            newIntent.PutExtra(StringTable.GetString2(3799), fileName);

            ((Activity)context).StartActivityForResult(newIntent, iRequestCode);
        }
        #endregion

        #region Stakeout GPS/TPS
        /// <summary>
        /// Starts stakeout of one point, trying GPS first and then TPS. GPS wins when a GPS object
        /// exists and point stakeout by GPS is enabled; that path returns at once. Otherwise
        /// control falls to the TPS check. If neither instrument qualifies, nothing opens.
        /// </summary>
        public void StakeoutPoint(Activity activity, MIRITIA.Core.XYZPoint pointPos, string sName, TTopoPoint point, bool bFirstCall)
        {
            // The main instrument is connected through AppActivity, as the instruments read below are.
            AppActivity.ConnectInstrument(null, ResourceIds.GetInt(63084) != 0);
            if (AppActivity.Gps != null)
            {
                if (AppActivity.StakeoutGPS_PointEnabled())
                {
                    var newIntent = new Intent(activity, typeof (GPSStakeoutPoint));
                    // The temporary topo point list is cleared and refilled before launch, so the
                    // stakeout screen sees only this point, or an empty list when point is null.
                    Document.Survey.ClearTmpTopoPointList();
                    if (point != null)
                        Document.Survey.AddTmpTopoPointObj(point);
                    newIntent.PutExtra(StringTable.GetString2(2786), sName);

                    // The planar coordinates from pointPos are sent when there is no topo point or
                    // when it holds XYZ data. The height's value and its IsValue flag travel as
                    // separate extras. The geographic fields are filled with resource values
                    // instead.
                    if (point == null || point.XYZData == true)
                    {
                        newIntent.PutExtra(StringTable.GetString2(2821), pointPos.X);
                        newIntent.PutExtra(StringTable.GetString2(2826), pointPos.Y);
                        newIntent.PutExtra(StringTable.GetString2(12542), pointPos.Z.Value);
                        newIntent.PutExtra(StringTable.GetString2(12553), pointPos.Z.IsValue);
                        newIntent.PutExtra(StringTable.GetString2(12562), ResourceIds.GetInt(63088) != 0);
                        newIntent.PutExtra(StringTable.GetString2(12575), ResourceIds.GetInt(63092));
                        newIntent.PutExtra(StringTable.GetString2(12584), ResourceIds.GetInt(63096));
                        newIntent.PutExtra(StringTable.GetString2(12593), ResourceIds.GetInt(63100));

                    }
                    else if (point.GPSData == true)
                    {
                        newIntent.PutExtra(StringTable.GetString2(2821), ResourceIds.GetInt(63104));
                        newIntent.PutExtra(StringTable.GetString2(2826), ResourceIds.GetInt(63108));
                        newIntent.PutExtra(StringTable.GetString2(12542), ResourceIds.GetInt(63112));
                        newIntent.PutExtra(StringTable.GetString2(12553), ResourceIds.GetInt(63116) != 0);
                        newIntent.PutExtra(StringTable.GetString2(12562), ResourceIds.GetInt(63120) != 0);
                        newIntent.PutExtra(StringTable.GetString2(12575), point.PointGPSPosition.Latitude);
                        newIntent.PutExtra(StringTable.GetString2(12584), point.PointGPSPosition.Longitude);
                        newIntent.PutExtra(StringTable.GetString2(12593), point.PointGPSPosition.Height);

                    }

                    // These trailing extras are shared by both data cases: a resource flag, the
                    // caller's bFirstCall, and a second resource flag.
                    newIntent.PutExtra(StringTable.GetString2(456), ResourceIds.GetInt(63124) != 0);
                    newIntent.PutExtra(StringTable.GetString2(936), bFirstCall);
                    newIntent.PutExtra(StringTable.GetString2(12598), ResourceIds.GetInt(63128) != 0);

                    StartActivity(newIntent);
                    return;
                }
            }
            // The TPS path is reached only when the GPS path did not start an activity. It needs
            // both a TPS instrument and TPS point stakeout enabled.
            if (AppActivity.TpsInstrument != null && AppActivity.StakeoutTPS_PointEnabled())
            {
                // Both the station setup and the session setup must be complete. If either is
                // missing, the user is warned through WarnTPSSetup and nothing is launched.
                if (Document.TpsConfig.SetupDone && Document.TpsConfig.SessionSetupDone)
                {
                    var newIntent = new Intent(activity, typeof (TPSStakeoutPoint));
                    Document.Survey.ClearTmpTopoPointList();
                    if (point != null)
                        Document.Survey.AddTmpTopoPointObj(point);
                    // TPS stakeout always takes the planar pointPos values, even when point holds
                    // GPS data.
                    newIntent.PutExtra(StringTable.GetString2(2821), pointPos.X);
                    newIntent.PutExtra(StringTable.GetString2(2826), pointPos.Y);
                    newIntent.PutExtra(StringTable.GetString2(12542), pointPos.Z.Value);
                    newIntent.PutExtra(StringTable.GetString2(12553), pointPos.Z.IsValue);
                    newIntent.PutExtra(StringTable.GetString2(2786), sName);
                    newIntent.PutExtra(StringTable.GetString2(456), ResourceIds.GetInt(63132) != 0);
                    newIntent.PutExtra(StringTable.GetString2(936), bFirstCall);
                    newIntent.PutExtra(StringTable.GetString2(12598), ResourceIds.GetInt(63136) != 0);
                    StartActivity(newIntent);
                }
                else WarnTPSSetup(activity);
            }
        }
        
        /// <summary>
        /// Opens the stakeout point picker for GPS after connecting. No setup check is needed for
        /// GPS, only a live connection.
        /// </summary>
        public void GPSStakeoutPoint()
        {
            ConnectInstrument(null, ResourceIds.GetInt(63140) != 0);
            if (Gps != null)
            {
                if (Gps.IsConnected)
                {
                    Intent newIntent = new Intent(this, typeof(SelectStakeoutPointActivity));
                    StartActivity(newIntent);
                }
            }
        }

        /// <summary>
        /// Opens the same picker as the GPS version, but for TPS it also requires CheckTPSSetup to
        /// succeed.
        /// </summary>
        public void TPSStakeoutPoint()
        {
            ConnectInstrument(null, ResourceIds.GetInt(63144) != 0);
            if (TpsInstrument != null)
            {
                if (TpsInstrument.IsConnected)
                {
                    if (CheckTPSSetup())
                    {
                        Intent newIntent = new Intent(this, typeof(SelectStakeoutPointActivity));
                        StartActivity(newIntent);
                    }
                }
            }
        }
        #endregion

        #region Stakeout Objects
        /// <summary>
        /// Opens the object picker for GPS, passing mode as its integer value under the same key
        /// used by SelectGpsStakeoutObject.
        /// </summary>
        public void GPSStakeoutObjects(ObjectStakeoutMode mode)
        {
            ConnectInstrument(null, ResourceIds.GetInt(63148) != 0);
            if (Gps != null)
            {
                if (Gps.IsConnected)
                {
                    Intent newIntent = new Intent(this, typeof(SelectStakeoutObject));
                    newIntent.PutExtra(StringTable.GetString2(696), (int)mode);
                    StartActivity(newIntent);
                }
            }
        }

        /// <summary>
        /// Opens the object picker for TPS with the given mode, after the connection and setup
        /// checks.
        /// </summary>
        public void TPSStakeoutObjects(ObjectStakeoutMode mode)
        {
            ConnectInstrument(null, ResourceIds.GetInt(63152) != 0);
            if (TpsInstrument != null)
            {
                if (TpsInstrument.IsConnected)
                {
                    if (CheckTPSSetup())
                    {
                        Intent newIntent = new Intent(this, typeof(SelectStakeoutObject));
                        newIntent.PutExtra(StringTable.GetString2(696), (int)mode);
                        StartActivity(newIntent);
                    }
                }
            }
        }
        #endregion

        #region Stakeout report
        /// <summary>
        /// Chooses the report screen. Road reports first open the axis selection with a resource
        /// value. Other reports open the stakeout report screen.
        /// </summary>
        public void StakeoutReport(bool bIsRoadReport)
        {
            if (bIsRoadReport)
            {
                Intent newIntent = new Intent(this, typeof(XPAD.Roads.dlgSelectAxis));
                newIntent.PutExtra(StringTable.GetString2(6757), ResourceIds.GetInt(63156));
                StartActivity(newIntent);
            }
            else
            {
                Intent newIntent = new Intent(this, typeof(XPAD.Stakeout.StakeoutReportActivity));
                // Inside this branch bIsRoadReport is always false, so the report screen always
                // receives false.
                newIntent.PutExtra(StringTable.GetString2(6782), bIsRoadReport);
                StartActivity(newIntent);
            }
        }
        #endregion

        #region Stakeout Surface
        /// <summary>
        /// Opens the surface list with a short-typed resource value. Because it starts for a
        /// result, the selection comes back to this activity's OnActivityResult with the resource
        /// request code.
        /// </summary>
        public void GPSStakeoutSurface()
        {
            ConnectInstrument(null, ResourceIds.GetInt(63160) != 0);
            if (Gps != null)
            {
                if (Gps.IsConnected)
                {
                    Intent newIntent = new Intent(this, typeof(XPAD.Surfaces.dlgSurfaces));
                    newIntent.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(63164));
                    StartActivityForResult(newIntent, ResourceIds.GetInt(63168));
                }
            }
        }

        /// <summary>
        /// This is the TPS counterpart of GPSStakeoutSurface. It adds the setup check and uses its
        /// own resource values for the extra and the request code.
        /// </summary>
        public void TPSStakeoutSurface()
        {
            ConnectInstrument(null, ResourceIds.GetInt(63172) != 0);
            if (TpsInstrument != null)
            {
                if (TpsInstrument.IsConnected)
                {
                    if (CheckTPSSetup())
                    {
                        Intent newIntent = new Intent(this, typeof(XPAD.Surfaces.dlgSurfaces));
                        newIntent.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(63176));
                        StartActivityForResult(newIntent, ResourceIds.GetInt(63180));
                    }
                }
            }
        }

        /// <summary>
        /// Opens the GPS surface stakeout screen directly, with no instrument or setup checks.
        /// </summary>
        public void DoGPSStakeoutSurface()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.Stakeout.GPSStakeoutSurface));
            StartActivity(newIntent);
        }

        /// <summary>
        /// Opens the TPS surface stakeout screen directly, without calling CheckTPSSetup.
        /// </summary>
        public void DoTPSStakeoutSurface()
        {
            Intent newIntent = new Intent(this, typeof(XPAD.Stakeout.TPSStakeoutSurface));
            StartActivity(newIntent);
        }
        #endregion
        #endregion

        #region Internal actions

        #region COGO
        /// <summary>
        /// In landscape, opens the combined inverse screen with a resource flag. In portrait, opens
        /// the GPS-specific inverse screen with no extras.
        /// </summary>
        private void StartCogoInverse()
        {
            if(MIRITIA.Core.Utils.IsLandscape(this))
            {
                Intent newIntent = new Intent(this, typeof(COGO_InversaLand));
                newIntent.PutExtra(StringTable.GetString2(12627), ResourceIds.GetInt(63184) != 0);
                StartActivity(newIntent);
            }
            else
            {
                Intent newIntent = new Intent(this, typeof(COGO_InversaGPS));
                StartActivity(newIntent);
            }
        }

        /// <summary>
        /// The TPS setup check runs before the orientation test, so neither layout opens without a
        /// valid setup.
        /// </summary>
        private void StartCogoInverseTps()
        {
            if (!CheckTPSSetup())
                return;

            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                Intent newIntent = new Intent(this, typeof(COGO_InversaLand));
                // This uses the same extra key as StartCogoInverse but its own resource value,
                // which is what lets one landscape screen serve both instruments.
                newIntent.PutExtra(StringTable.GetString2(12627), ResourceIds.GetInt(63188) != 0);
                StartActivity(newIntent);
            }
            else
            {
                Intent newIntent = new Intent(this, typeof(COGO_InversaTPS));
                StartActivity(newIntent);
            }
        }

        private void StartCogoDistOffset()
        {
            Intent newIntent = new Intent(this, typeof(COGO_DistOffset));
            StartActivity(newIntent);
        }

        private void StartCogoIntersection()
        {
            Intent newIntent = new Intent(this, typeof(COGO_Intersezione));
            StartActivity(newIntent);
        }

        private void StartCogoSubDivision()
        {
            Intent newIntent = new Intent(this, typeof(COGO_SubDivision));
            StartActivity(newIntent);
        }
        #endregion

        #region Stakeout Points
        /// <summary>
        /// Opens the object picker for GPS with the mode and a second flag both taken from
        /// ResourceIds, instead of a caller-supplied mode.
        /// </summary>
        private void SelectGpsStakeoutObject()
        {
            ConnectInstrument(null, ResourceIds.GetInt(63192) != 0);
            if (Gps != null)
            {
                if (Gps.IsConnected)
                {
                    Intent newIntent = new Intent(this, typeof(SelectStakeoutObject));
                    newIntent.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(63196));
                    newIntent.PutExtra(StringTable.GetString2(12640), ResourceIds.GetInt(63200) != 0);
                    StartActivity(newIntent);
                }
            }
        }

        /// <summary>
        /// This is the TPS version of SelectGpsStakeoutObject. It requires the instrument to be
        /// connected and CheckTPSSetup to pass.
        /// </summary>
        private void SelectTpsStakeoutObject()
        {
            ConnectInstrument(null, ResourceIds.GetInt(63204) != 0);
            if (TpsInstrument != null)
            {
                if (TpsInstrument.IsConnected)
                {
                    if (CheckTPSSetup())
                    {
                        Intent newIntent = new Intent(this, typeof(SelectStakeoutObject));
                        newIntent.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(63208));
                        newIntent.PutExtra(StringTable.GetString2(12640), ResourceIds.GetInt(63212) != 0);
                        StartActivity(newIntent);
                    }
                }
            }
        }
        #endregion

        #region Catasto
        /// <summary>
        /// Every Catasto action reads the same license feature flag and compares it with its own
        /// resource threshold. When the flag does not exceed it, the action is a silent no-op.
        /// </summary>
        void OpenStatistics()
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > ResourceIds.GetInt(63216))
            {
                Intent newIntent = new Intent(this, typeof(DatiStatisticiActivity));
                StartActivity(newIntent);
            }
        }

        void StartFiducials()
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > ResourceIds.GetInt(63220))
            {
                // The fiducial workflow is started through a static entry point on
                // FiducialiActivity, not through an Intent built here.
                Catasto.Fiduciali.FiducialiActivity.StartFiduciali();
            }
        }

        void OpenMeasuredPoints()
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > ResourceIds.GetInt(63224))
            {
                Intent newIntent = new Intent(this, typeof(MisurateActivity));
                // Passes an integer resource value under the same extra key that the surface
                // dialogs use with a short.
                newIntent.PutExtra(StringTable.GetString2(445), ResourceIds.GetInt(63228));
                StartActivity(newIntent);
            }
        }

        void OpenExportDat()
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > ResourceIds.GetInt(63232))
            {
                Intent newIntent = new Intent(this, typeof(ExportDATActivity));
                StartActivity(newIntent);
            }
        }

        /// <summary>
        /// Besides the license check, the file must exist. A missing file gives no message and
        /// opens nothing.
        /// </summary>
        void ImportEmp(string file)
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > ResourceIds.GetInt(63236))
            {
                if (File.Exists(file))
                {
                    Intent newIntent = new Intent(this, typeof(ImportEMPActivity));
                    newIntent.PutExtra(StringTable.GetString2(3799), file);
                    StartActivity(newIntent);
                }
            }
        }
        #endregion
        #endregion
    }
}
