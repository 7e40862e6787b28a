/*
 * Shows and keeps the first page of a field-book note: the record time, which can't be edited, the
 * editable code and memo text, and a map button that opens the GIS data editor when the licence
 * feature allows it. The fragment depends on its host FieldBookNoteActivity, from which it reads
 * the note, the captions and the editing mode. On each pause the typed text is put into a private
 * Bundle, and it is put back when the view is built again. So the first fill comes from the note
 * and later fills come from that Bundle.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Android.Widget;
using Surveying;

namespace XPAD.Survey
{
    public class Note_Page1Fragment : Android.Support.V4.App.Fragment
    {
        public View view;
        internal FieldBookNoteActivity NoteActivity;
        // The keys of the page's saved state, and of the read-only flag handed to the GIS editor.
        private const string saveFromPAGE1_Memo = "saveFromPAGE1_Memo";
        private const string saveFromPAGE1_Code = "saveFromPAGE1_Code";
        private const string Intent_EditGIS_GISData_ReadOnly = "_readOnly";

        internal MIRITIA.Components.UI.PanelTextInput DateTimePanel; 
        internal PanelCodesInput CodePanel; 
        internal MIRITIA.Components.UI.PanelMemoInput NotePanel;
        internal MIRITIA.Components.UI.PanelButtonInput CameraPanel;

        /// <summary>
        /// The fragment instance holds this Bundle itself, not the framework's saved state. It
        /// survives view re-creation but starts empty again whenever Init runs.
        /// </summary>
        private Bundle saveInfo;
        bool initialAddNote = false;

        public Note_Page1Fragment()
        {

        }

        public Note_Page1Fragment(FieldBookNoteActivity activity) : base ()
        {
            Init(activity);
        }

        private void Init(FieldBookNoteActivity activity)
        {
            NoteActivity = activity;
            // The flag depends only on whether the enum member NoteNew has the numeric value 1,
            // not on the note's current state. While it is true, the next FillData reads from the
            // note.
            initialAddNote = (int)FieldBookNoteActivity.StateOfRecord.NoteNew == 1;
            saveInfo = new Bundle();
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment

            // After a system recreation the parameterless constructor ran, so take the host here.
            if (NoteActivity == null)
                Init((FieldBookNoteActivity)Activity);

            view = inflater.Inflate(Resource.Layout.FBNote_Page1, container, false);

            DateTimePanel = view.FindViewById<PanelTextInput>(Resource.Id.InputNoteDateTime);
            CodePanel = view.FindViewById<PanelCodesInput>(Resource.Id.InputNoteCode);
            NotePanel = view.FindViewById<PanelMemoInput>(Resource.Id.InputNoteMemo);
            CameraPanel = view.FindViewById<PanelButtonInput>(Resource.Id.BtnMap);

            // Set the caption
            DateTimePanel.Caption = NoteActivity.Strings[Resource.String.Lang_FB_NoteInputTitle_NoteDateTime];
            CodePanel.Caption = NoteActivity.Strings[Resource.String.Lang_FB_NoteInputTitle_Code];
            NotePanel.Caption = NoteActivity.Strings[Resource.String.Lang_FB_NoteInputTitle_Memo];

            // The record time is shown but can't be changed.
            DateTimePanel.EditComponent.Enabled = false;


            if (LicenseManager.IsFeatureTen())
            {
                // The map button is shown only in editing mode. For a new entry the panel is
                // hidden but still set up below, and the memo panel shows the separator instead.
                if (NoteActivity.IsEditing)
                {
                    CameraPanel.Visibility = ViewStates.Visible;
                }
                else
                {
                    NotePanel.Separator_Visibility = ViewStates.Visible;
                    CameraPanel.Separator_Visibility = ViewStates.Invisible;
                    CameraPanel.Visibility = ViewStates.Invisible;

                }
                CameraPanel.SetButtonBackgroundColor(Resources.GetDrawable(Resource.Drawable.DrawableBtnMap));
                CameraPanel.Caption = NoteActivity.Strings[Resource.String.Lang_FB_NoteInputTitle_BtnMap];
                CameraPanel.Button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.Lite0));
                CameraPanel.Button.Text = NoteActivity.Strings[Resource.String.Lang_FB_qmEditGISData];
                CameraPanel.Button.Clickable = true;
                CameraPanel.Button.Click += OnBtnMapClicked;
            }
            else
            {
                NotePanel.Separator_Visibility = ViewStates.Invisible;
                CameraPanel.Visibility = ViewStates.Invisible;
            }

            FillData();

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
            SavePAGE1();
        }

        /// <summary>
        /// This runs on every pause and right after the first fill, so the Bundle always holds the
        /// latest text that the next FillData will restore.
        /// </summary>
        void SavePAGE1()
        {
            saveInfo.PutString(saveFromPAGE1_Memo, NotePanel.EditComponent.Text);
            saveInfo.PutString(saveFromPAGE1_Code, CodePanel.EditComponent.Text);
        }

        private void FillData()
        {
            // On the first fill a note with code "A" shows "A". That text is saved at once, so a
            // rebuild restores it even before any pause has happened.
            if (initialAddNote)
            {
                NotePanel.EditComponent.Text = NoteActivity.Note.Note;
                CodePanel.EditComponent.Text = NoteActivity.Note.Code;
                SavePAGE1();
                initialAddNote = false;
            }
            else
            {
                NotePanel.EditComponent.Text = saveInfo.GetString(saveFromPAGE1_Memo);
                CodePanel.EditComponent.Text = saveInfo.GetString(saveFromPAGE1_Code);
            }
            // The time is always rebuilt from the note, converted to local time, and joined as the
            // short date, a space, then the long time.
            DateTimePanel.EditComponent.Text = Common.DateToStringShort(NoteActivity.Note.RecordDateTime.ToLocalTime()) + " " + Common.TimeToStringLong(NoteActivity.Note.RecordDateTime.ToLocalTime());
        }

        private void OnBtnMapClicked(object sender, System.EventArgs e)
        {
            Intent editGIS = new Intent(NoteActivity, typeof(XPAD.GIS.dlgEditGISData));
            // The editor is told the data is new when the note's GIS data has zero length. The
            // codes come from the text field, so unsaved edits are passed on.
            editGIS.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_NEW, NoteActivity.Note.GISData.Length == 0);
            editGIS.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_CODES, CodePanel.EditComponent.Text);
            editGIS.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA, NoteActivity.Note.GISData);
            editGIS.PutExtra(Intent_EditGIS_GISData_ReadOnly, false);
            // The editor is started from the host activity, so its result arrives there under
            // RequestGisEdit and not in this fragment.
            NoteActivity.StartActivityForResult(editGIS, FieldBookNoteActivity.RequestGisEdit);

        }
    }
}
