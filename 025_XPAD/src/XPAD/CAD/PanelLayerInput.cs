using System;
using Android.Content;
using Android.Util;
using Android.App;
using Android.Widget;
using Surveying;

namespace XPAD.CAD
{
	/// <summary>
	/// Descrizione di riepilogo per PanelLayerInput.
	/// </summary>
	public class PanelLayerInput : MIRITIA.Components.UI.PanelInput
	{

		#region "variabili del modulo"

		//codice messaggio start activity
		private const short c_ActivityChoiceColor       = 0;
		private const short c_ActivityChoiceWithLayer   = 1;
		private const short c_ActivityChoiceEditColor   = 2;
		private Context mContext;
		private PageEntry mLayerSelected;
        private EventHandler mOnSelectedLayer;

		#endregion



		/// <summary>
		/// Costruttore per la creazione di istanze di PanelLayerInput a tempo di progettazione.
		/// </summary>
		public PanelLayerInput(Context context) : base(context){}

		/// <summary>
		/// Costruttore per la creazione di istanze di PanelLayerInput a tempo di progettazione.
		/// </summary>
		public PanelLayerInput(Context context, IAttributeSet attrs) : base(context, attrs){}

		/// <summary>
		/// Evento richiamato quando viene selezionata una layer.
		/// </summary>
		public event EventHandler OnSelectedLayer
        {
            add
            {
                mOnSelectedLayer = (EventHandler)Delegate.Combine(mOnSelectedLayer, value);
            }
            remove
            {
                mOnSelectedLayer = (EventHandler)Delegate.Remove(mOnSelectedLayer, value);
            }
        }

		#region "inizializzazione controllo"

		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl (context, attrs);

			//salvo il contesto da passare a LayerActivity
			mContext = context;

			// Resetting here drops any handlers attached before InitControl runs.
			mLayerSelected = null;

			mOnSelectedLayer = null;

			//mostro un edit box per visualizzare la layer scelta
			m_EditInput = new MIRITIA.Components.UI.TextEditButton(context);
			// The panel's m_EditInput is replaced with a TextEditButton, so later casts to that
			// type depend on this step.
			m_EditInput.Tag = Surveying.StringTable.GetString2(16224);
			((MIRITIA.Components.UI.TextEditButton)m_EditInput).OnEditButtonClick += EditButtonHandleOnClick;

			//eseguo l'inizializzazione dei controlli dopo che ho creato le componenti grafiche
			SetEditInput(context);

            ((MIRITIA.Components.UI.TextEdit)(MIRITIA.Components.UI.TextEditButton)m_EditInput).ReadOnly = Surveying.ResourceIds.GetInt(106610) != 0;
		}

		public MIRITIA.Components.UI.TextEditButton EditComponent
		{
			get { return (MIRITIA.Components.UI.TextEditButton)m_EditInput; }
		}

		#endregion

		#region "gestione start/end activity per scelta layer"

		/// <summary>
		/// The host context must be a BaseActivity and an Activity; the result comes back through
		/// SelectLayerCompleteProc rather than OnActivityResult here.
		/// </summary>
		private void EditButtonHandleOnClick(object sender, EventArgs e)
		{
			//salvo il metodo callback del chiamante
			((MIRITIA.Components.UI.BaseActivity)mContext).SetSelectLayerCompleteProc(SelectLayerCompleteProc);

			//richiamo il video che mi permette di scegliere una layer
			Intent intent = new Intent(mContext, typeof(LayerActivity));
			// The chooser is told to run in layer-choice mode; the result comes back under the
			// layer request code, the one BaseActivity hands to SelectLayerCompleteProc.
			intent = intent.PutExtra(Surveying.StringTable.GetString2(696), c_ActivityChoiceWithLayer);
				
			//richiamo la finestra di scelta layer
			((global::Android.App.Activity)this.mContext).StartActivityForResult(intent, MIRITIA.Components.UI.BaseActivity.RC_TABLE_SELECTLAYER);
		}

		/// <summary>
		/// Completamento dell'evento di richiesta scelta di una layer da parte dell'utente
		/// </summary>
		public void SelectLayerCompleteProc(global::Android.App.Result resultCode, Intent data)
		{
			// Any result other than Ok, including cancel, keeps the previous selection; the
			// callback is cleared in every case.
			if ((int)resultCode == (int)global::Android.App.Result.Ok)
		    {
				//viene eseguito se la LayerActivity è completata con menù OK
				if (data != null)
				{
					// A missing extra or one that is not a PageEntry leaves the selection null, so
					// the shown name and subscribers are left unchanged.
					mLayerSelected = data.GetSerializableExtra(Surveying.StringTable.GetString2(16158)) as PageEntry;
		
					//mostro il nome della layer scelta
					if(mLayerSelected != null)
					{
						((TextView)(MIRITIA.Components.UI.TextEditButton)m_EditInput).Text = mLayerSelected.Name;
						if (mOnSelectedLayer != null)
						{
							// The sender is always null, so handlers must read LayerSelected from
							// the panel they subscribed to.
							mOnSelectedLayer(null, EventArgs.Empty);
						}
					}
				}
			}

			((MIRITIA.Components.UI.BaseActivity)this.mContext).SetSelectLayerCompleteProc(null);
		}

		#endregion

		#region "gestione proprietà controllo"

		/// <summary>
		/// Layer selezionata
		/// </summary>
		public PageEntry LayerSelected
		{
			get { return mLayerSelected; }
			set
			{
				mLayerSelected = value;
				// Setting null clears the text but raises no event, while a non-null value raises
				// it even when it is the same layer.
				if (mLayerSelected != null)
				{
					((TextView)(MIRITIA.Components.UI.TextEditButton)m_EditInput).Text = mLayerSelected.Name;
					if (mOnSelectedLayer != null)
					{
						mOnSelectedLayer(null, EventArgs.Empty);
					}
				}
				else{
					((TextView)(MIRITIA.Components.UI.TextEditButton)m_EditInput).Text = "";
				}       
			}
		}

		#endregion
	}
}
