/*
 * Runs a point-name input field with a button that lets the user pick a survey point from the CAD
 * view or the job tables, or measure one with a GPS or total station instrument, and reports the
 * chosen point through events. A button click builds a list of quick actions from the
 * Select/Measure flags, then either runs one directly or shows a picker. DoQuickAction launches
 * another activity for a result after registering SelectTopoPointCompleteProc on the hosting
 * BaseActivity. That callback reads the result from the document's temporary point or measure
 * lists and updates the text and PointSelected. Typing can also select a point by name when
 * SelectPointAfterTextChanged is set.
 */
using Android.App;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using System;
using System.Collections.Generic;
using XPAD.CAD;

namespace XPAD.Survey
{
    public partial class PanelTopoPointInput : PanelInput
    {
        /// <summary>
        /// These values are also the tags of the quick actions built in PanelInput_ButtonClick, and
        /// DoQuickAction switches on them: CAD is 1, topo table is 2, datum table is 3, measure is
        /// 4 and measure-and-store is 5.
        /// </summary>
        private const short ACTION_SELECT_CAD = 1;
        private const short ACTION_TABLE_POINTS = 2;
        private const short ACTION_TABLE_DATUM = 3;
        private const short ACTION_MEASURE = 4;
        private const short ACTION_MEASURE_STORE = 5;
        /// <summary>
        /// The traverse quick action carries tag 0, so choosing it runs this case and opens the
        /// measurement table.
        /// </summary>
        private const short ACTION_TABLE_MEASURES = 0;

        /// <summary>
        /// Held so DoQuickAction can cast it to BaseActivity and Activity to register the result
        /// callback and start activities; the host must be both.
        /// </summary>
        private Context mContext;

        /// <summary>
        /// Set by SelectTopoPointCompleteProc, the PointSelected setter or the name lookup in
        /// PanelInput_AfterTextChanged; null means no point.
        /// </summary>
        private TTopoPoint m_PointSelected;
        private bool m_SelectTopoPoints;
        private bool m_SelectDatumPoints;
        private bool m_SelectTraversePoints;
        private bool m_SelectByCAD;
        private bool m_SelectByTable;
        private bool m_MeasurePoint;
        private bool m_MeasureAndSavePoint;
        private bool m_SelectPointAfterTextChanged;
        /// <summary>
        /// Read by DoCmd_MeasureAndStore_SmartPole: with a non-main total station present, it makes
        /// the smart pole use the current instrument.
        /// </summary>
        private bool m_StationSetup;
        private bool m_OnlyPointSelected;
        private bool m_UseSmartPole;
        /// <summary>
        /// Remembers which instrument choice SelectTopoPointCompleteProc must restore on the smart
        /// pole manager after a smart-pole measurement.
        /// </summary>
        private bool m_CurrentInstrument;
        /// <summary>
        /// Set only by DoCmd_MeasureAndStore_SmartPole and reset by DoQuickAction, so the
        /// smart-pole event and the instrument restore fire only for that measurement path.
        /// </summary>
        private bool m_SmartPoleMeasure;
        /// <summary>
        /// Not set in InitControl, so it starts as None; when set to CAD or Table, the next button
        /// click may skip the picker.
        /// </summary>
        private TLastSelection mLastSelection;
        private MeasurePointType mMeasurePointType;
        /// <summary>
        /// Set to true before NotifySelectedPoint is checked and cleared by it, so each
        /// notification runs once per assignment.
        /// </summary>
        private bool m_OnlyRead;

        /// <summary>
        /// All three events are raised with a null sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler OnSelectedPoint;
        public event EventHandler OnAfterMeasurePoint;
        public event EventHandler OnAfterMeasurePointSmartPole;

        public enum TLastSelection
        {
          None = 0,
          CAD = 1,
          Table = 2
        };

        public enum MeasurePointType
        {
            mpTopoPoint = 0,
            mpAuxPoint = 1
        };

        public PanelTopoPointInput(Context context) : base(context)
        {
        }

        public PanelTopoPointInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Resets every flag so that a new panel offers no quick actions until the Select/Measure
        /// properties are set. The events are cleared and the text editor is created and wired
        /// before the base SetEditInput call.
        /// </summary>
        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            mContext = context;
            m_PointSelected = null;
            OnSelectedPoint = null;
            OnAfterMeasurePoint = null;
            OnAfterMeasurePointSmartPole = null;

            m_SelectByCAD = false;
            m_SelectByTable = false;
            m_SelectTopoPoints = false;
            m_SelectDatumPoints = false;
            m_SelectTraversePoints = false;
            m_MeasurePoint = false;
            m_MeasureAndSavePoint = false;
            m_SelectPointAfterTextChanged = false;
            m_StationSetup = false;
            m_OnlyPointSelected = false;
            m_UseSmartPole = false;
            mMeasurePointType = MeasurePointType.mpTopoPoint;
            m_OnlyRead = true;

            // The editor is always a TextEditButton; EditComponent and the casts in this class
            // rely on that.
            m_EditInput = new TextEditButton(context);

            m_EditInput.Tag = XUtils.TAG_PANELINPUT_NAME;
            (m_EditInput as TextEditButton).OnEditButtonClick += PanelInput_ButtonClick;
            (m_EditInput as TextEditButton).AfterTextChanged += PanelInput_AfterTextChanged;
            (m_EditInput as TextEdit).SetUpperCaseEdit();

            SetEditInput(context);
        }

        /// <summary>
        /// Returns null only if m_EditInput was replaced with a different type; InitControl always
        /// creates a TextEditButton.
        /// </summary>
        public TextEditButton EditComponent
        {
            get { return m_EditInput as TextEditButton; }
        }

        public bool SelectByCAD
        {
            set
            {
                m_SelectByCAD = value;
            }
        }

        public bool SelectByTable
        {
            set
            {
                m_SelectByTable = value;
            }
        }

        public bool SelectTopoPoints
        {
            set
            {
                m_SelectTopoPoints = value;
            }
        }

        public bool SelectDatumPoints
        {
            set
            {
                m_SelectDatumPoints = value;
            }
        }

        public bool SelectTraversePoints
        {
            set
            {
                m_SelectTraversePoints = value;
            }
        }

        public bool OnlyPointSelected
        {
            set
            {
                m_OnlyPointSelected = value;
            }
        }

        /// <summary>
        /// Setting this also clears MeasureAndSavePoint, and the other setter does the reverse. The
        /// last one set wins, and setting either to false leaves both false.
        /// </summary>
        public bool MeasurePoint
        {
            set
            {
                m_MeasurePoint = value;
                m_MeasureAndSavePoint = (false);
            }
        }

        public bool MeasureAndSavePoint
        {
            set
            {
                m_MeasureAndSavePoint = value;
                m_MeasurePoint = (false);
            }
        }

        /// <summary>
        /// When true, each text edit looks the name up in the document and raises OnSelectedPoint.
        /// </summary>
        public bool SelectPointAfterTextChanged
        {
            set
            {
                m_SelectPointAfterTextChanged = value;
            }
        }

        public bool StationSetup
        {
            get { return m_StationSetup; }
            set { m_StationSetup = value; }
        }

        /// <summary>Offers the measure entries through the smart pole (GPS first, else TPS).</summary>
        public bool SmartPoleMeasure
        {
            get { return m_UseSmartPole; }
            set { m_UseSmartPole = value; }
        }

        public MeasurePointType MeasureType
        {
            get { return mMeasurePointType; }
            set { mMeasurePointType = value; }
        }

        /// <summary>
        /// Read when the button is clicked. The CAD and topo-table actions reset it to None, so the
        /// shortcut works only for the next click unless the caller sets it again.
        /// </summary>
        public TLastSelection LastSelection
        {
            get { return mLastSelection; }
            set { mLastSelection = value; }
        }

        /// <summary>
        /// Captions come from the PANELINPUTQUICKACTION string table: indices 0–7 label the entries
        /// and 8 is the picker title. Entries are added in a fixed order, and each carries the
        /// action tag that DoQuickAction receives.
        /// </summary>
        private void PanelInput_ButtonClick(object sender, EventArgs e)
        {
            string[] Captions = MIRITIA.LanguageManager.LoadStrings("PANELINPUTQUICKACTION");
            List<MIRITIA.Components.UI.QuickAction> ListItems = new List<MIRITIA.Components.UI.QuickAction>();

            if (m_SelectTraversePoints)
            {
                ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mnu_survey_traverse), Captions[0], 0));
            }

            if (m_SelectByCAD)
            {
                ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mnu_edicad), Captions[1], 1));
            }

            if (m_SelectByTable)
            {
                if (m_SelectTopoPoints)
                {
                    ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mnu_edittableicon), Captions[2], 2));
                }

                if (m_SelectDatumPoints)
                {
                    ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mnu_edittableicon), Captions[3], 3));
                }
            }

            // With the smart pole on, at most one measure entry appears, and GPS takes priority:
            // GPS gives tag 4 (ACTION_MEASURE), and a total station alone gives tag 5, which leads
            // into the smart-pole branch of ACTION_MEASURE_STORE.
            if (m_UseSmartPole)
            {
                if (MainActivity.AppActivity.Gps != null)
                {
                    ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mvtopoptgps), Captions[4], 4));
                }
                else if (MainActivity.AppActivity.TpsInstrument != null)
                {
                    ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mvtopopttps), Captions[5], 5));
                }
            }
            else
            {
                // Without the smart pole, the setters keep MeasurePoint and MeasureAndSavePoint
                // exclusive, so at most one of these two entries is added.
                if (m_MeasurePoint)
                {
                    ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mvtopoptgps), Captions[6], 4));
                }

                if (m_MeasureAndSavePoint)
                {
                    ListItems.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.mvtopopttps), Captions[7], 5));
                }
            }

            // With no enabled action, the click does nothing, and the last-selection shortcut is
            // not tried either.
            if (ListItems.Count > 0)
            {
                bool ShowPicker = true;
                // The remembered choice is honoured only while that action is still enabled. For
                // example, with LastSelection = Table, a table selection must be on and topo
                // points selected, otherwise the picker is shown.
                if (mLastSelection != TLastSelection.None)
                {
                    if (m_SelectByCAD && (mLastSelection == TLastSelection.CAD))
                    {
                        ShowPicker = false;
                        DoQuickAction(1);
                    }
                    else if (m_SelectByTable && m_SelectTopoPoints && (mLastSelection == TLastSelection.Table))
                    {
                        ShowPicker = false;
                        DoQuickAction(2);
                    }
                }

                if (ShowPicker)
                {
                    // A single entry skips the dialog and runs with its own tag; for example, only
                    // a CAD entry runs DoQuickAction(1).
                    if (ListItems.Count > 1)
                    {
                        Dialogs.DialogMenuList(Context, Captions[8], ListItems, true, false, Resources.GetDimensionPixelSize(Resource.Dimension.quickactiondialog_width),
                            new Dialogs.DialogMenuListItemClick(DoQuickAction));
                    }
                    else
                    {
                        DoQuickAction((int)ListItems[0].Tag);
                    }
                }
            }
        }

        /// <summary>
        /// Each case registers SelectTopoPointCompleteProc on the host before it starts the
        /// activity, because that is where the result is read.
        /// </summary>
        private void DoQuickAction(int action)
        {
            // Both values are cleared on every action, so a non-smart-pole result does not raise
            // OnAfterMeasurePointSmartPole or restore the smart pole instrument.
            m_CurrentInstrument = false;
            m_SmartPoleMeasure = false;

            switch (action)
            {
                case ACTION_SELECT_CAD:
                    mLastSelection = TLastSelection.None;

                    ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

                    Intent Intent1 = new Intent(mContext, typeof(XCad4DActivity));
                    // The CAD mode follows the topo/datum flags; when neither is set, no
                    // PARAM_MODE extra is added.
                    if (m_SelectTopoPoints && m_SelectDatumPoints)
                    {
                        Intent1.PutExtra(XUtils.PARAM_MODE, (short)TpModeToSelectPoint.mspAllpoint);
                    }
                    else if (m_SelectTopoPoints && !m_SelectDatumPoints)
                    {
                        Intent1.PutExtra(XUtils.PARAM_MODE, (short)TpModeToSelectPoint.mspTopoPoint);
                    }
                    else if (!m_SelectTopoPoints && m_SelectDatumPoints)
                    {
                        Intent1.PutExtra(XUtils.PARAM_MODE, (short)TpModeToSelectPoint.mspDatum);
                    }

                    (mContext as Activity).StartActivityForResult(Intent1, SELECTPOINTCAD);
                    break;

                case ACTION_TABLE_POINTS:

                    mLastSelection = TLastSelection.None;

                    ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

                    Intent Intent2 = new Intent(mContext, typeof(JobSurveyDataActivity));

                    if (m_OnlyPointSelected)
                    {
                        Intent2.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.Points);
                    }
                    else
                    {
                        Intent2.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.Points);
                    }

                    (mContext as Activity).StartActivityForResult(Intent2, SELECTPOINTTABLE);
                    break;

                // Unlike the topo-table case, this case leaves mLastSelection unchanged.
                case ACTION_TABLE_DATUM:
                    ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

                    Intent Intent5 = new Intent(mContext, typeof(JobSurveyDataActivity));

                    if (m_OnlyPointSelected)
                    {
                        Intent5.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.Points);
                    }
                    else
                    {
                        Intent5.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.Points);
                    }

                    (mContext as Activity).StartActivityForResult(Intent5, SELECTPOINTTABLE);
                    break;

                case ACTION_TABLE_MEASURES:
                    ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

                    Intent Intent6 = new Intent(mContext, typeof(JobSurveyDataActivity));
                    Intent6.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.JOB_SURVEY_DATATYPE_MEAS);

                    (mContext as Activity).StartActivityForResult(Intent6, SELECTPOINTTABLE);
                    break;

                case ACTION_MEASURE:
                    ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

                    // ConnectInstrument is called whenever either the GPS or the total station is
                    // missing, before the checks below read them again.
                    if (MainActivity.AppActivity.Gps == null || MainActivity.AppActivity.TpsInstrument == null)
                    {
                        MainActivity.AppActivity.ConnectInstrument(null, (false));
                    }

                    // GPS wins: a connected GPS opens the GPS screen with empty text and saving
                    // on, then returns. A total station is used only when no connected GPS handled
                    // the request, and if neither is connected nothing is started.
                    if (MainActivity.AppActivity.Gps != null)
                    {
                        if (MainActivity.AppActivity.Gps.IsConnected)
                        {
                            Intent Intent3 = new Intent(mContext, typeof(GPSSurveyPos));
                            Intent3.PutExtra(XUtils.PARAM_TEXT, "");
                            Intent3.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_DOSAVE, (true));

                            (mContext as Activity).StartActivityForResult(Intent3, OBSERVEGPS);
                            return;
                        }
                    }
                    
                    if (MainActivity.AppActivity.TpsInstrument != null)
                    {
                        if (MainActivity.AppActivity.TpsInstrument.IsConnected)
                        {
                            Intent Intent4 = new Intent(mContext, typeof(TPSSurveyPos));

                            Intent4.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_STATIONSETUP, false);

                            // The total station screen receives the text currently in the field as
                            // PARAM_FROM_WHERE, and saving is off.
                            Intent4.PutExtra(XUtils.PARAM_FROM_WHERE, EditComponent.Text);

                            Intent4.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_DOSAVE, false);
                            Intent4.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_AS_DIRECTION, false);
                            Intent4.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_STATION_AS_CS, false);
                            Intent4.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_RECEIVE_CS, false);
                            Intent4.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_AUTO_MEASURE, false);

                            (mContext as Activity).StartActivityForResult(Intent4, OBSERVETPS);
                        }
                    }
                    break;

                case ACTION_MEASURE_STORE:
                    // The GPS path continues only when WarnTPSSetup returns true. The total
                    // station path needs both TpsConfig.SetupDone and SessionSetupDone; otherwise
                    // it shows a warning built from SURVEY captions 31 and 33.
                    if (m_UseSmartPole)
                    {
                        // Stays true when the checks fail or when no instrument exists; then this
                        // case ends without starting a measurement.
                        bool GoNormalMeasure = (true);

                        if (MainActivity.AppActivity.Gps != null)
                        {
                            if (MainActivity.AppActivity.WarnTPSSetup((BaseActivity)mContext))
                            {
                                GoNormalMeasure = (false);
                                MainActivity.AppActivity.SmartPoleManager.ManageSmartPole((BaseActivity)mContext);
                            }
                        }
                        else if (MainActivity.AppActivity.TpsInstrument != null)
                        {
                            if (!(MainActivity.AppActivity.Document.TpsConfig.SetupDone && MainActivity.AppActivity.Document.TpsConfig.SessionSetupDone))
                            {
                                string[] Captions = MIRITIA.LanguageManager.LoadStrings("SURVEY");

                                MIRITIA.Messages.MessageWarningOK(mContext, MainActivity.APP_NAME,
                                    Captions[31] + MIRITIA.Core.Common.CRCR + Captions[33]);
                            }
                            else
                            {
                                GoNormalMeasure = (false);
                                MainActivity.AppActivity.SmartPoleManager.ManageSmartPole((BaseActivity)mContext);
                            }
                        }
                        // The measurement starts only when ManageSmartPole ran and the smart pole
                        // manager reports Enabled afterwards.
                        if (MainActivity.AppActivity.SmartPoleManager.Enabled)
                            if (GoNormalMeasure == false)
                            {
                                DoCmd_MeasureAndStore_SmartPole();
                            }
                    }
                    else
                    {
                        DoCmd_Measure();
                    }
                    break;
            }
        }

        /// <summary>
        /// Measures into a new point without saving. Both instruments receive the document's next
        /// point name, with GPS checked first as in ACTION_MEASURE.
        /// </summary>
        private void DoCmd_Measure()
        {
            ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

            if (MainActivity.AppActivity.Gps == null || MainActivity.AppActivity.TpsInstrument == null)
            {
                MainActivity.AppActivity.ConnectInstrument(null, (false));
            }

            if (MainActivity.AppActivity.Gps != null)
            {
                if (MainActivity.AppActivity.Gps.IsConnected)
                {
                    Intent Intent = new Intent(mContext, typeof(GPSSurveyPos));

                    if (mMeasurePointType == MeasurePointType.mpTopoPoint)
                    {
                        Intent.PutExtra(XUtils.PARAM_TEXT, MainActivity.AppActivity.Document.NextPointName());
                    }
                    else
                    {
                        Intent.PutExtra(XUtils.PARAM_TEXT, MainActivity.AppActivity.Document.NextPointName());
                    }
                    // Saving is off here, whereas the smart-pole variant turns it on for GPS.
                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_DOSAVE, (false));

                    (mContext as Activity).StartActivityForResult(Intent, OBSERVEGPS);
                    return;
                }
            }
            
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (MainActivity.AppActivity.TpsInstrument.IsConnected)
                {
                    Intent Intent = new Intent(mContext, typeof(TPSSurveyPos));

                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_AS_DIRECTION, false);

                    if (mMeasurePointType == MeasurePointType.mpTopoPoint)
                    {
                        Intent.PutExtra(XUtils.PARAM_FROM_WHERE, MainActivity.AppActivity.Document.NextPointName());
                    }
                    else
                    {
                        Intent.PutExtra(XUtils.PARAM_FROM_WHERE, MainActivity.AppActivity.Document.NextPointName());
                    }

                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_DOSAVE, false);
                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_STATION_AS_CS, false);
                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_RECEIVE_CS, false);
                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_STATIONSETUP, false);
                    Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_AUTO_MEASURE, false);

                    (mContext as Activity).StartActivityForResult(Intent, OBSERVETPS);
                }
            }
        }

        /// <summary>
        /// Public so the smart pole flow can start a measure-and-store directly. It flags the
        /// request as a smart-pole measurement so that SelectTopoPointCompleteProc raises
        /// OnAfterMeasurePointSmartPole and restores the instrument choice.
        /// </summary>
        public void DoCmd_MeasureAndStore_SmartPole()
        {
            ((BaseActivity)mContext).SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);

            m_SmartPoleMeasure = (true);
            m_CurrentInstrument = (false);

            // The current instrument is used only when a total station exists that is not the main
            // instrument and StationSetup is true; otherwise it is set to false.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (!MainActivity.AppActivity.TpsInstrument.MainInstrument && m_StationSetup)
                {
                    m_CurrentInstrument = (true);
                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument((true));
                }
                else
                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument((false));
            }
            else
                MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument((false));

            if (MainActivity.AppActivity.Gps == null || MainActivity.AppActivity.TpsInstrument == null)
            {
                MainActivity.AppActivity.ConnectInstrument(null, (false));
            }

            // Unlike DoCmd_Measure, neither branch here checks IsConnected; the presence of the
            // GPS or total station object is enough.
            if (MainActivity.AppActivity.Gps != null)
            {
                Intent Intent = new Intent(mContext, typeof(GPSSurveyPos));

                // A blank or whitespace-only field falls back to the document's next point name;
                // otherwise the typed name is kept, including any surrounding spaces.
                string PointName = EditComponent.Text;
                if (PointName.Trim() == "")
                {
                    if (mMeasurePointType == MeasurePointType.mpTopoPoint)
                    {
                        PointName = MainActivity.AppActivity.Document.NextPointName();
                    }
                    else
                    {
                        PointName = MainActivity.AppActivity.Document.NextPointName();
                    }
                }
                Intent.PutExtra(XUtils.PARAM_TEXT, PointName);
                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_DOSAVE, (true));

                (mContext as Activity).StartActivityForResult(Intent, OBSERVEGPS);
            }
            else if (MainActivity.AppActivity.TpsInstrument != null)
            {
                // The total station path receives the same name as PARAM_FROM_WHERE, with saving
                // and the other options off.
                Intent Intent = new Intent(mContext, typeof(TPSSurveyPos));

                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_AS_DIRECTION, false);

                string PointName = EditComponent.Text;
                if (PointName.Trim() == "")
                {
                    if (mMeasurePointType == MeasurePointType.mpTopoPoint)
                    {
                        PointName = MainActivity.AppActivity.Document.NextPointName();
                    }
                    else
                    {
                        PointName = MainActivity.AppActivity.Document.NextPointName();
                    }
                }
                Intent.PutExtra(XUtils.PARAM_FROM_WHERE, PointName);
                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_DOSAVE, (false));
                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_STATION_AS_CS, (false));
                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_RECEIVE_CS, (false));
                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_STATIONSETUP, (false));
                Intent.PutExtra(MIRITIA.Components.UI.FragmentInstrument.PARAM_TPS_AUTO_MEASURE, (false));

                (mContext as Activity).StartActivityForResult(Intent, OBSERVETPS);
            }
        }

        /// <summary>
        /// Called by the host with the launched activity's result. The picked or measured point is
        /// read from the document's temporary lists rather than from data, which only has to be
        /// non-null. Any other result clears LastSelection. In every case the callback unregisters
        /// itself.
        /// </summary>
        public void SelectTopoPointCompleteProc(Result resultCode, Intent data)
        {
            if ((resultCode == Result.Ok) && (data != null))
            {
                bool act = (true);

                // The first temporary topo point is taken, and the whole list is cleared so that a
                // stale entry cannot be read by a later call.
                m_PointSelected = MainActivity.AppActivity.Document.PointCollections.GetTmpTopoPointObj(0);
                MainActivity.AppActivity.Document.PointCollections.ClearTmpTopoPointList();

                if (m_PointSelected == null)
                {
                    if (MainActivity.AppActivity.TpsInstrument != null)
                    {
                        // When no topo point arrived and a total station exists, the first
                        // temporary measure is cast to FieldbookMeasureTPS, and a point is built
                        // from its position and name with XYZData false.
                        FieldbookMeasureTPS MeasureTPS = (FieldbookMeasureTPS)MainActivity.AppActivity.Document.PointCollections.GetTmpMeasureObj(0);
                        MainActivity.AppActivity.Document.PointCollections.ClearTmpMeasureList();

                        if (MeasureTPS != null)
                        {
                            m_PointSelected = new TTopoPoint();
                            m_PointSelected.PointPosition = MeasureTPS.PointPos;
                            m_PointSelected.PointName = MeasureTPS.PointName;
                            m_PointSelected.XYZData = (false);
                        }
                    }
                    // act is true only when the point came straight from the topo list. A point
                    // built from a total station measure leaves it false, so OnAfterMeasurePoint
                    // is not raised for it.
                    act = (m_PointSelected == null);
                }

                // Setting Text and then notifying mirrors the PointSelected setter; listeners are
                // told of every successful result.
                if (m_PointSelected != null)
                {
                    m_OnlyRead = (true);

                    ((TextEditButton)m_EditInput).Text = m_PointSelected.PointName;

                    if (m_OnlyRead)
                    {
                        NotifySelectedPoint();
                    }

                    if (act && OnAfterMeasurePoint != null)
                    {
                        OnAfterMeasurePoint(null, EventArgs.Empty);
                    }

                    // Raised only after a DoCmd_MeasureAndStore_SmartPole request, since
                    // DoQuickAction clears m_SmartPoleMeasure for every other action.
                    if ((OnAfterMeasurePointSmartPole != null) && m_SmartPoleMeasure)
                    {
                        OnAfterMeasurePointSmartPole(null, EventArgs.Empty);
                    }
                }
            }
            else
            {
                mLastSelection = TLastSelection.None;
            }

            ((BaseActivity)mContext).SetSelectTopoPointCompleteProc((SelectCompleteProc)null);

            // Applies the choice saved by DoCmd_MeasureAndStore_SmartPole, on both success and
            // cancel.
            if (m_SmartPoleMeasure)
                MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument(m_CurrentInstrument);
        }

        /// <summary>
        /// Assigning a point shows its name and raises OnSelectedPoint. Assigning null only empties
        /// the text and raises no event.
        /// </summary>
        public TTopoPoint PointSelected
        {
            get { return m_PointSelected; }
            set
            {
                m_PointSelected = value;

                if (m_PointSelected != null)
                {
                    m_OnlyRead = (true);

                    ((TextEditButton)m_EditInput).Text = m_PointSelected.PointName;

                    if (m_OnlyRead)
                    {
                        NotifySelectedPoint();
                    }
                }
                else
                {
                    ((TextEditButton)m_EditInput).Text = "";
                }
            }
        }

        /// <summary>
        /// Raised with a null sender; listeners read PointSelected to get the point.
        /// </summary>
        private void NotifySelectedPoint()
        {
            if (OnSelectedPoint != null)
                OnSelectedPoint(null, EventArgs.Empty);

            m_OnlyRead = (false);
        }

        /// <summary>
        /// Does nothing unless SelectPointAfterTextChanged is set. Empty text clears the selection.
        /// A name that differs from the current point is resolved by FindPointByName, filtered by
        /// the topo/datum flags, and its out value replaces m_PointSelected. OnSelectedPoint fires
        /// after every edit, even when the name is unchanged.
        /// </summary>
        private void PanelInput_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (m_SelectPointAfterTextChanged)
            {
                string s = (m_EditInput as TextEditButton).Text;

                if (s.Length == 0)
                {
                    m_PointSelected = null;
                }
                else if ((m_PointSelected == null) ||
                    (s != m_PointSelected.PointName))
                {
                    // Typing "P10" while "P1" is selected triggers a new lookup; typing the
                    // selected name again skips the lookup but still notifies.
                    bool ret = (MainActivity.AppActivity.Document.PointCollections.FindPointByName(s,
                        m_SelectTopoPoints, m_SelectDatumPoints, out m_PointSelected));
                }

                NotifySelectedPoint();
            }
        }
    }
}
