/*
 * Collects total-station readings of several reflectors mounted along one pole and checks that
 * they fit a straight line before the pole position is accepted. MeasureRefTarget picks the next
 * free reflector ID and launches TPSSurveyPos. OnActivityResult hands each returned reading to
 * TargetMeasurement, which shifts it by the first reading's X and Y and checks its spacing against
 * earlier readings with DivededPole. A kept reading is appended to gTargetMeasureList, which
 * gTargetAdapter shows, and CalculatePole fits lines in the XY, XZ and YZ planes to store each
 * used reading's combined deviation in Delta. Measuring restarts after each kept reading while
 * fewer than three are in use, and the accept button runs CheckTargetDistances and
 * CreateLevelPointList, each of which may ask the user before reaching dlgAcceptPole.
 */
using Android.App;
using Android.Content;
using Android.OS;

using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;

using Surveying;

using System.Collections.Generic;
using Utils = MIRITIA.Components.UI.Utils;

namespace XPAD.Survey
{

    [Android.App.Activity(Label = "DlgMeasurePole")]
    public partial class TDlgMeasurePole : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Request codes that OnActivityResult uses to tell a returning measurement from a
        /// returning settings dialog.
        /// </summary>
        private const short REQUEST_TARGET_MEASURE = 1;
        private const short REQUEST_POLE_SETTINGS = 2;
        /// <summary>
        /// Positions of the bottom bar buttons. They match the order in which CrearFormulario adds
        /// the back, ok and add icons, so reordering those AddButton calls changes which action
        /// each constant triggers.
        /// </summary>
        private const short BTN_BACK = 0;
        private const short BTN_ACCEPT = 1;
        private const short BTN_MEASURE = 2;

        private PanelLabelInput plTbx;
        private ListView gListView;
        private TextView tbxCaption;
        /// <summary>
        /// Passed in by the caller's intent under "strFileName". It is shown in the caption and
        /// forwarded to each measurement activity.
        /// </summary>
        private string strFileName;
        private TPSInstrument TpsInstrument;
        private CommandLineInvoker AppState;
        private PolePointsAdapter gTargetAdapter;
        /// <summary>
        /// Holds the three plane fits (XY, XZ, YZ), rebuilt by each CalculatePole run.
        /// CalculateDesv reads the end points stored in them.
        /// </summary>
        private List<SurveyBounds> gListMeasurePointL15;
        /// <summary>
        /// Pole settings loaded from the instrument profiles. Only the first entry is used, as
        /// gPoleSettings.
        /// </summary>
        private System.Collections.ArrayList gSurveyRoadsSetting;
        private TPoleSettings gPoleSettings;
        /// <summary>
        /// The reading returned by the last measurement. TargetMeasurement shifts its X and Y in
        /// place before it is stored, and dlgMidePuntoDuplicado stores it later if the user
        /// confirms.
        /// </summary>
        private FieldbookMeasureTPS gFieldbookMeasureTPS;
        /// <summary>
        /// Reflector ID of the pending reading, taken from the result extra. It is kept as a field
        /// because dlgMidePuntoDuplicado needs it after the dialog closes.
        /// </summary>
        private int iRefTarget;
        /// <summary>
        /// Backing list of TPoleTargetMeasure items shown by gTargetAdapter. The calculations read
        /// it through the adapter, so adding to this list is what makes a reading count.
        /// </summary>
        private System.Collections.ArrayList gTargetMeasureList;
        /// <summary>
        /// Reset by BtnEnableData. AceptarActividad adds deltaPole to it to form the returned
        /// point.
        /// </summary>
        private XYZPoint pole;
        /// <summary>
        /// X and Y of the first reading taken while the list was empty. Every later reading is
        /// shifted by it, so the stored coordinates are relative to that first reading; Z is left
        /// as measured.
        /// </summary>
        private XYZPoint deltaPole;
        /// <summary>
        /// Localized strings loaded once in OnCreate. Every message and caption indexes into this
        /// array.
        /// </summary>
        private string[] CellLabels;

        /// <summary>
        /// Reads the shared instrument and document from the main activity, then loads settings and
        /// builds the screen.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CellLabels = MIRITIA.LanguageManager.LoadStrings(16);
            TpsInstrument = MainActivity.AppActivity.TpsInstrument;
            AppState = MainActivity.AppActivity.Document;

            strFileName = Intent.GetStringExtra("strFileName");

            gListMeasurePointL15 = new List<SurveyBounds>();
            pole = new XYZPoint();
            deltaPole = new XYZPoint();
            gPoleSettings = null;

            // Must run before CrearFormulario, because CrearFormulario ends by calling
            // MeasureRefTarget, which reads gPoleSettings. The measure list must also exist before
            // the adapter is built on it.
            CargarPoleSettings();

            gTargetMeasureList = new System.Collections.ArrayList();

            CrearFormulario();
        }

        /// <summary>
        /// Reacts only to the bottom bar. Back cancels the activity, accept starts the checks in
        /// BtnEnableData, and add measures the next reflector.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BTN_BACK:
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case BTN_ACCEPT:
                        BtnEnableData();
                        break;
                    case BTN_MEASURE:
                        MeasureRefTarget();
                        break;
                }
            }
        }

        /// <summary>
        /// Adds deltaPole back to the X and Y of pole, reversing the shift TargetMeasurement
        /// subtracts from each reading. The point is handed back through the line processor's
        /// temporary point list, which is cleared first so that it holds only this point, and the
        /// activity finishes with Ok.
        /// </summary>
        private void AceptarActividad()
        {
            TTopoPoint pt = new TTopoPoint();

            pt.PointPosition = pole;
            pt.PointPosition.X = pt.PointPosition.X + deltaPole.X;
            pt.PointPosition.Y = pt.PointPosition.Y + deltaPole.Y;

            Intent MyIntent = new Intent(this, typeof(TPSSurveyPos));
            AppState.LineProcessor.ClearTmpTopoPointList();
            AppState.LineProcessor.AddTmpTopoPointObj(pt);
            SetResult(Result.Ok, MyIntent);
            Finish();
        }

        /// <summary>
        /// Sets up the layout, bar and list, then shows or hides the empty-list caption and
        /// launches the first measurement right away, so opening the dialog goes straight to the
        /// instrument.
        /// </summary>
        private void CrearFormulario()
        {
            SetContentView(Resource.Layout.tdlgmeasurepole);

            this.AppBar.Title = CellLabels[28];
            BottomBar.AddButton((BottomBarButton)Resource.Drawable.back);
            BottomBar.AddButton((BottomBarButton)Resource.Drawable.ok);
            BottomBar.AddButton((BottomBarButton)Resource.Drawable.add);
            BottomBar.RegisterBarListener(this);

            plTbx = FindViewById<PanelLabelInput>(Resource.Id.plNumReflector);
            plTbx.Caption = CellLabels[13] + ":" + strFileName;

            tbxCaption = FindViewById<TextView>(Resource.Id.tbxCaption);
            gListView = FindViewById<ListView>(Resource.Id.tpoleMess_listView);

            tbxCaption.Text = CellLabels[24];
            gTargetAdapter = new PolePointsAdapter(this, gTargetMeasureList, gListView);

            gListView.Adapter = gTargetAdapter;
            Utils.EnsureVisible(gListView, gTargetMeasureList.Count - 1);

            BtnStakeOut();
            MeasureRefTarget();

        }

        /// <summary>
        /// Opens the pole setup dialog. Its return is handled in OnActivityResult by reloading
        /// settings and measuring again.
        /// </summary>
        private void CallTpoleSettings()
        {
            Intent MyIntent = new Intent(this, typeof(TDlgSetupPole));
            StartActivityForResult(MyIntent, REQUEST_POLE_SETTINGS);
        }

        /// <summary>
        /// Refills gSurveyRoadsSetting from the instrument profiles and takes the first entry as
        /// the active settings. With no stored entries, a default TPoleSettings is created and
        /// added to the local list, so gPoleSettings is not null after this call.
        /// </summary>
        private void CargarPoleSettings()
        {
            if (gSurveyRoadsSetting == null)
            {
                gSurveyRoadsSetting = new System.Collections.ArrayList();
            }
            else
            {
                gSurveyRoadsSetting.Clear();
            }

            XPAD.Instruments.InstrumentsProfiles.LoadPoleList(gSurveyRoadsSetting);

            if (gSurveyRoadsSetting.Count > 0)
            {
                gPoleSettings = (TPoleSettings)gSurveyRoadsSetting[0];
            }
            else
            {
                gPoleSettings = new TPoleSettings();
                int pos = gSurveyRoadsSetting.Add(gPoleSettings);
            }
        }

        /// <summary>
        /// Sets Delta to 0 on every item, used or not, so CalculatePole starts from a clean sum.
        /// Items keep 0 if the fit later fails.
        /// </summary>
        private void RecalculateDelta()
        {
            for (int iCont = 0; iCont < gTargetAdapter.Count; iCont++)
            {
                TPoleTargetMeasure PoleM = gTargetAdapter.GetItem(iCont) as TPoleTargetMeasure;
                PoleM.Delta = 0;
            }
        }

        /// <summary>
        /// Shows the hint caption only while the list is empty.
        /// </summary>
        private void BtnStakeOut()
        {
            if (gTargetAdapter.Count > 0)
            {
                tbxCaption.Visibility = ViewStates.Gone;
                return;
            }
            else
            {
                tbxCaption.Visibility = ViewStates.Visible;
            }
          
        }

        /// <summary>
        /// Turns a zero-based reflector ID into the one-based label the user sees: ID 0 is shown as
        /// 1.
        /// </summary>
        internal string FormatTargetName(int Number)
        {
            return CellLabels[17] + ": " + (Number + 1).ToString();
        }

        /// <summary>
        /// Handles results from both child activities, then refreshes the hint caption.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == REQUEST_TARGET_MEASURE) //target measurement
            {
                if (data != null)
                {
                    bool bReloadSetting = data.GetBooleanExtra("bReloadSetting", false);

                    // Cargamos  las reflector settings cada vez que volvemos del activity
                    if (bReloadSetting)
                    {
                        CargarPoleSettings();
                    }
                }
                // On Ok, the reading is taken from the line processor's temporary measure list,
                // and that list is cleared so the next measurement starts empty. The reflector ID
                // comes from the result extra and falls back to 1.
                if (resultCode == Result.Ok)
                {
                    gFieldbookMeasureTPS = (FieldbookMeasureTPS)AppState.LineProcessor.GetTmpMeasureObj(0);
                    AppState.LineProcessor.ClearTmpMeasureList();
                    iRefTarget = data.GetIntExtra("iPosicionTarget", 1);
                    TargetMeasurement();
                }

            }
            else if (requestCode == REQUEST_POLE_SETTINGS)
            {
                // The result code of the settings dialog is not checked. Settings are reloaded and
                // a measurement is relaunched in every case.
                CargarPoleSettings();
                MeasureRefTarget();
            }
            BtnStakeOut();
        }

        /// <summary>
        /// Decides whether the pending reading may join the list. A reflector that already has a
        /// used reading is refused with a message. Otherwise the reading is shifted, checked
        /// against the others by DivededPole, and then kept, refused, or left to the user's answer
        /// in dlgMidePuntoDuplicado.
        /// </summary>
        private void TargetMeasurement()
        {
            int iRefMedido;
            double deltaTrg2;

            bool bMidePulsado = true;
            if (!ComprobarTarget(iRefTarget))
            {
                bMidePulsado = false;
                MIRITIA.Messages.MessageInformationOK(this, MainActivity.APP_NAME, CellLabels[18] + Common.CRCR + FormatTargetName(iRefTarget));
            }
          
            // Without an instrument object, nothing is evaluated or stored, even when the
            // reflector is free.
            if (TpsInstrument != null)
            {
                if (bMidePulsado)
                {
                    // The first reading taken while the list is empty defines deltaPole, so after
                    // the subtraction below it sits at X 0, Y 0. For example, a first reading at
                    // (500.20, 300.10) and a second at (500.70, 300.10) are stored as (0, 0) and
                    // (0.50, 0).
                    if (gTargetMeasureList.Count == 0)
                    {
                        deltaPole.X = gFieldbookMeasureTPS.PointPos.X;
                        deltaPole.Y = gFieldbookMeasureTPS.PointPos.Y;
                    }
                    gFieldbookMeasureTPS.PointPos.X = gFieldbookMeasureTPS.PointPos.X - deltaPole.X;
                    gFieldbookMeasureTPS.PointPos.Y = gFieldbookMeasureTPS.PointPos.Y - deltaPole.Y;

                    // Cleared so that only the switch below decides whether the reading is kept.
                    bMidePulsado = false;

                    SignalLevel oOp = DivededPole(gFieldbookMeasureTPS, iRefTarget, out iRefMedido, out deltaTrg2);

                    // Empty means no spacing problem, so the reading is kept. Partial means the
                    // reading lies within tolerance of a reflector with another ID, so it is
                    // dropped with a message. Full means the spacing to a reflector disagrees
                    // with the pole settings; the user decides through dlgMidePuntoDuplicado.
                    switch (oOp)
                    {
                        case SignalLevel.Empty:
                            bMidePulsado = true;
                            break;
                        case SignalLevel.Partial:
                            bMidePulsado = false;
                            double dltTrg1 = System.Math.Abs(iRefTarget - iRefMedido + 1.0 * gPoleSettings.ReflectorDist);
                            MIRITIA.Messages.MessageInformationOK(this, MainActivity.APP_NAME, CellLabels[57] + Common.CRCR + CellLabels[58] + " " + AppState.Formatting.FormatName(deltaTrg2, false) + Common.CRCR + CellLabels[59] + " " + AppState.Formatting.FormatName(dltTrg1, false));
                            break;
                        default:
                            MIRITIA.Messages.MessageInformationYesNo(this, MainActivity.APP_NAME, CellLabels[57] + Common.CR + FormatTargetName(iRefTarget) + StringLookup.GetString2(3645) + FormatTargetName(iRefMedido) + Common.CR + AppState.Formatting.FormatName(deltaTrg2, false) + Common.CRCR + CellLabels[59], dlgMidePuntoDuplicado);
                            break;
                    }

                    // A kept reading triggers a new fit. While fewer than three readings are in
                    // use, the next reflector is measured straight away, which drives the
                    // measuring loop.
                    if (bMidePulsado)
                    {
                        TPoleTargetMeasure Trgt = new TPoleTargetMeasure(iRefTarget, gFieldbookMeasureTPS);
                        int pos = gTargetMeasureList.Add(Trgt);

                        CalculatePole();

                        if ((RedMointsYEL()) < 3)
                        {
                             MeasureRefTarget();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback of the spacing question in TargetMeasurement. Yes stores the same pending
        /// reading and iRefTarget that were checked, then continues as a directly kept reading
        /// would. No discards the reading without relaunching a measurement.
        /// </summary>
        private void dlgMidePuntoDuplicado(MIRITIA.Messages.DialogButton nButton)
        {
            if (nButton == MIRITIA.Messages.DialogButton.Yes)
            {
                TPoleTargetMeasure Trgt1 = new TPoleTargetMeasure(iRefTarget, gFieldbookMeasureTPS);
                int pos = gTargetMeasureList.Add(Trgt1);

                CalculatePole();

                if (RedMointsYEL() < 3)
                {
                    MeasureRefTarget();
                }
            }
        }

        /// <summary>
        /// Callback of the question shown when the pole settings are unusable. Yes opens the setup
        /// dialog.
        /// </summary>
        private void dlgConfigurarBastonTopografico(MIRITIA.Messages.DialogButton nButton)
        {
            if (nButton == MIRITIA.Messages.DialogButton.Yes)
            {
                CallTpoleSettings();
            }
        }

        /// <summary>
        /// Runs from the accept button once three readings are in use. Each used reading is
        /// rechecked against the others with DivededPole. The first one that returns Full stops the
        /// scan, and the user is asked whether to continue; the message names that reflector, the
        /// conflicting one and the spacing error. Partial results do not stop the scan.
        /// </summary>
        private void CheckTargetDistances()
        {
            int iRefAnterior = 0;
            double resultado = 99999;
            bool btnActivado = true;

            TPoleTargetMeasure TrgtMP = null;
            for (int iCont = 0; iCont < gTargetAdapter.Count; iCont++)
            {
                if (ComprobarUsoMedida(iCont))
                {
                    TrgtMP = gTargetAdapter.GetItem(iCont) as TPoleTargetMeasure;

                    SignalLevel gOperationResult = DivededPole(TrgtMP.MeasureTPS, TrgtMP.IDTarget, out iRefAnterior, out resultado);

                    if (gOperationResult == SignalLevel.Full)
                    {
                        btnActivado = false;
                        break;
                    }
                }
            }

            if (!btnActivado && TrgtMP != null)
            {
                MIRITIA.Messages.MessageInformationYesNo(this, MainActivity.APP_NAME, CellLabels[63] + Common.CR + FormatTargetName(TrgtMP.IDTarget) + StringLookup.GetString2(3645) + FormatTargetName(iRefAnterior) + Common.CR + AppState.Formatting.FormatName(resultado, false) + Common.CRCR + CellLabels[80], dlgContinueCalculatePole);
            }
            else
            {
                // With no conflict, the next step runs directly, as if the user had answered Yes.
                dlgContinueCalculatePole(MIRITIA.Messages.DialogButton.Yes);
            }

        }

        /// <summary>
        /// Continues to the tolerance check only on Yes.
        /// </summary>
        private void dlgContinueCalculatePole(MIRITIA.Messages.DialogButton nButton)
        {
            if (nButton == MIRITIA.Messages.DialogButton.Yes)
            {
                CreateLevelPointList();
            }
        }

        /// <summary>
        /// Second acceptance check. The first used reading whose Delta exceeds CalcTolerance
        /// triggers a question before dlgAcceptPole; otherwise dlgAcceptPole is called as if Yes
        /// had been chosen. The Deltas come from the last CalculatePole run, so they are 0 if that
        /// fit failed.
        /// </summary>
        private void CreateLevelPointList()
        {
            bool bFueraTolerancia = false;
            TPoleTargetMeasure TrgtMP = null;
            for (int i = 0; i < gTargetAdapter.Count; i++)
            {
                if (ComprobarUsoMedida(i))
                {
                    TrgtMP = gTargetAdapter.GetItem(i) as TPoleTargetMeasure;
                    if (TrgtMP.Delta > gPoleSettings.CalcTolerance)
                    {
                        bFueraTolerancia = true;
                        break;
                    }
                }
            }

            if (bFueraTolerancia && TrgtMP != null)
            {
                MIRITIA.Messages.MessageInformationYesNo(this, MainActivity.APP_NAME, CellLabels[52] + Common.CR + FormatTargetName(TrgtMP.IDTarget) + ":" + AppState.Formatting.FormatName(TrgtMP.Delta) + Common.CRCR + CellLabels[79], dlgAcceptPole);
                return;
            }
            dlgAcceptPole(MIRITIA.Messages.DialogButton.Yes);
        }

        /// <summary>
        /// Accept button. It clears pole and starts the checks only when at least three readings
        /// are in use; with fewer it does nothing.
        /// </summary>
        private void BtnEnableData()
        {
            pole = new XYZPoint();
            if ((RedMointsYEL()) >= 3)
            {
                CheckTargetDistances();
            }
        }

        /// <summary>
        /// Starts the next reflector measurement. The settings must describe more than two
        /// reflectors and a positive pole length; otherwise the user is asked to configure the
        /// pole. With valid settings, FindRefCooincidence chooses the next free reflector, and a
        /// message is shown if none is free. The measurement activity opens only when the
        /// instrument is connected, and its result returns under REQUEST_TARGET_MEASURE.
        /// </summary>
        private void MeasureRefTarget()
        {
            string strIdTarget = "";
            if (gPoleSettings != null)
            {
                if ((gPoleSettings.NReflector > 2) && (gPoleSettings.PoleLength > 0))
                {
                    // This local shadows the field. The chosen ID reaches TargetMeasurement only
                    // through the "iPosicionTarget" extra in the returned result.
                    int iRefTarget = 0;

                    if (FindRefCooincidence(out iRefTarget))
                    {
                        strIdTarget = CellLabels[60];

                        if (TpsInstrument != null && TpsInstrument.IsConnected)
                        {
                            Intent MyIntent = new Intent(this, typeof(TPSSurveyPos));
                            MyIntent.PutExtra("CAPTION_PAGE", strIdTarget);
                            MyIntent.PutExtra("SINGLE_POINT", false);
                            MyIntent.PutExtra("strFileName", strFileName);
                            MyIntent.PutExtra("VIEW_CAPTION", false);
                            MyIntent.PutExtra("OPERATINGMODE", false);
                            MyIntent.PutExtra("VIEWPARAMS", false);
                            MyIntent.PutExtra("VIEW_STORE_COMPLETE", false);
                            MyIntent.PutExtra(StringLookup.GetString2(10208), false);
                            MyIntent.PutExtra("NREFLECTORS", gPoleSettings.NReflector);
                            MyIntent.PutExtra("iPosicionTarget", iRefTarget);
                            MyIntent.PutExtra("SATATIONINFO", 0);

                            this.StartActivityForResult(MyIntent, REQUEST_TARGET_MEASURE);
                        }
                        // Returns here even when the instrument is not connected, so no message is
                        // shown in that case.
                        return;
                    }

                    MIRITIA.Messages.MessageInformationOK(this, MainActivity.APP_NAME, CellLabels[67]);
                    return;
                }
            }
            MIRITIA.Messages.MessageInformationYesNo(this, MainActivity.APP_NAME, CellLabels[61] + Common.CR + CellLabels[62], dlgConfigurarBastonTopografico);
        }

        /// <summary>
        /// The argument is a position in the adapter, not a reflector ID.
        /// </summary>
        private bool ComprobarUsoMedida(int position)
        {
            TPoleTargetMeasure PoleM = gTargetAdapter.GetItem(position) as TPoleTargetMeasure;

            return PoleM.UseMeasure;
        }

        /// <summary>
        /// Counts readings whose UseMeasure is set. Three is the minimum that the fit and the
        /// acceptance steps wait for.
        /// </summary>
        private int RedMointsYEL()
        {
            int iCont = 0;
            for (int i = 0; i < gTargetAdapter.Count; i++)
            {
                TPoleTargetMeasure PoleM = gTargetAdapter.GetItem(i) as TPoleTargetMeasure;
                if (PoleM.UseMeasure)
                {
                    iCont++;
                }
            }
            return iCont;
        }

        /// <summary>
        /// True when no used reading has reflector ID iPos. iPos must lie between 0 and NReflector
        /// - 1, since it indexes an array of that size.
        /// </summary>
        private bool ComprobarTarget(int iPos)
        {
            bool[] available = new bool[gPoleSettings.NReflector];

            for (int cont = 0; cont < gPoleSettings.NReflector; cont++)
            {
                available[cont] = true;
                for (int j = 0; j < gTargetAdapter.Count; j++)
                {
                    TPoleTargetMeasure PoleM = gTargetAdapter.GetItem(j) as TPoleTargetMeasure;
                    if ((PoleM.IDTarget == cont) && (PoleM.UseMeasure))
                    {
                        available[cont] = false;
                        break;
                    }
                }
            }
            return available[iPos];
        }

        /// <summary>
        /// Picks the reflector to measure next. The search starts one past the ID of the most
        /// recent used reading in list order, wrapping from NReflector - 1 to 0, or at 0 when there
        /// is no used reading. It then walks forward cyclically to the first ID with no used
        /// reading. Example with NReflector 4 and used IDs 0 then 3: the start wraps to 0, which is
        /// taken, so 1 is returned.
        /// </summary>
        private bool FindRefCooincidence(out int iReturnPos)
        {
            bool refCooincide = false;
            int iTarget = 0;

            if (gTargetAdapter.Count > 0)
            {
                for (int i = (gTargetAdapter.Count - 1); i >= 0; i--)
                {
                    TPoleTargetMeasure PoleM = gTargetAdapter.GetItem(i) as TPoleTargetMeasure;
                    if (PoleM.UseMeasure)
                    {
                        iTarget = PoleM.IDTarget;
                        if (iTarget >= (gPoleSettings.NReflector - 1))
                        {
                            iTarget = 0;
                        }
                        else
                        {
                            iTarget++;
                        }
                        break;
                    }
                }
            }

            // Uses the same availability rule as ComprobarTarget: an ID is free when no used
            // reading carries it.
            bool[] available = new bool[gPoleSettings.NReflector];
            for (int cont = 0; cont < gPoleSettings.NReflector; cont++)
            {
                available[cont] = true;
                for (int j = 0; j < gTargetAdapter.Count; j++)
                {
                    TPoleTargetMeasure PoleM = gTargetAdapter.GetItem(j) as TPoleTargetMeasure;
                    if ((PoleM.IDTarget == cont) && (PoleM.UseMeasure))
                    {
                        available[cont] = false;
                        break;
                    }
                }
            }

            int iTestPos = 0;
            refCooincide = available[iTarget];
            // At most NReflector steps, enough to visit every ID once. When all IDs are taken, the
            // method returns false.
            while (!refCooincide && (iTestPos < gPoleSettings.NReflector))
            {
                if (iTarget < (gPoleSettings.NReflector - 1))
                {
                    iTarget++;
                }
                else
                {
                    iTarget = 0;
                }
                refCooincide = available[iTarget];
                iTestPos++;
            }
            iReturnPos = iTarget;
            return refCooincide;
        }

        /// <summary>
        /// Compares a reading with every used measurement on another reflector. When the two points
        /// are farther apart than both tolerances, the expected spacing is ReflectorDist times the
        /// ID difference. Example: with ReflectorDist 0.5 and IDs 0 and 2, 1.0 is expected, and a
        /// measured 1.03 gives deltaTrg2 0.03. The first pair over CalcTolerance returns Full
        /// with that reflector's ID in iRefMedido.
        /// </summary>
        private SignalLevel DivededPole(FieldbookMeasureTPS measure, int iTarget, out int iRefMedido, out double deltaTrg2)
        {
            SignalLevel res = SignalLevel.Empty;
            deltaTrg2 = 0;
            iRefMedido = 0;
            double dDistBase = 0;

            // Readings not in use and readings on the same reflector are skipped.
            for (int cont = 0; cont < gTargetAdapter.Count; cont++)
            {
                if (!ComprobarUsoMedida(cont))
                {
                    continue;
                }

                TPoleTargetMeasure p = gTargetAdapter.GetItem(cont) as TPoleTargetMeasure;
                if (p.IDTarget != iTarget)
                {
                    // Distancia de una medida del polo a otra
                    dDistBase = Maths.Distance3D(measure.PointPos, p.MeasureTPS.PointPos);

                    if (dDistBase > MIRITIA.Cad.XCAD.CAD_TOLERANCEDISTANCE && dDistBase > gPoleSettings.CalcTolerance)
                    {
                        deltaTrg2 = System.Math.Abs((gPoleSettings.ReflectorDist * System.Math.Abs(iTarget - p.IDTarget)) - Maths.Distance3D(measure.PointPos, p.MeasureTPS.PointPos));

                        if (!(deltaTrg2 > gPoleSettings.CalcTolerance))
                        {
                            continue;
                        }
                        res = SignalLevel.Full;
                        iRefMedido = p.IDTarget;
                        break;
                    }
                    // The distance is within tolerance here, so the two readings fall on the same
                    // spot although their IDs differ. A later pair can still turn the result into
                    // Full.
                    res = SignalLevel.Partial;
                    iRefMedido = iTarget;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the point of the used reading with the smallest reflector ID. The search starts
        /// at NReflector - 1 and accepts only strictly smaller IDs. If the only used reading is on
        /// the top reflector, an empty XYZPoint is returned with iRef NReflector - 1.
        /// </summary>
        private XYZPoint FindLowerRefWithMeasure(out int iRef)
        {
            XYZPoint pt = new XYZPoint();
            iRef = gPoleSettings.NReflector - 1;
            for (int cont = 0; cont < gTargetAdapter.Count; cont++)
            {
                if (ComprobarUsoMedida(cont))
                {
                    TPoleTargetMeasure p = gTargetAdapter.GetItem(cont) as TPoleTargetMeasure;
                    if (p.IDTarget < iRef)
                    {
                        iRef = p.IDTarget;
                        pt = p.MeasureTPS.PointPos;
                    }
                }
            }
            return pt;
        }

        /// <summary>
        /// Mirrors FindLowerRefWithMeasure for the largest ID, starting at 0 and accepting only
        /// strictly larger IDs. A used reading on reflector 0 alone therefore leaves an empty point
        /// and iRef 0. Together, the two give the end points for the initial line.
        /// </summary>
        private XYZPoint FindHightRefWithMeasure(out int iRef)
        {
            XYZPoint pt = new XYZPoint();
            iRef = 0;
            for (int cont = gTargetAdapter.Count - 1; cont >= 0; cont--)
            {
                if (ComprobarUsoMedida(cont))
                {
                    TPoleTargetMeasure p = gTargetAdapter.GetItem(cont) as TPoleTargetMeasure;
                    if (p.IDTarget > iRef)
                    {
                        iRef = p.IDTarget;
                        pt = p.MeasureTPS.PointPos;
                    }
                }
            }
            return pt;
        }

        /// <summary>
        /// Slope of the line through (x1, y1) and (x2, y2). For (0, 0) and (2, 1) it is 0.5.
        /// </summary>
        private double Translate(double x1, double y1, double x2, double y2)
        {
            double m_calc = x2 - x1;
            if (System.Math.Abs(m_calc) == MARGIN_ERROR)
            {
                m_calc = MARGIN_ERROR;
            }
            return (y2 - y1) / m_calc;
        }

        /// <summary>
        /// Intercept of the line with the given slope through (x, y). For (2, 1) and slope 0.5 it
        /// is 1 - 0.5 * 2 = 0.
        /// </summary>
        private double Orthogonal(double x, double y, double slope)
        {
            return y - slope * x;
        }

        /// <summary>
        /// Fits a line to the used readings in the plane named by bounds.Source. The line through
        /// the lowest and highest reflectors seeds PositionEstimator2, and the projection of every
        /// used reading into that plane is added as a constraint. On success, the fitted line is
        /// stored in bounds. Any exception thrown while fitting is caught and reported as false, so
        /// CalculatePole sees a failed plane rather than an exception.
        /// </summary>
        private bool CalculateRoadSystem(SurveyBounds bounds)
        {
            bool c = false;
            try
            {
                int iRefLower, iRefHigh;
                XYZPoint ptLower = FindLowerRefWithMeasure(out iRefLower);
                XYZPoint ptHigh = FindHightRefWithMeasure(out iRefHigh);

                double dPendiente = MARGIN_ERROR;
                double dIndependiente = MARGIN_ERROR;

                // Vemos cual es la proyección adecuada
                if (bounds.Source == TExtremePoints.TExtremePointsXY)
                {
                    dPendiente = Translate(ptLower.X, ptLower.Y, ptHigh.X, ptHigh.Y);
                    dIndependiente = Orthogonal(ptLower.X, ptLower.Y, dPendiente);
                }
                else if (bounds.Source == TExtremePoints.TExtremePointsXZ)
                {
                    dPendiente = Translate(ptLower.X, ptLower.Z.Value, ptHigh.X, ptHigh.Z.Value);
                    dIndependiente = Orthogonal(ptLower.X, ptLower.Z.Value, dPendiente);
                }
                else if (bounds.Source == TExtremePoints.TExtremePointsYZ)
                {
                    dPendiente = Translate(ptLower.Y, ptLower.Z.Value, ptHigh.Y, ptHigh.Z.Value);
                    dIndependiente = Orthogonal(ptLower.Y, ptLower.Z.Value, dPendiente);
                }

                PositionEstimator2 estimator = new PositionEstimator2();
                // The adjustment object is obtained before the constraints are added, and its
                // bounds are read only after TryEstimate succeeds.
                AdjustmentOptions adjustment = estimator.AddObservation(dPendiente, dIndependiente);

                for (int cont = 0; cont < gTargetAdapter.Count; cont++)
                {
                    if (!ComprobarUsoMedida(cont))
                    {
                        continue;
                    }
                    TPoleTargetMeasure p = gTargetAdapter.GetItem(cont) as TPoleTargetMeasure;
                    if (bounds.Source == TExtremePoints.TExtremePointsXY)
                    {
                        estimator.AddConstraint(p.MeasureTPS.PointPos.X, p.MeasureTPS.PointPos.Y);
                    }
                    else if (bounds.Source == TExtremePoints.TExtremePointsXZ)
                    {
                        estimator.AddConstraint(p.MeasureTPS.PointPos.X, p.MeasureTPS.PointPos.Z.Value);
                    }
                    else if (bounds.Source == TExtremePoints.TExtremePointsYZ)
                    {
                        estimator.AddConstraint(p.MeasureTPS.PointPos.Y, p.MeasureTPS.PointPos.Z.Value);
                    }
                }
                if (estimator.TryEstimate())
                {
                    // Guardamos los resultados obtenidos por la ecuación de la recta
                    // Fórmula aplicada = m (pendiente) , t (indepent)

                    bounds.MinX = adjustment.LowerBound;
                    bounds.MaxX = adjustment.UpperBound;

                    // The abscissa is Y in the YZ plane and X otherwise. MinX and MaxX, set above,
                    // act as slope and intercept. The two end points of the fitted line are stored
                    // as (MinY, MaxY) at the lowest reflector's abscissa and as (MinZ, MaxZ) at
                    // the highest's. Example: slope 0.5, intercept 2 and abscissas 0 and 4 give
                    // (0, 2) and (4, 4).
                    double dLower = (bounds.Source == TExtremePoints.TExtremePointsYZ) ? ptLower.Y : ptLower.X;
                    double dHigh = (bounds.Source == TExtremePoints.TExtremePointsYZ) ? ptHigh.Y : ptHigh.X;
                    bounds.MaxY = bounds.MinX * dLower + bounds.MaxX;

                    // Se guardan coordenadas de los puntos por la abscisa de la proyección
                    bounds.MinY = dLower;
                    bounds.MaxZ = bounds.MinX * dHigh + bounds.MaxX;
                    bounds.MinZ = dHigh;

                    c = true;
                }
            }
            catch
            {
                c = false;
            }
            return c;
        }

        /// <summary>
        /// Deviation of pt from the fitted line of one plane. The point is projected into the same
        /// plane and passed to Maths.XY2DistSq together with the two end points stored by
        /// CalculateRoadSystem, and the Dabs output is returned. A Source matching none of the
        /// three planes returns Common.UNDEFINED_DOUBLE.
        /// </summary>
        private double CalculateDesv(SurveyBounds bounds, XYZPoint pt)
        {
            double Xmma = Common.UNDEFINED_DOUBLE;
            double Ymma = Common.UNDEFINED_DOUBLE;
            double Dsq = Common.UNDEFINED_DOUBLE;
            double Dabs = Common.UNDEFINED_DOUBLE;

            if (bounds.Source == TExtremePoints.TExtremePointsXY)
            {
                Maths.XY2DistSq(bounds.MinY, bounds.MaxY, bounds.MinZ, bounds.MaxZ, pt.X, pt.Y, out Xmma, out Ymma, out Dsq, out Dabs);
            }
            else if (bounds.Source == TExtremePoints.TExtremePointsXZ)
            {
                Maths.XY2DistSq(bounds.MinY, bounds.MaxY, bounds.MinZ, bounds.MaxZ, pt.X, pt.Z.Value, out Xmma, out Ymma, out Dsq, out Dabs);
            }
            else if (bounds.Source == TExtremePoints.TExtremePointsYZ)
            {
                Maths.XY2DistSq(bounds.MinY, bounds.MaxY, bounds.MinZ, bounds.MaxZ, pt.Y, pt.Z.Value, out Xmma, out Ymma, out Dsq, out Dabs);
            }
            return Dabs;
        }

        /// <summary>
        /// Refits the pole after a reading is added. With at least three used readings, it rebuilds
        /// the three plane fits. Only if all of them succeed does it set each used reading's Delta
        /// to the root of the summed squared deviations from the three lines; unused readings get
        /// Common.UNDEFINED_DOUBLE. Example: deviations 0.003, 0.004 and 0 give sqrt(0.000025) =
        /// 0.005. If any plane fails, all Deltas stay 0. The list view is refreshed in every case.
        /// </summary>
        private void CalculatePole()
        {
            // Ponemos a cero los deltas
            RecalculateDelta();

            if (RedMointsYEL() >= 3)
            {
                gListMeasurePointL15.Clear();

                SurveyBounds bounds = new SurveyBounds(TExtremePoints.TExtremePointsXY);
                gListMeasurePointL15.Add(bounds);

                bounds = new SurveyBounds(TExtremePoints.TExtremePointsXZ);
                gListMeasurePointL15.Add(bounds);

                bounds = new SurveyBounds(TExtremePoints.TExtremePointsYZ);
                gListMeasurePointL15.Add(bounds);

                bool bCalculado = true;
                // All three planes are attempted even after one fails.
                for (int n = 0; n < gListMeasurePointL15.Count; n++)
                {
                    if (!CalculateRoadSystem(gListMeasurePointL15[n]))
                    {
                        bCalculado = false;
                    }
                }

                if (bCalculado)
                {
                    XYZPoint pt;
                    int iCont = 0;
                    while (iCont < gTargetAdapter.Count)
                    {
                        TPoleTargetMeasure p = gTargetAdapter.GetItem(iCont) as TPoleTargetMeasure;
                        if (ComprobarUsoMedida(iCont))
                        {
                            pt = p.MeasureTPS.PointPos;

                            p.Delta = 0;

                            for (int cont = 0; cont < gListMeasurePointL15.Count; cont++)
                            {
                                p = gTargetAdapter.GetItem(iCont) as TPoleTargetMeasure;
                                p.Delta = p.Delta + System.Math.Pow(CalculateDesv(gListMeasurePointL15[cont], pt), 2);
                            }

                            p.Delta = System.Math.Sqrt(p.Delta);
                        }
                        else
                        {
                            p.Delta = Common.UNDEFINED_DOUBLE;
                        }
                        iCont++;
                    }
                }
            }

            gTargetAdapter.NotifyDataSetChanged();
        }
    }
}
