using System;

using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;

using Android.Support.V4.View;
using Android.Views;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;

namespace XPAD.Survey
{
    [Activity(Label = "HiddenPointsDistDist")]
    public partial class HiddenPointsDistDist : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Indirizzo del dialogo per la calibrazione del GPS
        /// </summary>
        public const string PARAM_CALIBRATE = "_calib";

        /// <summary>
        /// Indirizzo del parametro del dialogo relativo al puntamento manuale con gps
        /// </summary>
        public const string PARAM_MEASUREPF = "_measurePF";

        #region "Variabili di classe"
        /// <summary>
        /// Risultato della selezione di un punto dalle mappa
        /// </summary>
        private const short PointSelectedResult = 0;

        /// <summary>
        /// Risultato della selezione di una posizione da inserire nel PF
        /// </summary>
        private const short InputCoordResult = 1;

        /// <summary>
        /// Risultato della selezione del punto a misurare nella mappa
        /// </summary>
        private const short MapSelectedResult = 2;

        /// <summary>
        /// Codice che identifica il tipo di passaggio attraverso le pagine
        /// </summary>
        private const short DirectPassage = 0;

        /// <summary>
        /// Conteggio delle forward
        /// </summary>
        private const short ForwardPassage = 1;

        /// <summary>
        /// Conteggio delle backward
        /// </summary>
        private const short BackPassage = 2;

        /// <summary>
        /// Parametro dell'intent di misura gps del punto noto
        /// </summary>
        internal int RequestCodeGpsSurvey = 1;

        /// <summary>
        /// Parametro dell'intent di accettazione del nuovo punto
        /// </summary>
        private int requestStorePointResultCode = 2;

        /// <summary>
        /// Parametro dell'intent di edit del GIS Code
        /// </summary>
        private int requestEditGISDataResultCode = 3;

        /// <summary>
        /// Parametro dell'intent di scelta della nuova mappa dove selezionare il punto
        /// </summary>
        internal short RequestCodeSelectMap = 4;

        /// <summary>
        /// Contiene le descrizioni delle tre pagine
        /// </summary>
        private string[] tabTitles = new string[] { "", "", "" };

        /// <summary>
        /// Controllo della prima pagina
        /// </summary>
        internal Page1Fragment PageOne;

        /// <summary>
        /// Controllo della seconda pagina
        /// </summary>
        internal Page2Fragment PageTwo;

        /// <summary>
        /// Controllo della terza pagina
        /// </summary>
        internal Page3Fragment PageThree;

        /// <summary>
        /// Se è true il timer non aggiorna più la posizione gps sulla mappa
        /// </summary>
        private bool bMeasure;
        #endregion

        #region "Proprietà"
        /// <summary>
        /// Se è vero allora la misura è stata fatta durante la calibrazione
        /// </summary>
        internal bool IsCalibrating;

        /// <summary>
        /// Istanza del gestore del documento
        /// </summary>
        internal Surveying.CommandLineInvoker Document;

        /// <summary>
        /// Riceve i dati dal gps
        /// </summary>
        private GPSReceiver gps;

        /// <summary>
        /// Istanza del laserdisto se connesso passivamente al dispositivo
        /// </summary>
        internal MIRITIA.Instruments.Laser.LaserDistoInstrument LaserDisto;

        /// <summary>
        /// Timer che richiede l'aggiornamento dei dati
        /// </summary>
        private System.Timers.Timer refreshTimer;

        /// <summary>
        /// Numero di intersezioni trovate tra i due cerchi
        /// </summary>
        internal int intersectionCount;

        /// <summary>
        /// Se è vero viene memorizzata la prima soluzione, altrimenti la seconda
        /// </summary>
        internal bool UseSolutionA;

        /// <summary>
        /// Se è vero la prima soluzione ha la posizione gps
        /// </summary>
        internal bool SolutionAGpsData;

        /// <summary>
        /// Se è vero la seconda soluzione ha la posizione gps
        /// </summary>
        internal bool SolutionBGpsData;

        /// <summary>
        /// Se è vero le posizioni dei punti noti sono coordinate misurate
        /// </summary>
        internal bool HasMeasuredPoints;

        /// <summary>
        /// Posizione del primo punto noto
        /// </summary>
        internal XYZPoint PointOneXyz;

        /// <summary>
        /// Posizione del secondo punto noto
        /// </summary>
        internal XYZPoint PointTwoXyz;

        /// <summary>
        /// Posizione della prima soluzione
        /// </summary>
        internal XYZPoint IntersectionA;

        /// <summary>
        /// Posizione della seconda soluzione
        /// </summary>
        internal XYZPoint IntersectionB;

        /// <summary>
        /// Posizione gps della prima soluzione
        /// </summary>
        internal GPSPosition SolutionAGps;

        /// <summary>
        /// Posizione gps della seconda soluzione
        /// </summary>
        internal GPSPosition SolutionBGps;

        /// <summary>
        /// Figura che evidenzia il primo punto
        /// </summary>
        internal Osmdroid.Views.Overlay.Marker MarkerOne;

        /// <summary>
        /// Figura che evidenzia il secondo punto
        /// </summary>
        internal Osmdroid.Views.Overlay.Marker MarkerTwo;

        /// <summary>
        /// Figura che evidenzia l'area di incertezza
        /// </summary>
        internal Osmdroid.Views.Overlay.Polygon[] Polygons;
        #endregion

        #region "Varibili locali"
        /// <summary>
        /// Contiene il Topopoint selezionato
        /// </summary>
        private TTopoPoint pointToStore;

        /// <summary>
        /// Vero se è registrato l'ascolto delle misure passive del laserdisto
        /// </summary>
        private bool bReadBefore;

        /// <summary>
        /// Se true richiede un refresh dei punti dopo aver chiuso la pagina
        /// </summary>
        private bool bRequestRefreshPoints;

        /// <summary>
        /// Se è vero all'avvio del timer viene richiesto il primo polling del gps
        /// </summary>
        private bool bSettingGPSPos;

        /// <summary>
        /// Stringhe localizzate della pagina
        /// </summary>
        internal string[] Strings;
        #endregion

        #region "Inizializzazione"
        /// <summary>
        /// Mi costruisco
        /// </summary>
        /// <param name="bundle">Mi arriva lo stato salvato se esiste</param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //Localizazione
            Strings = MIRITIA.LanguageManager.LoadStrings("GPS_HIDDEN2_PAGE.HID_2_TAB_ITEMS_DESC");

            //Recupero i parametri
            IsCalibrating = Intent.GetBooleanExtra(PARAM_CALIBRATE, false);

            //Puntatori
            Document = MainActivity.AppActivity.Document;
            gps = MainActivity.AppActivity.Gps;
            LaserDisto = MainActivity.AppActivity.LaserDisto;

            //Stato iniziale
            bRequestRefreshPoints = false;
            bMeasure = false;
            intersectionCount = 0;
            UseSolutionA = true;

            //Azzero
            IntersectionA.Reset();
            IntersectionB.Reset();
            pointToStore = null;
            Polygons = new Osmdroid.Views.Overlay.Polygon[128];
            bSettingGPSPos = false;

            //Carico interfaccia
            SetContentView(XPAD.Resource.Layout.GPSHiddenPointsActivity);
            CreateMenu();
        }

        /// <summary>
        /// Libero la memoria prima di uscire
        /// </summary>
        protected override void OnDestroy()
        {
            if(LaserDisto != null)
            {
                if (bReadBefore)
                {
                    LaserDisto.OnPassiveMeasureData -= laserDisto_OnPassiveMeasureData;
                }
                // The height typed on page one is written back to the laser settings on exit, so
                // the next session starts with it. This relies on PageOne having been created
                // whenever LaserDisto is not null.
                if (((DoubleEdit)this.PageOne.heightDistancePanel.EditComponent).Value !=
                    this.LaserDisto.LaserDistoProfile.LaserDistoSettings.Height)
                {
                    this.LaserDisto.LaserDistoProfile.LaserDistoSettings.Height = 
                        ((DoubleEdit)this.PageOne.heightDistancePanel.EditComponent).Value;
                }
            }

            // bMeasure is set after base.OnDestroy. Until the timer is unsubscribed and stopped
            // just below, a tick that is already running can still queue a map update.
            base.OnDestroy();

            //Blocco l'aggiornamento della posizione
            bMeasure = true;

            //Fermo i gps
            if(this.refreshTimer != null)
            {
                // The handler is removed before Stop and Dispose, so a tick raised while stopping
                // does not reach the activity once it is torn down.
                this.refreshTimer.Elapsed -= timer_Tick;
                this.refreshTimer.Stop();
                this.refreshTimer.Dispose();
            }

            //Scarico le risorse
            if(PageOne != null)
            {
                PageOne.Dispose();
            }

            if(PageTwo != null)
            {
                PageTwo.Dispose();
            }

            if(PageThree != null)
            {
                // The markers are removed from the map before the fragment is disposed.
                PageThree.ClearMarkers();
                PageThree.Dispose();
            }
        }

        /// <summary>
        /// Crea le due toolbar e l'indicatore delle pagine
        /// </summary>
        private void CreateMenu()
        {
            // Application Bar (Header)
            AppBar.Title = Strings[0];

            // Bottom Bar
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.GPS, "", ViewStates.Invisible);
            BottomBar.AddButtonWithImage((int)BottomBarButton.GPS, Strings[5], ViewStates.Visible, ToolBar.ImageTypes.GPS_IMAGE);
            BottomBar.AddButton(BottomBarButton.Storage, Strings[6], (int)ViewStates.Gone);

            //Registro
            BottomBar.RegisterBarListener(this);

            //Mi collego al laserdisto
            ConnectInstrument();

            //Creo i fragments
            CreateFragment();
        }

        /// <summary>
        /// Crea i tre fragment di elenco misure
        /// </summary>
        private void CreateFragment()
        {
            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

            //Pager control
            PageControl = FindViewById<AdvanceViewPager>(XPAD.Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)this.PageControl).PagerEnabled = false; // Per disabilitare lo scroll
            // All three pages stay alive at once, so the fields from pages one and two can still
            // be read while the third page is shown.
            PageControl.OffscreenPageLimit = tabTitles.Length;

            // Indicator Page control
            Indicator = FindViewById<TabPageIndicator>(XPAD.Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)this.Indicator).Visibility = ViewStates.Gone;
            ((TabPageIndicator)this.Indicator).SetOnPageChangeListener(this);
        }

        /// <summary>
        /// Richiamo l'aggiornamento di una pagina dopo averla scelta
        /// </summary>
        /// <param name="iPage">Numero della pagina da gestire 0 a 2</param>
        public void OnPageSelected(int iPage)
        {
            if (iPage == 0)
            {
                if (this.PageOne != null)
                {
                    this.PageOne.Load(this.IsCalibrating);

                    this.BottomBar.SetButtonVisibility((int)BottomBarButton.Storage, ViewStates.Gone);
                    // GPS polling and the map timer are stopped on the input pages and run only on
                    // the map page.
                    this.StopUpdateGPSData();

                    return;
                }
            }

            if (iPage == 1
                && this.PageTwo != null)
            {
                this.PageTwo.Load();

                this.BottomBar.SetButtonVisibility((int)BottomBarButton.Storage, ViewStates.Gone);
                this.StopUpdateGPSData();

                return;
            }

            if (iPage == 2
                && this.PageThree != null)
            {
                this.PageThree.Load();

                this.BottomBar.SetButtonVisibility((int)BottomBarButton.Storage, ViewStates.Gone);
                // The intersection is worked out again every time the third page is opened, so
                // edits made on earlier pages are always reflected. The GPS timer runs only on
                // this page.
                bool bRes = this.ComputePoint();
                this.StartUpdateGPSData();
            }
        }

        /// <summary>
        /// Non utilizzo questo evento
        /// </summary>
        /// <param name="p0">n.a.</param>
        /// <param name="p1">n.a.</param>
        /// <param name="p2">n.a.</param>
        public void OnPageScrolled(int p0, float p1, int p2) { }

        /// <summary>
        /// Non utilizzo questo evento
        /// </summary>
        /// <param name="p0">n.a.</param>
        public void OnPageScrollStateChanged(int p0) { }
        #endregion
        
        #region "Event Handler"
        /// <summary>
        /// Gestione dei bottoni delle toolbar
        /// </summary>
        /// <param name="sender">La Toolbar che ha lanciato l'evento</param>
        /// <param name="position">La posizione del pulsante premuto</param>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            //Controllo che il messaggio arrivi dalla mia Bottombar
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    /************** TASTO DONE **************/
                    case 0:
                        //Se sono nella prima pagina
                        if(this.PageControl.CurrentItem == 0)
                        {                            
                            ReturnView();
                        }
                        else if(this.PageControl.CurrentItem == 1)
                        {
                            this.Indicator.SetCurrentItem(0);
                        }
                        else if(this.PageControl.CurrentItem == 2)
                        {
                            this.Indicator.SetCurrentItem(1);
                        }
                        break;
                    /************** TASTO GPS **************/
                    case 1:
                        //Se sono nella 1° o nella 2° pagina
                        if (this.PageControl.CurrentItem == 0 || this.PageControl.CurrentItem == 1)
                        {
                            //Apro pagina del settaggio manuale
                            Intent param = new Intent(this, typeof(GPSSurveyPos));

                            //Assegno nome punto
                            if (Document.Survey.DatiStatistici.IsCatastoTNBZ)
                            {
                                param.PutExtra("pointName", Document.NextPointName());
                            }
                            else
                            {
                                param.PutExtra("pointName", Document.NextPointNameFromList4());
                            }

                            param.PutExtra(PARAM_CALIBRATE, this.IsCalibrating);
                            param.PutExtra(PARAM_MEASUREPF, true);

                            this.StartActivityForResult(param, this.RequestCodeGpsSurvey);
                        }
                        break;
                    /************** TASTO MENU SU 1° PAGINA **************/
                    case 2:
                        //Salvo
                        if (this.PageControl.CurrentItem == 0)
                        {
                            if(this.CheckPoint(this.PageOne.topoPointPanel.PointSelected, this.PageOne.topoPointPanel,
                                ((DoubleEdit)PageOne.firstDistancePanel.EditComponent).Value,
                                PageOne.firstDistancePanel))
                            {
                                this.Indicator.SetCurrentItem(1);
                            }
                        }
                        else if (this.PageControl.CurrentItem == 1)
                        {
                            if (this.CheckPoint(this.PageTwo.topoPointInput.PointSelected, this.PageTwo.topoPointInput,
                                ((DoubleEdit)PageTwo.firstDistanceInput.EditComponent).Value,
                                PageTwo.firstDistanceInput))
                            {
                                if (this.CheckPointRepeat(PageOne.topoPointPanel.PointSelected,
                                    PageTwo.topoPointInput.PointSelected, PageTwo.topoPointInput))
                                {
                                    this.Indicator.SetCurrentItem(2);
                                }
                            }
                        }
                        else if (this.PageControl.CurrentItem == 2)
                        {
                            // The same TTopoPoint is reused if one already exists. Its position
                            // and GPS fields are overwritten from the chosen solution each time.
                            if (this.pointToStore == null)
                            {
                                pointToStore = new TTopoPoint();
                            }

                            if (this.UseSolutionA)
                            {
                                this.pointToStore.GPSData = this.SolutionAGpsData;
                                this.pointToStore.PointGPSPosition = this.SolutionAGps;
                                this.pointToStore.PointPosition = this.IntersectionA;
                            }
                            else
                            {
                                this.pointToStore.GPSData = this.SolutionBGpsData;
                                this.pointToStore.PointGPSPosition = this.SolutionBGps;
                                this.pointToStore.PointPosition = this.IntersectionB;
                            }

                            //Imposto dati prima di uscire
                            if (Document.Survey.DatiStatistici.IsCatastoTNBZ)
                            {
                                this.pointToStore.PointName = Document.NextPointName();
                            }
                            else
                            {
                                this.pointToStore.PointName = Document.NextPointNameFromList3();
                            }
                            this.pointToStore.PointType = TPointType.TOPO_POINT;
                            this.pointToStore.XYZData = false;
                            this.pointToStore.SetRTCM31(this.Document.GpsStore);

                            Intent param = new Intent(this, typeof(StorePoint));

                            //Pulisco la lista tmp
                            Document.Survey.ClearTmpTopoPointList();

                            //Riempio la lista dei temp 
                            Document.Survey.AddTmpTopoPointObj(this.pointToStore);
                            param.PutExtra(Gps.NO_USE_GIS_PARAM, false);
                            param.PutExtra(Gps.NO_USE_CODE_PARAM, false);

                            param.PutExtra(StorePoint.PARAM_POINTNAME, this.pointToStore.PointName);
                            param.PutExtra(StorePoint.PARAM_POINTCODE, this.pointToStore.PointCode);
                            param.PutExtra(StorePoint.PARAM_POINTDESC, this.pointToStore.PointDesc);
                            param.PutExtra("_Draw", true);

                            this.StartActivityForResult(param, this.requestStorePointResultCode);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Ritorno i vari codici di uscita
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (PageControl.CurrentItem == 2)
            {
                StartUpdateGPSData();
                this.bSettingGPSPos = false;
            }

            if(LaserDisto != null)
            {
                if (LaserDisto.IsConnected && !bReadBefore)
                {
                    LaserDisto.OnPassiveMeasureData += laserDisto_OnPassiveMeasureData;
                    bReadBefore = true;
                }
            }
        }

        /// <summary>
        /// Sto uscendo in background, controllo se devo rilasciare alcune proprietà
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            StopUpdateGPSData();

            if (LaserDisto != null)
            {
                if (LaserDisto.IsConnected && bReadBefore)
                {
                    LaserDisto.OnPassiveMeasureData -= laserDisto_OnPassiveMeasureData;
                    bReadBefore = false;
                }
            }
        }

        /// <summary>
        /// Sono rientrato nella activity, rileggo
        /// </summary>
        /// <param name="requestCode">Codice della pagina da cui esco</param>
        /// <param name="resultCode">Se è ok allora ho dati altrimenti faccio altri controlli</param>
        /// <param name="data">Risultato dalla pagina invocata</param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if(requestCode == this.RequestCodeGpsSurvey)
            {
                // This runs before resultCode is checked, so data must not be null even on cancel.
                this.IsCalibrating = data.GetBooleanExtra(PARAM_CALIBRATE, false);
                if (resultCode == Result.Ok)
                {
                    if (PageControl.CurrentItem == 0)
                    {
                        // The measured point comes back as entry 0 of the temp list, which is
                        // cleared at once so a later read does not see it again.
                        PageOne.topoPointPanel.PointSelected = this.Document.Survey.GetTmpTopoPointObj(0);
                        this.Document.Survey.ClearTmpTopoPointList();

                        if (this.Document.Survey.DatiStatistici.IsCatastoTNBZ)
                        {
                            this.Document.LineStore.LastPoints.LastCadastralPoint =
                                PageOne.topoPointPanel.PointSelected.PointName;
                            // In this cadastral mode only LastCadastralPoint is updated, and the
                            // method returns before the reference point is set.
                            return;
                        }
                        this.Document.LineStore.LastPoints.LastReferencePoint =
                            PageOne.topoPointPanel.PointSelected.PointName;
                    }
                    else if (PageControl.CurrentItem == 1)
                    {
                        PageTwo.topoPointInput.PointSelected = this.Document.Survey.GetTmpTopoPointObj(0);
                        this.Document.Survey.ClearTmpTopoPointList();

                        if (this.Document.Survey.DatiStatistici.IsCatastoTNBZ)
                        {
                            this.Document.LineStore.LastPoints.LastCadastralPoint =
                                PageTwo.topoPointInput.PointSelected.PointName;
                            return;
                        }
                        this.Document.LineStore.LastPoints.LastReferencePoint = 
                                PageTwo.topoPointInput.PointSelected.PointName;
                    }
                }
            }
            else if (requestCode == this.requestStorePointResultCode && resultCode == Result.Ok)
            {
                // StorePoint may have changed name, code or description, so the edited copy is
                // read back from the temp list and replaces pointToStore.
                this.pointToStore = 
                    Document.Survey.GetTmpTopoPointObj(0);
                this.Document.Survey.ClearTmpTopoPointList();

                //Verifico se richiesto il codice GIS e salvo il punto
                this.VerifyGISCodeRequest(this.pointToStore.PointCode);
                Messages.MessageInformationYesNo(this, this.AppBar.Title,
                    Strings[4], this.ContinueMeasure);
            }
            else if (requestCode == this.requestEditGISDataResultCode && data != null)
            {
                string selectedGISCode = data.GetStringExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA) ?? "";
                this.SaveAndSendData(selectedGISCode);
            }
            else if (requestCode == this.RequestCodeSelectMap && data != null)
            {
                XPAD.MAP.dlgSelectMap.SetMap(data, this.PageThree.mapView, this.Document);
            }
        }

        /// <summary>
        /// Mi fermo per questo punto, ho mandato al pf
        /// </summary>
        /// <param name="button">n.a.</param>
        public void ContinueMeasure(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                // The user chose to measure another point. All inputs are cleared and the first
                // page is shown, without leaving the activity.
                this.pointToStore = null;

                this.PageOne.Reset();
                this.PageTwo.Reset();
                this.Indicator.SetCurrentItem(0);
            }
            else
            {
                ReturnView();
            }
        }
        #endregion

        #region "Metodi di provvedimento"
        /// <summary>
        /// Effettuo l'uscita della pagina abilitando le variabili
        /// </summary>
        private void ReturnView()
        {
            Intent intentRes = new Intent();
            intentRes.PutExtra(PARAM_CALIBRATE, this.IsCalibrating);
            // This tells the caller whether a point with a TMP prefix was stored, so it reloads
            // its points.
            intentRes.PutExtra(GPSSurvey.PARAM_REQUESTREFRESH, this.bRequestRefreshPoints);

            //Ritorno un codice al metodo chiamante
            this.SetResult(Result.Ok, intentRes);
            this.Finish();
        }

        /// <summary>
        /// Controllo i dati del punto della prima misura
        /// </summary>
        /// <param name="point">Topopoint se misura su punto</param>
        /// <param name="control">Panel di inserimento del topopoint</param>
        /// <param name="distFrom">Distanza dal punto</param>
        /// <param name="distControl">Panel di inserimento distanza dal punto</param>
        /// <returns>true se ok</returns>
        private bool CheckPoint(TTopoPoint point, PanelTopoPointInput control, double distFrom, PanelDistanceInput distControl)
        {
            bool bRes = false;
            if (point == null)
            {
                Messages.MessageWarningOK(this, this.AppBar.Title, this.Strings[1]);
                control.RequestFocus();
            }
            else if ((point.GPSData == false) && (!Document.GpsStore.HasHorizontalLocalization()))
            {
                Messages.MessageWarningOK(this, this.AppBar.Title, this.Strings[2]);
                control.RequestFocus();
            }
            else if (distFrom <= ((DoubleEdit)distControl.EditComponent).MinValue)
            {
                Messages.MessageWarningOK(this, this.AppBar.Title, this.Strings[3]);
                distControl.RequestFocus();
            }
            else if (point.XYZData && Document.GpsStore.HasHorizontalLocalization())
            {
                if (gps.GPSProfile.RTKSettings.RTCM31)
                {
                    bRes = true;
                }
                else
                {
                    double dLat;
                    double dLon;
                    double dhgt;

                    //trasforma x,y,z in metri dal centro dell'ellissoide scelto in coordinate geografiche
                    Document.GpsStore.LocalToGeographic(
                        point.PointPosition.X,
                        point.PointPosition.Y,
                        point.PointPosition.Z,
                        out dLat,
                        out dLon,
                        out dhgt);

                    if ((!Maths.SameValue(point.PointGPSPosition.Latitude, dLat)) ||
                        (!Maths.SameValue(point.PointGPSPosition.Longitude, dLon)) ||
                        (!Maths.SameValue(point.PointGPSPosition.Height, dhgt)))
                    {
                        Messages.MessageWarningOK(this, this.AppBar.Title, this.Strings[7]);
                        control.RequestFocus();
                    }
                    else
                    {
                        bRes = true;
                    }
                }
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Controllo che il punto o i punti selezionati non siano uguali
        /// </summary>
        /// <param name="fragment1">TPoint Punto 1</param>
        /// <param name="fragment2">TPoint Punto 2</param>
        /// <param name="panel">Pannello dove mettermi alla fine</param>
        /// <returns>false se uguali altrimenti true</returns>
        private bool CheckPointRepeat(TTopoPoint fragment1, TTopoPoint fragment2, PanelTopoPointInput panel)
        {
            // Two points with the same DataFlags count as the same point. Choosing them twice
            // would give two concentric circles with no usable intersection.
            if (fragment1.DataFlags == fragment2.DataFlags)
            {
                Messages.MessageWarningOK(this, this.AppBar.Title, this.Strings[8]);
                panel.RequestFocus();

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Intersega i cerchi attorno ai due punti selezionati e calcola le soluzioni
        /// </summary>
        /// <returns>True se è stata trovata almeno una soluzione</returns>
        private bool ComputePoint()
        {
            Surveying.CoordinateConverter2 converter = null;

            TTopoPoint point1 = this.PageOne.topoPointPanel.PointSelected;
            TTopoPoint point2 = this.PageTwo.topoPointInput.PointSelected;

            // The local converter is used when either point has no XYZ coordinates or the GPS
            // store has no valid refresh. It sets a plane frame whose origin is point one, so
            // point one comes out near (0,0) and point two is relative to it. In the else branch
            // the measured coordinates are used directly, and converter stays null, which the
            // later code uses to pick the conversion path.
            if (point1.XYZData == false || point2.XYZData == false || !this.Document.GpsStore.HasHorizontalLocalization())
            {
                //**************************** GPS
                converter = new Surveying.CoordinateConverter2();
                converter.Origin.Name = point1.PointName;
                converter.Origin.GpsPosition = point1.PointGPSPosition;
                converter.Origin.IsValid = true;
                converter.Origin.Address = point1.PointName;
                converter.Origin.CartesianPosition.X = 0.0;
                converter.Origin.CartesianPosition.Y = 0.0;
                // The origin is given with no valid height (Z.IsValue false and value 0). The
                // heights of the two points are still filled through LatLon2XYZ and then marked
                // valid below.
                converter.Origin.CartesianPosition.Z.IsValue = false;
                converter.Origin.CartesianPosition.Z.Value = 0.0;

                //Trasformo cordinate
                converter.Compute();
                bool bConverted = converter.LatLon2XYZ(point1.PointGPSPosition.Latitude, point1.PointGPSPosition.Longitude,
                    point1.PointGPSPosition.Height,
                    out this.PointOneXyz.X, out this.PointOneXyz.Y, out this.PointOneXyz.Z.Value);
                converter.LatLon2XYZ(point2.PointGPSPosition.Latitude, point2.PointGPSPosition.Longitude,
                    point2.PointGPSPosition.Height,
                    out this.PointTwoXyz.X, out this.PointTwoXyz.Y, out this.PointTwoXyz.Z.Value);
                this.PointOneXyz.Z.IsValue = true;
                this.PointTwoXyz.Z.IsValue = true;
                this.HasMeasuredPoints = false;
            }
            else
            {
                this.PointOneXyz = point1.PointPosition;
                this.PointTwoXyz = point2.PointPosition;
                this.HasMeasuredPoints = true;
            }

            this.SolutionAGpsData = false;
            this.SolutionBGpsData = false;
            this.SolutionAGps.Reset();
            this.SolutionBGps.Reset();

            RectangleD rect;
            double dist1 = ((DoubleEdit)this.PageOne.firstDistancePanel.EditComponent).Value;
            double dist2 = ((DoubleEdit)this.PageTwo.firstDistanceInput.EditComponent).Value;
            XDouble vert_dist1;
            // A blank height-difference field counts as absent, not as zero. Only IsValue decides
            // whether the number is used.
            vert_dist1.IsValue = !this.PageOne.secondDistancePanel.EditComponent.IsBlankField;
            vert_dist1.Value = ((DoubleEdit)this.PageOne.secondDistancePanel.EditComponent).Value;
            XDouble vert_dist2;
            vert_dist2.IsValue = !this.PageTwo.secondDistanceInput.EditComponent.IsBlankField;
            vert_dist2.Value = ((DoubleEdit)this.PageTwo.secondDistanceInput.EditComponent).Value;
            this.intersectionCount = Maths.IntersectCircles(
                this.PointOneXyz, dist1, 
                this.PointTwoXyz, dist2, 
                out this.IntersectionA, out this.IntersectionB);
            
            //Caso normale
            if (this.intersectionCount >= 1)
            {
                double A = 0.0, B = 0.0, C = 0.0, dist = 0.0;
                bool bXY1Intersect = Maths.XY2DistSq(this.PointOneXyz.X, this.PointOneXyz.Y,
                    this.PointTwoXyz.X, this.PointTwoXyz.Y,
                    this.IntersectionA.X, this.IntersectionA.Y, out A, out B, out C, out dist);
                // Reorders the two intersections by the value XY2DistSq returns in dist for
                // IntersectionA against the line from point one to point two. When it is positive
                // the pair is swapped, so A and B always come out in the same order relative to
                // that line, and UseSolutionA keeps picking the same side whatever order
                // Maths.IntersectCircles gave them in.
                if (dist > 0.0)
                {
                    Common.Swap(ref this.IntersectionA, ref this.IntersectionB);
                }

                //Ridimensiono rettangolo
                rect.X1 = Math.Min(this.PointOneXyz.X, this.PointTwoXyz.X);
                rect.X2 = Math.Max(this.PointOneXyz.X, this.PointTwoXyz.X);
                rect.Y1 = Math.Min(this.PointOneXyz.Y, this.PointTwoXyz.Y);
                rect.Y2 = Math.Max(this.PointOneXyz.Y, this.PointTwoXyz.Y);

                rect.X1 = Math.Min(rect.X1, this.IntersectionA.X);
                rect.X2 = Math.Max(rect.X2, this.IntersectionA.X);
                rect.Y1 = Math.Min(rect.Y1, this.IntersectionA.Y);
                rect.Y2 = Math.Max(rect.Y2, this.IntersectionA.Y);

                //Calcolo la quota dai dislivelli disponibili
                bool ValueZ1 = vert_dist1.IsValue;
                bool ValueZ2 = vert_dist2.IsValue;
                if (ValueZ1 && ValueZ2 && PointOneXyz.Z.IsValue && PointTwoXyz.Z.IsValue)
                {
                    // With both height differences given, the height is the mean of the two
                    // estimates. Example: Z1 = 100.00 with +1.20 gives 101.20, and Z2 = 101.50
                    // with -0.40 gives 101.10, so the height is (101.20 + 101.10) / 2 = 101.15.
                    IntersectionA.Z.Value =
                        (PointOneXyz.Z.Value + vert_dist1.Value + PointTwoXyz.Z.Value + vert_dist2.Value) / 2;
                    IntersectionA.Z.IsValue = true;
                }
                else if (ValueZ1 && PointOneXyz.Z.IsValue)
                {
                    IntersectionA.Z.Value = PointOneXyz.Z.Value + vert_dist1.Value;
                    IntersectionA.Z.IsValue = true;
                }
                else if (ValueZ2 && PointTwoXyz.Z.IsValue)
                {
                    IntersectionA.Z.Value = PointTwoXyz.Z.Value + vert_dist2.Value;
                    IntersectionA.Z.IsValue = true;
                }
                else
                {
                    // With no usable height difference, the mean of the two known heights is kept
                    // only as a placeholder. IsValue stays false, so the GPS conversion of the
                    // solutions below is skipped and SolutionAGpsData and SolutionBGpsData stay
                    // false.
                    IntersectionA.Z.Value = (PointOneXyz.Z.Value + PointTwoXyz.Z.Value) / 2.0;
                    IntersectionA.Z.IsValue = false;
                }

                //Le due soluzioni hanno la stessa quota
                IntersectionB.Z = IntersectionA.Z;
                if (IntersectionA.Z.IsValue)
                {
                    // When converter is null the points are in the store's XYZ frame, so the
                    // solution is converted through Document.GpsStore. With RTCM31 on, that
                    // conversion is skipped and SolutionAGpsData stays false.
                    if (converter == null)
                    {
                        if (!gps.GPSProfile.RTKSettings.RTCM31)
                        {
                            this.SolutionAGpsData = Document.GpsStore.LocalToGeographic(
                                IntersectionA.X, IntersectionA.Y, IntersectionA.Z,
                                out this.SolutionAGps.Latitude, out this.SolutionAGps.Longitude,
                                out this.SolutionAGps.Height);
                        }
                    }
                    else
                    {
                        this.SolutionAGpsData = converter.XYZ2LatLon(
                            IntersectionA.X, IntersectionA.Y, IntersectionA.Z,
                            out this.SolutionAGps.Latitude, out this.SolutionAGps.Longitude,
                            out this.SolutionAGps.Height);
                    }
                }

                if (this.intersectionCount == 2)
                {
                    rect.X1 = Math.Min(rect.X1, this.IntersectionB.X);
                    rect.X2 = Math.Max(rect.X2, this.IntersectionB.X);
                    rect.Y1 = Math.Min(rect.Y1, this.IntersectionB.Y);
                    rect.Y2 = Math.Max(rect.Y2, this.IntersectionB.Y);

                    if (IntersectionB.Z.IsValue)
                    {
                        if (converter == null)
                        {
                            if (!gps.GPSProfile.RTKSettings.RTCM31)
                            {
                                SolutionBGpsData = Document.GpsStore.LocalToGeographic(
                                    IntersectionB.X, IntersectionB.Y, IntersectionB.Z,
                                    out this.SolutionBGps.Latitude, out this.SolutionBGps.Longitude,
                                    out this.SolutionBGps.Height);
                            }
                        }
                        else
                        {
                            SolutionBGpsData = converter.XYZ2LatLon(
                                IntersectionB.X, IntersectionB.Y, IntersectionB.Z,
                                out this.SolutionBGps.Latitude, out this.SolutionBGps.Longitude,
                                out this.SolutionBGps.Height);
                        }
                    }
                }
            }
            else
            { //Situazioni particolari
                // With no intersection, the view box is the union of the two circles' bounding
                // squares, so both circles are fully visible. Example: point one at (0,0) with r =
                // 10 and point two at (30,0) with r = 5 give X from -10 to 35 and Y from -10 to
                // 10.
                rect.X1 = Math.Min(this.PointOneXyz.X - dist1, this.PointTwoXyz.X - dist2);
                rect.X2 = Math.Max(this.PointOneXyz.X + dist1, this.PointTwoXyz.X + dist2);
                rect.Y1 = Math.Min(this.PointOneXyz.Y - dist1, this.PointTwoXyz.Y - dist2);
                rect.Y2 = Math.Max(this.PointOneXyz.Y + dist1, this.PointTwoXyz.Y + dist2);
            }
            
            //Area maggiorata 
            double dist3 = Math.Abs(rect.X2 - rect.X1);
            rect.X1 = rect.X1 - (dist3 * 0.5);
            rect.X2 = rect.X2 + (dist3 * 0.5);
            dist3 = Math.Abs(rect.Y2 - rect.Y1);
            rect.Y1 = rect.Y1 - (dist3 * 0.5);
            rect.Y2 = rect.Y2 + (dist3 * 0.5);

            // Each new calculation resets the choice to the first solution, so a choice made on an
            // earlier run is never carried over.
            this.UseSolutionA = true;
            if (this.intersectionCount <= 0)
            {
                //Informazioni Speciali
                Messages.MessageWarningOK(this, this.AppBar.Title, this.Strings[9]);
            }

            //Imposto la vista per la terza pagina
            PageThree.SetCurrentView(rect);
            // A count of zero or less means no solution. The warning has already been shown, and
            // the third page still shows the circles area.
            return (this.intersectionCount > 0);
        }

        /// <summary>
        /// Salva il punto acquisito e crea un nuovo campo nel fieldbook
        /// </summary>
        /// <param name="sGISCode">Stringa gis restituita dal dialogo GIS</param>
        private void SaveAndSendData(string sGISCode)
        {
            //Salvo il campo
            this.pointToStore.GISData = sGISCode;
            this.pointToStore.SaveWithSound(Document.Database);

            //Aggiungo il punto alla lista dei punti
            this.Document.Survey.TopoPoints.Insert(0, this.pointToStore);
                
            //Aggiungo punto anche alla lista in memoria
            GPSSurvey.lstHiddePoints.Add(this.pointToStore);

            //Verifico se richiede un refresh dei punti caricati
            if (this.pointToStore.PointName.IndexOf("TMP") == 0)
            {
                this.bRequestRefreshPoints = true;
            }

            FieldbookMeasureGPSDistDist FB = new FieldbookMeasureGPSDistDist();
            FB.State = MeasureGPSState.Hiding;
            // Fieldbook state: Direct when the reference points had measured coordinates, Hiding
            // when they were placed through the local GPS frame.
            if (HasMeasuredPoints)
            {
                FB.State = MeasureGPSState.Direct;
            }

            FB.HorizDistanceFrom1 = ((DoubleEdit)this.PageOne.firstDistancePanel.EditComponent).Value; //Me lo porto con me nel FB
            FB.HorizDistanceFrom2 = ((DoubleEdit)this.PageTwo.firstDistanceInput.EditComponent).Value; //Me lo porto con me nel FB
            FB.LayerIndex = Document.CadConfig.LayerMeasures;

            FB.Point1GPSPos = this.PageOne.topoPointPanel.PointSelected.PointGPSPosition;
            FB.Point1ID = this.PageOne.topoPointPanel.PointSelected.DataFlags;
            FB.Point1Name = this.PageOne.topoPointPanel.PointSelected.PointName;
            // The plane positions are written only in the measured case. In the GPS case they are
            // in the local frame centred on point one and mean nothing elsewhere.
            if (HasMeasuredPoints)
            {
                FB.Point1Pos = this.PointOneXyz;
            }

            FB.Point2GPSPos = this.PageTwo.topoPointInput.PointSelected.PointGPSPosition;
            FB.Point2ID = this.PageTwo.topoPointInput.PointSelected.DataFlags;
            FB.Point2Name = this.PageTwo.topoPointInput.PointSelected.PointName;

            if (HasMeasuredPoints)
            {
                FB.Point2Pos = this.PointTwoXyz;
            }

            FB.PointCode = this.pointToStore.PointCode;
            FB.PointDesc = this.pointToStore.PointDesc;
            if (this.pointToStore != null)
            {
                FB.PointID = this.pointToStore.DataFlags;
            }
            FB.PointName = this.pointToStore.PointName;

            //Proprietà misura della soluzione scelta
            if (this.UseSolutionA)
            {
                if (this.HasMeasuredPoints)
                {
                    FB.PointPos = this.IntersectionA;
                }
                // The GPS position is written only when the conversion for the chosen solution
                // worked. Otherwise the fieldbook keeps its own default.
                if(this.SolutionAGpsData)
                {
                    FB.PointGPSPos = this.SolutionAGps;
                }
            }
            else
            {
                if (this.HasMeasuredPoints)
                {
                    FB.PointPos = this.IntersectionB;
                }

                if (this.SolutionBGpsData)
                {
                    FB.PointGPSPos = this.SolutionBGps;
                }
            }

            // The vertical distances are stored together with their presence flag, so a blank
            // field is not read back as zero.
            if (!this.PageOne.secondDistancePanel.EditComponent.IsBlankField)
            {
                FB.VertDistanceFrom1.Value = ((DoubleEdit)this.PageOne.secondDistancePanel.EditComponent).Value; //Me lo porto con me nel FB
                FB.VertDistanceFrom1.IsValue = true;
            }
            else
            {
                FB.VertDistanceFrom1.Value = 0.0;
                FB.VertDistanceFrom1.IsValue = false; //Me lo porto con me nel FB
            }

            if (!this.PageTwo.secondDistanceInput.EditComponent.IsBlankField)
            {
                FB.VertDistanceFrom2.Value = ((DoubleEdit)this.PageTwo.secondDistanceInput.EditComponent).Value; //Me lo porto con me nel FB
                FB.VertDistanceFrom2.IsValue = true;
            }
            else
            {
                FB.VertDistanceFrom2.Value = 0.0; //Me lo porto con me nel FB
                FB.VertDistanceFrom2.IsValue = false;
            }

            FB.RTKExtraSafe = gps.GPSProfile.RTKSettings.UseRTKExtraSafe;

            //Salvo il primo punto
            FB.Save(Document.Database);

            //Aggiungo elemento al Fieldbook
            Document.Survey.Fieldbook.Insert(0, FB);

            /*
             * Dopo aver immesso il punto di misura aggiorno gli ultimi punti utilizzati
             */
            if (this.pointToStore != null)
            {
                if (Document.Survey.DatiStatistici.IsCatastoTNBZ)
                {
                    this.Document.LineStore.LastPoints.LastCadastralPoint
                        = this.pointToStore.PointName;
                }
                else
                {
                    this.Document.LineStore.LastPoints.LastMeasuredPoint
                        = this.pointToStore.PointName;
                }

                this.Document.LineStore.LastPoints.LastMeasuredCode = this.pointToStore.PointCode;
            }
        }
        #endregion

        #region "Espressione Position"
        /// <summary>
        /// Chiama la dialog di inserimento del codice gis per l'area di lavoro e invia i dati.
        /// </summary>
        /// <param name="pointCode">Codice del punto che è stato immesso</param>
        private void VerifyGISCodeRequest(string pointCode)
        {
            //verifico se permesso l'utilizzo delle aree di lavoro
            if (Surveying.LicenseManager.IsFeatureTen())
            {
                //Se è richiesto l'inserimento del codice e il punto ha un codice apro la scelta GIS
                if (Document.LibraryGIS.InputGISData && pointCode.Length > 0)
                {
                    //Vado nell'intent per la scelta GIS
                    Intent param = new Intent(this, typeof(XPAD.GIS.dlgEditGISData));

                    param.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_CODES, pointCode);
                    param.PutExtra(XPAD.GIS.dlgEditGISData.buttonEditGISdata, true);
                    param.PutExtra(XPAD.GIS.dlgEditGISData.USE_PAD, false); //Faccio vedere solo la lista

                    this.StartActivityForResult(param, this.requestEditGISDataResultCode);
                    return;
                }
            }

            //Se si passa di qui il punto è messo come Stringa Vuota nel database
            this.SaveAndSendData("");
        }
        #endregion

        #region "Refresh GPS Data"
        /// <summary>
        /// Callback del timer sulla posizione gps
        /// </summary>
        /// <param name="sender">n.d.</param>
        /// <param name="e">n.d.</param>
        private void timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // This runs on a timer thread. The map is touched only through RunOnUiThread, and only
            // while the third page is shown.
            if (bMeasure)
            {
                return;
            }

            if (this.PageThree != null)
            {
                if (PageControl.CurrentItem == 2)
                {
                    RunOnUiThread(UpdateMapPosition);
                }
            }
        }

        /// <summary>
        /// Abilito il timer
        /// </summary>
        private void StartUpdateGPSData()
        {
            // The timer is created once with the profile's update interval and only restarted
            // afterwards. Adding the handler again would make it fire twice.
            if (refreshTimer == null)
            {
                this.refreshTimer = new System.Timers.Timer();
                this.refreshTimer.Interval = this.gps.GPSProfile.GPSSettings.UpdateFrequency;
                this.refreshTimer.Elapsed += this.timer_Tick;
            }
            this.refreshTimer.Start();

            // When bSettingGPSPos is set, the first polling is started through the main activity
            // on the UI thread in place of plain position polling.
            if (bSettingGPSPos)
            {
                RunOnUiThread(this.StartFirstGPPolling);
            }
            else
            {
                gps.StartPolling(GPSPollingRequest.prStandard);
            }
        }

        /// <summary>
        /// Richiamo il polling del gps
        /// </summary>
        private void StartFirstGPPolling()
        {
            MainActivity.AppActivity.StartFirstGPSPolling(this, null);
        }

        /// <summary>
        /// Disablito il timer
        /// </summary>
        private void StopUpdateGPSData()
        {
            if (refreshTimer != null)
            {
                this.refreshTimer.Stop();
            }
            gps.StopPolling();
        }

        /// <summary>
        /// Aggiorna sulla mappa la posizione corrente del gps
        /// </summary>
        private void UpdateMapPosition()
        {
            bool bCoords;
            GPSPosition position;
            XYZPoint xyz;
            if (gps.GPSData.GetPosition(out position, out bCoords, out xyz))
            {
                PageThree.onShowPosition(position, bCoords, xyz,
                    gps.GPSData.Direction + Document.GpsStore.DirectionOffset);
            }
            else
            {
                PageThree.onHidePosition();
            }
            // Keeps the GPS link active on every tick, whether or not a position was available.
            gps.KeepAlive();
        }
        #endregion

        #region "Misura Distdist"

        /// <summary>
        /// Mi collego
        /// </summary>
        private void ConnectInstrument()
        {
            // Connecting to the laser runs in a background task behind a waiting dialog. The first
            // page is loaded only when it finishes.
            WaitingDialogTask waitingDialogTask = new WaitingDialogTask(this, Strings[5],
                Strings[6], ConnectLaserDisto, ConnectLaserDistoComplete);
            waitingDialogTask.Execute("");
        }

        /// <summary>
        /// Faccio una connessione con un altro thread
        /// </summary>
        /// <param name="procUpdateMessage">n.a.</param>
        /// <param name="params">n.a.</param>
        /// <returns>Se true sono collegato</returns>
        public bool ConnectLaserDisto(WaitingDialogTaskUpdateMessage procUpdateMessage, 
            params Java.Lang.String[] @params)
        {
            //Provo a connetttermi
            MainActivity.AppActivity.ConnectLaserDisto(null);
            this.LaserDisto = MainActivity.AppActivity.LaserDisto;
            
            // Success means the instrument exists and is connected.
            return (this.LaserDisto != null) ? this.LaserDisto.IsConnected : false;
        }

        /// <summary>
        /// Chiude l'attività
        /// </summary>
        /// <param name="bResult">NA</param>
        public void ConnectLaserDistoComplete(bool bResult)
        {
            if (bResult == true)
            {
                if(LaserDisto != null)
                {
                    //Misura passiva in ascolto
                    if (LaserDisto.IsConnected &&
                    !bReadBefore)
                    {
                        bReadBefore = true;
                        LaserDisto.OnPassiveMeasureData += new MIRITIA.Instruments.Laser.OnLaserPassiveMeasureDataEventHandler(laserDisto_OnPassiveMeasureData);
                    }
                }
            }

            // PageOne is loaded whatever the connection result, so the page works without the
            // laser.
            if (PageOne != null)
            {
                PageOne.Load(this.IsCalibrating);
            }
        }

        /// <summary>
        /// Gestiosco i dati ricevuti
        /// </summary>
        /// <param name="horizDist">Distanza oraizzontale</param>
        /// <param name="vertDist">Distanza verticale</param>
        private void laserDisto_OnPassiveMeasureData(XDouble horizDist, XDouble vertDist)
        {
            // Laser readings go to the field that has focus, and focus then moves to the next
            // field, wrapping from the third back to the first. On the second and third fields the
            // horizontal value is written as it is.
            if (PageControl.CurrentItem == 0)
            {
                RunOnUiThread(()=> {
                if (((TextEdit)this.PageOne.firstDistancePanel.EditComponent).IsFocused && horizDist.IsValue)
                {
                    ((DoubleEdit)this.PageOne.firstDistancePanel.EditComponent).Value = horizDist.Value;
                    ((TextEdit)this.PageOne.secondDistancePanel.EditComponent).RequestFocus();
                }
                else if (((TextEdit)this.PageOne.secondDistancePanel.EditComponent).IsFocused && horizDist.IsValue)
                {
                    ((DoubleEdit)this.PageOne.secondDistancePanel.EditComponent).Value = horizDist.Value;
                    ((TextEdit)this.PageOne.heightDistancePanel.EditComponent).RequestFocus();
                }
                else if (((TextEdit)this.PageOne.heightDistancePanel.EditComponent).IsFocused && horizDist.IsValue)
                {
                    ((DoubleEdit)this.PageOne.heightDistancePanel.EditComponent).Value = horizDist.Value;
                    ((TextEdit)this.PageOne.firstDistancePanel.EditComponent).RequestFocus();
                }
                else
                {
                    // With no field focused, the horizontal value fills the first field. The
                    // vertical value plus the height field goes into the second. Example: vertical
                    // 1.20 and height 1.50 give 2.70.
                    if (horizDist.IsValue)
                        ((DoubleEdit)this.PageOne.firstDistancePanel.EditComponent).Value = horizDist.Value;

                    if (vertDist.IsValue)
                        ((DoubleEdit)this.PageOne.secondDistancePanel.EditComponent).Value = vertDist.Value + ((DoubleEdit)this.PageOne.heightDistancePanel.EditComponent).Value;
                }
                    });
            }
            else if (PageControl.CurrentItem == 1)
            {
                RunOnUiThread(() => {

                    if (((TextEdit)this.PageTwo.firstDistanceInput.EditComponent).IsFocused && horizDist.IsValue)
                    {
                        ((DoubleEdit)this.PageTwo.firstDistanceInput.EditComponent).Value = horizDist.Value;
                        ((TextEdit)this.PageTwo.secondDistanceInput.EditComponent).RequestFocus();
                    }
                    else if (((TextEdit)this.PageTwo.secondDistanceInput.EditComponent).IsFocused && horizDist.IsValue)
                    {
                        ((DoubleEdit)this.PageTwo.secondDistanceInput.EditComponent).Value = horizDist.Value;
                        ((TextEdit)this.PageTwo.thirdDistanceInput.EditComponent).RequestFocus();
                    }
                    else if (((TextEdit)this.PageTwo.thirdDistanceInput.EditComponent).IsFocused && horizDist.IsValue)
                    {
                        ((DoubleEdit)this.PageTwo.thirdDistanceInput.EditComponent).Value = horizDist.Value;
                        ((TextEdit)this.PageTwo.firstDistanceInput.EditComponent).RequestFocus();
                    }
                    else
                    {
                        if (horizDist.IsValue)
                            ((DoubleEdit)this.PageTwo.firstDistanceInput.EditComponent).Value = horizDist.Value;

                        if (vertDist.IsValue)
                            ((DoubleEdit)this.PageTwo.secondDistanceInput.EditComponent).Value = vertDist.Value + ((DoubleEdit)this.PageTwo.thirdDistanceInput.EditComponent).Value;
                    }
                });
            }
        }
        #endregion

        #region "Adapter delle pagine"
        /// <summary>
        /// Fornisce i tre fragment delle pagine
        /// </summary>
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// Activity che contiene le pagine
            /// </summary>
            private HiddenPointsDistDist activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, HiddenPointsDistDist activity) : base(fm)
            {
                this.activity = activity;
            }

            /// <summary>
            /// The fragments are cached on the activity and reused, so the activity and the adapter
            /// share the same instances. Any other position gets an empty fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case 0:
                        if (activity.PageOne == null)
                        {
                            activity.PageOne = new Page1Fragment(activity);
                        }
                        fragment = activity.PageOne;
                        break;
                    case 1:
                        if (activity.PageTwo == null)
                        {
                            activity.PageTwo = new Page2Fragment(activity);
                        }
                        fragment = activity.PageTwo;
                        break;
                    case 2:
                        if (activity.PageThree == null)
                        {
                            activity.PageThree = new Page3Fragment(activity);
                        }
                        fragment = activity.PageThree;
                        break;
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            public override int Count
            {
                get
                {
                    return activity.tabTitles.Length;
                }
            }

            public string GetTitle(int position)
            {
                // The position is wrapped by the number of tabs. The titles are blank strings.
                return activity.tabTitles[position % activity.tabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }
        #endregion
    }
}
