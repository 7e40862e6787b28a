/*
 * Edit box that can replace the system soft keyboard with a dialog keyboard. The dialog is opened
 * either through a host-supplied OnShowCustomKeyboard delegate or by starting
 * BaseDlgKeyboardActivity with this control registered on it. Focus gain and clicks can both route
 * to DoShowDlgKeyboard, which first clears InputType and hides the soft input; the RequestFocus
 * wrapper disables the on-focus launch so that programmatic refocusing does not reopen the dialog.
 * Key presses pass through an optional KeyDown delegate, and the Back key through a registered
 * listener, before default handling. Derived controls set themselves up by overriding InitControl,
 * which every constructor calls.
 */
using System;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Content;
using Android.App;


namespace MIRITIA.Components.UI
{
	public class TextEdit : Android.Widget.EditText, Android.Views.View.IOnClickListener
	{
		#region Atributos
		/// <summary>
		/// Master switch for the dialog keyboard on both focus gain and click.
		/// </summary>
		private bool m_DlgKeyboard = true;
		protected bool m_IsReadOnly = false;
        /// <summary>
        /// Copied from ImmediateKeyboard in InitControl; when false, focus gain only suppresses the
        /// soft keyboard and the dialog waits for a click.
        /// </summary>
        private bool m_DlgKeyboardOnFocus = false;
        private bool m_UpperCase = false;
        private bool m_NumericInput = false;
        private String m_Caption = "";
        private IOnBackButtonListener m_BackButtonListener;
        /// <summary>
        /// Input type saved by DoShowDlgKeyboard before it clears InputType.
        /// </summary>
        private Android.Text.InputTypes m_inputType = Android.Text.InputTypes.Null;

        /// <summary>
        /// Read only in InitControl, so a change affects only controls constructed afterwards.
        /// </summary>
        public static Boolean ImmediateKeyboard = false;

        public event EventHandler OnBeforeShowKeyboard;
        public event EventHandler OnAfterShowKeyboard;
        public event ShowCustomKeyboard_EventHandler OnShowCustomKeyboard;
        public event KeyDown_EventHandler KeyDown;
        #endregion

        public TextEdit(Android.Content.Context context)
            : base(context)
        {
            // InitControl is virtual and called from the constructor, so derived overrides run
            // before derived constructor bodies.
            InitControl();
        }

        public TextEdit(Android.Content.Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl();
        }

        public TextEdit(Android.Content.Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            InitControl();
        }

        protected virtual void InitControl()
        {
            m_DlgKeyboardOnFocus = ImmediateKeyboard;
            Gravity = GravityFlags.CenterVertical;
            SetOnClickListener(this);
            SetIncludeFontPadding(false);
            FocusableInTouchMode = true;
            InputType = Android.Text.InputTypes.ClassText;
            this.m_inputType = this.InputType;
            this.ClearFocus();

            OnBeforeShowKeyboard = null;
            OnAfterShowKeyboard = null;
            OnShowCustomKeyboard = null;
            KeyDown = null;
        }

		protected override void OnFocusChanged(Boolean gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			if (gainFocus)
			{
				if (!m_DlgKeyboard)
				{
					base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
				}
				else
				{
					if ((m_IsReadOnly == false) && (Enabled))
					{
                        // Focus arriving from a left or right move gets normal EditText handling
                        // without the dialog keyboard.
                        if (direction != FocusSearchDirection.Left && direction != FocusSearchDirection.Right)
                        {
                            // The dialog path does not call the base handler, so EditText's own
                            // focus-gain handling is skipped; with m_DlgKeyboardOnFocus false, it
                            // only hides the soft keyboard.
                            DoShowDlgKeyboard(m_DlgKeyboardOnFocus);
                        }
                        else
                        {
                            if (m_IsReadOnly == false)
                            {
                                if (this.Enabled == false) return;

                                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                            }
                        }
                    }
					else
					{
						// Read-only or disabled controls do not pass focus gain to the base
						// handler.
						if (m_IsReadOnly == false)
						{
							if (Enabled == false) return;
							base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
						}
					}
				}
			}
			else
			{
				base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
			}
		}

		//--------------------------------------------------------------------
		// Método para controlar que tecla ha sido pulsada
		//--------------------------------------------------------------------
        public override Boolean OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (this.KeyDown != null)
            {
                // The KeyDown delegate gets the first chance; default handling runs only when it
                // returns false.
                Boolean bReturn = this.KeyDown(keyCode, e);
                if (!bReturn)
                    bReturn = base.OnKeyDown(keyCode, e);

                return bReturn;
            }

            return base.OnKeyDown(keyCode, e);
        }

        public override bool OnKeyPreIme(Keycode keyCode, KeyEvent e)
        {
            // Only the release of Back is offered to the listener, before the input method sees
            // it.
            if (e.Action == KeyEventActions.Up && keyCode == Keycode.Back &&
                m_BackButtonListener != null)
            {
				/*
				 * If BackButton returns true, the click is stoped.
				 * If BackButton returns false, the original behaivour is followed.
				*/
				if (m_BackButtonListener.OnBackButton())
					return true;
            }
            return base.OnKeyPreIme(keyCode, e);
        }
				

		//--------------------------------------------------------------------
		// Método que responde cuando se pulsa en el campo
		//--------------------------------------------------------------------
		public void OnClick(View v)
		{
			// A click always launches the dialog keyboard, unlike focus gain, which depends on
			// m_DlgKeyboardOnFocus.
			if ((m_DlgKeyboard) && (m_IsReadOnly == false))
			{
				DoShowDlgKeyboard(true);
			}
		}

		//--------------------------------------------------------------------
		// Método que centraliza los resultados de coger el foco
		//--------------------------------------------------------------------
		new public void RequestFocus()
		{
			try
			{
				// Turning off the on-focus launch around base.RequestFocus lets validation code
				// refocus the field without reopening the dialog; the previous setting is restored
				// afterwards.
				Boolean old = m_DlgKeyboardOnFocus;
				m_DlgKeyboardOnFocus = false;
				base.RequestFocus();
				m_DlgKeyboardOnFocus = old;
			}
			catch { }
		}

		//--------------------------------------------------------------------
		// Método que muestra la imagen del teclado virtual
		//--------------------------------------------------------------------
		private void DoShowDlgKeyboard(Boolean startKeyboardActivity)
		{
            m_inputType = this.InputType;
            // With InputType cleared, the system keyboard is not attached to this field, and
            // HideSoftInputFromWindow closes one that was shown implicitly.
            InputType = Android.Text.InputTypes.Null;

			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(this.WindowToken, HideSoftInputFlags.ImplicitOnly);

            if (OnShowCustomKeyboard != null)
			{
				// A custom handler receives the caption and the OnBeforeShowKeyboard handler
				// instead of the event being raised here.
				if (startKeyboardActivity)
                    OnShowCustomKeyboard(this, m_Caption, OnBeforeShowKeyboard);
			}
			else
			{
				if (startKeyboardActivity)
				{
					// No second keyboard activity is started while BaseDlgKeyboardActivity reports
					// itself active.
					if (BaseDlgKeyboardActivity.Active)
						return;

					// The control is registered with the activity before the activity starts, and
					// OnBeforeShowKeyboard is raised before the launch.
					BaseDlgKeyboardActivity.SetDlgKeyboard(m_Caption, this);

					if (OnBeforeShowKeyboard != null)
						OnBeforeShowKeyboard(this, EventArgs.Empty);

					Android.Content.Intent intent = new Android.Content.Intent(Context, typeof(MIRITIA.Components.UI.BaseDlgKeyboardActivity));
					Context.StartActivity(intent);
				}

			}
		}

        /// <summary>
        /// Public hook that raises OnAfterShowKeyboard; MemoEdit overrides it to restore its
        /// layout.
        /// </summary>
        public virtual void AfterShowKeyboard()
        {
            if (OnAfterShowKeyboard != null)
                OnAfterShowKeyboard(this, EventArgs.Empty);
        }
    

		//--------------------------------------------------------------------
		// Registra el evento del botón "BackButton" para las clases heredadas
		//--------------------------------------------------------------------
		public void RegisterBackButtonListener(IOnBackButtonListener listener)
		{
			m_BackButtonListener = listener;
		}

		//--------------------------------------------------------------------
		// Cancela el evento del botón "BackButton"
		//--------------------------------------------------------------------
		public void UnRegisterBackButtonListener()
		{
			m_BackButtonListener = null;
		}
	
		//--------------------------------------------------------------------
		// Metodo para modo mayúsculas-minúsculas
		//--------------------------------------------------------------------
		public void SetUpperCaseEdit()
		{
			m_UpperCase = true;
			InputType = Android.Text.InputTypes.Null;
			InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapCharacters;
			// SetFilters replaces the whole filter list, so a length filter set by SetLenght is
			// dropped.
			SetFilters(new IInputFilter[] { new InputFilterAllCaps() });
			Text = Text.ToUpper();
		}
		
		//--------------------------------------------------------------------
		// Método para ver si se puede activar el teclado propio/táctil al garbarse el control
		//--------------------------------------------------------------------
		public Boolean ShowDlgKeyboard
		{
			get { return m_DlgKeyboard; }
			set { m_DlgKeyboard = value; }
		}

        //--------------------------------------------------------------------
        // Método para ver si se puede activar el teclado propio/táctil al recibir el foco
        //--------------------------------------------------------------------
        public Boolean ShowDlgKeyboardOnFocus
        {
            get { return m_DlgKeyboardOnFocus; }
            set { m_DlgKeyboardOnFocus = value; }
        }

		//--------------------------------------------------------------------
		// Propiedad para el Caption del Control
		//--------------------------------------------------------------------
		public String Caption
		{
			get { return m_Caption; }
			set { m_Caption = value; }
		}

		//--------------------------------------------------------------------
		// Propiedad para el control de la selección
		//--------------------------------------------------------------------
		public Boolean ReadOnly
		{
			get { return m_IsReadOnly; }
			set
			{
				m_IsReadOnly = value;
				SetReadOnly(m_IsReadOnly);
			}
		}

		public Boolean UpperCase { get { return m_UpperCase; } }

        public Boolean NumericInput
        {
            get { return m_NumericInput; }
            set { m_NumericInput = value; }
        }

		//--------------------------------------------------------------------
		// propiedad que controla el estado
		//--------------------------------------------------------------------
		public void SetEnabled(Boolean value)
		{
			// Clickable follows Enabled, and disabling the control drops focus so a disabled field
			// cannot keep it.
			Enabled = value;
            Clickable = value;

			//--------------------------------------------------
			// Si se desactiva, salimos del control
			//--------------------------------------------------
            if (!Enabled)
                ClearFocus();
		}

		private void SetReadOnly(Boolean value)
		{
			// Read-only removes focusability; clickability follows Enabled.
			Focusable = !value;
			Clickable = Enabled;
		}

		//--------------------------------------------------------------------
		// Metodo para modo mayúsculas-minúsculas
		//--------------------------------------------------------------------
		public void SetLenght(int value)
		{
			try
			{
				Type type = typeof(InputFilterLengthFilter);
				if (type != null)
				{
					// Replaces every filter, including the all-caps filter from SetUpperCaseEdit;
					// exceptions are logged and ignored.
					this.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(value) });
				}
			}
			catch (Exception ex)
			{
				Android.Util.Log.Debug("SetLenght", "ERROR: " + ex.Message);
			}
		}

        #region Interfaz

        /// <summary>
        /// Interface for handling back button listening.
        /// </summary>
        public interface IOnBackButtonListener
        {
            /// <summary>
            /// Handles back button listening.
            /// </summary>
            /// <returns>True - if back button event was handled. False otherwise.</returns>
            bool OnBackButton();
        }

        #endregion
    }


}
