using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;

using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.GMaps;
using XPAD.Document;
using XPAD.Survey;
using Surveying;

namespace XPAD.Surfaces
{
    /// <summary>
    /// Classe pour superfície del terreny
    /// </summary>
    public partial class TSurface : CadRecord
    {
        /// <summary>
        /// Triangulos que se usan para corte y terraplen
        /// </summary>
        public EntityCollection Triangles;
        /// <summary>
        /// Alçada mínima dels punts de la superfície
        /// </summary>
        public double ElevationMin;
        /// <summary>
        /// Alçada màxima dels punts de la superfície
        /// </summary>
        public double ElevationMax;
        /// <summary>
        /// Estil del color
        /// </summary>
        public TColorStyle ColorStyle;
        /// <summary>
        /// Color de les entitats
        /// </summary>
        public short SurfaceColor;
        /// <summary>
        /// Estil de la superfície
        /// </summary>
        public TSurfaceStyle SurfaceStyle;
        /// <summary>
        /// Flag per indicar si s'han de dibuixar corbes de nivell
        /// </summary>
        public bool DrawContour;
        /// <summary>
        /// Color de les corbes de nivell
        /// </summary>
        public short ContourColor;
        /// <summary>
        /// Increment en alçades de les corbes de nivell
        /// </summary>
        public float ContourStep;
        /// <summary>
        /// Àrea de la projecció de la superfície sobre el plà XY
        /// </summary>
        public XDouble Area2D;
        /// <summary>
        /// Àrea real de la superfície
        /// </summary>
        public XDouble Area3D;
        /// <summary>
        /// Estil de la superfície que es faran les proximes regeneracions
        /// </summary>
        public static TSurfaceStyle CurrentSurfaceStyle;
        /// <summary>
        /// Estil de color de les proximes regeneracions
        /// </summary>
        public static TColorStyle CurrentColorStyle;
        /// <summary>
        /// Color de la superfície per les proximes regeneracions
        /// </summary>
        public static short CurrentSurfaceColor;
        /// <summary>
        /// Dibuixar corbes de nivell per les proximes regeneracions
        /// </summary>
        public static bool CurrentDrawContour;
        /// <summary>
        /// Color de les corbes de nivell per les proximes regeneracions
        /// </summary>
        public static short CurrentContourColor;
        /// <summary>
        /// Increment en alçades de les corbes de nivell per les proximes regeneracions
        /// </summary>
        public static float CurrentContourStep;
        /// <summary>
        /// Límits de la superfície en el pla XY
        /// </summary>
        public MIRITIA.Core.RectangleD Boundary;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private int i_index_y_slices;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private int i_index_x_slices;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private double d_index_slice_side;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private double d_index_min_x;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private double d_index_min_y;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private int i_index_last_triangle;
        /// <summary>
        /// Indexació per millorar l'agilitat en els càlculs
        /// </summary>
        private LinkedList<int>[][] MyIndex;
        #region Constructors
        /// <summary>
        /// Crea una superfície al document indicat amb el nom indicat
        /// </summary>
        /// <param name="doc">Apuntador al document</param>
        /// <param name="sName">Nom de la superfície</param>
        public TSurface(CommandLineInvoker doc, string sName)
            : base(doc, sName, SubDocumentType.TTopoSurfaceType)
        {
            Triangles = new EntityCollection();
            ClearAll();
        }
        static TSurface()
        {
            CurrentSurfaceStyle = TSurfaceStyle.Triangles;
            CurrentColorStyle = TColorStyle.ColorProperty;
            CurrentSurfaceColor = (Int16)ResourceIds.GetInt(256893);
            CurrentDrawContour = false;
            CurrentContourColor = (Int16)ResourceIds.GetInt(256901);
            CurrentContourStep = ResourceIds.GetSingle(256905);
        }
        #endregion Constructors
        /// <summary>
        /// Inicialitza tots els camps de l'element
        /// </summary>
        public override void ClearAll()
        {
            base.ClearAll();
            Triangles.Clear();
            ElevationMin = 0.0f;
            ElevationMax = 0.0f;
            ColorStyle = TColorStyle.ColorProperty;
            SurfaceColor = (Int16)ResourceIds.GetInt(254485);
            SurfaceStyle = TSurfaceStyle.Triangles;
            DrawContour = false;
            ContourColor = (Int16)ResourceIds.GetInt(254497);
            ContourStep = ResourceIds.GetSingle(254501);
            Area2D.IsValue = false;
            Area2D.Value = 0.0f;
            Area3D.IsValue = false;
            Area3D.Value = 0.0f;
            Boundary = new RectangleD();
            DestroyIndex();
        }
        /// <summary>
        /// Carrega la informació de el document de la Base de Dades indicat a partir
        /// de la posició indicada
        /// </summary>
        /// <param name="db">Apuntador al document</param>
        /// <param name="iPos">Posició on comença la informació als fitxers</param>
        /// <param name="iVersion">Versió del document càrregat</param>
        public override void Load(RecordFile db, long iPos, UInt16 iVersion)
        {
            base.Load(db, iPos, iVersion);
            ElevationMin = db.ReadDouble();
            ElevationMax = db.ReadDouble();
            ColorStyle = (TColorStyle)db.ReadShort();
            SurfaceColor = db.ReadShort();
            SurfaceStyle = (TSurfaceStyle)db.ReadShort();
            DrawContour = db.ReadBool();
            ContourColor = db.ReadShort();
            ContourStep = db.ReadFloat();
            Area2D = db.ReadXDouble();
            Area3D = db.ReadXDouble();
            // Files from before version 309 hold no boundary. It is left as ClearAll set it.
            if (iVersion >= 309)
            {
                Boundary.X1 = db.ReadDouble();
                Boundary.Y1 = db.ReadDouble();
                Boundary.X2 = db.ReadDouble();
                Boundary.Y2 = db.ReadDouble();
            }
        }
        /// <summary>
        /// Desa la informació de l'element en el document de la Base de Dades indicat
        /// </summary>
        /// <param name="db">Apuntador al document</param>
        public override void Save(RecordFile db)
        {
            // A new record is appended and must get a positive offset. An existing one is
            // rewritten only if the edit can be opened.
            bool bNeedSave = false;
            lock (db.SyncRoot)
            {
                if (Offset == 0)
                {
                    if (RecordId == 0) RecordId = db.IncrementCounter();
                    Offset = db.AppendRecord((Int16)SubDocumentType.TTopoSurfaceType, (UInt16)ResourceIds.GetInt(254549), (UInt32)ResourceIds.GetInt(254553));
                    bNeedSave = (Offset > 0);
                }
                else bNeedSave = db.TryBeginEdit(Offset);
                if (bNeedSave)
                {
                    // Areas and extremes are recomputed before writing whenever an area was
                    // invalidated, for example by ResetArea after a rebuild.
                    if (!Area2D.IsValue || !Area3D.IsValue)
                    {
                        CalculateArea();
                        CalculateMinMaxElevations();
                    }
                    // Write order must match Load: base fields, then elevations, styles, contour
                    // settings, areas and the boundary rectangle.
                    db.Write(RecordId);
                    db.Write((Int16)SubType);
                    db.WriteString(Label);
                    db.Write(IsSelected);

                    db.Write(ElevationMin);
                    db.Write(ElevationMax);
                    db.Write((Int16)ColorStyle);
                    db.Write(SurfaceColor);
                    db.Write((Int16)SurfaceStyle);
                    db.Write(DrawContour);
                    db.Write(ContourColor);
                    db.Write(ContourStep);
                    db.Write(Area2D);
                    db.Write(Area3D);
                    db.Write(Boundary.X1);
                    db.Write(Boundary.Y1);
                    db.Write(Boundary.X2);
                    db.Write(Boundary.Y2);

                    db.CommitRecord();
                }
                // Triangle colours are rewritten on every save in either cut/fill style, even when
                // the header itself was not saved.
                if (ColorStyle == TColorStyle.CutAndFill || ColorStyle == TColorStyle.CutAndFill_old) SaveColorAsCutFill(db, ColorStyle);
            }
        }
        /// <summary>
        /// Fixa els paràmetres de regeneració a partir dels últims que es van fer servir
        /// </summary>
        /// <param name="cad">Apuntador a la superfície de dibuix</param>
        /// <param name="lstDisplayList">Llista d'elements que es dibuixaran</param>
        public override void Regen(XCAD cad, List<CadEntity> lstDisplayList)
        {
            // Each regen publishes this surface's style in the static Current fields before its
            // triangles draw, presumably so the triangles read it from there.
            CurrentSurfaceStyle = SurfaceStyle;
            CurrentSurfaceColor = SurfaceColor;
            CurrentColorStyle = ColorStyle;
            CurrentDrawContour = DrawContour;
            CurrentContourColor = ContourColor;
            CurrentContourStep = ContourStep;
            Triangles.Regen(OwnerDocument, cad, lstDisplayList);
        }
        /// <summary>
        /// Regeneramos los datos de la polyline en el Google Map indicado
        /// </summary>
        /// <param name="map">GMaps</param>
        /// <param name="bounds">Límites de la vista actual del GMaps</param>
        public override void RegenGoogleMap(Android.Gms.Maps.GoogleMap map, ref Android.Gms.Maps.Model.LatLngBounds.Builder bounds)
        {
            CurrentSurfaceStyle = SurfaceStyle;
            CurrentSurfaceColor = SurfaceColor;
            CurrentColorStyle = ColorStyle;
            CurrentDrawContour = DrawContour;
            CurrentContourColor = ContourColor;
            CurrentContourStep = ContourStep;
            Triangles.RegenGoogleMap(OwnerDocument, map, ref bounds);
        }

        /// <summary>
        /// Refrescamos la entidad en el visualizador GL3D indicada
        /// </summary>
        /// <param name="renderer">Visualizador GL3D</param>
        /// <param name="lstEntities">Visualizador GL3D</param>
        public override void RegenGL3DViewer(GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            CurrentSurfaceStyle = SurfaceStyle;
            CurrentSurfaceColor = SurfaceColor;
            CurrentColorStyle = ColorStyle;
            CurrentDrawContour = DrawContour;
            CurrentContourColor = ContourColor;
            CurrentContourStep = ContourStep;
            Triangles.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
        }
        /// <summary>
        /// Actualitzem l'element en mode de mapa Osm
        /// </summary>
        /// <param name="map">Controlador del mapa Osm</param>
        public override void RegenOsmMap(OsmMapViewer map)
        {
            CurrentSurfaceStyle = SurfaceStyle;
            CurrentSurfaceColor = SurfaceColor;
            CurrentColorStyle = ColorStyle;
            CurrentDrawContour = DrawContour;
            CurrentContourColor = ContourColor;
            CurrentContourStep = ContourStep;
            Triangles.RegenOsmMap(OwnerDocument, map);
        }

        /// <summary>
        /// Esborra de l'element gràfic l'objecte indicat
        /// </summary>
        /// <param name="data">Ithe objecte a esborrar</param>
        /// <returns></returns>
        public override bool RemoveItem(CadEntity data)
        {
            return Triangles.Remove(data);
        }
        /// <summary>
        /// Busca els valors màxim i mínim de la superfície
        /// </summary>
        public void CalculateMinMaxElevations()
        {
            if (Triangles.Count > 0)
            {
                // The sentinels start inverted, so an empty surface leaves min above max and a
                // reversed boundary.
                ElevationMin = Int32.MaxValue;
                ElevationMax = Int32.MinValue;
                Boundary.X1 = Int32.MaxValue;
                Boundary.Y1 = Int32.MaxValue;
                Boundary.X2 = Int32.MinValue;
                Boundary.Y2 = Int32.MinValue;
                for (int i = 0; i < Triangles.Count; i++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    if (tri.Point1.Z.Value < ElevationMin) ElevationMin = tri.Point1.Z.Value;
                    if (tri.Point1.Z.Value > ElevationMax) ElevationMax = tri.Point1.Z.Value;
                    if (tri.Point2.Z.Value < ElevationMin) ElevationMin = tri.Point2.Z.Value;
                    if (tri.Point2.Z.Value > ElevationMax) ElevationMax = tri.Point2.Z.Value;
                    if (tri.Point3.Z.Value < ElevationMin) ElevationMin = tri.Point3.Z.Value;
                    if (tri.Point3.Z.Value > ElevationMax) ElevationMax = tri.Point3.Z.Value;
                    if (tri.Point1.X < Boundary.X1) Boundary.X1 = tri.Point1.X;
                    if (tri.Point1.Y < Boundary.Y1) Boundary.Y1 = tri.Point1.Y;
                    if (tri.Point1.X > Boundary.X2) Boundary.X2 = tri.Point1.X;
                    if (tri.Point1.Y > Boundary.Y2) Boundary.Y2 = tri.Point1.Y;
                    if (tri.Point2.X < Boundary.X1) Boundary.X1 = tri.Point2.X;
                    if (tri.Point2.Y < Boundary.Y1) Boundary.Y1 = tri.Point2.Y;
                    if (tri.Point2.X > Boundary.X2) Boundary.X2 = tri.Point2.X;
                    if (tri.Point2.Y > Boundary.Y2) Boundary.Y2 = tri.Point2.Y;
                    if (tri.Point3.X < Boundary.X1) Boundary.X1 = tri.Point3.X;
                    if (tri.Point3.Y < Boundary.Y1) Boundary.Y1 = tri.Point3.Y;
                    if (tri.Point3.X > Boundary.X2) Boundary.X2 = tri.Point3.X;
                    if (tri.Point3.Y > Boundary.Y2) Boundary.Y2 = tri.Point3.Y;
                    // Point4 affects only the XY boundary, not the elevation range.
                    if (tri.UsePoint4)
                    {
                        if (tri.Point4.X < Boundary.X1) Boundary.X1 = tri.Point4.X;
                        if (tri.Point4.Y < Boundary.Y1) Boundary.Y1 = tri.Point4.Y;
                        if (tri.Point4.X > Boundary.X2) Boundary.X2 = tri.Point4.X;
                        if (tri.Point4.Y > Boundary.Y2) Boundary.Y2 = tri.Point4.Y;
                    }
                }
            }
            else
            {
                ElevationMin = Int32.MaxValue;
                ElevationMax = Int32.MinValue;
                Boundary.X1 = Int32.MaxValue;
                Boundary.Y1 = Int32.MaxValue;
                Boundary.X2 = Int32.MinValue;
                Boundary.Y2 = Int32.MinValue;
            }
        }
        /// <summary>
        /// Elimina la instancia de la base de datos
        /// </summary>
        /// <param name="db">Base de datos</param>
        public override void Delete(RecordFile db)
        {
            db.AutoReopen = true;
            // Triangle deletes are attempted with auto-reopen on and errors ignored. The surface
            // record is deleted even if some triangles fail.
            try
            {
                for (int i = 0; i < Triangles.Count; i++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    tri.Delete(db);
                }
            }
            catch { }
            finally { db.AutoReopen = false; }
            base.Delete(db);
        }
        /// <summary>
        /// Calculem el volum amb referencia a una superfície horizontal després de tallar per la superfície
        /// </summary>
        /// <param name="doc">Document al qual afeigim el volum creat</param>
        /// <param name="sName">Nom del volum que es crearà</param>
        /// <param name="dRefElev">Altura horitzontal de la superfície de referència</param>
        /// <param name="pntRef">Punt de referència</param>
        /// <param name="dCutFactor">Factor d'esponjament pel que fa al desmunt</param>
        /// <param name="dWeight">Pes específic en pes (tones) per m3</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul</param>
        /// <returns></returns>
        public bool VolumeByRefElevation(CommandLineInvoker doc, string sName, double dRefElev, TTopoPoint pntRef, float dCutFactor, float dWeight, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            // While the calculation runs, the document's own exception handling is off and
            // failures are swallowed here. The method returns true whatever happens.
            doc.ManageException = false;
            try
            {
                TVolume vol = new TVolume(doc, sName);
                if (pntRef != null)
                {
                    vol.Mode = TVolumeCalculationMode.WithRefPoint;
                    vol.ReferencePoint = pntRef.PointName;
                    vol.ReferencePointID = pntRef.DataFlags;
                }
                else
                {
                    vol.Mode = TVolumeCalculationMode.WithRefElevation;
                    vol.ReferencePoint = "";
                    vol.ReferencePointID = 0;
                }
                vol.ReferenceSurface = RecordId;
                vol.ReferenceElevation = dRefElev;
                vol.CutFactor = dCutFactor;
                vol.FillFactor = 1.0f;
                vol.SpecificWeight = dWeight;
                vol.Save(doc.MyDocument);
                doc.Volumes.Add(vol);
                // A horizontal reference surface is described by three fixed non-collinear XY
                // positions, all at dRefElev. Only their shared elevation affects the plane.
                CalculateVolumeCutAndFill(doc, vol, new XYZPoint(200, 300, dRefElev, true),
                                                    new XYZPoint(250, 250, dRefElev, true),
                                                    new XYZPoint(250, 300, dRefElev, true),
                                                    OnSetProgressBar);

            }
            catch { }
            finally { doc.ManageException = true; }
            return true;
        }
        /// <summary>
        /// Calculem el volum amb referencia a una superfície horizontal després de tallar per la superfície
        /// </summary>
        /// <param name="doc">Document al qual afeigim el volum creat</param>
        /// <param name="vol">Volum que calcularem</param>
        /// <param name="p1">Punt 1</param>
        /// <param name="p2">Punt 2</param>
        /// <param name="p3">Punt 3</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul</param>
        private void CalculateVolumeCutAndFill(CommandLineInvoker doc, TVolume vol, XYZPoint p1, XYZPoint p2, XYZPoint p3, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            // Plane math runs relative to the first point, presumably to keep large survey
            // coordinates well conditioned. ResetOrigin in finally always restores the origin,
            // even when an exception is swallowed.
            Maths.SetOrigin(p1.X, p1.Y);
            try
            {
                if (vol.AutoAdjust)
                {
                    ///algoritmo a partir del tipo de modo
                    bool bFoundCut = false;
                    bool bFoundFill = false;
                    Int32 i = 0;
                    double dElevationBase = ElevationMin;
                    double dElevationTop = ElevationMax;
                    // The search starts with the plane's mean elevation at the midpoint of the
                    // surface's elevation range. It relies on ElevationMin and ElevationMax being
                    // current.
                    double dElevationAdjustment = (dElevationTop + dElevationBase) / 2.0f;
                    double dAverageElevationPoints = (p1.Z.Value + p2.Z.Value + p3.Z.Value) / 3.0f;
                    // This offset is added to all three points, which moves the plane vertically
                    // while keeping its tilt.
                    double dElevationAdjust = dElevationAdjustment - dAverageElevationPoints;
                    ArrayList lstTrianglesVol = new ArrayList();
                    do
                    {
                        i++;
                        vol.VolumeCut = 0.0f;
                        vol.VolumeFill = 0.0f;
                        vol.Area2D = 0.0f;
                        vol.Area3D = 0.0f;
                        vol.Area2DCut = 0.0f;
                        vol.Area3DCut = 0.0f;
                        vol.Area2DFill = 0.0f;
                        vol.Area3DFill = 0.0f;
                        double dA, dB, dC, dD;
                        Maths.CalcPlane(new XYZPoint(p1.X, p1.Y, p1.Z.Value + dElevationAdjust, true), new XYZPoint(p2.X, p2.Y, p2.Z.Value + dElevationAdjust, true), new XYZPoint(p3.X, p3.Y, p3.Z.Value + dElevationAdjust, true), out dA, out dB, out dC, out dD);
                        for (int c = 0; c < Triangles.Count; c++)
                        {
                            if (OnSetProgressBar != null) OnSetProgressBar((Int32)((c * 100) / Triangles.Count));
                            lstTrianglesVol.Clear();
                            TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[c];
                            /// intersección con el triángulo
                            double dVolumeCut, dVolumeFill, dArea2D, dArea3D, dAreaCut2D, dAreaCut3D, dAreaFill2D, dAreaFill3D;
                            IntersectAndVolume(tri, dA, dB, dC, dD, out dVolumeCut, out dVolumeFill, out dArea2D, out dArea3D, out dAreaCut2D, out dAreaCut3D, out dAreaFill2D, out dAreaFill3D, lstTrianglesVol);
                            vol.VolumeCut += dVolumeCut;
                            vol.VolumeFill += dVolumeFill;
                            vol.Area2D += dArea2D;
                            vol.Area3D += dArea3D;
                            vol.Area2DCut += dAreaCut2D;
                            vol.Area3DCut += dAreaCut3D;
                            vol.Area2DFill += dAreaFill2D;
                            vol.Area3DFill += dAreaFill3D;
                            // Split triangles are stored only on the pass after balance is first
                            // reached. Earlier passes only total volumes, so trial planes are
                            // never persisted.
                            if (bFoundCut)
                            {
                                for (int k = 0; k < lstTrianglesVol.Count; k++)
                                {
                                    TVolumeTriangle newtri = (TVolumeTriangle)lstTrianglesVol[k];
                                    newtri.SecondaryFlags = vol.RecordId;
                                    newtri.Save(doc.MyDocument);
                                    vol.Triangles.Add(newtri);
                                }
                            }
                        }
                        // Balance is reached when cut and fill differ by less than 0.1, or when
                        // the lower bound has converged to the trial elevation. Reaching it twice
                        // sets bFoundFill and ends the loop.
                        if (Math.Abs(vol.VolumeCut - vol.VolumeFill) < 0.1f || Math.Abs(dElevationBase - dElevationAdjustment) < 0.01f)
                        {
                            if (!bFoundCut)
                            {
                                bFoundCut = true;
                                // The reran pass keeps the same plane because the adjustment is
                                // not changed before continue. That pass collects the triangles at
                                // the balanced elevation.
                                continue;
                            }
                            else
                            {
                                bFoundFill = true;
                                continue;
                            }
                        }
                        // Bisection on elevation. More cut than fill moves the lower bound up to
                        // the trial elevation, otherwise the upper bound moves down; each step
                        // halves the interval.
                        if (vol.VolumeCut > vol.VolumeFill)
                        {
                            dElevationBase = dElevationAdjustment;
                            dElevationAdjustment = (dElevationBase + dElevationTop) / 2.0f;
                            dElevationAdjust = dElevationAdjustment - dAverageElevationPoints;
                        }
                        else
                        {
                            dElevationTop = dElevationAdjustment;
                            dElevationAdjustment = (dElevationBase + dElevationTop) / 2.0f;
                            dElevationAdjust = dElevationAdjustment - dAverageElevationPoints;
                        }
                    } while (!bFoundFill && i < 1000);

                    if (bFoundFill)
                    {
                        SetColorByCutFill(doc.MyDocument, vol);
                        vol.Save(doc.MyDocument);
                    }
                    else vol.ClearAll();
                }
                else
                {
                    double dA, dB, dC, dD;
                    Maths.CalcPlane(p1, p2, p3, out dA, out dB, out dC, out dD);
                    ArrayList lstTrianglesVol = new ArrayList();
                    for (int c = 0; c < Triangles.Count; c++)
                    {
                        if (OnSetProgressBar != null) OnSetProgressBar((Int32)((c * 100) / Triangles.Count));
                        lstTrianglesVol.Clear();
                        TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[c];
                        /// intersección con el triángulo
                        double dVolumeCut, dVolumeFill, dArea2D, dArea3D, dAreaCut2D, dAreaCut3D, dAreaFill2D, dAreaFill3D;
                        IntersectAndVolume(tri, dA, dB, dC, dD, out dVolumeCut, out dVolumeFill, out dArea2D, out dArea3D, out dAreaCut2D, out dAreaCut3D, out dAreaFill2D, out dAreaFill3D, lstTrianglesVol);
                        vol.VolumeCut += dVolumeCut;
                        vol.VolumeFill += dVolumeFill;
                        vol.Area2D += dArea2D;
                        vol.Area3D += dArea3D;
                        vol.Area2DCut += dAreaCut2D;
                        vol.Area3DCut += dAreaCut3D;
                        vol.Area2DFill += dAreaFill2D;
                        vol.Area3DFill += dAreaFill3D;
                        for (int k = 0; k < lstTrianglesVol.Count; k++)
                        {
                            TVolumeTriangle newtri = (TVolumeTriangle)lstTrianglesVol[k];
                            newtri.SecondaryFlags = vol.RecordId;
                            newtri.Save(doc.MyDocument);
                            vol.Triangles.Add(newtri);
                        }
                    }
                    SetColorByCutFill(doc.MyDocument, vol);
                    vol.Save(doc.MyDocument);
                }
            }
            catch { }
            finally { Maths.ResetOrigin(); }
        }
        /// <summary>
        /// Calculem l'intersecció i el seu volum al triangle d'una superfície 3D i el pla
        /// </summary>
        /// <param name="triangle">Triangle que volem tallar i calcular el volum</param>
        /// <param name="dA">coeficient A del pla escollit</param>
        /// <param name="dB">coeficient B del pla escollit</param>
        /// <param name="dC">coeficient C del pla escollit</param>
        /// <param name="dD">coeficient D del pla escollit</param>
        /// <param name="dVolumeCut">volum de desmunt creat</param>
        /// <param name="dVolumeFill">volum de terraplen creat</param>
        /// <param name="dArea2D">àrea en 2D de tots els triangles creats</param>
        /// <param name="dArea3D">àrea en 3D de tots els triangles creats</param>
        /// <param name="dAreaCut2D">àrea en 2D dels triangles creats de desmunt</param>
        /// <param name="dAreaCut3D">àrea en 3D dels triangles creats de desmunt</param>
        /// <param name="dAreaFill2D">àrea en 2D dels triangles creats de terraplén</param>
        /// <param name="dAreaFill3D">àrea en 3D dels triangles creats de terraplén</param>
        /// <param name="lstTrianglesVol">llista de triangles creada amb les intersecciones del plà indicat amb la superfície</param>
        public void IntersectAndVolume(TSurfaceTriangle triangle,
                                       double dA, double dB, double dC, double dD,
                                       out double dVolumeCut, out double dVolumeFill,
                                       out double dArea2D, out double dArea3D,
                                       out double dAreaCut2D, out double dAreaCut3D,
                                       out double dAreaFill2D, out double dAreaFill3D,
                                       ArrayList lstTrianglesVol)
        {
            dVolumeCut = 0.0f;
            dVolumeFill = 0.0f;
            dArea2D = 0.0f;
            dArea3D = 0.0f;
            dAreaCut2D = 0.0f;
            dAreaCut3D = 0.0f;
            dAreaFill2D = 0.0f;
            dAreaFill3D = 0.0f;
            lstTrianglesVol.Clear();

            // Signed plane distances of the three vertices, up to a scale. Their signs decide
            // which vertex, if any, is alone on one side of the plane.
            double d1 = dA * triangle.Point1.X + dB * triangle.Point1.Y + dC * triangle.Point1.Z.Value + dD;
            double d2 = dA * triangle.Point2.X + dB * triangle.Point2.Y + dC * triangle.Point2.Z.Value + dD;
            double d3 = dA * triangle.Point3.X + dB * triangle.Point3.Y + dC * triangle.Point3.Z.Value + dD;

            bool bAll = false;
            XYZPoint p = new XYZPoint(), q = new XYZPoint();
            // Here P3 lies alone on one side of the plane and P1 and P2 lie on the other. A vertex
            // exactly on the plane (distance 0) matches none of the three cases and the triangle
            // is handled whole.
            if (((d1 > 0.0f && d2 > 0.0f && d3 < 0.0f) || (d1 < 0.0f && d2 < 0.0f && d3 > 0.0f)))   // el P1 no está entre los P2 i P3
            {
                // Linear interpolation along P1-P3 at the zero of the signed distance. Example: d1
                // = 2 and d3 = -1 gives p = (P1*(-1) - P3*2)/(-3) = P1/3 + 2P3/3, one third of the
                // way from P3 to P1.
                p.X = (triangle.Point1.X * d3 - triangle.Point3.X * d1) / (d3 - d1);
                p.Y = (triangle.Point1.Y * d3 - triangle.Point3.Y * d1) / (d3 - d1);
                p.Z.IsValue = true;
                p.Z.Value = (triangle.Point1.Z.Value * d3 - triangle.Point3.Z.Value * d1) / (d3 - d1);

                q.X = (triangle.Point2.X * d3 - triangle.Point3.X * d2) / (d3 - d2);
                q.Y = (triangle.Point2.Y * d3 - triangle.Point3.Y * d2) / (d3 - d2);
                q.Z.IsValue = true;
                q.Z.Value = (triangle.Point2.Z.Value * d3 - triangle.Point3.Z.Value * d2) / (d3 - d2);
                // The split is used only when both crossing points fall on their edges. If not,
                // bAll stays false and the triangle is measured as a whole.
                if (Maths.PointInSegment(triangle.Point1, triangle.Point3, p) && Maths.PointInSegment(triangle.Point2, triangle.Point3, q))
                {
                    bAll = true;
                    TVolumeTriangle newtri;
                    // The lone vertex with p and q forms one side. The two triangles that follow
                    // tile the quadrilateral on the other side.
                    newtri = GenerateTriangle(triangle.Point3, p, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                    newtri = GenerateTriangle(triangle.Point1, p, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                    newtri = GenerateTriangle(triangle.Point1, triangle.Point2, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                }
            }
            else if ((d1 > 0.0f && d2 < 0.0f && d3 > 0.0f) || (d1 < 0.0f && d2 > 0.0f && d3 < 0.0f)) // el v2 no está entre los P1 i P3
            {
                p.X = (triangle.Point1.X * d2 - triangle.Point2.X * d1) / (d2 - d1);
                p.Y = (triangle.Point1.Y * d2 - triangle.Point2.Y * d1) / (d2 - d1);
                p.Z.IsValue = true;
                p.Z.Value = (triangle.Point1.Z.Value * d2 - triangle.Point2.Z.Value * d1) / (d2 - d1);

                q.X = (triangle.Point3.X * d2 - triangle.Point2.X * d3) / (d2 - d3);
                q.Y = (triangle.Point3.Y * d2 - triangle.Point2.Y * d3) / (d2 - d3);
                q.Z.IsValue = true;
                q.Z.Value = (triangle.Point3.Z.Value * d2 - triangle.Point2.Z.Value * d3) / (d2 - d3);
                if (Maths.PointInSegment(triangle.Point1, triangle.Point2, p) && Maths.PointInSegment(triangle.Point2, triangle.Point3, q))
                {
                    bAll = true;
                    TVolumeTriangle newtri;
                    newtri = GenerateTriangle(triangle.Point2, p, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                    newtri = GenerateTriangle(triangle.Point3, p, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                    newtri = GenerateTriangle(triangle.Point1, triangle.Point3, p, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                }
            }
            else if ((d1 < 0.0f && d2 > 0.0f && d3 > 0.0f) || (d1 > 0.0f && d2 < 0.0f && d3 < 0.0f))    // el v1 está solo y los otros dos son juntos por un mismo lado
            {
                p.X = (triangle.Point2.X * d1 - triangle.Point1.X * d2) / (d1 - d2);
                p.Y = (triangle.Point2.Y * d1 - triangle.Point1.Y * d2) / (d1 - d2);
                p.Z.IsValue = true;
                p.Z.Value = (triangle.Point2.Z.Value * d1 - triangle.Point1.Z.Value * d2) / (d1 - d2);

                q.X = (triangle.Point3.X * d1 - triangle.Point1.X * d3) / (d1 - d3);
                q.Y = (triangle.Point3.Y * d1 - triangle.Point1.Y * d3) / (d1 - d3);
                q.Z.IsValue = true;
                q.Z.Value = (triangle.Point3.Z.Value * d1 - triangle.Point1.Z.Value * d3) / (d1 - d3);
                if (Maths.PointInSegment(triangle.Point1, triangle.Point2, p) && Maths.PointInSegment(triangle.Point3, triangle.Point1, q))
                {
                    bAll = true;
                    TVolumeTriangle newtri;
                    newtri = GenerateTriangle(triangle.Point1, p, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                    newtri = GenerateTriangle(triangle.Point3, p, q, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                    newtri = GenerateTriangle(triangle.Point2, triangle.Point3, p, dA, dB, dC, dD, ref dVolumeCut, ref dVolumeFill, ref dArea2D, ref dArea3D, ref dAreaCut2D, ref dAreaCut3D, ref dAreaFill2D, ref dAreaFill3D);
                    if (newtri != null) lstTrianglesVol.Add(newtri);
                }
            }
            // No crossing, a vertex on the plane, or a failed edge check: the original triangle is
            // measured whole and coloured by whichever volume is positive.
            if (!bAll)  // Todo junto en este triángulo
            {
                TVolumeTriangle newtri = new TVolumeTriangle();
                newtri.Point1 = triangle.Point1;
                newtri.Point2 = triangle.Point2;
                newtri.Point3 = triangle.Point3;
                newtri.Volume(dA, dB, dC, dD, out dVolumeCut, out dVolumeFill, out dArea2D, out dArea3D, out dAreaCut2D, out dAreaCut3D, out dAreaFill2D, out dAreaFill3D);
                if (dVolumeCut > 0.0f)
                {
                    newtri.ColorIndex = (short)PlaneIntersectionType.Cut;
                }
                else if (dVolumeFill > 0.0f)
                {
                    newtri.ColorIndex = (short)PlaneIntersectionType.Fill;
                }
                else
                {
                    newtri.ColorIndex = (short)PlaneIntersectionType.None;
                }
                lstTrianglesVol.Add(newtri);
            }
        }
        /// <summary>
        /// Generem un triangle per a cal·lcular després el seu estat respecte del pla
        /// </summary>
        /// <param name="Point1">Punt 1</param>
        /// <param name="Point2">Punt 2</param>
        /// <param name="Point3">Punt 3</param>
        /// <param name="dA">coeficient A del pla</param>
        /// <param name="dB">coeficient B del pla</param>
        /// <param name="dC">coeficient C del pla</param>
        /// <param name="dD">coeficient D del pla</param>
        /// <param name="dVolumeCut">volum de desmunt acumulatiu</param>
        /// <param name="dVolumeFill">volum de terraplen acumulatiu</param>
        /// <param name="dArea2D">àrea 2D acumulativa</param>
        /// <param name="dArea3D">àrea 3D acumulativa</param>
        /// <param name="dAreaCut2D">àrea 2D acumulativa de desmunt</param>
        /// <param name="dAreaCut3D">àrea 3D acumulativa de desmunt</param>
        /// <param name="dAreaFill2D">àrea 2D acumulativa de terraplén</param>
        /// <param name="dAreaFill3D">àrea 3D acumulativa de terraplén</param>
        /// <returns></returns>
        private TVolumeTriangle GenerateTriangle(XYZPoint Point1, XYZPoint Point2, XYZPoint Point3,
            double dA, double dB, double dC, double dD,
            ref double dVolumeCut, ref double dVolumeFill,
            ref double dArea2D, ref double dArea3D,
            ref double dAreaCut2D, ref double dAreaCut3D,
            ref double dAreaFill2D, ref double dAreaFill3D)
        {
            double d = Maths.TriangleArea2D(Point1, Point2, Point3);
            // Slivers with zero projected area, for example when p or q coincides with a vertex,
            // are dropped. They add nothing to the totals and return null.
            if (d > 0.0f)
            {
                TVolumeTriangle newtri = new TVolumeTriangle();
                newtri.Point1 = Point1;
                newtri.Point2 = Point2;
                newtri.Point3 = Point3;
                double dVolCut, dVolFill, dAr2D, dAr3D, dAr2DCut, dAr3DCut, dAr2DFill, dAr3DFill;
                newtri.Volume(dA, dB, dC, dD, out dVolCut, out dVolFill, out dAr2D, out dAr3D, out dAr2DCut, out dAr3DCut, out dAr2DFill, out dAr3DFill);
                if (dVolCut > 0.0f)
                {
                    newtri.ColorIndex = (short)PlaneIntersectionType.Cut;
                }
                else if (dVolFill > 0.0f)
                {
                    newtri.ColorIndex = (short)PlaneIntersectionType.Fill;
                }
                else
                {
                    newtri.ColorIndex = (short)PlaneIntersectionType.None;
                }
                dVolumeCut += dVolCut;
                dVolumeFill += dVolFill;
                dArea2D += dAr2D;
                dArea3D += dAr3D;
                dAreaCut2D += dAr2DCut;
                dAreaCut3D += dAr3DCut;
                dAreaFill2D += dAr2DFill;
                dAreaFill3D += dAr3DFill;
                return newtri;
            }
            return null;
        }
        /// <summary>
        /// Calculem el volum de la superfície referit a un pla de referència
        /// </summary>
        /// <param name="doc">document al qual afegirem el volum que calcularem</param>
        /// <param name="sName">Nom del volum que calcularem</param>
        /// <param name="dCutFactor">factor d'esponjament relacionat amb el desmunt</param>
        /// <param name="dWeight">Pes específic només informatiu</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul cap al diàleg de progrés</param>
        /// <returns></returns>
        public bool VolumeStockPile(CommandLineInvoker doc, string sName, float dCutFactor, float dWeight, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            bool bRet = false;
            doc.ManageException = false;
            try
            {
                List<XYZPoint> lstBoundaryVertexes = new List<XYZPoint>();
                ArrayList lstBoundaryTriangles = new ArrayList();
                CalculateSurfacePerimeter(lstBoundaryVertexes, OnSetProgressBar);
                CalculateBoundarySurface(lstBoundaryVertexes, lstBoundaryTriangles);
                // A stockpile needs a base surface made from the surface's own perimeter. Without
                // one, nothing is created and false is returned.
                if (lstBoundaryTriangles.Count > 0)
                {
                    TVolume volume = new TVolume(doc, sName);
                    volume.ReferenceSurface = RecordId;
                    volume.Mode = TVolumeCalculationMode.StockPilesAndQuarries;
                    volume.Save(doc.MyDocument);
                    for (int i = 0; i < Triangles.Count; i++)
                    {
                        if (OnSetProgressBar != null) OnSetProgressBar((Int32)((i * 100) / Triangles.Count));
                        TSurfaceTriangle onTriangle = (TSurfaceTriangle)Triangles[i];
                        TSurfaceTriangle elevatedTriangle = new TSurfaceTriangle();
                        elevatedTriangle.Point1 = onTriangle.Point1;
                        elevatedTriangle.Point2 = onTriangle.Point2;
                        elevatedTriangle.Point3 = onTriangle.Point3;
                        elevatedTriangle.Point4 = onTriangle.Point4;
                        // The points are assigned, not cloned. Whether setting Z here also changes
                        // onTriangle depends on XYZPoint's semantics.
                        elevatedTriangle.Point1.Z.Value = SurfaceBoundaryElevation(lstBoundaryTriangles, onTriangle.Point1);
                        elevatedTriangle.Point2.Z.Value = SurfaceBoundaryElevation(lstBoundaryTriangles, onTriangle.Point2);
                        elevatedTriangle.Point3.Z.Value = SurfaceBoundaryElevation(lstBoundaryTriangles, onTriangle.Point3);
                        // Both prisms are measured down to one unit below the lowest point, so
                        // heights stay positive. Their difference is the volume between the
                        // perimeter base and the terrain.
                        double dVolume = elevatedTriangle.Volume(ElevationMin - 1);
                        dVolume = dVolume - onTriangle.Volume(ElevationMin - 1);
                        if (dVolume > 0.0f)
                        {
                            volume.VolumeFill += dVolume;
                            volume.Area2DFill += onTriangle.Area2D();
                            volume.Area3DFill += onTriangle.Area3D();
                        }
                        else
                        {
                            // A negative difference is counted as cut; the sign is dropped.
                            volume.VolumeCut += Math.Abs(dVolume);
                            volume.Area2DCut += onTriangle.Area2D();
                            volume.Area3DCut += onTriangle.Area3D();
                        }
                        volume.Area2D += onTriangle.Area2D();
                        volume.Area3D += onTriangle.Area3D();
                        TVolumeTriangle volTriangle = new TVolumeTriangle();
                        volTriangle.Point1 = onTriangle.Point1;
                        volTriangle.Point2 = onTriangle.Point2;
                        volTriangle.Point3 = onTriangle.Point3;
                        // Stores terrain minus base height, so SetColorByCutFill colours by
                        // thickness above or below the base.
                        volTriangle.Point1.Z.Value = volTriangle.Point1.Z.Value - elevatedTriangle.Point1.Z.Value;
                        volTriangle.Point2.Z.Value = volTriangle.Point2.Z.Value - elevatedTriangle.Point2.Z.Value;
                        volTriangle.Point3.Z.Value = volTriangle.Point3.Z.Value - elevatedTriangle.Point3.Z.Value;
                        volTriangle.SecondaryFlags = volume.RecordId;
                        volTriangle.Save(doc.MyDocument);
                        volume.Triangles.Add(volTriangle);
                    }
                    volume.CutFactor = dCutFactor;
                    volume.FillFactor = 1.0f;
                    volume.SpecificWeight = dWeight;
                    volume.ReferencePoint = "";
                    volume.ReferencePointID = 0;
                    volume.ReferenceElevation = 0.0f;
                    SetColorByCutFill(doc.MyDocument, volume);
                    volume.Save(doc.MyDocument);
                    doc.Volumes.Add(volume);
                    bRet = true;
                }
            }
            catch { }
            finally { doc.ManageException = true; }
            return bRet;
        }
        /// <summary>
        /// Obtenemos la altura estimada para un punto
        /// </summary>
        /// <param name="lstBoundaryTriangles"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private double SurfaceBoundaryElevation(ArrayList lstBoundaryTriangles, XYZPoint point)
        {
            // Points outside every base triangle get elevation 0.
            double d = 0.0f;
            for (int i = 0; i < lstBoundaryTriangles.Count; i++)
            {
                TSurfaceTriangle tri = (TSurfaceTriangle)lstBoundaryTriangles[i];
                if (tri.PointInTriangle(point))
                {
                    d = tri.PointElev(point);
                    break;
                }
            }
            return d;
        }
        /// <summary>
        /// Calcula los puntos que forman el perímetro de la superficie dada
        /// </summary>
        /// <param name="lstBoundaryVertexes">Lista de vértices del perímetro</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul</param>
        public void CalculateSurfacePerimeter(List<XYZPoint> lstBoundaryVertexes, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            try
            {
                lstBoundaryVertexes.Clear();
                List<XYZPoint> lstTempVertexes = new List<XYZPoint>();
                /*************************** Primera parte: Calculamos los lados del perímetro ******************************/
                for (int i = 0; i < Triangles.Count; i++)
                {
                    if (OnSetProgressBar != null) OnSetProgressBar((Int32)((i * 100) / Triangles.Count));
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    // Starts with all three edge bits set. ANDing with a single bit when a
                    // neighbour shares an edge clears every other bit.
                    tri.LineTypeIndex = 0xFF;
                    for (int k = 0; k < Triangles.Count; k++)
                    {
                        if (i == k) continue;
                        TSurfaceTriangle tri2 = (TSurfaceTriangle)Triangles[k];
                        if (tri2.SegmentInCommon(tri.Point1, tri.Point2))
                        {
                            // Shared edge P1-P2 leaves at most bit 2. Because each AND keeps only
                            // one bit, a triangle with two shared edges ends at 0. Only triangles
                            // with exactly one shared edge keep a bit that marks the two outer
                            // edges below.
                            tri.LineTypeIndex &= 2;
                        }
                        if (tri2.SegmentInCommon(tri.Point2, tri.Point3))
                        {
                            tri.LineTypeIndex &= 4;
                        }
                        if (tri2.SegmentInCommon(tri.Point3, tri.Point1))
                        {
                            tri.LineTypeIndex &= 1;
                        }
                    }
                }
                for (int i = 0; i < Triangles.Count; i++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    // (LineTypeIndex & 3) == 1 means bit 1 is set and bit 2 is clear. That pattern
                    // survives only from the AND with 1, which comes from sharing edge P3-P1. This
                    // check is O(n²) over all triangle pairs.
                    if ((tri.LineTypeIndex & 3) == 1)
                    {
                        lstTempVertexes.Add(tri.Point1);
                        lstTempVertexes.Add(tri.Point2);
                    }
                    if ((tri.LineTypeIndex & 6) == 2)
                    {
                        lstTempVertexes.Add(tri.Point2);
                        lstTempVertexes.Add(tri.Point3);
                    }
                    if ((tri.LineTypeIndex & 5) == 4)
                    {
                        lstTempVertexes.Add(tri.Point3);
                        lstTempVertexes.Add(tri.Point1);
                    }
                    tri.LineTypeIndex = 0;
                }
                // Seeds the chain with the first edge. An empty edge list throws here, and the
                // catch leaves lstBoundaryVertexes empty.
                lstBoundaryVertexes.Add(lstTempVertexes[0]);
                lstTempVertexes.RemoveAt(0);
                lstBoundaryVertexes.Add(lstTempVertexes[0]);
                lstTempVertexes.RemoveAt(0);
                XYZPoint pExtreme = lstBoundaryVertexes[0];
                for (int i = 0; i < lstTempVertexes.Count; )
                {
                    XYZPoint point1 = lstTempVertexes[i];
                    XYZPoint point2 = lstTempVertexes[i + 1];
                    // Follows the chain: the edge that touches the current end within 0.1 appends
                    // its other end, and the scan restarts from the beginning. Edges that never
                    // connect are left unused.
                    if (Maths.SamePoint(pExtreme, point1, 0.1f))
                    {
                        pExtreme = point2;
                        lstBoundaryVertexes.Add(point2);
                        lstTempVertexes.RemoveAt(i);
                        lstTempVertexes.RemoveAt(i);
                        i = 0;
                    }
                    else if (Maths.SamePoint(pExtreme, point2, 0.1f))
                    {
                        pExtreme = point1;
                        lstBoundaryVertexes.Add(point1);
                        lstTempVertexes.RemoveAt(i);
                        lstTempVertexes.RemoveAt(i);
                        i = 0;
                    }
                    else
                    {
                        i += 2;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Calcula una lista de triángulos a partir de un perímetro
        /// </summary>
        /// <param name="lstBoundaryVertexes">Lista de vértices del perímetro</param>
        /// <param name="lstBoundaryTriangles">Lista de triángulos que formarán el perímetro</param>
        public void CalculateBoundarySurface(List<XYZPoint> lstBoundaryVertexes, ArrayList lstBoundaryTriangles)
        {
            TriangleNet.IO.MeshData data = new TriangleNet.IO.MeshData();
            data.Points = new double[lstBoundaryVertexes.Count][];
            for (int i = 0; i < lstBoundaryVertexes.Count; i++)
            {
                XYZPoint point = lstBoundaryVertexes[i];
                data.Points[i] = new double[] { point.X, point.Y, point.Z.Value };
            }
            data.Segments = new int[lstBoundaryVertexes.Count][];
            for (int i = 0; i < lstBoundaryVertexes.Count; i++)
            {
                // The last vertex links back to the first, which closes the perimeter polygon.
                if (i == lstBoundaryVertexes.Count - 1) data.Segments[i] = new int[] { i, 0 };
                else                                    data.Segments[i] = new int[] { i, i + 1 };
            }
            TriangleNet.Mesh mesh = new TriangleNet.Mesh();
            mesh.SetOption(TriangleNet.Options.ConformingDelaunay, true);
            // Non-convex, so the triangulation follows the perimeter instead of filling its hull.
            mesh.SetOption(TriangleNet.Options.Convex, false);
            try
            {
                // A failed triangulation is ignored. The code still reads whatever mesh exists,
                // possibly none, which leaves the list empty and makes VolumeStockPile return
                // false.
                mesh.Triangulate(data);
            }
            catch (Exception)
            {
            }
            TriangleNet.IO.MeshData meshdata = mesh.GetMeshData(false, false, false);
            for (int i = 0; i < meshdata.Triangles.Length; i++)
            {
                int[] actTriangle = meshdata.Triangles[i];
                TSurfaceTriangle tri = new TSurfaceTriangle();
                tri.Point1.X = data.Points[actTriangle[0]][0];
                tri.Point1.Y = data.Points[actTriangle[0]][1];
                tri.Point1.Z.IsValue = true;
                tri.Point1.Z.Value = data.Points[actTriangle[0]][2];
                tri.Point2.X = data.Points[actTriangle[1]][0];
                tri.Point2.Y = data.Points[actTriangle[1]][1];
                tri.Point2.Z.IsValue = true;
                tri.Point2.Z.Value = data.Points[actTriangle[1]][2];
                tri.Point3.X = data.Points[actTriangle[2]][0];
                tri.Point3.Y = data.Points[actTriangle[2]][1];
                tri.Point3.Z.IsValue = true;
                tri.Point3.Z.Value = data.Points[actTriangle[2]][2];
                // Triangles with any edge of 0.1 or less in plan are discarded as degenerate.
                if (Maths.Distance2D(tri.Point1, tri.Point2) > 0.1f)
                {
                    if (Maths.Distance2D(tri.Point1, tri.Point3) > 0.1f)
                    {
                        if (Maths.Distance2D(tri.Point2, tri.Point3) > 0.1f)
                        {
                            lstBoundaryTriangles.Add(tri);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creamos un índice de los triángulos con la información de sus límites
        /// </summary>
        public void CreateIndex()
        {
            // Rebuilding discards the old grid. It should be rebuilt after triangles change,
            // because cells hold positions in Triangles.
            DestroyIndex();
            if (Triangles.Count > 0)
            {
                double d_minx = double.MaxValue;
                double d_miny = double.MaxValue;
                double d_maxx = double.MinValue;
                double d_maxy = double.MinValue;
                double d_side = 0;
                for (Int32 i = 0; i < Triangles.Count; i++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    d_minx = Math.Min(d_minx, tri.Point1.X);
                    d_miny = Math.Min(d_miny, tri.Point1.Y);
                    d_minx = Math.Min(d_minx, tri.Point2.X);
                    d_miny = Math.Min(d_miny, tri.Point2.Y);
                    d_minx = Math.Min(d_minx, tri.Point3.X);
                    d_miny = Math.Min(d_miny, tri.Point3.Y);
                    d_maxx = Math.Max(d_maxx, tri.Point1.X);
                    d_maxy = Math.Max(d_maxy, tri.Point1.Y);
                    d_maxx = Math.Max(d_maxx, tri.Point2.X);
                    d_maxy = Math.Max(d_maxy, tri.Point2.Y);
                    d_maxx = Math.Max(d_maxx, tri.Point3.X);
                    d_maxy = Math.Max(d_maxy, tri.Point3.Y);
                    if (tri.UsePoint4)
                    {
                        d_minx = Math.Min(d_minx, tri.Point4.X);
                        d_miny = Math.Min(d_miny, tri.Point4.Y);
                        d_maxx = Math.Max(d_maxx, tri.Point4.X);
                        d_maxy = Math.Max(d_maxy, tri.Point4.Y);
                    }
                    d_side += Maths.Distance2D(tri.Point1, tri.Point2);
                }
                d_minx = Math.Floor(d_minx);
                d_miny = Math.Floor(d_miny);
                d_maxx = Math.Ceiling(d_maxx);
                d_maxy = Math.Ceiling(d_maxy);
                d_side = d_side / Triangles.Count;
                d_side = Math.Ceiling(d_side);
                // A mean edge of one unit or less (including zero for degenerate data) falls back
                // to a 20-unit cell so the grid never has zero-width cells.
                if (d_side <= 1.0f) d_side = 20;
                // Cells are twice the mean first edge, so a typical triangle spans only one or two
                // cells. Example: mean edge 7.3 rounds up to 8, giving 16-unit cells.
                d_index_slice_side = d_side * 2;
                i_index_y_slices = (Int32)Math.Ceiling((d_maxy - d_miny) / d_index_slice_side);
                i_index_x_slices = (Int32)Math.Ceiling((d_maxx - d_minx) / d_index_slice_side);
                // A one-cell axis is widened to 20 cells; cells past the real extent simply stay
                // empty.
                if (i_index_y_slices <= 1) i_index_y_slices = 20;
                if (i_index_x_slices <= 1) i_index_x_slices = 20;
                // Caps the grid at 200 by 200 cells by widening cells by half each pass. Example:
                // a 5000-unit extent with 16-unit cells gives 313 cells, then 24-unit cells give
                // 209, then 36-unit cells give 139.
                while ((i_index_y_slices > 200) || (i_index_x_slices > 200))
                {
                    d_index_slice_side *= 1.5f;
                    i_index_y_slices = (Int32)Math.Ceiling((d_maxy - d_miny) / d_index_slice_side);
                    i_index_x_slices = (Int32)Math.Ceiling((d_maxx - d_minx) / d_index_slice_side);
                }
                d_index_min_x = d_minx;
                d_index_min_y = d_miny;
                MyIndex = new LinkedList<int>[i_index_y_slices][];
                for (Int32 i = 0; i < i_index_y_slices; i++)
                {
                    MyIndex[i] = new LinkedList<int>[i_index_x_slices];
                }
            
                for (Int32 i = 0; i < i_index_y_slices; i++)
                {
                    for (Int32 k = 0; k < i_index_x_slices; k++)
                    {
                        MyIndex[i][k] = new LinkedList<int>();
                    }
                }
                for (Int32 i = 0; i < Triangles.Count; i++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    // Cell indices truncate toward zero; a vertex left of or below the grid origin
                    // gets a negative index, which is not clamped here the way the upper bound is.
                    Int32 i_ix1 = (Int32)((tri.Point1.X - d_index_min_x) / d_index_slice_side);
                    Int32 i_iy1 = (Int32)((tri.Point1.Y - d_index_min_y) / d_index_slice_side);
                    Int32 i_ix2 = (Int32)((tri.Point2.X - d_index_min_x) / d_index_slice_side);
                    Int32 i_iy2 = (Int32)((tri.Point2.Y - d_index_min_y) / d_index_slice_side);
                    Int32 i_ix3 = (Int32)((tri.Point3.X - d_index_min_x) / d_index_slice_side);
                    Int32 i_iy3 = (Int32)((tri.Point3.Y - d_index_min_y) / d_index_slice_side);
                    Int32 i_minx = Math.Min(i_ix1, i_ix2);
                    i_minx = Math.Min(i_minx, i_ix3);
                    Int32 i_miny = Math.Min(i_iy1, i_iy2);
                    i_miny = Math.Min(i_miny, i_iy3);
                    Int32 i_maxx = Math.Max(i_ix1, i_ix2);
                    i_maxx = Math.Max(i_maxx, i_ix3);
                    Int32 i_maxy = Math.Max(i_iy1, i_iy2);
                    i_maxy = Math.Max(i_maxy, i_iy3);
                    // Only the upper bound is clamped: the grid origin is floored and the cell
                    // count rounded up, so a vertex on the far edge can map to exactly one past
                    // the last cell.
                    i_maxx = Math.Min(i_maxx, i_index_x_slices - 1);
                    i_maxy = Math.Min(i_maxy, i_index_y_slices - 1);
                    for (Int32 iy = i_miny; iy <= i_maxy; iy++)
                    {
                        for (Int32 ix = i_minx; ix <= i_maxx; ix++)
                        {
                            LinkedList<Int32> lst = MyIndex[iy][ix];
                            // A triangle is registered in every cell its vertex bounding box
                            // touches, so a lookup only needs the one cell that holds the query
                            // point.
                            if (lst.Find(i) == null) lst.AddLast(i);
                        }
                    }
                }
                i_index_last_triangle = -1;
            }
        }
        /// <summary>
        /// Destruimos el índice
        /// </summary>
        public void DestroyIndex()
        {
            if (MyIndex != null)
            {
                for (Int32 i = 0; i < i_index_y_slices; i++)
                {
                    for (Int32 k = 0; k < i_index_x_slices; k++)
                    {
                        // Assumes the slice counts still match the allocated grid; they are reset
                        // together below.
                        MyIndex[i][k].Clear();
                    }
                    MyIndex[i] = null;
                }
            }
            MyIndex = null;
            i_index_y_slices = 0;
            i_index_x_slices = 0;
            d_index_slice_side = 0;
            d_index_min_x = 0;
            d_index_min_y = 0;
            i_index_last_triangle = -1;
        }
        /// <summary>
        /// Indica si tenemos el índice ya creado
        /// </summary>
        public bool IsIndexCreated { get { return (MyIndex != null); } }
        /// <summary>
        /// Identifica la altura y el plano al que pertenece un punto de la superficie
        /// </summary>
        /// <param name="pPoint">Punto del que necesitamos conocer la altura</param>
        /// <param name="dZ">Altura del punto obtenido en caso de que se encuentre en la superfície</param>
        /// <returns>Indica si la posición XY del punto se encuentra dentro alguno de los triángulos de la superficie</returns>
        public bool CalcSurfaceElevByPosition(XYZPoint pPoint, out double dZ)
        {
            bool bRet = false;
            dZ = 0.0f;
            // Tries the triangle found on the previous call first, since consecutive queries tend
            // to land in the same triangle. It is -1 right after the index is built or destroyed.
            if (i_index_last_triangle >= 0)
            {
                TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i_index_last_triangle];
                if (tri.PointInTriangle(pPoint))
                {
                    dZ = tri.PointElev(pPoint);
                    bRet = true;
                }
            }
            if (!bRet)
            {
                // Requires CreateIndex to have run. Otherwise the slice counts are zero, every
                // position fails the bounds test, and the method returns false with dZ at 0.
                Int32 ix = (Int32)((pPoint.X - d_index_min_x) / d_index_slice_side);
                Int32 iy = (Int32)((pPoint.Y - d_index_min_y) / d_index_slice_side);
                if (ix >= 0 && ix < i_index_x_slices && iy >= 0 && iy < i_index_y_slices)
                {
                    LinkedList<Int32> lst = MyIndex[iy][ix];
                    LinkedListNode<Int32> node = lst.First;
                    while (node != null)
                    {
                        TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[node.Value];
                        if (tri.PointInTriangle(pPoint))
                        {
                            dZ = tri.PointElev(pPoint);
                            // Remembers the hit so the next query checks this triangle before
                            // scanning a cell.
                            i_index_last_triangle = node.Value;
                            bRet = true;
                            break;
                        }
                        node = node.Next;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// Calculem el volum respecte d'un pla de referència
        /// </summary>
        /// <param name="doc">document al qual afeigim el volum creat</param>
        /// <param name="sName">Nom del volum a crear</param>
        /// <param name="p1">punt 1</param>
        /// <param name="p2">punt 2</param>
        /// <param name="p3">punt 3</param>
        /// <param name="dCutFactor">factor d'esponjament relativa al desmunt</param>
        /// <param name="dWeight">Pes específic en pes (tones) per m3</param>
        /// <param name="bAutoAdjust">Indica si s'ha d'ajustar el pla automàticament per equilibrar desmunt i terraplè</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul cap al diàleg de progrés</param>
        /// <returns></returns>
        public bool VolumeByRefPlane(CommandLineInvoker doc, string sName, TTopoPoint p1, TTopoPoint p2, TTopoPoint p3, float dCutFactor, float dWeight, bool bAutoAdjust, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            doc.ManageException = false;
            try
            {
                TVolume vol = new TVolume(doc, sName);
                vol.ReferenceSurface = RecordId;
                vol.Mode = TVolumeCalculationMode.WithRefPlane;
                vol.CutFactor = dCutFactor;
                vol.FillFactor = 1.0f;
                vol.SpecificWeight = dWeight;
                vol.AutoAdjust = bAutoAdjust;
                vol.Save(doc.MyDocument);
                doc.Volumes.Add(vol);
                // Only the points' positions are passed, so the reference plane goes through the
                // three surveyed positions, optionally shifted by auto-adjust.
                CalculateVolumeCutAndFill(doc, vol, p1.PointPosition, p2.PointPosition, p3.PointPosition, OnSetProgressBar);

            }
            catch { }
            finally { doc.ManageException = true; }

            return true;
        }
        /// <summary>
        /// Guardamos los colores en base a los volumenes de desmonte/terraplen
        /// </summary>
        /// <param name="db">Base de datos</param>
        /// <param name="volume">Volumen calculado</param>
        public void SetColorByCutFill(RecordFile db, TVolume volume)
        {
            db.AutoReopen = true;
            try
            {
                // The range starts at 0 to 1 so zero always lies inside it, and yellow (at zero)
                // stays a colour stop.
                double dMin = 0.0f;
                double dMax = 1.0f;
                for (int i = 0; i < volume.Triangles.Count; i++)
                {
                    TVolumeTriangle triangle = (TVolumeTriangle)volume.Triangles[i];
                    if (triangle.Point1.Z.Value < dMin)
                    {
                        dMin = triangle.Point1.Z.Value;
                    }
                    if (triangle.Point1.Z.Value > dMax)
                    {
                        dMax = triangle.Point1.Z.Value;
                    }
                    if (triangle.Point2.Z.Value < dMin)
                    {
                        dMin = triangle.Point2.Z.Value;
                    }
                    if (triangle.Point2.Z.Value > dMax)
                    {
                        dMax = triangle.Point2.Z.Value;
                    }
                    if (triangle.Point3.Z.Value < dMin)
                    {
                        dMin = triangle.Point3.Z.Value;
                    }
                    if (triangle.Point3.Z.Value > dMax)
                    {
                        dMax = triangle.Point3.Z.Value;
                    }
                }
                SortedList<double, Color> lstColors = new SortedList<double, Color>();
                // Red marks the deepest negative value, yellow zero and green the highest
                // positive. At least two stops are needed before interpolation can work.
                if (dMin < 0.0f) lstColors.Add(dMin, Color.Red);
                lstColors.Add(0.0f, Color.Yellow);
                if (dMax > 0.0f && dMax > dMin) lstColors.Add(dMax, Color.Green);
                if (lstColors.Count > 1)
                {
                    for (int i = 0; i < volume.Triangles.Count; i++)
                    {
                        TVolumeTriangle triangle = (TVolumeTriangle)volume.Triangles[i];
                        // Each triangle is coloured by the mean Z of its vertices.
                        double dMid = (triangle.Point1.Z.Value + triangle.Point2.Z.Value + triangle.Point3.Z.Value) / 3.0f;
                        triangle.ColorIndex = GetRelativeColorByValue(lstColors, dMid);
                        triangle.Save(db);
                    }
                }
            }
            catch { }
            finally { db.AutoReopen = false; }
        }
        /// <summary>
        /// Actualitza la taula de punts de la superfície amd els punts que conté
        /// </summary>
        /// <param name="db">Document al qual pertany la superfície</param>
        /// <param name="doc">Document al qual hem de buscar si existeix alguna entitat que faci referèmcia a un punt del tipus TTopoPoint</param>
        public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
        {
        }
        /// <summary>
        /// Guardem els colors passant de l'estil Cut and Fill old al actual
        /// </summary>
        /// <param name="db"></param>
        /// <param name="colorStyle"></param>
        private void SaveColorAsCutFill(RecordFile db, TColorStyle colorStyle)
        {
            db.AutoReopen = true;
            try
            {
                SortedList<double, Color> lstColors = new SortedList<double, Color>();
                // Colour stops sit at the minimum, at one tenth of the range, and at the maximum
                // (d*10). Example: elevations 100 to 150 give stops at 100, 105 and 150.
                double d = (ElevationMax - ElevationMin) / 10.0f;
                if (colorStyle == TColorStyle.CutAndFill)
                {
                    lstColors.Add(ElevationMin, Color.FromArgb(0, 0, 150, 0));
                    lstColors.Add(ElevationMin + d, Color.FromArgb(0, 0, 150, 255));
                    lstColors.Add(ElevationMin + d * 10.0f, Color.FromArgb(0, 0, 0, 255));
                }
                else
                {
                    lstColors.Add(ElevationMin, Color.Green);
                    lstColors.Add(ElevationMin + d, Color.Yellow);
                    lstColors.Add(ElevationMin + d * 10.0f, Color.Red);
                }
                for (int j = 0; j < Triangles.Count; j++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[j];
                    Double dMid = (tri.Point1.Z.Value + tri.Point2.Z.Value + tri.Point3.Z.Value) / 3.0f;
                    tri.ColorElevation = GetRelativeColorByValue(lstColors, dMid);
                    tri.Save(db);
                }
            }
            catch { }
            finally { db.AutoReopen = false; }
        }
        /// <summary>
        /// Busca el color sabent el juèu de colors i el valor en l'eix de colors on ha de buscar el color
        /// </summary>
        /// <param name="lstColor"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        private Int16 GetRelativeColorByValue(SortedList<double, Color> lstColor, double dValue)
        {
            Int16 iRet = (Int16)ResourceIds.GetInt(256177);
            // For a value below the first key, interpolation runs from a black stop at key 0. A
            // value at or above the last key keeps the default colour resource.
            KeyValuePair<double, Color> last = new KeyValuePair<double, Color>(0.0f, Color.Black);
            foreach (KeyValuePair<double, Color> pair in lstColor)
            {
                if (pair.Key > dValue)
                {
                    // The fraction of the way between the neighbouring stops. Example: value 2.5
                    // between stops 0 and 10 gives 0.25.
                    double dValueRate = (dValue - last.Key) / (double)(pair.Key - last.Key);
                    Color Color1 = last.Value;
                    Color Color2 = pair.Value;
                    Color newcolor = Color.FromArgb(GetColors(Color1.R, Color2.R, dValueRate), GetColors(Color1.G, Color2.G, dValueRate), GetColors(Color1.B, Color2.B, dValueRate));
                    iRet = XCAD.FindNearestColor(newcolor.R, newcolor.G, newcolor.B);
                    break;
                }
                else if (pair.Key == dValue)
                {
                    Color newcolor = pair.Value;
                    iRet = XCAD.FindNearestColor(newcolor.R, pair.Value.G, pair.Value.B);
                    break;
                }
                last = pair;
            }
            return iRet;
        }
        /// <summary>
        /// Da un valor buscando entre dos parámetros a partir de un decimal
        /// </summary>
        /// <param name="bColor1"></param>
        /// <param name="bColor2"></param>
        /// <param name="rate"></param>
        /// <returns></returns>
        private byte GetColors(byte bColor1, byte bColor2, double rate)
        {
            // Linear blend: rate 0 gives the first channel and rate 1 the second. It truncates
            // toward zero.
            return (byte)(bColor1 * (1 - rate) + bColor2 * rate);
        }
        /// <summary>
        /// Genera la superfície a partir d'una llista de punts sense desar-la
        /// </summary>
        /// <param name="lstPoints">Punts de la superfície</param>
        /// <returns>Indica si s'ha pogut triangular</returns>
        public bool BuildSurfaceSimple(List<XYZPoint> lstPoints)
        {
            TriangleNet.IO.MeshData data = new TriangleNet.IO.MeshData();
            data.Points = new double[lstPoints.Count][];
            for (int i = 0; i < lstPoints.Count; i++)
            {
                XYZPoint point = lstPoints[i];
                data.Points[i] = new double[] { point.X, point.Y, point.Z.Value };
            }
            TriangleNet.Mesh mesh = new TriangleNet.Mesh();
            mesh.SetOption(TriangleNet.Options.ConformingDelaunay, true);
            mesh.SetOption(TriangleNet.Options.Convex, true);
            bool bRet = false;
            try
            {
                mesh.Triangulate(data);
                AddMeshTriangles(mesh, data, false, null);
                bRet = true;
            }
            catch { }
            return bRet;
        }
        /// <summary>
        /// Genera la superfície a partir dels punts, les línies de ruptura i les línies de límit
        /// </summary>
        /// <param name="db">Base de dades on es desa la superfície</param>
        /// <param name="lstPoints">Punts de la superfície</param>
        /// <param name="lstBreaklines">Línies de ruptura</param>
        /// <param name="lstBoundarylines">Línies de límit</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul</param>
        /// <returns>Indica si s'ha pogut generar</returns>
        public bool BuildSurface(RecordFile db, List<TTopoPoint> lstPoints, ArrayList lstBreaklines, ArrayList lstBoundarylines, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            bool bRet = false;
            OnSetProgressBar(ResourceIds.GetInt(256261));
            IComparer<TTopoPoint> comparer = new TTopoPointsSortClass();
            // Sorting lets RemoveDuplicatePoints, which compares only neighbours, catch coincident
            // points.
            lstPoints.Sort(comparer);
            RemoveDuplicatePoints(lstPoints);
            TriangleNet.IO.MeshData data = new TriangleNet.IO.MeshData();
            data.Points = new double[lstPoints.Count][];
            for (int i = 0; i < lstPoints.Count; i++)
            {
                TTopoPoint point = lstPoints[i];
                data.Points[i] = new double[] { point.PointPosition.X, point.PointPosition.Y, point.PointPosition.Z.Value };
            }
            List<int> lstSegments = new List<int>();
            if (lstBreaklines != null)
            {
                OnSetProgressBar(ResourceIds.GetInt(256289));
                for (int i = 0; i < lstBreaklines.Count; i++)
                {
                    CadEntity entity = (CadEntity)lstBreaklines[i];
                    if (entity.EntityType() == ResourceIds.GetInt(256297))
                    {
                        CadLine line = (CadLine)entity;
                        // Breaklines of negligible length are skipped. They join the mesh only
                        // when both ends match an input point.
                        if (line.Length() > ResourceIds.GetDouble(256301))
                        {
                            int iStart, iEnd;
                            if (FindPointIndex(data.Points, line.Start, out iStart) && FindPointIndex(data.Points, line.End, out iEnd))
                            {
                                lstSegments.Add(iStart);
                                lstSegments.Add(iEnd);
                            }
                        }
                    }
                    else if (entity.EntityType() == ResourceIds.GetInt(256309))
                    {
                        int iPrev = -1;
                        PolylineEntity polyline = (PolylineEntity)entity;
                        for (int k = 0; k < polyline.Vertices.Count; k++)
                        {
                            PointRecord vertex = polyline.Vertices[k];
                            int iAct;
                            if (FindPointIndex(data.Points, vertex.Location, out iAct))
                            {
                                if (iPrev >= 0)
                                {
                                    lstSegments.Add(iPrev);
                                    lstSegments.Add(iAct);
                                }
                                iPrev = iAct;
                            }
                            else iPrev = -1;
                        }
                    }
                }
            }
            bool bBoundary = false;
            if (lstBoundarylines != null)
            {
                OnSetProgressBar(ResourceIds.GetInt(256341));
                for (int i = 0; i < lstBoundarylines.Count; i++)
                {
                    CadEntity entity = (CadEntity)lstBoundarylines[i];
                    if (entity is CadLine)
                    {
                        CadLine line = (CadLine)entity;
                        if (line.Length() > ResourceIds.GetDouble(256349))
                        {
                            int iStart, iEnd;
                            if (FindPointIndex(data.Points, line.Start, out iStart) && FindPointIndex(data.Points, line.End, out iEnd))
                            {
                                lstSegments.Add(iStart);
                                lstSegments.Add(iEnd);
                                bBoundary = true;
                            }
                        }
                    }
                    else if (entity is PolylineEntity)
                    {
                        int iPrev = -1;
                        PolylineEntity polyline = (PolylineEntity)entity;
                        for (int k = 0; k < polyline.Vertices.Count; k++)
                        {
                            PointRecord vertex = polyline.Vertices[k];
                            int iAct;
                            if (FindPointIndex(data.Points, vertex.Location, out iAct))
                            {
                                if (iPrev >= 0)
                                {
                                    lstSegments.Add(iPrev);
                                    lstSegments.Add(iAct);
                                    bBoundary = true;
                                }
                                iPrev = iAct;
                            }
                            else iPrev = -1;
                        }
                    }
                }
            }
            if (lstSegments.Count > 0)
            {
                data.Segments = new int[lstSegments.Count / 2][];
                for (int i = 0; i < lstSegments.Count / 2; i++)
                {
                    data.Segments[i] = new int[] { lstSegments[i * 2], lstSegments[i * 2 + 1] };
                }
            }
            OnSetProgressBar(ResourceIds.GetInt(256433));
            TriangleNet.Mesh mesh = new TriangleNet.Mesh();
            mesh.SetOption(TriangleNet.Options.ConformingDelaunay, true);
            // Boundary segments make the mesh non-convex so it follows them. Without them the
            // convex hull is filled.
            if (bBoundary) mesh.SetOption(TriangleNet.Options.Convex, false);
            else           mesh.SetOption(TriangleNet.Options.Convex, true);
            try
            {
                mesh.Triangulate(data);
                OnSetProgressBar(ResourceIds.GetInt(256461));
                // The first save gives the surface its record id, which each triangle stores as
                // SecondaryFlags. The save after adding triangles recomputes areas and extremes.
                Save(db);
                AddMeshTriangles(mesh, data, true, db);
                ResetArea();
                Save(db);
                OnSetProgressBar(ResourceIds.GetInt(256469));
                bRet = true;
            }
            catch { }
            return bRet;
        }
        /// <summary>
        /// Genera la superfície a partir dels punts d'una ecosonda
        /// </summary>
        /// <param name="db">Base de dades on es desa la superfície</param>
        /// <param name="lstPoints">Punts de la superfície</param>
        /// <param name="OnSetProgressBar">Mètode que espitxa el progrés del càlcul</param>
        /// <returns>Indica si s'ha pogut generar</returns>
        public bool BuildESounderSurface(RecordFile db, List<XYZPoint> lstPoints, ProgressDialogTaskUpdateProgressProc OnSetProgressBar)
        {
            bool bRet = false;
            OnSetProgressBar(ResourceIds.GetInt(256481));
            RemoveDuplicatePoints(lstPoints);
            TriangleNet.IO.MeshData data = new TriangleNet.IO.MeshData();
            data.Points = new double[lstPoints.Count][];
            for (int i = 0; i < lstPoints.Count; i++)
            {
                XYZPoint point = lstPoints[i];
                data.Points[i] = new double[] { point.X, point.Y, point.Z.Value };
            }
            OnSetProgressBar(ResourceIds.GetInt(256557));
            TriangleNet.Mesh mesh = new TriangleNet.Mesh();
            mesh.SetOption(TriangleNet.Options.ConformingDelaunay, true);
            mesh.SetOption(TriangleNet.Options.Convex, true);
            try
            {
                mesh.Triangulate(data);
                OnSetProgressBar(ResourceIds.GetInt(256585));
                Save(db);
                AddMeshTriangles(mesh, data, true, db);
                ResetArea();
                Save(db);
                OnSetProgressBar(ResourceIds.GetInt(256593));
                bRet = true;
            }
            catch { }
            return bRet;
        }
        /// <summary>
        /// Afegeix a la superfície els triangles de la malla calculada
        /// </summary>
        /// <param name="mesh">Malla triangulada</param>
        /// <param name="data">Dades d'entrada de la malla</param>
        /// <param name="bSave">Indica si s'han de desar els triangles</param>
        /// <param name="db">Base de dades on es desen els triangles</param>
        private void AddMeshTriangles(TriangleNet.Mesh mesh, TriangleNet.IO.MeshData data, bool bSave, RecordFile db)
        {
            TriangleNet.IO.MeshData meshdata = mesh.GetMeshData(false, false, false);
            for (int i = 0; i < meshdata.Triangles.Length; i++)
            {
                int[] actTriangle = meshdata.Triangles[i];
                // Triangles with missing or out-of-range vertex indices are skipped.
                if (actTriangle != null &&
                    actTriangle[0] >= 0 && actTriangle[0] < data.Points.Length &&
                    actTriangle[1] >= 0 && actTriangle[1] < data.Points.Length &&
                    actTriangle[2] >= 0 && actTriangle[2] < data.Points.Length)
                {
                    TSurfaceTriangle tri = new TSurfaceTriangle();
                    tri.SecondaryFlags = RecordId;
                    tri.Point1.X = data.Points[actTriangle[0]][0];
                    tri.Point1.Y = data.Points[actTriangle[0]][1];
                    tri.Point1.Z.IsValue = true;
                    tri.Point1.Z.Value = data.Points[actTriangle[0]][2];
                    tri.Point2.X = data.Points[actTriangle[1]][0];
                    tri.Point2.Y = data.Points[actTriangle[1]][1];
                    tri.Point2.Z.IsValue = true;
                    tri.Point2.Z.Value = data.Points[actTriangle[1]][2];
                    tri.Point3.X = data.Points[actTriangle[2]][0];
                    tri.Point3.Y = data.Points[actTriangle[2]][1];
                    tri.Point3.Z.IsValue = true;
                    tri.Point3.Z.Value = data.Points[actTriangle[2]][2];
                    // Triangles with an edge of 0.1 or less in plan are neither saved nor added.
                    if (Maths.Distance2D(tri.Point1, tri.Point2) > 0.1f)
                    {
                        if (Maths.Distance2D(tri.Point1, tri.Point3) > 0.1f)
                        {
                            if (Maths.Distance2D(tri.Point2, tri.Point3) > 0.1f)
                            {
                                if (bSave) tri.Save(db);
                                Triangles.Add(tri);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Busca la posició d'un punt dins la llista de punts de la malla
        /// </summary>
        /// <param name="points">Punts de la malla</param>
        /// <param name="point">Punt a buscar</param>
        /// <param name="index">Posició del punt trobat</param>
        /// <returns>Indica si s'ha trobat el punt</returns>
        private bool FindPointIndex(double[][] points, XYZPoint point, out int index)
        {
            bool bRet = false;
            index = -1;
            for (int i = 0; i < points.Length; i++)
            {
                // Linear search in plan only. The first point within tolerance wins.
                if (Maths.SamePoint2D(points[i][0], points[i][1], point.X, point.Y, ResourceIds.GetDouble(256785)))
                {
                    index = i;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Elimina els punts consecutius repetits
        /// </summary>
        /// <param name="lstPoints">Llista de punts ordenada</param>
        private void RemoveDuplicatePoints(List<TTopoPoint> lstPoints)
        {
            if (lstPoints.Count > 1)
            {
                TTopoPoint prev = lstPoints[0];
                int i = 1;
                while (i < lstPoints.Count)
                {
                    TTopoPoint act = lstPoints[i];
                    // Each point is compared with the one before it, even when that one was
                    // removed. This collapses a run of near points to the first.
                    if (Maths.SamePoint(act.PointPosition, prev.PointPosition, ResourceIds.GetDouble(256813))) lstPoints.RemoveAt(i);
                    else i++;
                    prev = act;
                }
            }
        }
        /// <summary>
        /// Elimina els punts consecutius repetits
        /// </summary>
        /// <param name="lstPoints">Llista de punts</param>
        private void RemoveDuplicatePoints(List<XYZPoint> lstPoints)
        {
            if (lstPoints.Count > 1)
            {
                XYZPoint prev = lstPoints[0];
                int i = 1;
                while (i < lstPoints.Count)
                {
                    XYZPoint act = lstPoints[i];
                    if (Maths.SamePoint(act, prev, ResourceIds.GetDouble(256837))) lstPoints.RemoveAt(i);
                    else i++;
                    prev = act;
                }
            }
        }
        /// <summary>
        /// Invalida les àrees calculades
        /// </summary>
        public void ResetArea()
        {
            Area2D.Reset();
            Area3D.Reset();
        }
        /// <summary>
        /// Calcula les àrees 2D i 3D de la superfície
        /// </summary>
        public void CalculateArea()
        {
            Area2D.IsValue = true;
            Area2D.Value = 0.0f;
            Area3D.IsValue = true;
            Area3D.Value = 0.0f;
            try
            {
                for (int i = 0; i < Triangles.Count; i++)
                {
                    TSurfaceTriangle tri = (TSurfaceTriangle)Triangles[i];
                    Area2D.Value = Area2D.Value + tri.Area2D();
                    Area3D.Value = Area3D.Value + tri.Area3D();
                }
            }
            catch { }
        }
    }
}
