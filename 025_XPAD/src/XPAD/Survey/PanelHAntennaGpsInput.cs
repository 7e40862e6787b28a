/*
 * Provides a distance input panel for the antenna or target height that is tied to whichever
 * instrument is connected. InitControl connects the edit events and reads the GPS receiver and
 * total station from the main activity, with GPS taking precedence; resource flags then set
 * read-only mode and button visibility. In read-only mode, clicks open the antenna height dialog,
 * and its result comes back through SelectHAntennaGPSCompleteProc with a pole type and a height.
 * Otherwise the field is edited inline, and OnAfterTextChanged pushes the value to the profiles.
 * Whenever an instrument profile is written, SmartPoleManager is called to bring the other
 * instrument up to date.
 */
using System;

using Android.App;
using Android.Content;
using Android.Util;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using Surveying;




namespace XPAD.Survey
{
    public class PanelHAntennaGpsInput : PanelDistanceButtonInput
    {
        /// <summary>
        /// The hosting activity; SelectHAntenna casts it to BaseActivity and Activity, so the panel
        /// must live in a BaseActivity.
        /// </summary>
        private Context m_Context;
        /// <summary>
        /// Controls whether edits and dialog results are written to the instrument profiles or stay
        /// only in the field.
        /// </summary>
        private bool m_UpdateProfile = false;
        private GPSReceiver GpsController;
        private TPSInstrument TpsInstrument;
        private TPoleType m_PoleType;
        /// <summary>
        /// When true, clicks open the dialog instead of inline editing, and inline text changes are
        /// not pushed anywhere.
        /// </summary>
        private bool m_ReadOnly = false;


        


        public PanelHAntennaGpsInput(Context context) : base(context)
        {

        }


        public PanelHAntennaGpsInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }


        /// <summary>
        /// If neither instrument is present, m_ReadOnly stays false and the pole type keeps its
        /// default, so the field behaves as a plain editable input.
        /// </summary>
        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            m_Context = context;

            EditComponent.OnEditButtonClick += OnEditButtonClick;
            EditComponent.Click += OnEditClick;
            EditComponent.AfterTextChanged += OnAfterTextChanged;
                        
            // The instruments are captured once here; later changes to the main activity's
            // instruments are not seen by this panel.
            GpsController = MainActivity.AppActivity.Gps;
            TpsInstrument = MainActivity.AppActivity.TpsInstrument;

            if (GpsController != null)
            {
                m_ReadOnly = ResourceIds.GetInt(56568) != 0;
                m_PoleType = GpsController.GPSProfile.AntennaSettings.PoleType;
                EditComponent.ButtonVisible = ResourceIds.GetInt(56572) != 0;
                EditComponent.ReadOnly = ResourceIds.GetInt(56576) != 0;
            }
            else if (TpsInstrument != null)
            {
                m_ReadOnly = ResourceIds.GetInt(56580) != 0;
                m_PoleType = (TPoleType)ResourceIds.GetInt(56584);
                EditComponent.ButtonVisible = ResourceIds.GetInt(56588) != 0;
                EditComponent.ReadOnly = ResourceIds.GetInt(56592) != 0;
            }

            // This runs after both branches, so the resource flag decides the initial value; the
            // UpdateProfile setter can change it later.
            m_UpdateProfile = ResourceIds.GetInt(56596) != 0;
                        
        }


        public bool UpdateProfile
        {
            set { m_UpdateProfile = value; }
            get { return m_UpdateProfile; }
        }


        public TPoleType PoleType
        {
            set { m_PoleType = value; }
            get { return m_PoleType; }
        }


        /// <summary>
        /// Acts exactly like a tap on the field, passing null sender and arguments.
        /// </summary>
        public void ShowEditKeyboard()
        {
            OnEditClick(null, null);
        }

        /// <summary>
        /// Without a GPS receiver nothing happens. Otherwise the pole type and height go to the
        /// profile, the height is mirrored into GPSData, and then the total station side is
        /// refreshed.
        /// </summary>
        public void UpdateActiveHAntenna()
        {
            if (GpsController != null)
            {
                GpsController.GPSProfile.AntennaSettings.PoleType = m_PoleType;
                GpsController.GPSProfile.AntennaSettings.Height = EditComponent.Value;
                GpsController.GPSData.AntennaHeight = GpsController.GPSProfile.AntennaSettings.Height;
                MainActivity.AppActivity.SmartPoleManager.UpdateHPrismTPS();
            }
        }

        public void UpdateActiveTargetHeight()
        {
            if (TpsInstrument != null)
            {
                // The height is narrowed to float for the profile field.
                TpsInstrument.TPSProfile.TargetHeight = (float)(EditComponent.Value);
                MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
            }
        }


        /// <summary>
        /// The edit button acts only in read-only mode and does nothing otherwise.
        /// </summary>
        private void OnEditButtonClick(object sender, EventArgs e)
        {
            if (m_ReadOnly)
            {                
                SelectHAntenna();                
            }
        }


        private void OnEditClick(object sender, EventArgs e)
        {
            if (m_ReadOnly)
            {
                SelectHAntenna();
            }
            else
            {
                EditComponent.OnClick(EditComponent);
            }
        }


        /// <summary>
        /// Inline edits only reach the profile when the panel is editable and UpdateProfile is set.
        /// With only a GPS receiver the antenna height is updated, because UpdateActiveTargetHeight
        /// acts only on a total station.
        /// </summary>
        private void OnAfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (!m_ReadOnly)
            {
                if (m_UpdateProfile)
                {
                    UpdateActiveTargetHeight();
                    if (TpsInstrument == null)
                    {
                        UpdateActiveHAntenna();
                    }
                }
            }
        }
        

        /// <summary>
        /// The completion callback is registered on the host activity before the dialog starts, so
        /// the result can reach this panel. The dialog receives the update flag, the pole type and
        /// the current height.
        /// </summary>
        private void SelectHAntenna()
        {
            ((BaseActivity)(this.m_Context)).SetSelectHAntennaGPSCompleteProc(SelectHAntennaGPSCompleteProc);

            Intent intent = new Intent(this.m_Context, typeof(dlgAntennaHeight));
            intent.PutExtra(StringTable.GetString2(10057), m_UpdateProfile);
            intent.PutExtra(StringTable.GetString2(10086), (short)m_PoleType);
            intent.PutExtra(StringTable.GetString2(10105), EditComponent.Value);
                        
            ((Activity)(this.m_Context)).StartActivityForResult(intent, ResourceIds.GetInt(56600));
        }


        /// <summary>
        /// The result is applied only when the result code matches and data is present. Missing
        /// extras fall back to resource defaults.
        /// </summary>
        public void SelectHAntennaGPSCompleteProc(Result resultCode, Intent data)
        {
            if ((int)resultCode == ResourceIds.GetInt(56604))
            {                
                if (data != null)
                {
                    m_PoleType = (TPoleType)data.GetShortExtra(StringTable.GetString2(10086), (short)ResourceIds.GetInt(56608));                   
                    EditComponent.Value = data.GetDoubleExtra(StringTable.GetString2(10105), ResourceIds.GetDouble(56612));

                    // This pushes only to the GPS side; a total station's target height is not
                    // written here.
                    if (m_UpdateProfile)
                    {
                        UpdateActiveHAntenna();
                    }
                }
            }
        }
    }
}
