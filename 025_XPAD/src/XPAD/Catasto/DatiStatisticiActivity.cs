/*
 * Shows a four-page statistical-data form as an Android activity, with a hidden tab indicator and
 * a bottom toolbar, and stores the entries when OK is pressed. OnCreate takes the shared Document
 * from MainActivity.AppActivity, loads the province list, then builds the toolbar and pager. The
 * nested TabPageAdapter creates each page fragment on first request and keeps it in the activity's
 * FirstPage to FourthPage fields. CheckDati reads those fields, stops at the first empty required
 * entry, and otherwise copies the values into AppSettings and Document.Survey.DatiStatistici and
 * saves them to Document.Database.
 */
namespace XPAD.Catasto
{
    using System;
    using System.Collections;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;

    using MIRITIA;
    using MIRITIA.Components.UI;
    using MIRITIA.Core;

    [Activity(Label = "DatiStatistici")]
    public class DatiStatisticiActivity : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		internal const short RequestCode = 100;

		/// <summary>
		/// Bottom-bar positions follow the order in which SetToolBars adds the buttons, so back is
		/// 0 and OK is 1.
		/// </summary>
		private const short BTN_INDIETRO = 0;
		private const short BTN_OK = 1;
		private const short BTN_TOUCH = 2;
		private const short BTN_EXIT = 3;

		/// <summary>
		/// Pager page indices; pages 2 and 3 appear as plain literals in CheckDati and GetItem.
		/// </summary>
		private const short TAB_DATI_ISTAT = 0;
		private const short TAB_DATI_STAT = 1;

		/// <summary>
		/// Its four entries set the adapter's Count, and so the number of pages, and supply each
		/// page title.
		/// </summary>
		string[] textviewarray = { "", "", "", "" };

		/// <summary>
		/// These stay null until TabPageAdapter.GetItem first asks for that position; CheckDati
		/// skips the checks for a page that is still null, except the fourth.
		/// </summary>
		internal DatiStatistici_Page1Fragment FirstPage;
		internal DatiStatistici_Page2Fragment SecondPage;
		internal DatiStatistici_Page3Fragment ThirdPage;
		internal DatiStatistici_Page4Fragment FourthPage;

		internal Surveying.CommandLineInvoker Document;

		internal ArrayList Provinces;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            // The layout must be set before SetToolBars, because SetupPage looks up the pager and
            // indicator in it with FindViewById.
            SetContentView(Resource.Layout.DatiStatistici);

            // The Document object comes from MainActivity.AppActivity, so the values CheckDati
            // writes land in that same object.
            Document = MainActivity.AppActivity.Document;

			Provinces = new ArrayList();
			CatastoUtils.LoadProvince(this, Provinces, false);

			SetToolBars();
        }

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Only bottom-bar clicks are handled. OK finishes only when CheckDati passes, so a
			// failed check leaves the user on the form with the warning shown.
			if (sender == BottomBar)
			{
				switch (position)
				{
					case BTN_INDIETRO:
						SetResult(Result.Canceled);
						Finish();
						break;
					case BTN_OK:
						if (CheckDati())
						{
							SetResult(Result.Ok);
							Finish();
						}
						break;
				}
			}
		}

		private void SetToolBars()
		{
			AppBar.Title = MIRITIA.Core.Catalog.GetString("G_ATTENZIONE");
            BottomBar.AddButtonWithImage(Resource.Drawable.Home, MIRITIA.Core.Catalog.GetString("G_INDIETRO"));
			BottomBar.AddButtonWithImage(Resource.Drawable.ok, MIRITIA.Core.Catalog.GetString("G_OK"));
			BottomBar.AddButtonWithImage(Resource.Drawable.exit, MIRITIA.Core.Catalog.GetString("G_ESCI"));
			BottomBar.RegisterBarListener(this);
			
			SetupPage();
		}

		private void SetupPage()
		{
			// The adapter gets the activity so it can store the pages it creates in the activity's
			// fields.
			PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pagerDatiStatistici);
			PageControl.Adapter = PageAdapter;
			
			((AdvanceViewPager)PageControl).PagerEnabled = true;
			
			// The indicator is bound to the pager but then hidden, so pages change by swiping or
			// through the SetCurrentItem calls in CheckDati.
			Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicatorPageDatiStatistici);
			Indicator.SetViewPager(PageControl);

			((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
		}

		private bool CheckDati()
		{
			// Checks run in page order and each later check is guarded by retValue, so at most one
			// warning appears and focus goes to the first empty field found. For example, an empty
			// technician and an empty sheet produce only the technician warning on page 0.
			bool retValue = true;

			// controllo dati tecnico (TAB_DATI_ISTAT)
			if (FirstPage != null)
			{
				// Text made only of spaces counts as empty because of Trim.
				if (FirstPage.TechnicianInput.EditComponent.Text.Trim().Length == 0)
				{
					retValue = false;
					MIRITIA.Messages.MessageWarningOK(this, MIRITIA.Core.Catalog.GetString("G_ATTENZIONE"),
						MIRITIA.Core.Catalog.GetString("DS_TECNICO_NO_VUOTO"));
					Indicator.SetCurrentItem(TAB_DATI_ISTAT);
					FirstPage.TechnicianInput.EditComponent.RequestFocus();
				}
			}

			if (retValue && SecondPage != null)
			{
				// Municipality, sheet and parcels are checked in that order through else-if, so
				// only the first empty one is reported.
				if (SecondPage.MunicipalityCombo.ComboComponent.Text.Trim().Length == 0)
				{
					retValue = false;
					MIRITIA.Messages.MessageWarningOK(this, MIRITIA.Core.Catalog.GetString("G_ATTENZIONE"),
						Surveying.StringTable.GetString2(17347));
					Indicator.SetCurrentItem(Surveying.ResourceIds.GetInt(119334));
					SecondPage.MunicipalityCombo.ComboComponent.RequestFocus();
				}
				else if (SecondPage.SheetInput.EditComponent.Text.Trim().Length == 0)
				{
					retValue = false;
					MIRITIA.Messages.MessageWarningOK(this, MIRITIA.Core.Catalog.GetString("G_ATTENZIONE"),
						Surveying.StringTable.GetString2(17388));
					Indicator.SetCurrentItem(Surveying.ResourceIds.GetInt(119342));
					SecondPage.SheetInput.EditComponent.RequestFocus();
				}
				else if (SecondPage.ParcelsInput.EditComponent.Text.Trim().Length == 0)
				{
					retValue = false;
					MIRITIA.Messages.MessageWarningOK(this, MIRITIA.Core.Catalog.GetString("G_ATTENZIONE"),
						Surveying.StringTable.GetString2(17429));
					Indicator.SetCurrentItem(Surveying.ResourceIds.GetInt(119350));
					SecondPage.ParcelsInput.EditComponent.RequestFocus();
				}
			}

			// controllo dati tipo e aggiornamento
			if (retValue && ThirdPage != null)
			{
				if (ThirdPage.TypeCombo.ComboComponent.Text.Trim().Length == 0)
				{
					retValue = false;
					MIRITIA.Messages.MessageWarningOK(this, MIRITIA.Core.Catalog.GetString("G_ATTENZIONE"),
						MIRITIA.Core.Catalog.GetString("DS_TIPO_AGGIORNAMENTO_NO_VUOTO"));
					Indicator.SetCurrentItem(2);
					ThirdPage.TypeCombo.ComboComponent.RequestFocus();
				}
			}

			// Unlike the other pages, a fourth page that was never created fails the check,
			// because its two combos are read during saving.
			if (retValue && FourthPage == null)
			{
				retValue = false;
				MIRITIA.Messages.MessageWarningOK(this, MIRITIA.Core.Catalog.GetString("G_ATTENZIONE"),
					Surveying.StringTable.GetString2(17541));
				Indicator.SetCurrentItem(Surveying.ResourceIds.GetInt(119366));
			}

			// AppSettings receive the technician, qualification, province and protocol. The
			// protocol is stored there as text, but in the document as the integer value.
			if (retValue)
			{
				// update app settings
				MainActivity.AppActivity.AppSettings.DatStatTecnico = FirstPage.TechnicianInput.EditComponent.Text;
				MainActivity.AppActivity.AppSettings.DatStatQualifica = FirstPage.QualificationInput.ComboComponent.Text;
				MainActivity.AppActivity.AppSettings.DatStatProvincia = FirstPage.ProvinceInput.ComboComponent.Text;
				MainActivity.AppActivity.AppSettings.DatStatProtocollo = ((IntegerEdit)FirstPage.IntegerInput.EditComponent).Value.ToString();

				// aggiorno dati su documento
				Document.Survey.DatiStatistici.Protocollo = ((IntegerEdit)FirstPage.IntegerInput.EditComponent).Value;
				Document.Survey.DatiStatistici.Qualifica = FirstPage.QualificationInput.ComboComponent.Text;
				Document.Survey.DatiStatistici.Provincia = FirstPage.ProvinceInput.ComboComponent.Text;
				// The province code comes from the province name through
				// CatastoUtils.GetSiglaProvincia; the same lookup fills CodProvinciaLavoro from
				// page two.
				Document.Survey.DatiStatistici.CodProvincia = CatastoUtils.GetSiglaProvincia(this, FirstPage.ProvinceInput.ComboComponent.Text);
				Document.Survey.DatiStatistici.Tecnico = FirstPage.TechnicianInput.EditComponent.Text;

				// The selected item, upper-cased, is compared with the DS_EXT_COLLEGIO catalog
				// string. Only on a match are the registration number, mail and fiscal code
				// copied; otherwise they are cleared, so the document keeps no values from an
				// earlier choice.
				if (FirstPage.ProvinceInput.ComboComponent.Items[FirstPage.ProvinceInput.ComboComponent.SelectedItemPosition].ToUpper() == MIRITIA.Core.Catalog.GetString("DS_EXT_COLLEGIO"))
				{
					Document.Survey.DatiStatistici.NumeroIscrizioneAlbo = FirstPage.RegistrationNumberInput.EditComponent.Text;
					Document.Survey.DatiStatistici.Mail = FirstPage.MailInput.EditComponent.Text;
					Document.Survey.DatiStatistici.CodiceFiscale = FirstPage.FiscalCodeInput.EditComponent.Text;
				}
				else
				{
					Document.Survey.DatiStatistici.NumeroIscrizioneAlbo = "";
					Document.Survey.DatiStatistici.Mail = "";
					Document.Survey.DatiStatistici.CodiceFiscale = "";
				}
				Document.Survey.DatiStatistici.ProvinciaLavoro = SecondPage.ProvinceCombo.ComboComponent.Text;
				Document.Survey.DatiStatistici.CodProvinciaLavoro = CatastoUtils.GetSiglaProvincia(this, SecondPage.ProvinceCombo.ComboComponent.Text);
				// The municipality code and name come from SecondPage properties, not from the
				// combo text.
				Document.Survey.DatiStatistici.CodComune = SecondPage.CodComune;
				Document.Survey.DatiStatistici.Comune = SecondPage.Comune;
				Document.Survey.DatiStatistici.Foglio = SecondPage.SheetInput.EditComponent.Text;
				Document.Survey.DatiStatistici.Mappali = SecondPage.ParcelsInput.EditComponent.Text;
				Document.Survey.DatiStatistici.EstMedia = ((DoubleEdit)ThirdPage.EstInput.EditComponent).Value;
				Document.Survey.DatiStatistici.QuotaMedia = ((DoubleEdit)ThirdPage.QuotaInput.EditComponent).Value;
				// TipoAggShort takes ThirdPage.CodTipoAgg, while TipoAggLong keeps the displayed
				// combo text.
				Document.Survey.DatiStatistici.TipoAggShort = ThirdPage.CodTipoAgg;
				Document.Survey.DatiStatistici.TipoAggLong = ThirdPage.TypeCombo.ComboComponent.Text;
				Document.Survey.DatiStatistici.Nota = ThirdPage.NoteInput.EditComponent.Text;
				// The combo texts are parsed with Common.StringToInt and narrowed to short.
				Document.Survey.DatiStatistici.PrecLin = (short)Common.StringToInt(FourthPage.FirstCombo.ComboComponent.Text);
				Document.Survey.DatiStatistici.PrecAng = (short)Common.StringToInt(FourthPage.SecondCombo.ComboComponent.Text);
				// Save runs only after every field has been assigned, writing the record to
				// Document.Database in one call.
				Document.Survey.DatiStatistici.Save(Document.Database);
			}
			return retValue;
		}

		public class TabPageAdapter : FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider
		{
            DatiStatisticiActivity m_activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, DatiStatisticiActivity activity)
				: base(fm)
			{
				m_activity = activity;
			}

			/// <summary>
			/// Each page fragment is created once and cached in its activity field, so repeated
			/// calls return the same instance and CheckDati can reach it. Positions outside 0 to 3
			/// get a new empty Fragment.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment fragment = null;

				switch (position)
				{
					case TAB_DATI_ISTAT:
						if (m_activity.FirstPage == null)
						{
							m_activity.FirstPage = new DatiStatistici_Page1Fragment(m_activity);
						}

						fragment = m_activity.FirstPage;
						break;
					case TAB_DATI_STAT:
						if (m_activity.SecondPage == null)
						{
							m_activity.SecondPage = new DatiStatistici_Page2Fragment(m_activity);
						}
						fragment = m_activity.SecondPage;
						break;
					case 2:
						if (m_activity.ThirdPage == null)
						{
							m_activity.ThirdPage = new DatiStatistici_Page3Fragment(m_activity);
						}
						fragment = m_activity.ThirdPage;
						break;
					case 3:
						if (m_activity.FourthPage == null)
						{
							m_activity.FourthPage = new DatiStatistici_Page4Fragment(m_activity);
						}
						
						fragment = m_activity.FourthPage;
						break;
					default:
						fragment = new Android.Support.V4.App.Fragment();
						break;
				}

				return fragment;
			}

			public override int Count
            {
				// Count follows textviewarray, which gives four pages.
				get { return m_activity.textviewarray.Length; }
			}

			public string GetTitle(int position)
			{
				// The modulo wraps the index; for example, position 5 with four titles reads entry
				// 1.
				return m_activity.textviewarray[position % m_activity.textviewarray.Length].ToUpper();
			}

			public bool IsVisible(int position)
			{
				// Every tab is reported as visible.
				return true;
			}
		}
	}
}
