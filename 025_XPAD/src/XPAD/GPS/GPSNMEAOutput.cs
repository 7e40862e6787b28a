using System;
using System.Collections;
using Android.App;
using Android.OS;
using Android.Views;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA;
using XPAD.Instruments;
using Java.IO;
using Android.Content;

namespace XPAD.GPS
{
	// Actividad para configuracion de salida NMEA del GPS
	[Activity(Label = "GPSNMEAOutput")]
	public class GPSNMEAOutput : BaseActivity, ToolBar.IOnBarListener
    {
        private const short OPTION_FIRST = 0;
        private const short OPTION_SECOND = 1;

        // Clave del extra con la configuración de salida NMEA
        public const string PARAM_NMEA_SETTINGS = "_nmeasettings";
        
        // Widget Puerto
        private MIRITIA.Components.UI.PanelLabelInput txtPort;
        // Widget Puerto
        private MIRITIA.Components.UI.PanelComboInput cboPort;
        // Widget Baudrate
        private MIRITIA.Components.UI.PanelComboInput cboBaudrate;
        // Widget GGA
        private MIRITIA.Components.UI.PanelComboInput cboGGA;
        // Widget GLL
        private MIRITIA.Components.UI.PanelComboInput cboGLL;
        // Widget GSA
        private MIRITIA.Components.UI.PanelComboInput cboGSA;
        // Widget GSV
        private MIRITIA.Components.UI.PanelComboInput cboGSV;
        // Widget RMC
        private MIRITIA.Components.UI.PanelComboInput cboRMC;
        // Widget GST
        private MIRITIA.Components.UI.PanelComboInput cboGST;
        // Widget ZDA
        private MIRITIA.Components.UI.PanelComboInput cboZDA;
        // Objeto que contiene la configuración de salida NMEA del instrumento GPS
        private MIRITIA.Instruments.GPS.TNMEAOutput nmeaOutput;
        // Perfil del instrumento GPS
        private MIRITIA.Instruments.GPS.InstrumentProfileGPS gpsProfile;
        // Array de cadenas de texto para el idioma
		private string[] Labels;
		
        // Constructor
		public GPSNMEAOutput ()
        {
        }
			
        // Se crea la activity
		protected override void OnCreate (Bundle bundle)
		{
            // The layout has to be set before init, because init looks up the widgets with
            // FindViewById and they exist only once the layout is loaded.
            base.OnCreate (bundle);
			
            // Layout de la pantalla
            SetContentView (Surveying.ResourceIds.GetInt(20224));
			
            // Configuración de la pantalla
            init();
        }
		

        private void init()
        {
            // Array de textos
            Labels = MIRITIA.LanguageManager.LoadStrings (Surveying.ResourceIds.GetInt(20228));
            // Perfil del instrumento actual
            gpsProfile = MainActivity.AppActivity.Gps.GPSProfile;
            // Obtiene la configuración de salida NMEA
            XPAD.Instruments.InstrumentsProfiles.LoadNMEAOutput (out nmeaOutput);
            // Barra de titulo
            this.AppBar.Title = Labels[Surveying.ResourceIds.GetInt(20232)];
            // Añade botones a la barra inferior
            this.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(20236));
            // The order of these buttons sets the positions that OnBarItemClicked checks. Adding
            // or moving a button changes which position means cancel or accept.
            this.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(20240));
            this.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(20244), Labels[Surveying.ResourceIds.GetInt(20248)]);
            // Registra el listener para la barra inferior
            this.BottomBar.RegisterBarListener(this);
            
            // Referencias a los widget
            txtPort = FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Surveying.ResourceIds.GetInt(20252));
            // These lookups return null if the layout lacks a matching view, and the caption and
            // spinner calls below would then fail.
            cboPort = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20256));
            cboBaudrate = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20260));
            cboGGA = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20264));
            cboGLL = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20268));
            cboGSA = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20272));
            cboGSV = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20276));
            cboRMC = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20280));
            cboGST = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20284));
            cboZDA = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Surveying.ResourceIds.GetInt(20288));
            // Caption del Widget --> Port
			txtPort.Caption = Labels[Surveying.ResourceIds.GetInt(20292)];
		
			// Añade los items al spinner
			// Spinner Port
            ArrayList portsOutput = new ArrayList();
            if (gpsProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS || XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(gpsProfile.IDInstrument))
            {
                int i1 = portsOutput.Add(Labels[Surveying.ResourceIds.GetInt(20296)]);
                int i2 = portsOutput.Add(Labels[Surveying.ResourceIds.GetInt(20300)]);
                int i3 = portsOutput.Add(Labels[Surveying.ResourceIds.GetInt(20304)]);
			
            }
            else if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(gpsProfile.IDInstrument))
            {
                int i1 = portsOutput.Add(Labels[Surveying.ResourceIds.GetInt(20308)]);
                int i2 = portsOutput.Add(Labels[Surveying.ResourceIds.GetInt(20312)]);
            }
            int indexPort = Surveying.ResourceIds.GetInt(20316);
			// Which port position is chosen depends on both the saved port and how many entries
			// were added above. A receiver model that matches neither branch leaves the list
			// empty, and the position still has to be handled for it.
			if(nmeaOutput.Port == Surveying.ResourceIds.GetInt(20320) && portsOutput.Count > Surveying.ResourceIds.GetInt(20324))
			{
				indexPort = Surveying.ResourceIds.GetInt(20328);
			}
			else if (nmeaOutput.Port == Surveying.ResourceIds.GetInt(20332))
			{
				indexPort = Surveying.ResourceIds.GetInt(20336);
			}
			else
			{
				indexPort = Surveying.ResourceIds.GetInt(20340);
			}
            // Caption del widget
			cboPort.Caption = Labels[Surveying.ResourceIds.GetInt(20344)];
            // Establece opciones
            cboPort.ComboComponent.SetSpinner(cboPort.Caption, portsOutput,indexPort);

            // Spinner Baudrate
            ArrayList baudrates = new ArrayList();
            int bd0 = baudrates.Add(Surveying.StringTable.GetString2(2568));
            int bd1 = baudrates.Add(Surveying.StringTable.GetString2(2577));
            int bd2 = baudrates.Add(Surveying.StringTable.GetString2(2588));
            int bd3 = baudrates.Add(Surveying.StringTable.GetString2(2599));
            int bd4 = baudrates.Add(Surveying.StringTable.GetString2(2610));
            // Obtiene la posición del baudrate seleccionado
            int indexDefaultBaudrate = baudrates.IndexOf(Convert.ToString(nmeaOutput.BaudRate));
            if (indexDefaultBaudrate < Surveying.ResourceIds.GetInt(20348)) { indexDefaultBaudrate = Surveying.ResourceIds.GetInt(20352); }
            // Caption del widget
			cboBaudrate.Caption = Labels[Surveying.ResourceIds.GetInt(20356)];
            // Establece opciones
            cboBaudrate.ComboComponent.SetSpinner(cboBaudrate.Caption, baudrates,indexDefaultBaudrate);
			
			
			// Spinner GGA
            ArrayList freqs1 = new ArrayList();
            // The two entries added only inside this block are the ones the Zenith15 lacks. Their
            // count must match the offsets in FrequencyToIndex and IndexToFrequency.
            if (gpsProfile.IDInstrument != XPAD.Instruments.InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
            {
                freqs1.Add(Surveying.StringTable.GetString2(4226));
                int i11 = freqs1.Add(Surveying.StringTable.GetString2(4235));
            }
            // GGA, GLL and ZDA all share this list, so FrequencyToIndex and IndexToFrequency must
            // follow its exact order. Inserting, removing or reordering an entry here changes the
            // meaning of every saved position for all three messages.
            freqs1.Add(Surveying.StringTable.GetString2(4244));
            int iposition0 = freqs1.Add(Surveying.StringTable.GetString2(4251));
            freqs1.Add(Surveying.StringTable.GetString2(4258));
            int i19 = freqs1.Add(Labels[Surveying.ResourceIds.GetInt(20360)]);
            freqs1.Add(Labels[Surveying.ResourceIds.GetInt(20364)]);
            int i14 = freqs1.Add(Labels[Surveying.ResourceIds.GetInt(20368)]);
            freqs1.Add(Labels[Surveying.ResourceIds.GetInt(20372)]);
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos1 = FrequencyToIndex(nmeaOutput.GGA);
            // Caption del widget
			cboGGA.Caption = Surveying.StringTable.GetString2(4265);
            // Establece opciones
            cboGGA.ComboComponent.SetSpinner(cboGGA.Caption, freqs1, defaultPos1);
			
			// Spinner GLL
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos2 = FrequencyToIndex(nmeaOutput.GLL);
            // Caption del widget
			cboGLL.Caption = Surveying.StringTable.GetString2(4272);
            // Establece opciones
            cboGLL.ComboComponent.SetSpinner(cboGLL.Caption, freqs1, defaultPos2);
			
			// Spinner de frecuencias para GSA, GSV, RMC y GST
            ArrayList freqs2 = new ArrayList();
            // GSA, GSV, RMC and GST share this second, shorter list. FrequencyToIndex2 and
            // IndexToFrequency2 must follow its order in the same way.
            int bp0 = freqs2.Add(Surveying.StringTable.GetString2(4258));
            int bp5 = freqs2.Add(Labels[Surveying.ResourceIds.GetInt(20376)]);
            int bp6 = freqs2.Add(Labels[Surveying.ResourceIds.GetInt(20380)]);
            int bp7 = freqs2.Add(Labels[Surveying.ResourceIds.GetInt(20384)]);
            int bp8 = freqs2.Add(Labels[Surveying.ResourceIds.GetInt(20388)]);
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos3 = FrequencyToIndex2(nmeaOutput.GSA);
            // Caption del widget
			cboGSA.Caption = Surveying.StringTable.GetString2(4279);
            // Establece opciones
            cboGSA.ComboComponent.SetSpinner(cboGSA.Caption, freqs2, defaultPos3);
			
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos4 = FrequencyToIndex2(nmeaOutput.GSV);
            // Caption del widget
			cboGSV.Caption = Surveying.StringTable.GetString2(4286);
            // Establece opciones
            cboGSV.ComboComponent.SetSpinner(cboGSV.Caption, freqs2, defaultPos4);
			
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos5 = FrequencyToIndex2(nmeaOutput.RMC);
            // Caption del widget
			cboRMC.Caption = Surveying.StringTable.GetString2(4293);
            // Establece opciones
            cboRMC.ComboComponent.SetSpinner(cboRMC.Caption, freqs2, defaultPos5);
			
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos6 = FrequencyToIndex2(nmeaOutput.GST);
            // Caption del widget
			cboGST.Caption = Surveying.StringTable.GetString2(4300);
            // Establece opciones
            cboGST.ComboComponent.SetSpinner(cboGST.Caption, freqs2, defaultPos6);
			
            // GST no se muestra para Zenith25
            if (gpsProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH25)
            {
                // The GST spinner is only hidden here. SaveData still reads its selection and
                // writes GST, so the value loaded for this model is saved again through the
                // spinner.
                cboGST.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(20392);
            }
            // Obtiene la posición de la frecuencia seleccionada
            int defaultPos7 = FrequencyToIndex(nmeaOutput.ZDA);
            // Caption del widget
			cboZDA.Caption = Surveying.StringTable.GetString2(4307);
            // Establece opciones
            cboZDA.ComboComponent.SetSpinner(cboZDA.Caption, freqs1, defaultPos7);
        }

        // Comprueba si la posición en la barra inferior se ha pulsado en el OnBarListener
		public void OnBarItemClicked (ToolBar sender, int position)
		{
            // Bottom Bar
			if(sender == this.BottomBar)
			{
                // Cancelar
				if(position == 0)
				{
                    // Resultado
					SetResult((Result)Surveying.ResourceIds.GetInt(20396));
                    // Termina la actividad
					this.Finish();
				}
                // Aceptar
				else if(position == Surveying.ResourceIds.GetInt(20400))
				{
                    // Guarda los datos y termina
					SaveData();
				}
			}
		}
		
		/// <summary>
		/// Every field is taken from the widgets before saving, so any value the user did not
		/// change is written back as it was loaded.
		/// </summary>
		private void SaveData()
		{
            // Configura el nuevo puerto
			if(cboPort.ComboComponent.SelectedItemPosition == Surveying.ResourceIds.GetInt(20404))
			{
				nmeaOutput.Port = (short)Surveying.ResourceIds.GetInt(20408);
			}
			else if (cboPort.ComboComponent.SelectedItemPosition == Surveying.ResourceIds.GetInt(20412))
			{
				nmeaOutput.Port = (short)Surveying.ResourceIds.GetInt(20416);
			}
			else
			{
				nmeaOutput.Port = (short)Surveying.ResourceIds.GetInt(20420);
			}
            // Configura el nuevo Baudrate
            nmeaOutput.BaudRate = MIRITIA.Core.Common.StringToInt(cboBaudrate.ComboComponent.Text);
            // Configura los nuevos datos de salida y frecuencias
			nmeaOutput.GGA = IndexToFrequency(cboGGA.ComboComponent.SelectedItemPosition);
			nmeaOutput.GLL = IndexToFrequency(cboGLL.ComboComponent.SelectedItemPosition);
			nmeaOutput.GSA = IndexToFrequency2(cboGSA.ComboComponent.SelectedItemPosition);
			nmeaOutput.GSV = IndexToFrequency2(cboGSV.ComboComponent.SelectedItemPosition);
			// GST is written even when its spinner is hidden, using whatever position was set from
			// the loaded value.
			nmeaOutput.GST = IndexToFrequency2(cboGST.ComboComponent.SelectedItemPosition);
			nmeaOutput.RMC = IndexToFrequency2(cboRMC.ComboComponent.SelectedItemPosition);
			nmeaOutput.ZDA = IndexToFrequency(cboZDA.ComboComponent.SelectedItemPosition);

            // Guarda la configuración del puerto de salida NMEA
            XPAD.Instruments.InstrumentsProfiles.SaveNMEAOutput(nmeaOutput);

            // The updated settings go back to the calling screen as an extra on the result,
            // besides being saved above. The caller reads them with this key.
            Intent intent = new Intent();
            intent.PutExtra(Surveying.StringTable.GetString2(4314), nmeaOutput);
            // Resultado
            SetResult((Result)Surveying.ResourceIds.GetInt(20424), intent);
            // Termina la actividad
          	this.Finish();
		}

        // Convierte frecuencia de salida a posición de spinner
        public short FrequencyToIndex (int iFreq)
		{
            // The final else gives a default position for any frequency that has no entry of its
            // own, so an unknown stored value still selects an item.
            short iIndex;
            if (iFreq == Surveying.ResourceIds.GetInt(20428))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20432);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20436))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20440);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20444))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20448);
				
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20452))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20456);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20460))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20464);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20468))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20472);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20476))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20480);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20484))
			{
				iIndex = (short)Surveying.ResourceIds.GetInt(20488);
			}
            else
			{
                iIndex = (short)Surveying.ResourceIds.GetInt(20492);
			}

            // Zalnolix Zenith15 tiene menos opciones que el resto de modelos
            if (gpsProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
            {
                // The frequency list built in init leaves out its first two entries for the
                // Zenith15, so every position after them moves up. This shift makes the stored
                // frequency point at the same label in the shorter list. Any change to which
                // entries are skipped must change this offset too.
                iIndex = (short)(iIndex - Surveying.ResourceIds.GetInt(20496));
                // After the shift, a frequency that maps to one of the skipped entries would give
                // a negative position. This clamp sends it to a position that exists in the
                // shorter list, so the spinner never gets an index outside it.
                if (iIndex < Surveying.ResourceIds.GetInt(20500)) { iIndex = (short)Surveying.ResourceIds.GetInt(20504); }
            }
            return iIndex;
		}
        
        // Convierte frecuencia de salida a posición de spinner
        public short FrequencyToIndex2(int iFreq)
		{
            // A frequency that is not listed falls through to the last return, so an unknown
            // stored value still selects a valid item.
            if (iFreq == Surveying.ResourceIds.GetInt(20508))
			{
				return (short)Surveying.ResourceIds.GetInt(20512);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20516))
			{
				return (short)Surveying.ResourceIds.GetInt(20520);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20524))
			{
				return (short)Surveying.ResourceIds.GetInt(20528);
			}
            else if (iFreq == Surveying.ResourceIds.GetInt(20532))
			{
				return (short)Surveying.ResourceIds.GetInt(20536);
				
			}
            else
			{
				return (short)Surveying.ResourceIds.GetInt(20540);
				
			}
		}
		
        // Convierte índice de spinner a frecuencia de salida
		public short IndexToFrequency(int index)
		{
            // Zalnolix Zenith15 tiene menos opciones que el resto de modelos
            if (gpsProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
            {
                // This is the reverse of the shift in FrequencyToIndex. It turns a position in the
                // shorter Zenith15 list back into the position in the full list, so a single table
                // of frequencies serves every model. Both offsets have to stay equal, or a saved
                // value will come back on a different label.
                index += Surveying.ResourceIds.GetInt(20544);
            }
            // An index that matches none of these tests, such as -1 when nothing is selected,
            // falls to the last return and gives the default frequency.
            if (index == 0)
			{
				return (short)Surveying.ResourceIds.GetInt(20548);
			}
            else if(index == Surveying.ResourceIds.GetInt(20552))
			{
				return (short)Surveying.ResourceIds.GetInt(20556);
			}
            else if(index == Surveying.ResourceIds.GetInt(20560))
			{
				return (short)Surveying.ResourceIds.GetInt(20564);
			}
            else if (index == Surveying.ResourceIds.GetInt(20568))
			{
				return (short)Surveying.ResourceIds.GetInt(20572);
			}
            else if (index == Surveying.ResourceIds.GetInt(20576))
			{
				return (short)Surveying.ResourceIds.GetInt(20580);
			}
            else if (index == Surveying.ResourceIds.GetInt(20584))
			{
				return (short)Surveying.ResourceIds.GetInt(20588);
			}
            else if (index == Surveying.ResourceIds.GetInt(20592))
			{
				return (short)Surveying.ResourceIds.GetInt(20596);
			}
            else if (index == Surveying.ResourceIds.GetInt(20600))
			{
				return (short)Surveying.ResourceIds.GetInt(20604);
			}
            else
			{
				return (short)Surveying.ResourceIds.GetInt(20608);
			}
		}

        // Convierte índice de spinner a frecuencia de salida
        public short IndexToFrequency2(int index)
		{
            // Any position that is not listed, including -1, falls to the last return.
            if (index == 0)
			{
				return (short)Surveying.ResourceIds.GetInt(20612);
			}
            else if(index == Surveying.ResourceIds.GetInt(20616))
			{
				return (short)Surveying.ResourceIds.GetInt(20620);
			}
            else if(index == Surveying.ResourceIds.GetInt(20624))
			{
				return (short)Surveying.ResourceIds.GetInt(20628);
			}
            else if (index == Surveying.ResourceIds.GetInt(20632))
			{
				return (short)Surveying.ResourceIds.GetInt(20636);
			}
            else
			{
				return (short)Surveying.ResourceIds.GetInt(20640);
			}
		}
	}
}
