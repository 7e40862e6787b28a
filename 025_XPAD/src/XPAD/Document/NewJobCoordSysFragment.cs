/*
 * Shows a new or edited job's coordinate system in read-only fields. The constructor splits each
 * projection line at its first '=' into two index-matched lists. OnCreateView inflates the layout,
 * sets the captions, disables editing and clears every field. It then takes one source: the open
 * document when boundaries are being edited, otherwise the job's own XPadCoordSys.prj, and
 * otherwise the app-wide copy of that file with elevation and scale forced to 0 and 1.
 * LoadCoordSys fills the fields from that source and hides any field that has no value.
 * CalculaCombinedFactor multiplies the two factors together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using static MIRITIA.Core.Common;
using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// Fragment page that displays coordinate-system data for the NewJob activity that hosts it.
    /// </summary>
    public class NewJobCoordSysFragment : Android.Support.V4.App.Fragment
    {

        public View view;
        internal NewJob JobActivity = null;
        private MIRITIA.Components.UI.PanelTextInput Prp_EPSGValue;
        private MIRITIA.Components.UI.PanelTextInput PaEPSGMaterial;
        private MIRITIA.Components.UI.PanelTextInput Prj_Datum;
        private MIRITIA.Components.UI.PanelTextInput Prj_Ellipsoid;
        private MIRITIA.Components.UI.PanelTextInput Prp_UTMZone;
        private MIRITIA.Components.UI.PanelTextInput Prp_Elevation;
        private MIRITIA.Components.UI.PanelTextInput Prp_MapFactor;
        private MIRITIA.Components.UI.PanelTextInput Prp_CombinedFactor;
        private CoordinateLocalizer m_DataFile;
        /// <summary>
        /// Raw projection lines as LoadProjections returns them. FillProjectionsLists reads these
        /// lines.
        /// </summary>
        private List<string> ListProjections;
        /// <summary>
        /// EPSGList and ProjCodexList are parallel: the same index holds the text before and after
        /// the '=' of one line. Lines without '=' are skipped, so both lists always have the same
        /// count.
        /// </summary>
        private ArrayList EPSGList;
        private ArrayList ProjCodexList;

        /// <summary>
        /// Parameterless constructor (used when Android recreates the fragment) builds the lists
        /// as the other one does; OnCreateView takes JobActivity from the host.
        /// </summary>
        public NewJobCoordSysFragment() : this(null) { }
        /// <summary>
        /// The lists are built here, before any view exists, so LoadCoordSys can search them. The
        /// activity argument may be null; OnCreateView fills it in later.
        /// </summary>
        public NewJobCoordSysFragment(NewJob activity)
        {
            JobActivity = activity;
            m_DataFile = new CoordinateLocalizer();
            ListProjections = MainActivity.AppActivity.CoordSystems.LoadProjections();
            EPSGList = new ArrayList();
            ProjCodexList = new ArrayList();
            FillProjectionsLists();
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            // JobActivity is null after the parameterless constructor, so the host is used. The
            // cast throws if the host is not a NewJob.
            JobActivity ??= (NewJob)Activity;
            view = inflater.Inflate(Resource.Layout.page_contents_newjob_coordsys, container, false);
            Prp_EPSGValue = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_EPSGValue);
            PaEPSGMaterial = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_Material);
            Prj_Datum = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_Datum);
            Prj_Ellipsoid = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_Ellipsoid);
            Prp_UTMZone = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_Zone);
            Prp_Elevation = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_Elevation);
            Prp_MapFactor = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_MapFactor);
            Prp_CombinedFactor = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.TI_CombFactor);

            // Captions come from fixed indices of the host's Labels table, so that table must be
            // loaded before the view is created.
            Prp_EPSGValue.Caption = JobActivity.Labels[328];
            PaEPSGMaterial.Caption = JobActivity.Labels[329];
            Prj_Datum.Caption = JobActivity.Labels[330];
            Prj_Ellipsoid.Caption = JobActivity.Labels[331];
            Prp_UTMZone.Caption = JobActivity.Labels[332];
            Prp_Elevation.Caption = JobActivity.Labels[333];
            Prp_MapFactor.Caption = JobActivity.Labels[334];
            Prp_CombinedFactor.Caption = JobActivity.Labels[335];

            // For the first five fields only the inner edit box is disabled; the last three
            // disable the whole panel. Either way, the user cannot edit any field.
            Prp_EPSGValue.EditComponent.Enabled = false;
            PaEPSGMaterial.EditComponent.Enabled = false;
            Prj_Datum.EditComponent.Enabled = false;
            Prj_Ellipsoid.EditComponent.Enabled = false;
            Prp_UTMZone.EditComponent.Enabled = false;
            Prp_Elevation.Enabled = false;
            Prp_MapFactor.Enabled = false;
            Prp_CombinedFactor.Enabled = false;

            // Every field starts blank, so a source that is missing or fails to load leaves an
            // empty page.
            Prp_EPSGValue.EditComponent.Text = "";
            PaEPSGMaterial.EditComponent.Text = "";
            Prj_Datum.EditComponent.Text = "";
            Prj_Ellipsoid.EditComponent.Text = "";
            Prp_UTMZone.EditComponent.Text = "";
            Prp_Elevation.EditComponent.Text = "";
            Prp_MapFactor.EditComponent.Text = "";
            Prp_CombinedFactor.EditComponent.Text = "";

            // When boundaries are edited on an open document, that document's localizer and its
            // GPS average elevation and scale factor are shown. No file is read in that case.
            if (JobActivity.m_EditBoundariesFlag && MainActivity.AppActivity.Document != null)
            {
                LoadCoordSys(MainActivity.AppActivity.Document.DocumentRefresher, MainActivity.AppActivity.Document.GpsSettings.AverageElevation,
                           MainActivity.AppActivity.Document.GpsSettings.ScaleFactor);
            }
            else
            {
                // Example: project "P1" gives CoordinateSystemPath/P1 plus
                // JobFolderSuffix/XPadCoordSys.prj.
                string xPadCoordSysFile = Path.Combine(JobActivity.CoordinateSystemPath, JobActivity.ProjectName + CommandLineInvoker.JobFolderSuffix, "XPadCoordSys.prj");
                if (File.Exists(xPadCoordSysFile))
                {
                    XDouble elevation, scale;
                    // If TryLoadCoordinates returns false, nothing is shown and the app-wide file
                    // is not tried. That file is used only when the job file does not exist.
                    if (m_DataFile.TryLoadCoordinates(JobActivity, xPadCoordSysFile, true, out elevation, out scale))
                    {
                        LoadCoordSys(m_DataFile, elevation, scale);
                    }
                }
                else
                {

                    xPadCoordSysFile = Path.Combine(MainActivity.AppDataFolder, "XPadCoordSys.prj");
                    if (File.Exists(xPadCoordSysFile))
                    {

                        XDouble elevation, scale;
                        if (m_DataFile.TryLoadCoordinates(JobActivity, xPadCoordSysFile, true, out elevation, out scale))
                        {
                            // Whatever the app-wide file held, elevation becomes 0 and scale
                            // becomes 1, both marked as present. All three numeric fields then
                            // stay visible.
                            elevation.IsValue = true;
                            elevation.Value = 0.0;
                            scale.IsValue = true;
                            scale.Value = 1.0;
                            LoadCoordSys(m_DataFile, elevation, scale);
                        }
                    }
                }
            }
            return view;
        }

        // ================================================================================
        private void FillProjectionsLists()
        {
            int iIndex;
            string cLine;
            for (int i = 0; i < ListProjections.Count; i++)
            {
                cLine = ListProjections[i];
                // IndexOf finds the first '='. So "A=B=C" stores "A" in EPSGList and "B=C" in
                // ProjCodexList, and a line starting with '=' stores an empty key.
                iIndex = cLine.IndexOf('=');
                if (iIndex >= 0)
                {
                    EPSGList.Add(cLine.Substring(0, iIndex));
                    ProjCodexList.Add(cLine.Substring(iIndex + 1));
                }
            }
        }
        // ================================================================================
        private void LoadCoordSys(CoordinateLocalizer dataFile, MIRITIA.Core.XDouble Elevation, MIRITIA.Core.XDouble MapFactor)
        {
            if (dataFile != null)
            {
                int iIndex;
                if (dataFile.HorizontalMode == XPAD.CoordSystems.LocalizationHorizMode.Projection)
                {
                    if (dataFile.ActiveCoordSystem != null)
                    {
                        // In Projection mode, a system with no ActiveCoordSystem, or with a Name
                        // of 8 characters or fewer, leaves the EPSG, material, datum and ellipsoid
                        // fields blank.
                        if (dataFile.ActiveCoordSystem.Name.Length > 8)
                        {
                            // Matches the codex by ArrayList.IndexOf, which takes the first equal
                            // entry and returns -1 when none is found. A miss leaves the material
                            // field blank.
                            iIndex = ProjCodexList.IndexOf(dataFile.ActiveCoordSystem.ProjectionCodex);
                            Prp_EPSGValue.EditComponent.Text = dataFile.ActiveCoordSystem.Name;
                            if ((iIndex >= 0) && (iIndex < EPSGList.Count))
                            {
                                PaEPSGMaterial.EditComponent.Text = (string)EPSGList[iIndex];
                            }
                            else
                            {
                                PaEPSGMaterial.EditComponent.Text = "";
                            }
                            Prj_Datum.EditComponent.Text = dataFile.ActiveCoordSystem.Datum.Name;
                            Prj_Ellipsoid.EditComponent.Text = dataFile.ActiveCoordSystem.Ellipsoid.Name;
                        }
                    }
                }
                else
                {
                    // In any other horizontal mode, the EPSG field shows the mode's label. The
                    // projection-only fields become Invisible, which keeps their layout space.
                    Prp_EPSGValue.EditComponent.Text = dataFile.GetHorizontalLabel(dataFile.HorizontalMode);
                    PaEPSGMaterial.Visibility = Android.Views.ViewStates.Invisible;
                    Prj_Datum.Visibility = Android.Views.ViewStates.Invisible;
                    Prj_Ellipsoid.Visibility = Android.Views.ViewStates.Invisible;
                }

                // The vertical mode's label goes into the zone field in every case.
                Prp_UTMZone.EditComponent.Text = dataFile.GetVerticalLabel(dataFile.VerticalMode);
                if (Elevation.IsValue)
                {
                    // Numbers are shown with eight fixed decimals using nfs.nfi, e.g. 1.5 becomes
                    // "1.50000000".
                    Prp_Elevation.EditComponent.Text = Elevation.Value.ToString("0.00000000", nfs.nfi);
                }
                else
                {
                    Prp_Elevation.Visibility = ViewStates.Invisible;
                }
                if (MapFactor.IsValue)
                {
                    Prp_MapFactor.EditComponent.Text = MapFactor.Value.ToString("0.00000000", nfs.nfi);
                }
                else
                {
                    Prp_MapFactor.Visibility = ViewStates.Invisible;
                }
                // The combined factor appears when at least one input is present. Example: no
                // elevation and map factor 0.9996 gives 0.9996.
                if (Elevation.IsValue || MapFactor.IsValue)
                {
                    Prp_CombinedFactor.EditComponent.Text = CalculaCombinedFactor(Elevation, MapFactor).ToString("0.00000000", nfs.nfi);
                    // The zone field's separator is hidden only when the combined field is shown.
                    Prp_UTMZone.Separator_Visibility = ViewStates.Invisible;
                }
                else
                {
                    Prp_CombinedFactor.Visibility = ViewStates.Invisible;
                }
            }
        }
        // ================================================================================
        private double CalculaCombinedFactor(XDouble ElevationValue, XDouble MapFactorValue)
        {
            // Starts at 1.0, so a missing input leaves the product unchanged. With both inputs
            // missing the result stays 1.0, but LoadCoordSys does not call this method in that
            // case.
            double CombFactorValue = 1.0;
            if (ElevationValue.IsValue)
            {
                // The elevation is passed on as a new XDouble built from its value. The result of
                // ComputeDeflection multiplies the running factor.
                CombFactorValue *= TraverseCalculator.ComputeDeflection(new MIRITIA.Core.XDouble(ElevationValue.Value, false));
            }
            if (MapFactorValue.IsValue)
            {
                CombFactorValue *= MapFactorValue.Value;
            }
            return CombFactorValue;
        }
    }
}
