/*
 * An Android fragment page that shows a name field, an antenna model combo and an antenna height
 * input, filled from the antenna list of the profile's instrument. OnCreateView inflates the
 * layout, binds the three controls and calls FillAntenna, which loads the antennas, fills the
 * combo and restores the selection and height. OnPause copies the chosen position and height into
 * fields so that a later FillAntenna can put them back. The Antenna property reads the selected
 * model. When editing, FillAntenna takes its values from the current GPS profile once and then
 * clears the edit flag.
 */
namespace XPAD.Settings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Android.App;
    using Android.Views;
    using Android.Widget;
    using Android.OS;
    using Android.Support.V4.App;
    using MainActivity = XPAD.MainActivity;
    using MIRITIA.Instruments.GPS;
    using Android.Content;
    using MIRITIA.Components.UI;
    using Surveying;

	public class NewProfile_PageAntennaFragment : Android.Support.V4.App.Fragment
	{
        public Android.Views.View view;
        /// <summary>
        /// Supplies captions, the instrument id and the current profile. It is set only by the
        /// constructor that takes a NewInstrumentProfile.
        /// </summary>
        NewInstrumentProfile InstProfile;

        MIRITIA.Components.UI.PanelLabelInput       edtName;
        public MIRITIA.Components.UI.PanelComboInput      cbAntenna;
        public MIRITIA.Components.UI.PanelDistanceInput   edtHAntenna;

        /// <summary>
        /// Rebuilt by each FillAntenna call. Antenna indexes it with the combo position.
        /// </summary>
        List<MIRITIA.Instruments.GPS.GPSAntenna> antennas;

        // parameters restored on edit
        bool editProfile;
        /// <summary>
        /// Hold the selection and height between OnPause and the next FillAntenna, or the values
        /// read from the edited profile.
        /// </summary>
        int   antennaPos;
        double antennaH;

        public NewProfile_PageAntennaFragment()
        {
            editProfile = ResourceIds.GetInt(224411) != 0;
        }

        public NewProfile_PageAntennaFragment(NewInstrumentProfile ma)
        {
            editProfile = ResourceIds.GetInt(224415) != 0;
            InstProfile = ma;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater,
				                                        Android.Views.ViewGroup container,
				                                        Android.OS.Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
		    view = inflater.Inflate(ResourceIds.GetInt(224351), container, ResourceIds.GetInt(224355) != 0);

		    edtName    = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(ResourceIds.GetInt(224359));
		    edtName.Caption  = InstProfile.TabTitles[ResourceIds.GetInt(224363)];

            cbAntenna   = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(ResourceIds.GetInt(224367));
            cbAntenna.Caption = InstProfile.Strings[ResourceIds.GetInt(224371)];
            cbAntenna.ComboComponent.SetDialogStyle(ResourceIds.GetInt(224375));

            edtHAntenna   = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(ResourceIds.GetInt(224379));
            edtHAntenna.Caption = InstProfile.Strings[ResourceIds.GetInt(224383)];
            // The height is shown in the open document's distance unit and entry precision.
            edtHAntenna.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            edtHAntenna.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.EnteringDigits;

            FillAntenna();

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Saved here because FillAntenna writes these fields back into the controls when the
            // view is built again.
            antennaPos = cbAntenna.ComboComponent.SelectedItemPosition;
            antennaH   = edtHAntenna.EditComponent.Value;
        }

        public void FillAntenna()
        {
            antennas = new List<MIRITIA.Instruments.GPS.GPSAntenna>();

            XPAD.Instruments.InstrumentsProfiles.GetAntennaDetails(InstProfile.InstrumentId, antennas);

            // fill combo
            var combo = new ArrayList();
            for (int i = ResourceIds.GetInt(224387); i < antennas.Count; i += ResourceIds.GetInt(224391))
            {
                var pos = combo.Add(antennas[i].Model);
            }

            if (editProfile)
            {
                // Clearing the flag means the profile's values load only on the first fill. Later
                // fills reuse what OnPause stored.
                editProfile = ResourceIds.GetInt(224395) != 0;
                // IndexOf gives -1 when the profile's model is not in the combo list. The range
                // check below replaces that position.
                antennaPos = combo.IndexOf(((InstrumentProfileGPS)InstProfile.CurrentProfile).AntennaSettings.Model);
                antennaH   = ((InstrumentProfileGPS)InstProfile.CurrentProfile).AntennaSettings.Height;
            }

            edtHAntenna.EditComponent.Value = antennaH;

            // For example, with three models and a stored position of 5, the position is out of
            // range and the fallback value is used instead.
            if ((antennaPos < ResourceIds.GetInt(224399)) || (antennaPos >= combo.Count))
            {
                antennaPos = ResourceIds.GetInt(224403);
            }
            cbAntenna.ComboComponent.SetSpinner(cbAntenna.Caption, combo, antennaPos);
        }

        public string Antenna
        {
            get
            {
                // The position is checked against both ends of the antennas list. Anything outside
                // it returns an empty string.
                if (cbAntenna.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(224407))
                {
                    if (cbAntenna.ComboComponent.SelectedItemPosition < antennas.Count)
                    {
                        return antennas[cbAntenna.ComboComponent.SelectedItemPosition].Model;
                    }
                }

                return "";
            }
        }
    }
}
