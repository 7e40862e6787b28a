/*
 * Provides a read-only input field whose edit button opens LineTypeActivity to pick a line type.
 * On click, the panel first registers SelectTypeLineCompleteProc with the hosting BaseActivity and
 * then starts the picker for a result. This order lets the result be routed back to this panel.
 * The callback reads the returned LayerInfo, shows its Name and raises OnSelectedTypeLine, then
 * unregisters itself. The TypeLineSelected setter updates the text and raises the event in the
 * same way.
 */
using System;

using Android.App;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Surveying;
using MIRITIA.Components.UI;


namespace XPAD.CAD
{
    public class PanelLineTypeInput : MIRITIA.Components.UI.PanelInput
    {
        const short _cLineStyle = 0;
        const short _cStartLineStyle = 1;
        const short _cEndLineStyle = 2;

        private Context _context;                    // контекст окна
        private LayerInfo _selLineType = null;       // выбранная линия       

        public PanelLineTypeInput(Context context)
            : base(context)
        {
        }

        public PanelLineTypeInput(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler OnSelectedTypeLine;

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);            

            _context = context;
            _selLineType = null;
            // Clears the selection and every handler subscribed before initialisation.
            OnSelectedTypeLine = null;

            // m_EditInput comes from the base panel; EditComponent relies on it being a
            // TextEditButton.
            m_EditInput = new TextEditButton(context);
            m_EditInput.Tag = "LineType";

            ((TextEditButton)m_EditInput).OnEditButtonClick +=
                    new EventHandler(EditButton_OnEditClick);

            base.SetEditInput(context);
            // Read-only, so the text changes only through the picker or TypeLineSelected.
            EditComponent.ReadOnly = true;
        }

        public TextEditButton EditComponent
        {
            get { return (TextEditButton)m_EditInput; }
        }

        //Вызывается при нажатии кнопки редактирования
        void EditButton_OnEditClick(object sender, EventArgs e)
        {
            ((BaseActivity)_context).SetSelectTypeLineCompleteProc(SelectTypeLineCompleteProc);

            // _context must be an Activity and a BaseActivity, or the casts here throw.
            Intent intent = new Intent(_context, typeof(LineTypeActivity));
            ((Activity)_context).StartActivityForResult(intent, (int)BaseActivity.RC_TABLE_SELECTTYPELINE);
        }

        //Возвращаемся после выбора типа линии
        public void SelectTypeLineCompleteProc(Result resultCode, Intent data)
        {
            // On any result other than Ok, nothing is read, but the callback is still unregistered
            // below.
            if ((int)resultCode == (int)Result.Ok)
            {
               if (data != null)
                {
                    // The as-cast yields null for a missing or mistyped extra, and then the text
                    // and event are left untouched.
                    _selLineType = data.GetSerializableExtra(LineTypeActivity.PARAM_LINETYPE) as LayerInfo;
                    if (_selLineType != null)
                    {
                        EditComponent.Text = _selLineType.Name;

                        if (OnSelectedTypeLine != null)
                            OnSelectedTypeLine(null, EventArgs.Empty);
                    }
                }
            }

            ((BaseActivity)_context).SetSelectTypeLineCompleteProc(null);
        }

        public LayerInfo TypeLineSelected
        {
            get { return _selLineType; }
            set
            {
                _selLineType = value;
                if (_selLineType != null)
                {
                    EditComponent.Text = _selLineType.Name;

                    if (OnSelectedTypeLine != null)
                        OnSelectedTypeLine(null, EventArgs.Empty);
                }
                else
                    EditComponent.Text = "";
            }
        }
    }
}
