/*
 * Turns an editable text field into a tap-to-pick list: the field blocks typing and focus, and a
 * click opens a single-choice dialog over the stored values. Callers load the caption, values and
 * starting index through SetSpinner, which stores them and passes the index to SetSelectedItem; a
 * pick in the dialog takes the same path. SetSelectedItem is the one place that writes Text and
 * raises ItemSelected. BeginUpdate and EndUpdate switch a flag that mutes that event while the
 * program changes the selection itself.
 */
using System;
using System.Collections;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Views.InputMethods;

using TalnoNo;

namespace MIRITIA.Components.UI
{
    public class Combo : TextEdit, View.IOnClickListener
    {
        #region Private Members

        protected Drawable m_drawableRight = null;
        /// <summary>
        /// Index of the current value in m_Values; it is also passed to the dialog as the
        /// preselected row.
        /// </summary>
        public int SelectedItemPosition;
        private string m_Caption;
        private string[] m_Values;
        private int m_DialogStyle;
        /// <summary>
        /// When true, SetSelectedItem still updates Text but does not raise ItemSelected.
        /// </summary>
        private bool m_Lock;
        #endregion

        #region Public Events
        /// <summary>
        /// Raised with null parent and view arguments, so handlers can rely only on Position and
        /// Id.
        /// </summary>
        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;
        #endregion

        public Combo(Context context)
            : base(context)
        {
        }

        public Combo(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void InitControl()
        {
            base.InitControl();
            m_Lock = false;
            // InputTypes.Null and no dialog keyboard keep the soft keyboard away. With Focusable
            // false and Clickable true, a tap reaches OnClick instead of placing a cursor.
            this.ShowDlgKeyboard = false;
            this.InputType = InputTypes.Null;

            m_drawableRight = this.Resources.GetDrawable(Resource.Drawable.ic_next_b);
            this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_combo, 0);
            this.SetOnClickListener(this);
            this.SetCursorVisible(false);
            this.SetSingleLine(true);
            this.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
            this.Focusable = false;
            this.Clickable = true;
            m_Caption = "";
            m_Values = new string[0];
            m_DialogStyle = MIRITIA.Core.Common.StyleManager.Dialog_Style;
        }

        public void SetDialogStyle(int style)
        {
            m_DialogStyle = style;
        }

        protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {

        }


        public void OnClick(View v)
        {
           // Control needs to allow disable > bug Fix
            if (!this.ReadOnly && this.Enabled)
            {
                // The user's choice comes back later through DialogMenuListItemClick, not as a
                // return value.
                Messages.MessageSingleChoiceList(this.Context, Messages.DialogButton.Cancel, m_Caption, m_Values, SelectedItemPosition, new Messages.MessagePromptListProc(DialogMenuListItemClick));
            }
        }

        private void DialogMenuListItemClick(Messages.DialogButton button, int selectedItemIndex)
        {
            // A cancelled dialog leaves Text and SelectedItemPosition unchanged.
            if (button !=  Messages.DialogButton.Cancel)
            {
                SetSelectedItem(selectedItemIndex);
                this.SelectedItemPosition = selectedItemIndex;
            }
        }
        public void SetSpinner(String caption, String[] values, int itemindex)
        {
            DoSetSpinner(caption, values, itemindex);
        }
        public void SetSpinner(String caption, ArrayList values, int itemindex)
        {
            // Each element is cast to String, so a non-string entry throws InvalidCastException.
            String[] v = new String[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                v[i] = (String)values[i];
            }
            DoSetSpinner(caption, v, itemindex);
        }

        private void DoSetSpinner(String caption, String[] values, int itemindex)
        {
            m_Caption = caption;

            m_Values = values;
            this.SelectedItemPosition = itemindex;

            // Example: itemindex -1 resets the position to 0 and clears the text without raising
            // ItemSelected.
            if ((itemindex < 0) || (itemindex > values.Count()))
            {
                this.SelectedItemPosition = 0;
                this.Text = "";
            }
            else
            {
                // Example: values {"A","B","C"} with itemindex 1 show "B" and raise ItemSelected
                // with position 1, unless BeginUpdate is in effect.
                this.SetSelectedItem(this.SelectedItemPosition );
            }
        }
        public void SetSelection(int index)
        {
            this.SetSelectedItem(index);
        }
        private void SetSelectedItem(int index)
        {
            // An index outside the values only clears Text, keeps the previous
            // SelectedItemPosition and raises no event.
            if ((index >= 0) && (index < this.m_Values.Count()))
            {
                this.SelectedItemPosition =  index;
                this.Text = this.m_Values[index];

                if (this.ItemSelected != null && !m_Lock)
                {
                    this.ItemSelected(this, new AdapterView.ItemSelectedEventArgs(null, null, this.SelectedItemPosition, this.Id));
                }
            }
            else 
                this.Text = "";
        }
        /// <summary>
        /// The flag is not counted: a single EndUpdate call turns events back on however many
        /// BeginUpdate calls came before.
        /// </summary>
        public void BeginUpdate()
        {
            m_Lock = true;
        }
        public void EndUpdate()
        {
            m_Lock = false;
        }
        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public string[] Items
        {
            get
            {
                return m_Values ;
            }
        }
		

    }
}
