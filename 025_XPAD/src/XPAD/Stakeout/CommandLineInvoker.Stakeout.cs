namespace Surveying
{
    /// <summary>
    /// The job's record file and road axes under the names that the stakeout and road screens
    /// write their records to and read the axes from.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public RecordFile Connection { get { return reader; } }
        public RecordFile SettingsFile { get { return reader; } }
        public RecordFile AppFile { get { return reader; } }
        public RecordFile ConfigurationFilename { get { return reader; } }
        public RecordFile ProjectDatabase { get { return reader; } }
        public RecordFile m_LiteDatabaseXPad { get { return reader; } }
        public RecordFile ConfigFile { get { return reader; } }
        public RecordFile FieldDB { get { return reader; } }
        public RecordFile ApplicationDatabase { get { return reader; } }
        public RecordFile DefPath { get { return reader; } }
        public RecordFile ProjectPath { get { return reader; } }
        public RecordFile Instance { get { return reader; } }
        public RecordFile CurrentJob { get { return reader; } }
        public RecordFile CurrentService { get { return reader; } }
        public RecordFile WorkFolder { get { return reader; } }
        public RecordFile StorageManager { get { return reader; } }
        public XPAD.Roads.TAxisList ltrAxes { get { return Axis; } }
        /// <summary>The job's map settings (online or offline map, WMS servers) under the names the stakeout screens read them by.</summary>
        public XPAD.MAP.TMapsManager GeoReference { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager LayersManager { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager CurrentShowMapOnline { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager ReferenceGrid { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager ViewSettings { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager ConnectionSettings { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager MapData { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager ObjectData { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager ProjectManager { get { return MapSettings; } }
        /// <summary>The job's line types under the name the road and surface stakeout screens read them by.</summary>
        public LayerList Linetypes { get { return LineTypes; } }
        /// <summary>Off while the road manager runs an import that cannot be cancelled, on again after it.</summary>
        public bool bAcceptCancel = true;
        /// <summary>The section templates handed between the templates list and the template screen (the first is the one edited).</summary>
        public System.Collections.Generic.List<XPAD.Roads.SectionTemplate> TempSectionTemplates;
        public System.Collections.Generic.List<XPAD.Roads.SectionTemplate> m_templates { get { return TempSectionTemplates; } set { TempSectionTemplates = value; } }
        /// <summary>The surfaces picked on the surfaces screen; the surface stakeout stakes the first.</summary>
        public System.Collections.Generic.List<XPAD.Surfaces.TSurface> SurfaceCatalog { get { return ListSurfaceProperties; } set { ListSurfaceProperties = value; } }

        /// <summary>
        /// The road's cross section in hand: the one being staked out (set by the axis stakeout),
        /// else the one opened for editing; the cross-section dialog and the object stakeout read it.
        /// </summary>
        public XPAD.Roads.TCrossSection CurrentCrossSection;
        public XPAD.Roads.TCrossSection m_TempCrossSection { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection Data { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection ActiveStakeoutSurface { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection CurrentSection { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        public XPAD.Roads.TCrossSection CrossSection { get { return CurrentCrossSection; } set { CurrentCrossSection = value; } }
        /// <summary>
        /// Draws the job's survey (its drawing data and points) on a stakeout screen's plan view,
        /// under the screen's redraw; the screens call it under several names.
        /// </summary>
        public void DrawSurveyDrawing(MIRITIA.Cad.XCAD cad)
        {
            Survey.Regen(cad, new System.Collections.Generic.List<CadEntity>());
        }
        public void DisplayDrawing(MIRITIA.Cad.XCAD cad) { DrawSurveyDrawing(cad); }
        public void DrawDrawing(MIRITIA.Cad.XCAD cad) { DrawSurveyDrawing(cad); }
        public void DrawDrawingList(MIRITIA.Cad.XCAD cad) { DrawSurveyDrawing(cad); }
        public void DrawPointList(MIRITIA.Cad.XCAD cad) { DrawSurveyDrawing(cad); }

        /// <summary>Hands the job's survey to a stakeout screen's 3D view when the view loads its entities.</summary>
        public void AddSurveyToView3D(MIRITIA.Cad.GL3DRenderer renderer, System.Collections.Generic.List<MIRITIA.Cad.GLBasicEntity> entities)
        {
            Survey.RegenGL3DViewer(renderer, entities);
        }
        public void LoadGLEntities(MIRITIA.Cad.GL3DRenderer renderer, System.Collections.Generic.List<MIRITIA.Cad.GLBasicEntity> entities) { AddSurveyToView3D(renderer, entities); }

        /// <summary>Draws the survey's reference surface, when one is loaded, under the stakeout markup.</summary>
        public void DrawReferenceSurface(MIRITIA.Cad.XCAD cad, XPAD.Surfaces.TSurface surface)
        {
            if (surface != null)
                surface.Regen(cad, new System.Collections.Generic.List<CadEntity>());
        }
        public void DisplayReferenceSurvey(MIRITIA.Cad.XCAD cad, XPAD.Surfaces.TSurface surface) { DrawReferenceSurface(cad, surface); }
        public void AddReferenceSurface(MIRITIA.Cad.XCAD cad, XPAD.Surfaces.TSurface surface) { DrawReferenceSurface(cad, surface); }

        /// <summary>Gives a plan view the job's CAD display options, as the reference line stakeout sets them.</summary>
        public void LoadCADSettings(MIRITIA.Cad.XCAD cad)
        {
            XPAD.CAD.CADOptions options = CadConfig.CADOptions;
            cad.UseUniqueColor = (options & XPAD.CAD.CADOptions.UniqueColor) == XPAD.CAD.CADOptions.UniqueColor;
            if (cad.UseUniqueColor) cad.UniqueColor = CadConfig.MonoColor;
            cad.UseLinetypes = (options & XPAD.CAD.CADOptions.LineTypes) == XPAD.CAD.CADOptions.LineTypes;
            cad.DisplayPointName = (options & XPAD.CAD.CADOptions.ShowPointName) == XPAD.CAD.CADOptions.ShowPointName;
            cad.DisplayPointCode = (options & XPAD.CAD.CADOptions.ShowCode) == XPAD.CAD.CADOptions.ShowCode;
            cad.DisplayPointElev = (options & XPAD.CAD.CADOptions.ShowHeight) == XPAD.CAD.CADOptions.ShowHeight;
            cad.DisplayPointSymbol = (options & XPAD.CAD.CADOptions.ShowSymbol) == XPAD.CAD.CADOptions.ShowSymbol;
            cad.DisplayPointDescription = (options & XPAD.CAD.CADOptions.ShowDescription) == XPAD.CAD.CADOptions.ShowDescription;
            cad.HQDrawing = (options & XPAD.CAD.CADOptions.QualityMode) == XPAD.CAD.CADOptions.QualityMode;
        }

        /// <summary>
        /// The number of the survey's topo points inside a plan view's visible area, which the
        /// plan views ask for (XCAD.OnCountTopoPoints) to choose how detailed to draw points; the
        /// road screens' handlers ask under several names.
        /// </summary>
        public void CountTopoPointsInView(MIRITIA.Core.RectangleD view, out int count)
        {
            count = 0;
            foreach (CadEntity entity in Survey.TopoPoints)
            {
                if (!entity.Deleted && entity.IsInCurrentView(view))
                    count++;
            }
        }

        /// <summary>The number of the survey's topo points, wherever they lie.</summary>
        public void CountTopoPoints(out int count)
        {
            count = 0;
            foreach (CadEntity entity in Survey.TopoPoints)
            {
                if (!entity.Deleted)
                    count++;
            }
        }

        public void GetCurrentViewTopoPointsCount(MIRITIA.Core.RectangleD view, out int count) { CountTopoPointsInView(view, out count); }
        public void GetViewMode(MIRITIA.Core.RectangleD view, out int count) { CountTopoPointsInView(view, out count); }
        public void GetTopoPointsCount(out int count) { CountTopoPoints(out count); }
        public void GetDefaultMode(out int count) { CountTopoPoints(out count); }
        /// <summary>The job's formatters under the name the road axis drawing reads the superelevation and widening values with.</summary>
        public MeasurementSettings NumericFormat { get { return LineStore; } }
        /// <summary>The road profile drawing that the axis screen drops when the axis's elevation source is chosen again.</summary>
        public object m_2DModel;
}
}
