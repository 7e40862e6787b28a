/*
 * Shows the first volume in the open document's volume list in a two-tab screen: a Details list of
 * computed figures and a View of the surface. It also builds a printable report from those
 * figures. On start it computes the volume's triangles in a background waiting task when none
 * exist, refills ReportItems on the UI thread, and then notifies the Details adapter. The pager
 * adapter creates the two fragments and stores them in DetailsPage and ViewPage, which the
 * activity then uses for drawing and reporting. The report is built in a second waiting task from
 * an off-screen CAD snapshot plus ReportItems, and is saved only if that build succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Report;

using Surveying;
using XPAD.MAP;

using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace XPAD.Surfaces
{
    [Activity(Label = "dlgVolumeView")]
    public partial class dlgVolumeView : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        const short CADISO35MM = 0;
        const short CADISOA3 = 1;

        const short CCPORTRAIT = 0;
        const short CCLANDSCAPE = 1;
        const short CCLANDSCAPE_OPTICS = 2;

        /// <summary>
        /// Request code compared in OnActivityResult; only a result carrying this code is handed to
        /// dlgSelectMap.SetMap for the View page's map viewer.
        /// </summary>
        internal int MapRequestCode;

        /// <summary>
        /// Passed as the second argument of the size entry in the report menu built by OnReports.
        /// </summary>
        short m_nCADColoring;
        /// <summary>
        /// Passed with the orientation entry in OnReports and compared with m_nCADFormat to decide
        /// whether a report is landscape.
        /// </summary>
        short m_nCADPortraitLandscape;
        
        string[] m_TabsTitles;

        /// <summary>
        /// Set by TabPageAdapter, either when it creates the page or when the fragment manager
        /// restores it; stays null until the pager first asks for that tab.
        /// </summary>
        internal dlgVolumeView_DetailsFragment DetailsPage;
        internal dlgVolumeView_ViewFragment ViewPage;

        internal string[] Labels;

        internal CommandLineInvoker Document;

        /// <summary>
        /// Always the first entry of Document.VolumesList; OnCreate finishes the activity before
        /// this would be unset.
        /// </summary>
        internal TVolume Volume;
        /// <summary>
        /// Title/value rows shown by the Details page and reused, in the same order, as the body of
        /// the report header table.
        /// </summary>
        internal List<VolumeItem> ReportItems;

        /// <summary>
        /// Kept as a field because it is built in ExportReport but saved later in OnReportExported.
        /// </summary>
        XPADReport mReport;

        short m_nCADFormat;
        ReportExportType m_nReportType;
        RectangleD m_RectCADD;

        /// <summary>
        /// Holds the JPEG snapshot that the report's image cell reads; it stays open until
        /// mReport_OnAfterSave closes it once saving has finished.
        /// </summary>
        MemoryStream BitmapStream;
        
        /// <summary>
        /// Flipped by the second bottom-bar action; the bar shows button 1 as selected while this
        /// is true.
        /// </summary>
        internal bool IsToggleOn;

        public dlgVolumeView() : base(AppBarOptions.None)
        {
            IsToggleOn = false;
        }
        /// <summary>
        /// The layout and interface are built only when the document has at least one volume; with
        /// a null or empty list the activity finishes at once, so no other member runs against an
        /// unset Volume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Document = MainActivity.AppActivity.Document;

            if (Document.VolumesList != null)
            {
                if (Document.VolumesList.Count > 0)
                {
                    Volume = Document.VolumesList[0];

                    // Labels must be loaded before CreateInterface, since the title, bar buttons
                    // and tab titles all index into it.
                    Labels = LanguageManager.LoadStrings("AppStrings");
                    SetContentView(Resource.Layout.volume_view);

                    CreateInterface();
                }
                else
                {
                    Finish();
                }
            }
            else
            {
                Finish();
            }
        }
        /// <summary>
        /// Clears the volume triangles held by the document model and disposes whichever tab
        /// fragments were created. Either fragment may still be null if its tab was never
        /// instantiated.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Document.Model.ClearVolumesTriangles();

            if (DetailsPage != null)
                DetailsPage.Dispose();

            if (ViewPage != null)
                ViewPage.Dispose();
        }

        /// <summary>
        /// Only events from BottomBar are handled. Position 0 closes with Result.Ok, position 1
        /// toggles IsToggleOn and the selection highlight, and position 2 opens the report menu.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case 0: //Regresar a la anterior
                        SetResult(Result.Ok);
                        Finish();
                        break;
                    case 1:
                        IsToggleOn = !IsToggleOn;

                        if (IsToggleOn)
                        {
                            BottomBar.SetButtonSelected(1);
                        }
                        else
                        {
                            // Passing -1 clears the highlight instead of selecting a button index.
                            BottomBar.SetButtonSelected(-1); // no button selected
                        }

                        break;
                    case 2:

                        OnReports();

                        break;
                }
            }
        }

        /// <summary>
        /// A null data intent, such as a cancelled map picker, leaves the map unchanged.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == MapRequestCode)
            {
                if (data != null)
                {
                    // ViewPage is expected to exist here, because the map picker is started from
                    // the View tab.
                    dlgSelectMap.SetMap(data, ViewPage.mapViewer, Document);
                }
            }
        }

        /// <summary>
        /// Order matters here. ReportItems and the tabs must exist before the waiting task runs,
        /// because the task's callbacks touch ReportItems, ViewPage and DetailsPage.
        /// </summary>
        void CreateInterface()
        {
            ReportItems = new List<VolumeItem>();

            AppBar.Title = Labels[ktVolume] + " " + Volume.Label;

            // Adds three bottom-bar entries whose positions are the indices OnBarItemClicked and
            // OnPageSelected switch on.
            BottomBar.AddButton(new BottomBarButton());
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButtonWithImage(0, Labels[kmnView], ViewStates.Visible, -1);
            ((ToolBar)BottomBar).RegisterBarListener(this);
            
            CreateTabs();
            
            MIRITIA.Dialogs.WaitingDialogTask aTask = new MIRITIA.Dialogs.WaitingDialogTask(this, Labels[kmnView], Labels[ktLoading],
            (update, result) =>
            {
                try
                {
                    // Triangles are built only once per volume; a volume that already has
                    // triangles is shown as is.
                    if (Volume.Triangles.Count == 0)
                    {
                        Document.CreateVolumeTriangles(Volume);
                    }
                                        
                    // GetValues is posted to the UI thread because it rewrites the list the
                    // Details adapter reads; any exception there is swallowed so the task still
                    // reports success.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            GetValues();
                        }
                        catch
                        {
                        }
                    });
                    
                    if (ViewPage != null)
                    {
                        // ViewPage may not be created yet if the View tab has not been
                        // instantiated, hence the null check before zooming to the full extent.
                        ViewPage.cadView.ZoomAll(true);
                    }
                    return true;
                }
                catch
                {
                    // Any failure while building triangles makes the task return false, so the
                    // completion callback skips refreshing the Details adapter.
                    return false;
                }
            },
            (result) =>
            {
                // The adapter is notified only on success, after GetValues has refilled ReportItems
                // on the UI thread.
                if (result)
                {
                    if (DetailsPage != null)
                    {
                        if (DetailsPage.adapter != null)
                            DetailsPage.adapter.NotifyDataSetChanged();
                    }
                }
            });
            // The empty string only satisfies Execute's parameter list; the work above reads
            // everything from fields.
            aTask.Execute("");
        }

        /// <summary>
        /// Maps the volume's calculation mode to its display label. Prismoidal mode has two labels
        /// chosen by AutoAdjust, and any mode not listed here yields an empty string.
        /// </summary>
        string CalcOnVolumeModeString(TVolume volume)
        {
            if ((short)volume.Mode == VOLUME_MODE_2PLANES_SURFACE)
            {
                return Labels[SMSurface];
            }
            else if ((short)volume.Mode == VOLUME_MODE_PLANE_SURFACE)
            {
                return Labels[SMPointSurface];
            }
            else if ((short)volume.Mode == VOLUME_MODE_POINT_SURFACE)
            {
                return Labels[SMPointSurface];
            }
            else if ((short)volume.Mode == VOLUME_MODE_PRISMOIDAL)
            {
                if (volume.AutoAdjust)
                {
                    return Labels[kmnPrismoidalAb];
                }
                else
                {
                    return Labels[kmnPrismoidal];
                }
            }

            return "";
        }
        /// <summary>
        /// Rebuilds ReportItems from scratch. Clearing first means a second call never duplicates
        /// rows. Rows come in fixed sections: identity, volume, optional mass, total areas, cut
        /// areas and fill areas. Blank items separate the sections, and items built with an extra
        /// true argument act as section headings.
        /// </summary>
        void GetValues()
        {
            ReportItems.Clear();

            ReportItems.Add(new VolumeItem(Labels[konDate], true, Volume.Label));
            ReportItems.Add(new VolumeItem(Labels[ktGeom], true, CalcOnVolumeModeString(Volume)));
            ReportItems.Add(new VolumeItem(Labels[knSurface], true, Document.CAD3D.GetSurfaceName(Volume.ReferenceSurface)));

            // Only the two-planes and point modes add reference rows; two-planes adds one row
            // (level) and point mode adds two (point and level). Other modes add none.
            if ((short)Volume.Mode == VOLUME_MODE_2PLANES_SURFACE)
            {
                ReportItems.Add(new VolumeItem(Labels[kmnReferenceLevel], true, Document.Formatting.FormatHeight(Volume.ReferenceElevation)));
            }
            else if ((short)Volume.Mode == VOLUME_MODE_POINT_SURFACE)
            {
                ReportItems.Add(new VolumeItem(Labels[knPoint], true, Volume.ReferencePoint));
                ReportItems.Add(new VolumeItem(Labels[kmnReferenceLevel], true, Document.Formatting.FormatHeight(Volume.ReferenceElevation)));
            }

            ReportItems.Add(new VolumeItem());
            ReportItems.Add(new VolumeItem(Labels[ktVolume], true, "", true));
            ReportItems.Add(new VolumeItem(Labels[ktCut], true, Document.Formatting.FormatVolume(Volume.VolumeCut, true)));
            ReportItems.Add(new VolumeItem(Labels[ktFill], true, Document.Formatting.FormatVolume(Volume.VolumeFill, true)));

            // The corrected cut row appears only when VolumeCut2 differs from VolumeCut, so an
            // uncorrected volume shows a single cut figure.
            if (Volume.VolumeCut2 != Volume.VolumeCut)
            {
                ReportItems.Add(new VolumeItem(Labels[kmnCutCorrected], true, Document.Formatting.FormatVolume(Volume.VolumeCut2, true)));
            }

            // A specific weight of exactly 1 suppresses the mass section. Otherwise mass is volume
            // times weight, e.g. cut 100 with weight 1.5 gives "150 T".
            if (Volume.SpecificWeight != 1)
            {
                ReportItems.Add(new VolumeItem());
                ReportItems.Add(new VolumeItem(Labels[knMass], true, "", true));

                ReportItems.Add(new VolumeItem(Labels[ktCut], true, (Volume.VolumeCut * Volume.SpecificWeight).ToString(Common.nfs.nfi) + " T"));
                ReportItems.Add(new VolumeItem(Labels[ktFill], true, (Volume.VolumeFill * Volume.SpecificWeight).ToString(Common.nfs.nfi) + " T"));
            }

            ReportItems.Add(new VolumeItem());
            ReportItems.Add(new VolumeItem(Labels[konAreas], true, "", true));
            ReportItems.Add(new VolumeItem(Labels[knTotal], true, Document.Formatting.FormatArea(Volume.Area2D, true)));
            ReportItems.Add(new VolumeItem(Labels[kmnTotalDev], true, Document.Formatting.FormatArea(Volume.Area3D, true)));

            ReportItems.Add(new VolumeItem());
            ReportItems.Add(new VolumeItem(Labels[kmnCut], true, "", true));
            ReportItems.Add(new VolumeItem(Labels[knTotal], true, Document.Formatting.FormatArea(Volume.Area2DCut, true)));
            ReportItems.Add(new VolumeItem(Labels[kmnTotalDev], true, Document.Formatting.FormatArea(Volume.Area3DCut, true)));

            ReportItems.Add(new VolumeItem());
            ReportItems.Add(new VolumeItem(Labels[kmnFill], true, "", true));
            ReportItems.Add(new VolumeItem(Labels[knTotal], true, Document.Formatting.FormatArea(Volume.Area2DFill, true)));
            ReportItems.Add(new VolumeItem(Labels[kmnTotalDev], true, Document.Formatting.FormatArea(Volume.Area3DFill, true)));
        }

        /// <summary>
        /// Builds a two-entry menu of report options. Whatever index the user picks is stored in
        /// m_nCADFormat before GenerateReports runs, and GenerateReports then derives the page
        /// orientation from that index.
        /// </summary>
        void OnReports()
        {
            List<QuickAction> items = new List<QuickAction>();

            QuickAction qaction = new QuickAction(Labels[knCADSize], m_nCADColoring);
            qaction.ExistsSubMenu = true;
            items.Add(qaction);            

            qaction = new QuickAction(Labels[kmnOrientation], m_nCADPortraitLandscape);
            qaction.ExistsSubMenu = true;
            items.Add(qaction);

            Dialogs.DialogMenuList(this, Labels[knGenerateReport], items, false, true,
                              Resources.GetDimensionPixelSize(Resource.Dimension.list_popup_window_min_width),
                              (selected_item) =>
                              {
                                  // The selected index is cast to short and kept in a field so
                                  // ExportReport, running inside the waiting task, can read it.
                                  m_nCADFormat = (short)selected_item;

                                  GenerateReports();
                              });

        }
        /// <summary>
        /// Stores the chosen export type and then runs the same report generation path as the menu.
        /// </summary>
        void OnReportTypeSelected(int selectedItem)
        {
            m_nReportType = (ReportExportType)selectedItem;

            GenerateReports();
        }

        /// <summary>
        /// The first call builds an off-screen CAD view on the View page, and later calls reuse it.
        /// ExportReport snapshots this view, so it must exist before the task starts. ViewPage must
        /// already be non-null here.
        /// </summary>
        void GenerateReports()
        {
            if (ViewPage.landscapeCad == null)
            {
                // The off-screen view is a fixed square 200 dp on each side, converted to pixels
                // for both its layout parameters and its measure pass.
                int nSize2 = 200;
                ViewPage.landscapeCad = new MIRITIA.Cad.XCAD(this);
                ViewPage.landscapeCad.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
                ViewPage.landscapeCad.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
                ViewPage.landscapeCad.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
                ViewPage.landscapeCad.DistanceUnits = ViewPage.m_activity.Document.Formatting.DistanceUnits2.DistanceUnits;
                ViewPage.landscapeCad.OnCountTopoPoints += new MIRITIA.Cad.EventOnCountTopoPoints(ViewPage.cadOnCountTopoPoints);
                ViewPage.landscapeCad.CloseButton = false;

                // Each display option is a bit in CadConfig.CADOptions; a flag is on only when all
                // of its mask bits are set.
                ViewPage.landscapeCad.UseUniqueColor = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_COLORS_MONO) == CAD_COLORS_MONO;

                if (ViewPage.landscapeCad.UseUniqueColor)
                {
                    ViewPage.landscapeCad.UniqueColor = ViewPage.m_activity.Document.CadConfig.MonoColor;
                }

                ViewPage.landscapeCad.UseLinetypes = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_USE_LINETYPES) == CAD_USE_LINETYPES;
                ViewPage.landscapeCad.DisplayPointName = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_DISPLAY_POINTNAME) == CAD_DISPLAY_POINTNAME;
                ViewPage.landscapeCad.DisplayPointCode = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_DISPLAY_POINTCODE) == CAD_DISPLAY_POINTCODE;
                ViewPage.landscapeCad.DisplayPointElev = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_DISPLAY_POINTELEV) == CAD_DISPLAY_POINTELEV;
                ViewPage.landscapeCad.DisplayPointSymbol = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_DISPLAY_POINTSYMBOL) == CAD_DISPLAY_POINTSYMBOL;
                ViewPage.landscapeCad.DisplayPointDescription = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_DISPLAY_POINTDESCRIPTION) == CAD_DISPLAY_POINTDESCRIPTION;
                
                // Bold lines double the line width factor; without that bit it stays 1.
                if (((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_BOLD_LINES) == CAD_BOLD_LINES)
                {
                    ViewPage.landscapeCad.LineWidthFactor = 2;
                }
                else
                {
                    ViewPage.landscapeCad.LineWidthFactor = 1;
                }

                ViewPage.landscapeCad.HQDrawing = ((int)ViewPage.m_activity.Document.CadConfig.CADOptions & CAD_HIGH_QUALITY_DRAWING) == CAD_HIGH_QUALITY_DRAWING;
                // Turned off before ZoomAll so zooming to the full extent does not recompute the
                // view extents of this snapshot view.
                ViewPage.landscapeCad.ZoomAllRecalcExtView = false;

                ViewPage.landscapeCad.LayoutParameters = new ViewGroup.LayoutParams(Graphics.DPToPixel(this, nSize2), Graphics.DPToPixel(this, nSize2));
                ViewPage.landscapeCad.Measure(Graphics.DPToPixel(this, nSize2), Graphics.DPToPixel(this, nSize2));
                // Subscribed before ZoomAll so the regeneration caused by that zoom reaches the
                // View page's handler.
                ViewPage.landscapeCad.OnRegenDrawing += ViewPage.cadOnRegenLandscape;
                ViewPage.landscapeCad.ZoomAll(true);
            }

            // Landscape is chosen only when the stored menu index equals m_nCADPortraitLandscape.
            bool lLandscape = m_nCADFormat == m_nCADPortraitLandscape;

            Java.Lang.String[] args = new Java.Lang.String[] { new Java.Lang.String(lLandscape.ToString()) };

            // ExportReport runs as the task body and OnReportExported receives its result, so the
            // report is saved only after it has been built.
            MIRITIA.Dialogs.WaitingDialogTask aTask = new MIRITIA.Dialogs.WaitingDialogTask(this, Labels[knGenerateReport], Labels[ktLoading], ExportReport, OnReportExported);
            aTask.Execute(args);
        }

        /// <summary>
        /// Unsubscribes itself, so it runs at most once per subscription.
        /// </summary>
        private void cadOnAfterRegenTiles(object sender, EventArgs e)
        {
            ViewPage.cadView.OnAfterRegenDrawing -= cadOnAfterRegenTiles;
        }

        /// <summary>
        /// Builds the report in mReport and returns true if no exception occurred. Any exception is
        /// swallowed and leaves the result false, so OnReportExported skips saving. The method
        /// reads orientation from m_nCADFormat instead of from its arguments.
        /// </summary>
        bool ExportReport(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage update, params Java.Lang.String[] args)
        {
            bool lRes = false;

            try
            {                
                bool lLandscape = m_nCADFormat == m_nCADPortraitLandscape;

                // The report's thumbnail file is placed in the same folder as the document file.
                string xpadPath = Path.GetDirectoryName(Document.FileName);

                string mapPath = Path.Combine(xpadPath, CommandLineInvoker.XPADR_THUMBNAIL);

                mReport = new XPADReport(mapPath, "", XPAD.ImportExport.ShareFileActivity2.ShowShareFile);
                // Hooked before saving so BitmapStream is closed once the save completes.
                mReport.OnAfterSave += mReport_OnAfterSave;
                mReport.SetReportHeader(MainActivity.AppActivity.AppSettings.ReportSettings.Header, MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

                if (lLandscape)
                {
                    mReport.Orientation = ReportOrientation.Landscape;
                }
                else
                {
                    mReport.Orientation = ReportOrientation.Portrait;
                }

                // The snapshot comes from the off-screen CAD view built by GenerateReports. If no
                // bitmap is returned, the stream stays empty and is still passed to the header.
                var bitmap = ViewPage.landscapeCad.GetCurrentViewAsBitmap(false);
                BitmapStream = new MemoryStream();
                if (bitmap != null)
                {
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, BitmapStream);
                    // Rewinding is needed because Compress leaves the position at the end; without
                    // it the image cell would read no bytes.
                    BitmapStream.Position = 0;
                }

                AddReportHeader(mReport, lLandscape, BitmapStream);

                // Portrait reports contain only the header table; landscape ones add the
                // per-triangle elevation table.
                if (lLandscape)
                {
                    AddReportElevations(mReport);
                }

                lRes = true;
            }
            catch
            {

            }

            return lRes;
        }
        /// <summary>
        /// Saving runs in this completion callback, and only when ExportReport returned true.
        /// </summary>
        void OnReportExported(bool result)
        {
            if (result)
            {
                mReport.Save(this);
            }
        }
        /// <summary>
        /// Releases the snapshot stream after the report has been written; a null stream (no export
        /// yet) is skipped.
        /// </summary>
        private void mReport_OnAfterSave(object sender, EventArgs e)
        {
            if (BitmapStream != null)
            {
                BitmapStream.Close();
                BitmapStream.Dispose();
            }
        }
        /// <summary>
        /// Writes a fixed header (title, project, volume file name, export time) followed by one
        /// row per ReportItems entry. The preview image is placed beside the first item. Landscape
        /// uses shorter rows and a wider image: 250 and 2000 instead of 350 and 1000.
        /// </summary>
        void AddReportHeader(XPADReport mReport, bool bLandscape, MemoryStream stream)
        {
            ReportStyle RSNormal = mReport.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 9);
            RSNormal.StyleFont.Bold = true;

            ReportStyle RSLeft = mReport.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 9);
            ReportStyle RSRight = mReport.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 9);
            RSRight.StyleFont.Bold = true;

            int nextRowHeight = 350;
            int tableWidth = 1000;
            if (bLandscape)
            {
                nextRowHeight = 250;
                tableWidth = 2000;
            }

            mReport.AddRow(true, true);
            mReport.AddCell(ReportCellDataType.String, Labels[knVolumeData], RSRight, 9, 350, 4000, ReportCellBorder.None);

            mReport.AddRow(true, true);
            mReport.AddCell(ReportCellDataType.String, Labels[ktProject], RSNormal, nextRowHeight, 9, 4000, ReportCellBorder.None);

            mReport.AddRow(true, true);
            mReport.AddCell(ReportCellDataType.String, Labels[ktVolume], RSNormal, nextRowHeight, 9, 4000, ReportCellBorder.None);
            // The name shown is the document's file name without folder or extension, not the
            // volume label.
            mReport.AddCell(ReportCellDataType.String, Path.GetFileNameWithoutExtension(Document.FileName), RSLeft, nextRowHeight, 9, 4000, ReportCellBorder.None);

            mReport.AddRow(true, true);
            mReport.AddCell(ReportCellDataType.String, Labels[kmnExportedOn_], RSNormal, nextRowHeight, 9, 4000, ReportCellBorder.None);
            // Uses the device's current date and time at the moment the report is built.
            mReport.AddCell(ReportCellDataType.String, Common.DateToStringShort(DateTime.Now) + " " + Common.TimeToStringLong(DateTime.Now), RSLeft, nextRowHeight, 9, 4000, ReportCellBorder.None);

            mReport.AddRow(true, true);

            // Rows mirror ReportItems in order, so any change to GetValues changes the report body
            // as well.
            for (int i = 0; i < ReportItems.Count; i++)
            {
                mReport.AddRow(i == 0, true);

                // Items whose title and subtitle are both empty add a row with no cells, leaving a
                // blank gap between sections.
                if (ReportItems[i].Title.Length > 0 || ReportItems[i].Subtitle.Length > 0)
                {
                    // Highlighted items use the centred bold style, and the rest use the left
                    // style; the value cell is always centred bold.
                    if (ReportItems[i].IsHighlighted)
                    {
                        mReport.AddCell(ReportCellDataType.String, ReportItems[i].Title, RSNormal, nextRowHeight, 9, 1500, ReportCellBorder.None);
                    }
                    else
                    {
                        mReport.AddCell(ReportCellDataType.String, ReportItems[i].Title, RSLeft, nextRowHeight, 9, 1500, ReportCellBorder.None);
                    }

                    mReport.AddCell(ReportCellDataType.String, ReportItems[i].Subtitle, RSNormal, nextRowHeight, 9, 2500, ReportCellBorder.None);

                    // The image cell is added once, on the first item's row, and is given
                    // ReportItems.Count together with tableWidth.
                    if (i == 0)
                    {
                        // Imagen Vista preliminar
                        mReport.AddCell(ReportCellDataType.Image, stream, tableWidth, (uint)ReportItems.Count, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a table with one row per volume triangle. Each row holds three vertices of plan
        /// coordinates and elevation, followed by fill and cut areas (plan and 3D) and fill and cut
        /// volumes. The table ends with a totals row. Every row has 15 cells: 3 vertices × 3 values
        /// plus 6 figures. Heading, unit, spacer, data and total rows must keep that count in step.
        /// </summary>
        void AddReportElevations(XPADReport mReport)
        {
            uint nextRowHeight = 250;

            ReportStyle RSNormal = mReport.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center, 9);
            RSNormal.StyleFont.Bold = true;

            ReportStyle RSLeft = mReport.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 9);
            ReportStyle RSRight = mReport.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 9);

            mReport.AddRow(true, true);
            mReport.AddRow(true, true);

            // Coordinates of the three vertices
            for (int vertex = 0; vertex < 3; vertex++)
            {
                // Each vertex gets East/North or North/East headings depending on CoordOrderXY;
                // the data rows below follow the same rule, so headings and values stay aligned.
                if (Document.Formatting.CoordinateOptions.CoordOrderXY)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.CoordinateOptions.EastName, RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.CoordinateOptions.NorthName, RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.CoordinateOptions.NorthName, RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.CoordinateOptions.EastName, RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                mReport.AddCell(ReportCellDataType.String, Labels[kmnElev] + " " + Document.Formatting.CoordinateOptions.ElevName, RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            // Common.CR splits each area heading onto two lines, e.g. the fill label above the
            // total label.
            mReport.AddCell(ReportCellDataType.String, Labels[kmnFill] + Common.CR + Labels[knTotal], RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Labels[kmnFill] + Common.CR + Labels[kmnTotalDev], RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Labels[kmnCut] + Common.CR + Labels[knTotal], RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Labels[kmnCut] + Common.CR + Labels[kmnTotalDev], RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Labels[ktFill], RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Labels[ktCut], RSNormal, 9, nextRowHeight, 1000, ReportCellBorder.None);

            // Units
            mReport.AddRow(true, true);

            // Unit row: 9 length units for the coordinates and elevations, 4 squared units for the
            // areas and 2 cubed units for the volumes, 15 cells in all.
            for (int col = 0; col < 9; col++)
            {
                mReport.AddCell(ReportCellDataType.String, Maths.DistanceUnitToString(Document.Formatting.DistanceUnits2.DistanceUnits), RSLeft, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            for (int col = 0; col < 4; col++)
            {
                mReport.AddCell(ReportCellDataType.String, Maths.DistanceUnitToString(Document.Formatting.DistanceUnits2.DistanceUnits) + "2", RSLeft, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            for (int col = 0; col < 2; col++)
            {
                mReport.AddCell(ReportCellDataType.String, Maths.DistanceUnitToString(Document.Formatting.DistanceUnits2.DistanceUnits) + "3", RSLeft, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            mReport.AddRow(true, true);

            // Blank row of 15 empty cells separating the headings from the triangle rows.
            for (int col = 0; col < 15; col++)
            {
                mReport.AddCell(ReportCellDataType.String, "", RSLeft, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            // Running sums filled in the loop and printed in the totals row at the end.
            double TotalArea2DFill = 0;
            double TotalArea2DCut = 0;
            double TotalArea3DFill = 0;
            double TotalArea3DCut = 0;
            double TotalVolumeFill = 0;
            double TotalVolumeCut = 0;

            // Each triangle's figures are computed here from its three points, not read from the
            // stored volume totals.
            for (int i = 0; i < Volume.Triangles.Count; i++)
            {
                TVolumeTriangle Tri = (TVolumeTriangle)Volume.Triangles[i];

                mReport.AddRow(false, true);

                if (Document.Formatting.CoordinateOptions.CoordOrderXY)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point1.X, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point1.Y, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point1.Y, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point1.X, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                // A vertex without an elevation gets an empty cell, keeping the column count at
                // 15.
                if (Tri.Point1.Z.IsValue)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatHeight(Tri.Point1.Z.Value, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Document.Formatting.CoordinateOptions.CoordOrderXY)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point2.X, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point2.Y, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point2.Y, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point2.X, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Tri.Point2.Z.IsValue)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatHeight(Tri.Point2.Z.Value, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Document.Formatting.CoordinateOptions.CoordOrderXY)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point3.X, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point3.Y, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point3.Y, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatAngle(Tri.Point3.X, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Tri.Point3.Z.IsValue)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatHeight(Tri.Point3.Z.Value, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                double VolumeFill = 0;
                double VolumeCut = 0;
                double Area2DFill = 0;
                double Area3DFill = 0;
                double Area2DCut = 0;
                double Area3DCut = 0;
                double Z1 = Tri.Point1.Z.Value;
                double Z2 = Tri.Point2.Z.Value;
                double Z3 = Tri.Point3.Z.Value;
                // Plan area from the shoelace formula times the mean of the three elevations. For
                // (0,0), (2,0), (0,2) the area is 0.5 × |4| = 2. With elevations 1, 2, 3 the mean
                // is 2, giving 4; with all −3 it gives −6. The absolute value applies only to the
                // area, so the sign comes from the mean elevation.
                double TriVolume = 0.5 * Math.Abs(Tri.Point1.X * (Tri.Point2.Y - Tri.Point3.Y) + Tri.Point2.X * (Tri.Point3.Y - Tri.Point1.Y) + Tri.Point3.X * (Tri.Point1.Y - Tri.Point2.Y)) * (Z1 + Z2 + Z3) / 3;

                // A positive prism counts as cut and a negative one as fill, using its magnitude;
                // in the example, 4 becomes cut and −6 becomes fill 6. Zero adds nothing to either
                // side. The triangle's 2D and 3D areas go to the same side as its volume.
                if (TriVolume > 0)
                {
                    VolumeFill = 0;
                    VolumeCut = TriVolume;
                    Area2DFill = 0;
                    Area3DFill = 0;
                    Area2DCut = Tri.Area2D();
                    Area3DCut = Tri.Area3D();
                }
                else if (TriVolume < 0)
                {
                    VolumeCut = 0;
                    VolumeFill = Math.Abs(TriVolume);
                    Area2DFill = Tri.Area2D();
                    Area3DFill = Tri.Area3D();
                    Area2DCut = 0;
                    Area3DCut = 0;
                }
                else
                {
                    VolumeCut = 0;
                    VolumeFill = 0;
                    Area2DFill = 0;
                    Area3DFill = 0;
                    Area2DCut = 0;
                    Area3DCut = 0;
                }

                // Totals include every triangle; zero-valued triangles add nothing.
                TotalArea2DFill += Area2DFill;
                TotalArea3DFill += Area3DFill;
                TotalArea2DCut += Area2DCut;
                TotalArea3DCut += Area3DCut;
                TotalVolumeFill += VolumeFill;
                TotalVolumeCut += VolumeCut;

                // Zero figures are printed as empty cells, so each row shows only its own side,
                // cut or fill.
                if (Area2DFill != 0)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(Area2DFill, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Area3DFill != 0)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(Area3DFill, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Area2DCut != 0)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(Area2DCut, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (Area3DCut != 0)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(Area3DCut, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (VolumeFill != 0)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatVolume(VolumeFill, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }

                if (VolumeCut != 0)
                {
                    mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatVolume(VolumeCut, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
                else
                {
                    mReport.AddCell(ReportCellDataType.String, "", RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
                }
            }

            // Blank row of 15 empty cells between the triangle rows and the totals.
            mReport.AddRow(true, true);

            for (int col = 0; col < 15; col++)
            {
                mReport.AddCell(ReportCellDataType.String, "", RSLeft, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            //Total
            mReport.AddRow(true, true);

            // Nine empty cells pad the totals past the coordinate columns so the six sums line up
            // under their headings.
            for (int col = 0; col < 9; col++)
            {
                mReport.AddCell(ReportCellDataType.String, "", RSLeft, 9, nextRowHeight, 1000, ReportCellBorder.None);
            }

            mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(TotalArea2DFill, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(TotalArea3DFill, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(TotalArea2DCut, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatArea(TotalArea3DCut, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatVolume(TotalVolumeFill, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
            mReport.AddCell(ReportCellDataType.String, Document.Formatting.FormatVolume(TotalVolumeCut, true), RSRight, 9, nextRowHeight, 1000, ReportCellBorder.None);
        }

        /// <summary>
        /// Button 1 (the toggle) is hidden on the Details tab and shown on the View tab; other page
        /// indices leave it as it is.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            if (iPage == 0)
            {
                ((ToolBar)BottomBar).SetButtonVisibility(1, ViewStates.Gone);
            }
            else if (iPage == 1)
            {
                ((ToolBar)BottomBar).SetButtonVisibility(1, ViewStates.Visible);
            }
        }
        public void OnPageScrolled(int p0, float p1, int p2)
        {

        }
        public void OnPageScrollStateChanged(int p0)
        {

        }

        /// <summary>
        /// m_TabsTitles must be set before the adapter is attached, because the adapter's Count and
        /// titles read it.
        /// </summary>
        void CreateTabs()
        {
            m_TabsTitles = new string[] { Labels[kmnDetails], Labels[kmnView] };

            // The adapter receives the activity so it can store the fragments it creates in
            // DetailsPage and ViewPage.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

            PageControl = (ViewPager)FindViewById<AdvanceViewPager>(Resource.Id.pagerBaseTabForm);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;

            // The indicator forwards page changes to this activity, which drives OnPageSelected.
            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.indicatorBaseTabForm);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }

        /// <summary>
        /// Supplies the two tab fragments and their titles to the pager. The fragments are kept on
        /// the owning activity so its other methods can reach them.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// The owning activity, used for its fragment fields and tab titles.
            /// </summary>
            dlgVolumeView ColumnLabels;

            public TabPageAdapter(FragmentManager fm, dlgVolumeView activity) : base(fm)
            {
                ColumnLabels = activity;
            }
            /// <summary>
            /// Position 0 is the Details page and 1 is the View page, each created once and then
            /// reused from the activity's field. Any other position gets a new empty fragment.
            /// </summary>
            public override Fragment GetItem(int position)
            {
                Fragment fragment = null;

                switch (position)
                {
                    case 0:

                        if (ColumnLabels.DetailsPage == null)
                        {
                            ColumnLabels.DetailsPage = new dlgVolumeView_DetailsFragment(ColumnLabels);
                        }
                        fragment = ColumnLabels.DetailsPage;

                        break;
                    case 1:

                        if (ColumnLabels.ViewPage == null)
                        {
                            ColumnLabels.ViewPage = new dlgVolumeView_ViewFragment(ColumnLabels);
                        }
                        fragment = ColumnLabels.ViewPage;

                        break;
                    default:
                        fragment = new Fragment();
                        break;
                }

                return fragment;
            }

            /// <summary>
            /// A page that the fragment manager restores (after a rotation) does not pass through
            /// GetItem, so its field is set here to the instance the pager uses.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                Java.Lang.Object item = base.InstantiateItem(container, position);
                if (item is dlgVolumeView_DetailsFragment) ColumnLabels.DetailsPage = (dlgVolumeView_DetailsFragment)item;
                else if (item is dlgVolumeView_ViewFragment) ColumnLabels.ViewPage = (dlgVolumeView_ViewFragment)item;
                return item;
            }

            /// <summary>
            /// Equals the number of tab titles, two as set in CreateTabs, so the pager never
            /// requests the default case.
            /// </summary>
            public override int Count
            {
                get
                {
                    return ColumnLabels.m_TabsTitles.Length;
                }
            }

            /// <summary>
            /// The modulo wraps the index, e.g. position 3 with two titles gives title 1, and the
            /// result is upper-cased.
            /// </summary>
            public string GetTitle(int position)
            {
                return ColumnLabels.m_TabsTitles[position % ColumnLabels.m_TabsTitles.Length].ToUpper();
            }

            /// <summary>
            /// Every tab is reported as visible.
            /// </summary>
            public bool IsVisible(int position)
            {
                return true;
            }
        }
    }
}
