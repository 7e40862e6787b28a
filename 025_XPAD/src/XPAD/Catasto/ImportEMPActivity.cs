/*
 * Reads a semicolon-separated .emp file, whose path arrives in the "_file" intent extra, into
 * memory. It previews the contents in a CAD view and on an OSM map, and on Import writes them into
 * the shared application document. OnCreate creates the lists and then calls LoadGUI, which runs
 * ReadFileEMP before zooming the CAD view. Parsing fills prfList with named vertex coordinates and
 * emPList with datum points, text labels and parcel lines; it also fills st and possibly mp, and
 * drawing and saving later read the same state. PRF records resolve vertex names against P records
 * read earlier in the file. Import may first ask to delete EMP data already present; ConfirmImport
 * then saves and closes the activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using System;
using System.Linq;
using System.Collections;
using System.IO;
using Surveying;
using XPAD.MAP;
using XPAD.Survey;

namespace XPAD.Catasto
{
    [Activity(Label = "ImportEMP")]
    public class ImportEMPActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// File-chooser filter in description|pattern pairs; the extension appears in three letter
        /// cases so .emp, .Emp and .EMP all match on case-sensitive storage.
        /// </summary>
        public const string DEFAULT_FILTER = "Estratto di mappa (*.emp)|*.emp|Estratto di mappa (*.Emp)|*.Emp|Estratto di mappa (*.EMP)|*.EMP";
        /// <summary>
        /// Intent extra key for the file path; OnCreate reads the same "_file" literal, and a
        /// missing extra leaves the path empty, so nothing is parsed.
        /// </summary>
        public const string PARAM_FILE = "_file";
        //----------------------------------------------------
        private const short BTN_CANCEL = 0;
        /// <summary>
        /// Button ids equal bar positions, which follow the AddButton order in LoadGUI: Cancel
        /// first (0), Import second (1).
        /// </summary>
        private const short BTN_IMPORT = 1;
        //---------------------------------------
        private PanelLabelInput pliFilename;
        /// <summary>
        /// LoadGUI sets both switches checked and hidden before ReadFileEMP runs, so their Checked
        /// state decides which record kinds are parsed.
        /// </summary>
        private PanelSwitchInput pscChkPoints;
        private PanelSwitchInput pscChkParcels;
        private XCAD cadVista;
        private LinearLayout llCad;
        private OsmMapViewer osmMap;
        //---------------------------------------
        private ArrayList prfList;
        /// <summary>
        /// Entities parsed from the file that cadVista_OnRegenDrawing and the map handlers draw and
        /// ConfirmImport saves; prfList beside it only serves to resolve PRF vertex names.
        /// </summary>
        private ArrayList emPList;
        /// <summary>
        /// Filled from the A record and partly copied into the document's statistics by
        /// ConfirmImport.
        /// </summary>
        private DatiStatistici st;
        /// <summary>
        /// Raster built from an MGEO record when its .MGE image exists; when it stays null,
        /// ConfirmImport adds no map.
        /// </summary>
        private RasterOverlay mp;
        private string filename;
        private CommandLineInvoker doc;
        /// <summary>
        /// Request code shared by osmMap_OnChangeMap, which starts the map picker, and
        /// OnActivityResult, which receives its result.
        /// </summary>
        private const int PICK_MAP_REQUEST = 1194;
        public ImportEMPActivity() : base(AppBarOptions.None)
        {
        }
        /// <summary>
        /// The lists and statistics must exist before LoadGUI, because LoadGUI calls ReadFileEMP,
        /// which fills them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.EMPIMPORTLAYOUT);
            filename = Intent.GetStringExtra("_file") ?? "";
            doc = MainActivity.AppActivity.Document;
            prfList = new ArrayList();
            emPList = new ArrayList();
            st = new DatiStatistici();
            mp = null;
            LoadGUI();
        }
        /// <summary>
        /// Only taps on the bottom bar are handled; Cancel closes with a Canceled result, while
        /// Import may first show a confirmation dialog.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BTN_CANCEL:
                        SetResult(Result.Canceled);
                        Finish();
                    break;
                    case BTN_IMPORT:
                        Import();
                    break;
                }
            }
        }
        /// <summary>
        /// The picker result is handed to dlgSelectMap.SetMap together with the map view and the
        /// document; a null intent is ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == PICK_MAP_REQUEST)
            {
                if(data != null) dlgSelectMap.SetMap(data, osmMap, doc);
            }
        }
        /// <summary>
        /// Releases the CAD view created in LoadGUI and the map view before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            cadVista?.Dispose();
            osmMap?.Dispose();
            base.OnDestroy();
        }
        /// <summary>
        /// Builds the bars, panels, map view and CAD preview, then parses the file. ReadFileEMP
        /// must come after the switches are checked, and ZoomAll after parsing, so that the view
        /// fits the entities that cadVista_OnRegenDrawing draws.
        /// </summary>
        private void LoadGUI()
        {
            AppBar.Title = "Importa EMP";
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.Import);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.RegisterBarListener(this);
            pliFilename = FindViewById<PanelLabelInput>(Resource.Id.empFilename);
            pscChkPoints = FindViewById<PanelSwitchInput>(Resource.Id.impChkPoints);
            pscChkParcels = FindViewById<PanelSwitchInput>(Resource.Id.impChkParcels);
            llCad = FindViewById<LinearLayout>(Resource.Id.cadView);
            osmMap = FindViewById<OsmMapViewer>(Resource.Id.MapView);
            pliFilename.Caption = "File corrente";
            pscChkPoints.Caption = "Punti rilievo";
            pscChkPoints.SwitchComponent.Checked = (true);
            pscChkPoints.Visibility = ViewStates.Gone;
            pscChkParcels.Caption = "Punti perimetro";
            pscChkParcels.SwitchComponent.Checked = (true);
            pscChkParcels.Visibility = ViewStates.Gone;
            //Mappa cad...
            osmMap.OnReturn += osmMap_OnReturn;
            osmMap.OnLoadData += osmMap_OnLoadData;
            osmMap.OnLoadWMS += osmMap_OnLoadWMS;
            osmMap.OnRegenDrawing += osmMap_OnRegenDrawing;
            osmMap.OnChangeMap += osmMap_OnChangeMap;
            osmMap.LocatMeButton = true;
            osmMap.CloseButton = false;
            cadVista = new XCAD(this);
            cadVista.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            cadVista.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            cadVista.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadVista.OnRegenDrawing += cadVista_OnRegenDrawing;
            cadVista.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            cadVista.CloseButton = false;
            // The extra zoom button shows the zoom controls and switches the preview to the OSM
            // map through ShowMap.
            var btn = cadVista.AddExternalButton(Resource.Drawable.zoom, cadVista_Zoom);
            cadVista.UseUniqueColor = (false);
            cadVista.UseLinetypes = (false);
            cadVista.DisplayPointName = (false);
            cadVista.DisplayPointCode = (false);
            cadVista.DisplayPointElev = (false);
            cadVista.DisplayPointSymbol = (true);
            cadVista.DisplayPointDescription = (false);
            cadVista.LineWidthFactor = (1);
            cadVista.HQDrawing = (true);
            cadVista.ZoomAllRecalcExtView = (true);
            llCad.AddView(cadVista);
            ReadFileEMP();
            cadVista.ZoomAll(true);
        }
        /// <summary>
        /// Reads the file line by line and dispatches on the first field. Any exception stops
        /// reading but keeps what was parsed up to that point; an empty path, for example, makes
        /// StreamReader throw at once, leaving both lists empty. The reader is closed in finally
        /// whether or not reading failed.
        /// </summary>
        private void ReadFileEMP()
        {
            StreamReader sr = null;
            //----------------------------
            prfList.Clear();
            emPList.Clear();
            try
            {
                sr = new StreamReader(filename);
                string inputLine;
                while ((inputLine = sr.ReadLine()) != null)
                {
                    string[] token = inputLine.Split(';');
                    if (token.Length > 0)
                    {
                        // A goes to the statistics, P to points, labels or vertices, PRF to parcel
                        // boundaries, and MGEO with second field EMP to the raster map; other
                        // lines are skipped.
                        if (token[0] == "A")
                            ReadRecordA(token);
                        else if ((token[0] == "P") && (pscChkPoints.SwitchComponent.Checked))
                            ReadRecordP(token);
                        else if ((token[0] == "PRF") && (pscChkPoints.SwitchComponent.Checked))
                        {
                            // Receives the reader because a parcel can continue over following
                            // lines, which this call consumes itself; the loop then resumes after
                            // them.
                            ReadRecordPRF_Vertex(sr, token);
                        }
                        else if (token[0] == "MGEO")
                            if ((token[1] == "EMP") && (pscChkParcels.SwitchComponent.Checked))
                                ReadRecordMGEO_EMP_Map(token);
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (sr != null) sr.Close();
            }
        }
        /// <summary>
        /// Only a 9-field record is used: field 1 goes to CodComune, 2 to Foglio, 6 to Mappali, and
        /// 8 to both province codes, whose names come from CatastoUtils.GetProvincia. A later A
        /// record overwrites an earlier one.
        /// </summary>
        private void ReadRecordA(string[] token)
        {
            if (token.Length == 9)
            {
                st.CodComune = token[1];
                st.Foglio = token[2];
                st.Mappali = token[6];
                st.CodProvincia = token[8];
                st.Provincia = CatastoUtils.GetProvincia(this, st.CodProvincia);
                st.CodProvinciaLavoro = token[8];
                st.ProvinciaLavoro = CatastoUtils.GetProvincia(this, st.CodProvincia);
            }
        }
        /// <summary>
        /// The field count picks the kind: 11 fields give a datum point or a label, 12 fields give
        /// a vertex kept in prfList, and any other count is ignored. In both cases Y is read from
        /// the field before X.
        /// </summary>
        private void ReadRecordP(string[] token)
        {
            if (token.Length == 11)
            {
                // Field 7 starting with "F" marks a point, an 'F' further in marks a label, and no
                // 'F' drops the record; for example "F1" gives a point, "AF" a label and "A"
                // nothing.
                if (token[7].IndexOf("F") == 0)
                {
                    TTopoPoint rt;
                    // When FindPointByName finds the name in the survey, no new point is made or
                    // listed, so ConfirmImport never inserts a second datum point of that name.
                    if (doc.Survey.FindPointByName(token[2], true, true, out rt)) { }
                    else
                    {
                        rt = new TTopoPoint();
                        rt.PointPosition.Y = MIRITIA.Core.Common.StringToDouble(token[5]);
                        rt.PointPosition.X = MIRITIA.Core.Common.StringToDouble(token[6]);
                        rt.XYZData = true;
                        rt.LayerIndex = doc.CadConfig.LayerDatumPoints;
                        rt.PointType = TPointType.Datum;
                        rt.PointName = token[2];
                        rt.PointDesc = token[9];
                        // Field 10 is parsed as an int and narrowed to short.
                        rt.QualityPlan = (short)MIRITIA.Core.Common.StringToInt(token[10]);
                        int n = emPList.Add(rt);
                    }
                }
                else if (token[7].IndexOf('F') > 0)
                {
                    TextEntity r;
                    r = new TextEntity();
                    r.Location.Y = MIRITIA.Core.Common.StringToDouble(token[5]);
                    r.Location.X = MIRITIA.Core.Common.StringToDouble(token[6]);
                    r.Text = token[2];
                    // Rotation comes from field 4; height and width factor are fixed at 1, and the
                    // label goes on the EMP layer.
                    r.Rotation = MIRITIA.Core.Common.StringToDouble(token[4]);
                    r.Height = 1.0;
                    r.WidthFactor = 1.0;
                    r.LayerIndex = doc.CadConfig.LayerEMP;
                    emPList.Add(r);
                }
            }
            else if(token.Length == 12)
            {
                VertexRecord rt;
                rt = new VertexRecord();
                // Name from field 5, X from field 7, Y from field 6; GetIndexPointOnPRF looks
                // these records up by name.
                rt.VertexName = token[5];
                rt.CoordX = MIRITIA.Core.Common.StringToDouble(token[7]);
                rt.CoordY = MIRITIA.Core.Common.StringToDouble(token[6]);
                int n = prfList.Add(rt);
            }
        }
        /// <summary>
        /// Builds one ParcelLine from a PRF record and its continuation lines. Field 3 is a limit:
        /// first starts at 6 and grows by 3 per vertex name, and names stop being read once first
        /// reaches the limit. With a limit of 15, names are read at first = 6, 9 and 12, three in
        /// all. Scanning starts at field 1 of each line; after each name the next field is skipped.
        /// </summary>
        private void ReadRecordPRF_Vertex(StreamReader aReader, string[] token)
        {
            if (token.Length > 3)
            {
                ParcelLine prf;
                prf = new ParcelLine();
                prf.LayerIndex = doc.CadConfig.LayerEMP;
                prf.ParcelType = ParcelType.EMP;
                bool stat;
                string lastToken;
                int last_index = MIRITIA.Core.Common.StringToInt(token[3]);
                int first = 6;
                int index = 1;
                int row = 0;
                while (index < token.Length)
                {
                    stat = false;
                    // A type marker relabels the last vertex, but only once the parcel has at
                    // least two vertices, so the first vertex keeps "E".
                    if ((token[index] == "E") || (token[index] == "Ee") || (token[index] == "Ie") ||
                        (token[index] == "Ce") || (token[index] == "Re") || (token[index] == "DSe") || (token[index] == "De"))
                    {
                        if(prf.Vertices.Count > 1) ((ParcelLineVertex)prf.Vertices[prf.Vertices.Count - 1]).VertexType = token[index];
                        index = index + 1;
                        // On the first continuation line (row 1), the field after a marker becomes
                        // the parcel name, and moving index to the end drops the rest of that
                        // line.
                        if ((row == 1) && (index < token.Length))
                        {
                            prf.ParcelName = token[index];
                            index = token.Length;
                        }
                        // While first is still below the limit, more vertices are expected, so the
                        // next line is fetched below.
                        stat = (first < last_index);
                    }
                    else
                    {
                        // Each name counts toward the limit even when it is not found in prfList,
                        // since first grows regardless of the lookup.
                        if ((first >= last_index) || (index >= token.Length)) break;
                        ReadRecordPRF_Vertex(prf, token[index]);
                        index = index + 2;
                        first = first + 3;
                    }
                    if (stat)
                    {
                        // This line is consumed here and not by ReadFileEMP; only a PRF line
                        // restarts scanning at field 1 and advances row.
                        lastToken = aReader.ReadLine();
                        if (lastToken != null)
                        {
                            token = lastToken.Split(';');
                            if (token.Length > 0)
                            {
                                if (token[0] == "PRF")
                                {
                                    index = 1;
                                    row = row + 1;
                                }
                            }
                        }
                    }
                }
                prf.UpdateValues = false;
                prf.UpdateExtent();
                // The line is added even if no vertex name was resolved.
                int n = emPList.Add(prf);
            }
        }
        /// <summary>
        /// Adds a vertex only when the name exists in prfList, copying its coordinates. Distance
        /// stays undefined and code 0, and type "E" holds until a following marker changes it.
        /// </summary>
        private void ReadRecordPRF_Vertex(ParcelLine prf, string ptName)
        {
            int rt = GetIndexPointOnPRF(ptName);
            if(rt >= 0)
            {
                ParcelLineVertex pln;
                pln = new ParcelLineVertex();
                pln.VertexName = ptName;
                pln.Location.X = ((ImportEMPActivity.VertexRecord)prfList[rt]).CoordX;
                pln.Location.Y = ((ImportEMPActivity.VertexRecord)prfList[rt]).CoordY;
                pln.Distance = MIRITIA.Core.Common.UNDEFINED_DOUBLE;
                pln.Code = 0;
                pln.VertexType = "E";
                prf.AddVertex(pln);
            }
        }
        /// <summary>
        /// Linear search returning the first matching index, or -1; with duplicate names the
        /// earliest vertex record wins.
        /// </summary>
        private int GetIndexPointOnPRF(string ptName)
        {
            int n = -1;
            int k = 0;
            while (k < prfList.Count)
            {
                if (((ImportEMPActivity.VertexRecord)prfList[k]).VertexName == ptName)
                {
                    n = k;
                    break;
                }
                k = k + 1;
            }
            return n;
        }
        /// <summary>
        /// The image path is the .emp path with extension MGE; for example /x/a.emp gives /x/a.MGE.
        /// It needs at least five fields and an existing file. Origin X, origin Y and pixel size
        /// come from fields 2 to 4. A later MGEO record replaces mp.
        /// </summary>
        private void ReadRecordMGEO_EMP_Map(string[] token)
        {
            string lastRead;
            lastRead = Path.ChangeExtension(filename, "MGE");
            if (token.Length >= 5)
            {
                if (File.Exists(lastRead))
                {
                    mp = new RasterOverlay(this.doc, lastRead);
                    mp.IsHidden = (true);
                    mp.Origin.X = MIRITIA.Core.Common.StringToDouble(token[2]);
                    mp.Origin.Y = MIRITIA.Core.Common.StringToDouble(token[3]);
                    mp.PixelSize = MIRITIA.Core.Common.StringToDouble(token[4]);
                    mp.IsPathRelative = (true);
                }
            }
        }
        //-------------------------------------------
        private void Import()
        {
            // With EMP entities already present, asks before deleting them; otherwise imports at
            // once. The dialog doesn't block, so in that case ConfirmImport runs from the positive
            // button rather than through stat; Annulla leaves the data and the activity as they
            // are.
            AlertDialog.Builder alert;
            AlertDialog alertDialog;
            int resID;
            //--------------
            bool stat = false;
            //---------------------------
            if (doc.Survey.EMP.Count > 0)
            {
                alert = MIRITIA.Messages.MessageWarning(this, "Importa EMP", "Sei in stato di edit oppure hai già importato un EMP !" + MIRITIA.Core.Common.CRCR + "Vuoi cancellare l'EMP importato e proseguire ?");
                alert.SetPositiveButton("Cancella e prosegui !", delegate
                {
                    // Each old EMP entity is deleted from the database before the list itself is
                    // cleared.
                    for (int k = 0; k < doc.Survey.EMP.Count; k++)
                    {
                        CadEntity obj = doc.Survey.EMP[k];
                        obj.Delete(doc.Database);
                    }
                    doc.Survey.EMP.Clear();
                    //-----------------------------
                    for (int k = doc.ExternalDocuments.Count - 1; k >= 0; k--)
                    {
                        // Walks the documents backwards so that RemoveAt doesn't shift unvisited
                        // entries. Only map-subtype entries are removed, and ClearAll runs only on
                        // those with relative paths, like the one ReadRecordMGEO_EMP_Map creates.
                        CadRecord oldEnt = doc.ExternalDocuments[k];
                        if ((int)oldEnt.SubType == AppConstants.ENTITY_TYPE_Map)
                        {
                            RasterOverlay mapObj = (RasterOverlay)oldEnt;
                            if (mapObj.IsPathRelative) mapObj.ClearAll();
                            mapObj.Delete(doc.Database);
                            doc.ExternalDocuments.RemoveAt(k);
                        }
                    }
                    ConfirmImport();
                });
                alert.SetNegativeButton("Annulla", delegate
                {
                });
                //-------------
                alertDialog = alert.Create();
                alertDialog.Show();
                //-------------------------------------------------------------------
                resID = Resources.GetIdentifier("alertTitle", "id", "android");
                // Restyled after Show, once the dialog's views exist; the title view id is looked
                // up by name in the android package.
                alertDialog.FindViewById<TextView>(resID).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.DialogTitle_Style);
                alertDialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.Dialog_Style);
            }
            else
            {
                stat = true;
            }
            //---------------------------
            if (stat) ConfirmImport();
        }
        /// <summary>
        /// Saves the raster at the front of the external documents, then the statistics, then each
        /// entity before listing it. Points go to the front of DatumPoints, while labels and
        /// parcels are appended to EMP. On an exception a warning is shown and anything saved
        /// earlier stays saved; Finish runs in both cases.
        /// </summary>
        private void ConfirmImport()
        {
            try
            {
                if(mp != null)
                {
                    mp.Save(doc.Database);
                    doc.ExternalDocuments.Insert(0, mp); // Primo livello...
                }
                //----------------
                doc.Survey.DatiStatistici.CodComune = st.CodComune;
                doc.Survey.DatiStatistici.CodProvincia = st.CodProvincia;
                doc.Survey.DatiStatistici.Comune = st.Comune;
                doc.Survey.DatiStatistici.Mappali = st.Mappali;
                doc.Survey.DatiStatistici.Provincia = st.Provincia;
                doc.Survey.DatiStatistici.Save(doc.Database);
                //----------------------------
                CadEntity obj;
                for (int k = 0; k < emPList.Count; k++)
                {
                    obj = (CadEntity)emPList[k];
                    if (obj is TTopoPoint)
                    {
                        var p = (TTopoPoint)emPList[k];
                        p.Save(doc.Database);
                        doc.Survey.DatumPoints.Insert(0, p);
                    }
                    else if (obj is TextEntity)
                    {
                        var a = (TextEntity)emPList[k];
                        a.Save(doc.Database);
                        doc.Survey.EMP.Add(a);
                    }
                    else if (obj is ParcelLine)
                    {
                        var p = (ParcelLine)emPList[k];
                        p.Save(doc.Database);
                        doc.Survey.EMP.Add(p);
                    }
                }
                MIRITIA.Core.Toast.MakeText(this, "Import ok...", ToastLength.Short);
            }
            catch { 
                MIRITIA.Messages.MessageWarningOK(this, "Problemi nel salvataggio dei dati importati...", "Verifica la correttezza dei dati e riprova...");
            }
            Finish();
        }
        private void cadVista_Zoom(object sender, EventArgs e)
        {
            cadVista.ShowZoomButtons();
            ShowMap();
        }
        /// <summary>
        /// Runs on each CAD regeneration and draws every preview entity with its layer settings;
        /// none of them is in the document yet.
        /// </summary>
        private void cadVista_OnRegenDrawing(object sender, EventArgs e)
        {
            foreach (var ent in emPList)
            {
                CadEntity obj = ent as CadEntity;
                bool stat = obj.DrawWithLayer(doc, cadVista, MIRITIA.Cad.DrawingMode.cdmNormal);
            }
        }
        /// <summary>
        /// If map initialisation throws, the CAD view is restored through osmMap_OnReturn.
        /// </summary>
        private void ShowMap()
        {
            try
            {
                osmMap.InitializeMap(this, true);
                cadVista.Visibility = ViewStates.Gone;
                osmMap.Visibility = ViewStates.Visible;
            }
            catch
            {
                osmMap_OnReturn(null, null);
            }
        }
        private void osmMap_OnReturn(object sender, EventArgs e)
        {
            osmMap.Visibility = ViewStates.Gone;
            cadVista.Visibility = ViewStates.Visible;
            // Regenerates the preview once the CAD view is visible again.
            cadVista.Regen();
        }
        /// <summary>
        /// With zoomToData, picks the online or offline base map from the document's map settings.
        /// Every preview entity is then drawn, and entities left at the layer default colour are
        /// drawn in black.
        /// </summary>
        private void osmMap_OnLoadData(OsmMapViewer sender, bool zoomToData)
        {
            if (zoomToData)
            {
                if (doc.MapSettings.OnlineMode)
                {
                    osmMap.CurrentMapOnline = doc.MapSettings.MapOnline;
                }
                else
                {
                    osmMap.SetOfflineMap(doc.MapSettings.MapOnffline);
                }
            }
            //--------------------------------------------------------
            foreach (var ent in emPList)
            {
                CadEntity obj = ent as CadEntity;
                short prfColor;
                if (obj.ColorIndex == EntityLayer.DefaultColor)
                {
                    prfColor = (short)MIRITIA.Cad.CADColor.CAD_BLACK;
                }
                else
                {
                    prfColor = obj.ColorIndex;
                }
                bool stat = obj.DrawBaseOsmMap(osmMap, MIRITIA.Cad.DrawingMode.cdmNormal, prfColor, (short)1, (short)1, 1f);
            }
        }
        /// <summary>
        /// Copies the online or offline WMS server list from the map settings into a List for
        /// LoadWMSLayer.
        /// </summary>
        private void osmMap_OnLoadWMS(bool bOnline)
        {
            System.Collections.Generic.List<MIRITIA.GMaps.WMS.TWMSMap_Server> listWMS = null;
            if (bOnline)
            {
                listWMS = doc.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                listWMS = doc.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            if (listWMS != null)
            {
                osmMap.LoadWMSLayer(listWMS, bOnline, true);
            }

        }
        /// <summary>
        /// Adds the current-position marker, then redraws only parcel lines, whereas OnLoadData
        /// draws all preview entities.
        /// </summary>
        private void osmMap_OnRegenDrawing(OsmMapViewer sender)
        {
            doc.AddMarkerCurrentPosition(sender);
            foreach (var ent in emPList)
            {
                CadEntity obj = ent as CadEntity;
                if (ent is ParcelLine)
                {
                    short prfColor;
                    if (obj.ColorIndex == EntityLayer.DefaultColor)
                    {
                        prfColor = (short)MIRITIA.Cad.CADColor.CAD_BLACK;
                    }
                    else
                    {
                        prfColor = obj.ColorIndex;
                    }
                    bool stat = obj.DrawBaseOsmMap(osmMap, MIRITIA.Cad.DrawingMode.cdmNormal, prfColor, (short)1, (short)1, 1f);
                }
            }
        }
        /// <summary>
        /// Opens the map picker with PICK_MAP_REQUEST; its result comes back through
        /// OnActivityResult.
        /// </summary>
        private void osmMap_OnChangeMap()
        {
            dlgSelectMap.SelectMap(this, PICK_MAP_REQUEST, osmMap);
        }
        //---------------------------------------------------
        private struct VertexRecord
        {
            /// <summary>
            /// Filled from 12-field P records and stored boxed in prfList; reading it back unboxes
            /// a copy.
            /// </summary>
            public string VertexName;
            public double CoordX;
            public double CoordY;
        }
    }
}
