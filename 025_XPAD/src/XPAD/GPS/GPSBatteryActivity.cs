using Android.OS;
using Android.Widget;
// System
using System;
using System.Collections.Generic;
using Message = Android.OS.Message;
// MIRITIA
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;

namespace XPAD.GPS
{
    /// <summary>
    /// The title is left empty here and set in OnCreate from localized strings.
    /// </summary>
    [Android.App.Activity(Label = "")]
    public class GPSBatteryActivity : MIRITIA.Components.UI.BaseActivity, ToolBar.IOnBarListener
    {
        // *****************
        // *  Costruttore  *
        // *****************
        public GPSBatteryActivity() : base(AppBarOptions.None) {}

        
        // ****************
        // *  Attributi   *
        // ****************
        // Dispositivo Gnss
        private GPSReceiver GpsController;
        // Costanti
        private string[] Labels;
        // Collezioni di dati
        private ListView _datasrcLv;
        /// <summary>
        /// The adapter keeps a reference to _ReadingData, so appending to that list and then
        /// calling NotifyDataSetChanged refreshes the view.
        /// </summary>
        private MessageAdapter _GPSInfoAdapter;
        /// <summary>
        /// Each entry is either "label: value", "label&lt;value" for a highlighted row, or a plain
        /// label. MessageAdapter.GetView splits it into two columns.
        /// </summary>
        private List<string> _ReadingData;
        // Variabili di stato
        private bool _PollingBatteryActive;


        // ************************
        // *  Gestori di Eventi   *
        // ************************
        // Creazione della Activity
        protected override void OnCreate(Bundle bundle)
        {
            // Chiama l'evento dell'activity base
            base.OnCreate(bundle);

            // Carica tutte le stringhe per la localizzazione
            Labels = LanguageManager.LoadStrings("Message.XPAD.GPS.Activity");
            // Ottiene il riferimento al GPS
            GpsController = MainActivity.AppActivity.Gps;

            // Imposta l'interfaccia utente
            SetContentView(Resource.Layout.GPSBattery);
            // Impsota il titolo
            AppBar.Title = Labels[0];
            // Aggiunge tutti i pulsanti della barra dei pulsanti
            BottomBar.AddButton(BottomBarButton.None, ""); // Basso - sinistra
            // Buttons 1 and 2 are blank placeholders. Only the third, at position 2, responds to
            // clicks.
            BottomBar.AddButton(BottomBarButton.None, ""); // Basso - destra
            BottomBar.AddButton(BottomBarButton.None, ""); // Banda - destra
            // Registra il gestore degli eventi dei pulsanti
            BottomBar.RegisterBarListener(this);

            // Insierice le informazioni della sessione
            _ReadingData = new List<string>();

            // Associa la lista delle informazioni
            _datasrcLv = FindViewById<ListView>(Resource.Id.listViewGPSBattery);

            // Crea il task per visualizzare ed aggiornare le informazioni sulla batteria
            var _TSK = new WaitingDialogTask(this, Labels[4], Labels[5], UpdateGpsBatteryLoop, UpdateGpsBatteryCompleted);
            // The task's return value is not kept. The result arrives through
            // UpdateGpsBatteryCompleted.
            var task = _TSK.Execute(new Java.Lang.Object[] { "" });
        }

        // Update battery loop
        private bool UpdateGpsBatteryLoop(WaitingDialogTaskUpdateMessage SetMessageProc, params Java.Lang.String[] args)
        {
            // Polling inizialmente disattivato
            _PollingBatteryActive = false;
            // Il controllo specificato esiste?
            if (GpsController != null)
            {
                // Richiede all'antenna GPS le informazioni sulla batteria
                _PollingBatteryActive = GpsController.PollingActive;
                // Polling is suspended while receiver info is queried, then restored in
                // UpdateGpsBatteryCompleted, but only if it was active.
                if (_PollingBatteryActive) GpsController.StopPolling();

                // Entries are appended to the existing list without clearing it, so running this
                // again would duplicate rows.
                bool _rc = GpsController.GetReceiverInfo(_ReadingData);

                //Aggiunge i messaggi generati dal ricevitore
                List<string> _Readeings = new List<string>();
                // The return codes of both receiver calls are ignored; success only requires
                // GpsController to be non-null.
                _rc = GpsController.GetReceiverMessages(_Readeings);
                if (_Readeings.Count > 0)
                {
                    // This header contains neither ':' nor '<', so it shows only in the left
                    // column.
                    _ReadingData.Add("Messaggio ricevitore");
                    foreach (string _SourceData in _Readeings)
                    {
                        _ReadingData.Add(_SourceData);
                    }
                }

                // A false result (no receiver) also skips restoring polling, because the
                // completion handler returns early.
                return true;
            }

            // Per default ritorna false
            return false;
        }

        // Completamento del task di attesa dell'aggiornamento
        private void UpdateGpsBatteryCompleted(bool success)
        {
            // Controlla se c'è una scrittura completata con successso
            if (success)
            {
                // Crea l'adattatore per la collezione
                if (_GPSInfoAdapter == null)
                {
                    // Adattatore di classe specifica cablato
                    _GPSInfoAdapter = new MessageAdapter(this, this, _ReadingData);
                    // Attacca la sorgente dati alla lista
                    _datasrcLv.Adapter = _GPSInfoAdapter;
                }
                else
                    // Aggiorna la collezione dei dati
                    _GPSInfoAdapter.NotifyDataSetChanged();

                // Ripristina il polling
                if (_PollingBatteryActive) GpsController.StartPolling(GPSPollingRequest.prStandard);
            }
        }

        // Pressione di un pulsante
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Controlla se si tratta dela "bottom toolbar"
            if (sender == BottomBar)
            {
                // Associazne a seconda del pulsante
                switch (position)
                {
                    // Index 2 is Button3. Positions 0 and 1 are the blank buttons and have no case
                    // here.
                    case 2: // Il pulsante di destra (pulsante di distruzione dell'activity)
                        Finish(); // Ritorna all'attività chiamante
                        break;
                }
            }
        }
        


        // **********************
        // *  Classe dei dati   *
        // **********************
        class MessageAdapter : BaseAdapter<string>
        {    
            // Riferimento all'activity
            private GPSBatteryActivity activity;
            // Sorgente dati per il widget
            private List<string> _DataSource;


            // ***********************
            // *  Costruttore della  *
            // *  classe di dati     *
            // ***********************
            public MessageAdapter(GPSBatteryActivity context, Android.Content.Context dattiloContext, List<string> SourceData)
                : base()
            {
                // The activity is kept so GetView can use its LayoutInflater. The second context
                // argument is unused.
                activity = context;
                _DataSource = SourceData;
            }

            // **********************************
            // *  Funzioni specifiche dell'adattatore  *
            // **********************************

            public override long GetItemId(int position)
            {
                // The position doubles as the id, so ids change whenever rows are inserted above.
                return position;
            }
            public override string this[int position]
            {
                get { return _DataSource[position]; }
            }
            public override int Count
            {
                get { return _DataSource.Count; }
            }

            // Funzione che prepara la vista
            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                // Crea una nuova vista per il layout (riciclo)
                Android.Views.View _view = convertView;
                // Se non specificato crea il layout associato
                if (convertView == null)
                {
                    // Crea una nuova vista a partire dal layout per la conservazione
                    _view = activity.LayoutInflater.Inflate(Resource.Layout.GPSBatteryItem, parent, false);
                } 

                // Ottiene il dato interessato
                string _str = _DataSource[position];
                // Verifica se quello attuale è una riga di separazione evidenziata
                bool _Special = false;
                int _Sep;
                
                // '<' takes priority over ':'. Such rows get the 1:2 column weights below.
                if (_str.IndexOf('<') >= 0)
                {
                    _Sep = _str.IndexOf('<');
                    _Special = true;
                }
                else
                {
                    _Sep = _str.IndexOf(':');
                }
                string _Left = "";
                string _Right = "";

                // Ciclo di cattura degli elementi 
                if (_Sep >= 0)
                {
                    _Left = _str.Substring(0, _Sep);
                    // Two characters are skipped after the separator, on the assumption of a
                    // following space. For example, "Battery: 80%" splits into "Battery" and
                    // "80%". A separator in the last position leaves the right column empty.
                    _Right = _str.Substring(Math.Min(_Sep + 2, _str.Length));
                }
                else
                {
                    // With no separator, the whole text goes left and the right column stays
                    // empty.
                    _Left = _str;
                }

                // Associa la prima colonna
                TextView _LeftTv = (TextView)_view.FindViewById(Resource.Id.TextViewLeftColumn);
                _LeftTv.Text = _Left;

                // Associa la seconda colonna
                TextView _RightTv = (TextView)_view.FindViewById(Resource.Id.TextViewRightColumn);
                // The right column is always right-aligned, whether or not the row is special.
                _RightTv.Gravity = Android.Views.GravityFlags.Right;
                _RightTv.Text = _Right;

                // Verifica se è una linea speciale di intestazione
                if (_Special)
                { // Eventuale formattazione speciale di destra o sinistra
                    ((Android.Widget.LinearLayout.LayoutParams)_LeftTv.LayoutParameters).Weight = 1;
                    ((Android.Widget.LinearLayout.LayoutParams)_RightTv.LayoutParameters).Weight = 2;
                }

                // Restituisce la vista interessata
                return _view;
            }
        }
    }
}
