using System;
using System.Collections;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

using Android.Support.V4.App;

using MIRITIA.Instruments;
using MIRITIA.Components.UI;

using XPAD;
using XPAD.Instruments;

namespace XPAD.Settings
{
	public class NewProfileTPS_PageProfileFragment : Android.Support.V4.App.Fragment
	{
		NewInstrumentProfileTPS fatherActivity;
		
		public View view;
		
		PanelLabelInput panelTPS;
		public PanelTextInput edtProfileName;
		public PanelComboInput cbType;
		public PanelComboInput cbBrand;
        public PanelComboInput cbModel;
		
		ArrayList instrumentTypesSpinnerList;
		ArrayList instrumentBrandsSpinnerList;
        ArrayList instrumentModelsSpinnerList;

        bool loadDefaultProfileData;
        
		string stateProfileName;
		
        int stateInstrumentType;
		int stateInstrumentBrand;
		int stateInstrumentModel;
		
		
		/// <summary>
		/// Leaves fatherActivity and the lists null; OnCreateView takes them from the host
		/// activity when the fragment was created only through this constructor.
		/// </summary>
		public NewProfileTPS_PageProfileFragment()
		{
			this.loadDefaultProfileData = false;
			this.stateProfileName = "";
		}
		
		/// <summary>
		/// Used when the page is built for a profile. The type list holds only the total-station
		/// label, so the type spinner always shows exactly one entry.
		/// </summary>
		public NewProfileTPS_PageProfileFragment(NewInstrumentProfileTPS fatherActivity)
		{
			this.loadDefaultProfileData = true;
			this.stateProfileName = "";
			
			this.fatherActivity = fatherActivity;
				
			// A profile atual define que só mostrará a estação total!
			instrumentTypesSpinnerList = new ArrayList();
			instrumentBrandsSpinnerList = new ArrayList();
			instrumentModelsSpinnerList = new ArrayList();
			instrumentTypesSpinnerList.Add(this.fatherActivity.Labels[(int)MIRITIA.Instruments.InstrumentType.itTotalStation]);
		}

        //Chamado a cada variação de orientação entre Landscape e Portrait:
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if(this.fatherActivity == null)
			{
				this.fatherActivity = this.Activity as NewInstrumentProfileTPS;
				this.loadDefaultProfileData = true;
				instrumentTypesSpinnerList = new ArrayList();
				instrumentBrandsSpinnerList = new ArrayList();
				instrumentModelsSpinnerList = new ArrayList();
				instrumentTypesSpinnerList.Add(this.fatherActivity.Labels[(int)MIRITIA.Instruments.InstrumentType.itTotalStation]);
			}
			
			view = inflater.Inflate(Resource.Layout.NewInstrumentProfileTPSPageProfileLayout, container, false /*attachToParent*/);
			
			panelTPS = view.FindViewById<PanelLabelInput>(Resource.Id.panelTPS);
				
			// Inicializa os Panel de edição e seleção desta view
			edtProfileName = view.FindViewById<PanelTextInput>(Resource.Id.edtName);
			edtProfileName.Caption = this.fatherActivity.Labels[0];
			
			cbType = view.FindViewById<PanelComboInput>(Resource.Id.cbArqType);
            cbType.Caption = this.fatherActivity.Labels[1];
            cbType.ComboComponent.SetDialogStyle(0);
			cbType.ComboComponent.ItemSelected += new System.EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(this.CBType_ItemSelected);
			
			cbBrand = view.FindViewById<PanelComboInput>(Resource.Id.cbArqBrand);
            cbBrand.Caption = this.fatherActivity.Labels[2];
            cbBrand.ComboComponent.SetDialogStyle(0);
            cbBrand.ComboComponent.ItemSelected += new System.EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(this.CBBrand_ItemSelected);

			cbModel = view.FindViewById<PanelComboInput>(Resource.Id.cbArqModel);
			cbModel.Caption = this.fatherActivity.Labels[3];
            cbModel.ComboComponent.SetDialogStyle(0);
            cbModel.ComboComponent.ItemSelected += new System.EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(this.CBModel_ItemSelected);

			
			//Valores que são sempre recarregados a cada mudança de Rotação da tela:
			cbType.ComboComponent.SetSpinner(cbType.Caption, this.instrumentTypesSpinnerList, this.stateInstrumentType);
			
			
			this.ResumeComponents();
			
			// The selectors can be edited only while the profile is new. This is set after
			// ResumeComponents, which applies the same rule.
			cbType.ComboComponent.SetEnabled(this.fatherActivity.IsNewProfile);
			cbBrand.ComboComponent.SetEnabled(this.fatherActivity.IsNewProfile);
			cbModel.ComboComponent.SetEnabled(this.fatherActivity.IsNewProfile);
			
			return view;
		}
		
        //Quando o Fragmento entra em pausa (o que acontece a cada mudança de orientação Landscape / Portrait):
        public override void OnPause()
		{
			base.OnPause();
			this.stateProfileName = ((EditText)edtProfileName.EditComponent).Text;
				
			this.stateInstrumentType = this.cbType.ComboComponent.SelectedItemPosition;
			this.stateInstrumentBrand = this.cbBrand.ComboComponent.SelectedItemPosition;
			this.stateInstrumentModel = this.cbModel.ComboComponent.SelectedItemPosition;
		}
		
		private void ResumeComponents()
		{
			// True only on the first view build after the fragment instance was created. The
			// profile's stored values are copied into the state fields once. Later
			// view rebuilds keep whatever the user has picked instead.
			if(this.loadDefaultProfileData)
			{
				// Faz com que somente no primeiro carregamento (depois não carrega mais esses dados!):
				this.loadDefaultProfileData = false;
				
				panelTPS.Caption = this.fatherActivity.TabTitles[0];
				
				this.stateProfileName = this.fatherActivity.Profile.Name;
				
				this.stateInstrumentType = 0;
				
				// Selects cbType by stateInstrumentBrand, not stateInstrumentType. Both are still
				// 0 on first load, so the single type entry ends up selected either way.
				this.cbType.ComboComponent.SetSelection(this.stateInstrumentBrand);
				
				// Carrega os dados do instrumento selecionado:
				string strBrand = "", strModel = "";
				InstrumentsProfiles.GetBrandAndModel(this.fatherActivity.InstrumentId, out strBrand, out strModel);
				
				// Atualiza a lista de marcas:
				this.LoadBrandsList();

				// Seleciona o instrumento da lista relativo ao perfil ativo:
				this.stateInstrumentBrand = this.instrumentBrandsSpinnerList.IndexOf(strBrand);
				// Verifica, para o caso do item não ser encontrado por algum motivo se carrega pelo índice zero:
				if(this.stateInstrumentBrand < 0)//Algo ocorreu que o item não é reconhecido (isso não deveria acontecer).
				{
					this.stateInstrumentBrand = 0;
				}
				
				this.cbBrand.ComboComponent.SetSelection(this.stateInstrumentBrand);
				
				// Atualiza a lista de modelos:
				this.LoadModelsList();
				
				// Seleciona na lista de modelos o correspondente ao modelo do perfil ativado:
				this.stateInstrumentModel = this.instrumentModelsSpinnerList.IndexOf(strModel);
				// Verifica, para o caso do item não ser encontrado por algum motivo se carrega pelo índice zero:
				if(this.stateInstrumentModel < 0)//Algo ocorreu que o item não é reconhecido (isso não deveria acontecer).
				{
					this.stateInstrumentModel = 0;
				}
			}
			else
			{
                // Assim que a rotação chega aqui (ocorrendo a cada mudança de orientação) somente recarrega os spinners com os novos layouts dos Panelboxes, mantendo os itens já selecionados pelo usuário:
                cbType.ComboComponent.SetSpinner(cbType.Caption, this.instrumentTypesSpinnerList, this.stateInstrumentType);
			}
			
			((EditText)edtProfileName.EditComponent).Text = this.stateProfileName;
			// Reapplied after either branch, because setting up the spinners may have reset their
			// selections.
			cbBrand.ComboComponent.SetSelection(this.stateInstrumentBrand);
			cbModel.ComboComponent.SetSelection(this.stateInstrumentModel);
			
			cbType.ComboComponent.SetEnabled(this.fatherActivity.IsNewProfile);
			cbBrand.ComboComponent.SetEnabled(this.fatherActivity.IsNewProfile);
			cbModel.ComboComponent.SetEnabled(this.fatherActivity.IsNewProfile);
		}
		
		private void CBType_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
		{
			this.LoadBrandsList();
		}
		
		private void CBBrand_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
		{
			this.LoadModelsList();
		}
		
		private void CBModel_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
		{
			// Não faz nada neste caso.
		}
		
		private void LoadBrandsList()
		{
			this.instrumentBrandsSpinnerList.Clear();
			InstrumentsProfiles.GetBrandsList(InstrumentType.itTotalStation, this.instrumentBrandsSpinnerList);
			
			// Clamps a stale position to 0 when the new list is shorter. For example, position 5
			// against a list of 3 brands becomes 0. An empty list still gets 0 here.
			if(this.stateInstrumentBrand < 0 || this.stateInstrumentBrand >= this.instrumentBrandsSpinnerList.Count)
			{
				this.stateInstrumentBrand = 0;
			}
			
			this.cbBrand.ComboComponent.SetSpinner(this.cbBrand.Caption, this.instrumentBrandsSpinnerList, this.stateInstrumentBrand);
		}
		
		private void LoadModelsList()
		{
			this.instrumentModelsSpinnerList.Clear();
			// The brand is read from the spinner's current position, not from
			// stateInstrumentBrand. For this reason LoadBrandsList and the brand SetSelection must
			// run first, or the models will belong to the wrong brand. A position of -1 would make
			// the indexer throw.
			InstrumentsProfiles.GetModelsList(InstrumentType.itTotalStation, this.instrumentBrandsSpinnerList[this.cbBrand.ComboComponent.SelectedItemPosition] as string, this.instrumentModelsSpinnerList);
			
			if(this.stateInstrumentModel < 0 || this.stateInstrumentModel >= this.instrumentModelsSpinnerList.Count)
			{
				this.stateInstrumentModel = 0;
			}
			
			this.cbModel.ComboComponent.SetSpinner(this.cbModel.Caption, this.instrumentModelsSpinnerList, this.stateInstrumentModel);
		}
		
        public int InstrumentID
        {
			get
			{
				// Both indices are checked before they are used, because a spinner reports -1 when
				// nothing is selected, and a list can be shorter than the old position after a
				// reload. If either check fails, the result is 0.
				if(this.cbBrand.ComboComponent.SelectedItemPosition >= 0 && this.cbBrand.ComboComponent.SelectedItemPosition < this.instrumentBrandsSpinnerList.Count)
				{
					if(this.cbModel.ComboComponent.SelectedItemPosition >= 0 && this.cbModel.ComboComponent.SelectedItemPosition < this.instrumentModelsSpinnerList.Count)
					{
						// The type comes from the profile, but the brand and model lists are
						// always built for TOTAL_STATION.
						return InstrumentsProfiles.GetInstrumentID(this.fatherActivity.Profile.IntrumentType,
							this.instrumentBrandsSpinnerList[this.cbBrand.ComboComponent.SelectedItemPosition] as string,
							this.instrumentModelsSpinnerList[this.cbModel.ComboComponent.SelectedItemPosition] as string
						);
					}
				}
					
				return 0;
            }
        }

        public string Brand
        {
			get
			{
				if(this.cbBrand.ComboComponent.SelectedItemPosition >= 0 && this.cbBrand.ComboComponent.SelectedItemPosition < this.instrumentBrandsSpinnerList.Count)
				{
					return this.instrumentBrandsSpinnerList[this.cbBrand.ComboComponent.SelectedItemPosition] as string;
				}
				
				// An empty string, not null, means no valid brand is selected.
				return "";
            }
        }

        public string Model
        {
			get
			{
				if(this.cbModel.ComboComponent.SelectedItemPosition >= 0 && this.cbModel.ComboComponent.SelectedItemPosition < this.instrumentModelsSpinnerList.Count)
				{
					return this.instrumentModelsSpinnerList[this.cbModel.ComboComponent.SelectedItemPosition] as string;
				}
				
				// An empty string means no valid model is selected.
				return "";
            }
        }
    }
}
