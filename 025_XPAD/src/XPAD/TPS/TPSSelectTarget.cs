/*
 * Shows a two-column grid of nine target options for a total station and applies the chosen one to
 * the shared TPS instrument held by MainActivity. The options are three favourite prisms, a 360°
 * reflector, a mini prism, the MA_20 target, the laser pointer, a target template and the target
 * height. OnCreate loads the strings, the instrument and the document, then Init builds the grid,
 * whose item positions drive grdOpciones_ItemClick. Most choices write to the instrument, and
 * RellenarRespuesta then commits the profile and finishes with Result.Ok. The template and height
 * options start child activities whose results come back through OnActivityResult, and the bottom
 * bar switches to a config mode in which the favourite slots cycle through prism types saved in
 * AppSettings.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using Android.Runtime;
using MIRITIA.Core;
using Surveying;

namespace XPAD.TPS
{
	///<summary>
	///Activity to select the target
	///</summary>
	[Activity(Label = "TPSSelectTarget")]
	public class TPSSelectTarget : BaseActivity, ToolBar.IOnBarListener
	{
		#region Constants

		///<summary>
		///Parameter with the height of the target
		///</summary>
		public const string PARAM_TARGETHEIGHT = "_height";
		///<summary>
		///Parameter with the height of the prism when we modify it
		///</summary>
		public const string PARAM_PRISMHEIGHT = "_prism";
		///<summary>
		///Parameter with the height of the target when we modify it
		///</summary>
		public const string PARAM_OTHERHEIGHT = "_other";

		/// <summary>
		/// Converted to bool with != 0 when passed to ChangeActivity: 0 gives false (select mode)
		/// and 1 gives true (config mode).
		/// </summary>
		const int PARAM_MODE_SELECT = 0;
		const int PARAM_MODE_CONFIG = 1;

		/// <summary>
		/// Request codes matched in OnActivityResult; REQUEST_PRISMHEIGHT is the code used when
		/// SelectTargetTemplate starts the TPSTargetType screen.
		/// </summary>
		const int REQUEST_TARGETHEIGHT = 4;
		const int REQUEST_PRISMHEIGHT = 5;
		#endregion

		#region Variables privadas
		GridButtonView grdOpciones;
		/// <summary>
		/// Created lazily by EditTargetHeight and kept for reuse. The keyboard dialog edits it and
		/// OnActivityResult reads its Value, so it must outlive the dialog; OnDestroy disposes it.
		/// </summary>
		DistanceEdit txtHeight;
		/// <summary>
		/// Only its LineStore precision and distance units are read, to format the height editor.
		/// </summary>
		CommandLineInvoker proyecto;
		/// <summary>
		/// Shared instrument from MainActivity; selections are written straight to it and its
		/// TPSProfile instead of being returned in the result intent.
		/// </summary>
		TPSInstrument estacion;
		/// <summary>
		/// Nine grid items in fixed order; the meaning of each index is listed in
		/// grdOpciones_ItemClick.
		/// </summary>
		ButtonGridList prismas;
		/// <summary>
		/// True when the caller passed the TPSAltSelectTarget.PARAM_ALTCONFIG extra; only then is
		/// the target height slot (8) enabled.
		/// </summary>
		bool modoSeleccion;
		/// <summary>
		/// True while the favourite slots are being reassigned; changed only through ChangeActivity
		/// after OnCreate.
		/// </summary>
		bool modoConfig;
		/// <summary>
		/// Localized texts; indices 0 to 9 are used for titles, labels and messages.
		/// </summary>
		string[] strings;
		#endregion

		#region Eventos del ciclo de vida

		///<summary>
		///Constructor
		///</summary>
		public TPSSelectTarget()
			: base(AppBarOptions.None)
		{
		}

		///<summary>
		///Initialization activity
		///</summary>
		///<param name="bundle">optional parameters</param>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.TPSSelectPrism);

			// Init reads strings, estacion, proyecto-independent settings and modoSeleccion, so
			// all of these must be set before Init runs at the end of OnCreate.
			strings = LanguageManager.LoadStrings(Resource.Array.TPSSelectTarget);

			modoSeleccion = Intent.GetBooleanExtra(TPSAltSelectTarget.PARAM_ALTCONFIG, false);

			estacion = MainActivity.AppActivity.TpsInstrument;
			modoConfig = false;
			txtHeight = null;
			proyecto = MainActivity.AppActivity.Document;
			Init();
		}

		///<summary>
		///It is invoke when the user press any button of the bottom bar
		///</summary>
		///<param name="sender">object that is raising the event</param>
		///<param name="position">position of the button</param>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Only bottom-bar positions 0 (Select) and 1 (Option) are handled; positions 2 and 3
			// do nothing here.
			if (sender == BottomBar)
			{
				switch (position)
				{
					case 0:
						// In config mode button 0 leaves config and returns to the selection grid;
						// in select mode it accepts the current state and closes.
						if (modoConfig)
						{
							ChangeActivity(PARAM_MODE_SELECT != 0);
						}
						else
						{
							RellenarRespuesta();
						}
						break;
					case 1:
						// Option always calls ChangeActivity(true), even when config mode is
						// already on, which hides slots 3-8 again and shows the help message
						// again.
						ChangeActivity(PARAM_MODE_CONFIG != 0);
						break;
				}
			}
		}

		///<summary>
		///Called when the activity is destroyed
		///</summary>
		protected override void OnDestroy()
		{
			// txtHeight exists only if the height slot was opened at least once.
			if (txtHeight != null)
			{
				txtHeight.Dispose();
			}
			base.OnDestroy();
		}

		///<summary>
		///Function that deal with the return of the activities
		///</summary>
		///<param name="requestCode">type of request</param>
		///<param name="resultCode">value returned</param>
		///<param name="data">data returned</param>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			switch (requestCode)
			{
				// txtHeight is created by EditTargetHeight before this request is started, but it
				// is null if the activity was recreated while the dialog was open.
				case REQUEST_TARGETHEIGHT:
					// Result.Ok means the keyboard dialog accepted the value typed into txtHeight.
					// It is cast to float for the profile, and the smart pole antenna height is
					// then updated.
					if (resultCode == Result.Ok && txtHeight != null)
					{
						estacion.TPSProfile.TargetHeight = (float)txtHeight.Value;
						MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
					}
					break;
				// The template screen may change the prism constant or the reflector, so the
				// favourite labels and the reflector are refreshed.
				case REQUEST_PRISMHEIGHT:
					if (resultCode == Result.Ok)
					{
						RefresheProfile();
					}
					break;
			}

		}
		#endregion

		#region Private methods

		/// <summary>
		/// Commits the instrument profile and closes with Result.Ok. The result intent carries no
		/// extras, so callers read the choice back from the shared instrument.
		/// </summary>
		void RellenarRespuesta()
		{
			Intent resultado = new Intent();
			SetResult(Result.Ok, resultado);

			estacion.TPSProfile.UpdateProfile();

			Finish();
		}

		///<summary>
		/// It is invoke when the user press any button of the list
		///</summary>
		///<param name="sender">Object that is raising the event</param>
		///<param name="e">Arguments of the event</param>
		void grdOpciones_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Negative positions and positions beyond the end of the list are ignored.
			if (e.Position >= 0)
			{
				if (e.Position < prismas.Count)
				{
					// Grid positions are fixed by the insertion order in Init: 0-2 favourite
					// prisms, 3 360° reflector, 4 mini prism, 5 the MA_20 target, 6 laser pointer,
					// 7 target template, 8 target height. Reordering Init
					// means changing every position test below.
					ButtonGridItem item = prismas[e.Position];
					// In config mode a tap cycles the slot to the next prism type, relabels it
					// with the current prism constant, stores it in the matching favourite
					// (PrismType1-3 for positions 0-2) and redraws. It returns without selecting a
					// target. ChangeActivity hides slots 3-8 in this mode.
					if (modoConfig)
					{
						TPSPrismType tipo = (TPSPrismType)item.Tag;
						tipo = TPSUtilities.GetNextPrismType(tipo);
						item.Text = TPSUtilities.GetPrismDesc(tipo, estacion.TPSProfile.TargetIR.PrismConstant, false, false);
						item.Tag = tipo;
						if (e.Position == 0)
							MainActivity.AppActivity.AppSettings.PrismType1 = tipo;
						else if (e.Position == 1)
							MainActivity.AppActivity.AppSettings.PrismType2 = tipo;
						else if (e.Position == 2)
							MainActivity.AppActivity.AppSettings.PrismType3 = tipo;
						item.Image = GetResourcePrismType((TPSPrismType)item.Tag);
						((GridAdapter)grdOpciones.Adapter).NotifyDataSetChanged();
						return;
					}
					if (e.Position >= 0)
					{
						// A favourite slot selects a prism: its stored type becomes the IR target
						// prism type and the reflector is set to Prism before closing.
						if (e.Position <= 2)
						{
							if (item.Tag != null)
							{
								estacion.TPSProfile.TargetIR.PrismType = (TPSPrismType)item.Tag;
								estacion.SetReflectorType(TPSReflectorType.Prism);
								RellenarRespuesta();
								return;
							}
						}
					}

					if (e.Position == 3)
					{
						// On a robotic station, switching away from reflectorless first unlocks
						// the target; the MA_20 slot repeats the same check.
						if (estacion.IsRobotic)
						{
							if (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
							{
								estacion.UnlockTarget();
							}
						}

						estacion.SetReflectorType(TPSReflectorType.Standard360);
						RellenarRespuesta();
						return;
					}
					if (e.Position == 4)
					{
						estacion.SetReflectorType(TPSReflectorType.MiniPrism);
						RellenarRespuesta();
						return;
					}
					if (e.Position == 5)
					{
						if (estacion.IsRobotic)
						{
							if (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
							{
								estacion.UnlockTarget();
							}
						}

						estacion.SetReflectorType(TPSReflectorType.MA_20);
						RellenarRespuesta();
						return;
					}

					if (e.Position == 6)
					{
						// Toggles the laser pointer against its current setting (on becomes off
						// and off becomes on), then closes.
						estacion.SetLaserPointer(!estacion.TPSProfile.TPSSettings.LaserPointer);
						RellenarRespuesta();
						return;
					}
					// Template and height open child screens and keep this activity open; their
					// outcome arrives in OnActivityResult.
					if (e.Position == 7)
					{
						SelectTargetTemplate();
						return;
					}
					if (e.Position == 8)
					{
						EditTargetHeight();
					}
				}
			}

		}

		/// <summary>
		/// Opens the keyboard dialog to edit the height of the target.
		/// </summary>
		private void EditTargetHeight()
		{
			// The editor is built once with the document's distance precision and units; later
			// calls reuse it.
			if (txtHeight == null)
			{
				txtHeight = new DistanceEdit(this);
				txtHeight.DecDigits = (int)proyecto.LineStore.Precision.Distance;
				txtHeight.DistanceType = proyecto.LineStore.DistanceUnits2.Distance;
				txtHeight.StepIncrease = ResourceIds.GetDouble(230203);
			}
			// Seeded with the current target height on each call so the dialog starts from the
			// live value.
			txtHeight.Value = estacion.TPSProfile.TargetHeight;
			// The editor and its title, strings[6], are handed to BaseDlgKeyboardActivity before
			// it starts, because the intent itself carries nothing.
			BaseDlgKeyboardActivity.SetDlgKeyboard(strings[6], txtHeight);
			Intent mensaje = new Intent(this, typeof(BaseDlgKeyboardActivity));

			this.StartActivityForResult(mensaje, REQUEST_TARGETHEIGHT);
		}

		/// <summary>
		/// Gets the prisma image.
		/// </summary>
		/// <param name="prisma">Type.</param>
		private int GetResourcePrismType(TPSPrismType prisma)
		{
			// Maps a prism type to its grid icon. Both smart pole types share one icon; for
			// example, MiniBrankerSmartPole gives lst_prisma_smartpole.
			if (prisma == TPSPrismType.Alrinor)
				return Resource.Drawable.lst_prisma_alrinor;
			if (prisma == TPSPrismType.RoundPrism)
				return Resource.Drawable.lst_prisma_circular;
			if (prisma == TPSPrismType.BrankerSmartPole || prisma == TPSPrismType.MiniBrankerSmartPole)
				return Resource.Drawable.lst_prisma_smartpole;
			if (prisma == TPSPrismType.Brimeto_CompacPrism)
				return Resource.Drawable.lst_prisma_compacto;
			// An unset slot (None) and any unmapped prism type share the "not selected" image.
			if (prisma == TPSPrismType.None)
				return Resource.Drawable.lst_prisma_noseleccionado;

			return Resource.Drawable.lst_prisma_noseleccionado;
		}

		/// <summary>
		/// Changes the activity.
		/// </summary>
		/// <param name="mode">If set to <c>true</c> mode.</param>
		private void ChangeActivity(bool mode)
		{
			// Config mode: title strings[3], bottom button 0 shown, and slots 0-2 unchecked and
			// enabled so that even an empty (None) slot can be assigned, while slots 3-8 are
			// hidden.
			modoConfig = mode;
			if (modoConfig)
			{
				AppBar.Title = strings[3];
				BottomBar.SetButtonVisibility(0, ViewStates.Visible);
				prismas[0].ButtonType = ButtonGridType.CheckedButton;
				prismas[1].ButtonType = ButtonGridType.CheckedButton;
				prismas[2].ButtonType = ButtonGridType.CheckedButton;
				prismas[0].Checked = false;
				prismas[1].Checked = false;
				prismas[2].Checked = false;
				prismas[0].Enabled = true;
				prismas[1].Enabled = true;
				prismas[2].Enabled = true;
				// Indices 3 to 8 are the six non-favourite slots built by Init.
				for (int index = 3; index < 9; index++)
				{
					prismas[index].Visible = false;
				}
				((GridAdapter)grdOpciones.Adapter).NotifyDataSetChanged();
				Messages.MessageInformationOK(this, AppBar.Title, strings[7] + Common.CRCR + strings[8]);
				return;
			}

			// Select mode: title strings[2], button 0 gone, slots 0-2 enabled only when a prism
			// type other than None is assigned, and slots 3-8 shown again.
			AppBar.Title = strings[2];
			BottomBar.SetButtonVisibility(0, ViewStates.Gone);
			prismas[0].ButtonType = ButtonGridType.CheckedButton;
			prismas[0].Enabled = ((TPSPrismType)prismas[0].Tag != TPSPrismType.None);
			prismas[1].ButtonType = ButtonGridType.CheckedButton;
			prismas[1].Enabled = ((TPSPrismType)prismas[1].Tag != TPSPrismType.None);
			prismas[2].ButtonType = ButtonGridType.CheckedButton;
			prismas[2].Enabled = ((TPSPrismType)prismas[2].Tag != TPSPrismType.None);
			for (int index = 3; index < 9; index++)
			{
				prismas[index].Visible = true;
			}
			((GridAdapter)grdOpciones.Adapter).NotifyDataSetChanged();
			Messages.MessageInformationOK(this, AppBar.Title, strings[9]);


		}

		/// <summary>
		/// Selects the target template.
		/// </summary>
		private void SelectTargetTemplate()
		{
			// The result comes back under REQUEST_PRISMHEIGHT and triggers RefresheProfile when it
			// is Ok.
			Intent mensaje = new Intent(this, typeof(TPSTargetType));

			this.StartActivityForResult(mensaje, REQUEST_PRISMHEIGHT);
		}

		/// <summary>
		/// Refresh the value of the target on the list
		/// </summary>
		private void RefresheProfile()
		{
			// The labels include the prism constant, which the template screen may have changed,
			// so all three favourites are described again.
			prismas[0].Text = TPSUtilities.GetPrismDesc((TPSPrismType)prismas[0].Tag, estacion.TPSProfile.TargetIR.PrismConstant, false, false);
			prismas[1].Text = TPSUtilities.GetPrismDesc((TPSPrismType)prismas[1].Tag, estacion.TPSProfile.TargetIR.PrismConstant, false, false);
			prismas[2].Text = TPSUtilities.GetPrismDesc((TPSPrismType)prismas[2].Tag, estacion.TPSProfile.TargetIR.PrismConstant, false, false);

			// When favourite slot 0 or 1 is checked, or the template slot is checked with a Custom
			// reflector, the current reflector type is applied to the instrument again.
			if (prismas[0].Checked || prismas[1].Checked
				|| (prismas[7].Checked && (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Custom)))
				estacion.SetReflectorType(estacion.TPSProfile.TPSSettings.ReflectorType);
			else
			{
				if (prismas[0].Checked && (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism))
					estacion.SetReflectorType(estacion.TPSProfile.TPSSettings.ReflectorType);
				else if (prismas[1].Checked && (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism))
					estacion.SetReflectorType(estacion.TPSProfile.TPSSettings.ReflectorType);
			}

			((GridAdapter)grdOpciones.Adapter).NotifyDataSetChanged();
		}

		///<summary>
		///Initialize the activity
		///</summary>
		private void Init()
		{
			// The bottom bar buttons are added at positions 0-3; these are the positions reported
			// to OnBarItemClicked.
			AppBar.Title = strings[0];
			BottomBar.AddButton(BottomBarButton.Select, 0);
			BottomBar.AddButton(BottomBarButton.Option, 1);
			BottomBar.AddButton(BottomBarButton.Help, 2);
			BottomBar.AddButton(BottomBarButton.Others, strings[4], ViewStates.Visible, 3);
			BottomBar.RegisterBarListener(this);

			grdOpciones = FindViewById<GridButtonView>(Resource.Id.grdOpciones);
			grdOpciones.SetVerticalSpacing(20);
			grdOpciones.SetHorizontalSpacing(20);
			grdOpciones.SetPadding(15, 15, 15, 15);
			grdOpciones.StretchMode = StretchMode.StretchColumnWidth;
			// Two columns, so the nine items fill five rows.
			grdOpciones.SetNumColumns(2);
			grdOpciones.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(grdOpciones_ItemClick);
			prismas = new ButtonGridList();

			// Favourite slot 0, repeated for slots 1 and 2: label and icon come from the
			// AppSettings prism type. It is checked only when the reflector is Prism and the IR
			// prism type equals this favourite, and disabled when the favourite is None.
			ButtonGridItem prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			prizma.Text = TPSUtilities.GetPrismDesc(MainActivity.AppActivity.AppSettings.PrismType1, estacion.TPSProfile.TargetIR.PrismConstant, false, false);
			prizma.Tag = MainActivity.AppActivity.AppSettings.PrismType1;
			prizma.Image = GetResourcePrismType(MainActivity.AppActivity.AppSettings.PrismType1);
			prizma.Checked = ((estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism) &&
				(estacion.TPSProfile.TargetIR.PrismType == MainActivity.AppActivity.AppSettings.PrismType1));
			prizma.Enabled = (MainActivity.AppActivity.AppSettings.PrismType1 != TPSPrismType.None);
			prizma.ResourceColor = Resource.Color.text_TPS;
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			prizma.Text = TPSUtilities.GetPrismDesc(MainActivity.AppActivity.AppSettings.PrismType2, estacion.TPSProfile.TargetIR.PrismConstant, false, false);
			prizma.Tag = MainActivity.AppActivity.AppSettings.PrismType2;
			prizma.Image = GetResourcePrismType(MainActivity.AppActivity.AppSettings.PrismType2);
			prizma.Checked = ((estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism) &&
				(estacion.TPSProfile.TargetIR.PrismType == MainActivity.AppActivity.AppSettings.PrismType2));
			prizma.Enabled = (MainActivity.AppActivity.AppSettings.PrismType2 != TPSPrismType.None);
			prizma.ResourceColor = Resource.Color.text_TPS;
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			prizma.Text = TPSUtilities.GetPrismDesc(MainActivity.AppActivity.AppSettings.PrismType3, estacion.TPSProfile.TargetIR.PrismConstant, false, false);
			prizma.Tag = MainActivity.AppActivity.AppSettings.PrismType3;
			prizma.Image = GetResourcePrismType(MainActivity.AppActivity.AppSettings.PrismType3);
			prizma.Checked = ((estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism) &&
				(estacion.TPSProfile.TargetIR.PrismType == MainActivity.AppActivity.AppSettings.PrismType3));
			prizma.Enabled = (MainActivity.AppActivity.AppSettings.PrismType3 != TPSPrismType.None);
			prizma.ResourceColor = Resource.Color.text_TPS;
			prismas.Add(prizma);

			// Unsupported options are still added, disabled and without text, so every later slot
			// keeps its fixed position.
			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			if (estacion.SupportRL())
			{
				prizma.Text = TPSUtilities.GetTargetDesc(TPSReflectorType.Standard360);
				prizma.Image = Resource.Drawable.lst_prisma_circular;
				prizma.Checked = (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Standard360);
				prizma.ResourceColor = Resource.Color.text_TPS;
			}
			else
			{
				prizma.Enabled = false;
			}
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			// The mini prism slot needs both reflectorless and long-range reflectorless support.
			if (estacion.SupportRL() && estacion.SupportRLLongRange())
			{
				prizma.Text = TPSUtilities.GetTargetDesc(TPSReflectorType.MiniPrism);
				prizma.Image = Resource.Drawable.lst_prisma_compacto;
				prizma.Checked = (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.MiniPrism);
				prizma.ResourceColor = Resource.Color.text_TPS;
			}
			else
			{
				prizma.Enabled = false;
			}
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			if (estacion.SupportRL())
			{
				prizma.Text = TPSUtilities.GetTargetDesc(TPSReflectorType.MA_20);
				prizma.Image = Resource.Drawable.lst_prisma_compacto;
				prizma.Checked = (estacion.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.MA_20);
				prizma.ResourceColor = Resource.Color.text_TPS;
			}
			else
			{
				prizma.Enabled = false;
			}
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			if (estacion.SupportLaserPointer())
			{
				prizma.Text = strings[1];
				prizma.Image = Resource.Drawable.lst_puntero_laser;
				prizma.Checked = estacion.TPSProfile.TPSSettings.LaserPointer;
				prizma.ResourceColor = Resource.Color.text_TPS;
			}
			else
			{
				prizma.Enabled = false;
			}
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			// Init sets no checked state for the template slot.
			if (estacion.SupportCustomTargets())
			{
				prizma.Text = strings[5];
				prizma.Image = Resource.Drawable.lst_prisma_noseleccionado;
			}
			else
			{
				prizma.Enabled = false;
			}
			prismas.Add(prizma);

			prizma = new ButtonGridItem();
			prizma.ButtonType = ButtonGridType.CheckedButton;
			// The height slot is enabled only in the alternate configuration mode; its label
			// reuses strings[4], the same text as the Others bottom button.
			if (modoSeleccion)
			{
				prizma.Text = strings[4];
				prizma.Image = Resource.Drawable.edit_z;
			}
			else
			{
				prizma.Enabled = false;
			}
			prismas.Add(prizma);

			// The adapter draws prismas in list order, with separate backgrounds for selected,
			// normal and checked items; the handlers redraw it through NotifyDataSetChanged after
			// changing items.
			GridAdapter adaptador = new GridAdapter(this, grdOpciones, prismas, Resource.Layout.GridItemIcon);
			adaptador.BackgroundItemSelection = Resource.Color.background_itemradio_select;
			adaptador.BackgroundItem = Resource.Color.background_itemradio;
			adaptador.BackgroundItemChecked = Resource.Color.background_itemradio_check;
			grdOpciones.Adapter = adaptador;
		}
		#endregion
	}
}
