/*
 * Shows the second page of a field-book note, which hosts the sketch view owned by
 * FieldBookNoteActivity and lets the camera feed a photo into it. The shared sketch view is
 * attached to this page's layout when the view is built. It is detached, together with its camera
 * handler, when the view is destroyed, so it can be attached again later. On each pause its
 * current picture is kept as a bitmap in a private Bundle, and later fills restore it; the first
 * fill loads the note's stored sketch.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace XPAD.Survey
{
    public class Note_Page2Fragment : Android.Support.V4.App.Fragment
    {
        public View view;
        internal FieldBookNoteActivity NoteActivity;
        // The key of the page's saved sketch.
        private const string saveFromPAGE2_Bmp = "saveFromPAGE2_Bmp";

        private Bundle saveInfo;
        bool initialAddNote = false;

        public Note_Page2Fragment()
        {

        }

        public Note_Page2Fragment(FieldBookNoteActivity activity) : base ()
        {
            Init(activity);
        }

        private void Init(FieldBookNoteActivity activity)
        {
            NoteActivity = activity;
            initialAddNote = (int)FieldBookNoteActivity.StateOfRecord.NoteNew == 1;
            saveInfo = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After a system recreation the parameterless constructor ran, so take the host here.
            if (NoteActivity == null)
                Init((FieldBookNoteActivity)Activity);

            // Use this to return your custom view for this Fragment
            view = inflater.Inflate(Resource.Layout.FBNote_Page2, container, false);

            LinearLayout _layout = (LinearLayout)view;
            // The sketch view belongs to the activity and outlives this view. Android allows a
            // view only one parent, which is why OnDestroyView removes it again.
            _layout.AddView(NoteActivity.Sketch);

            // A handler is added on every view creation and removed again in OnDestroyView.
            NoteActivity.Sketch.OnCameraButtonClick += OnCameraButtonClick;
            NoteActivity.Sketch.SetToolbarBackground(Resources.GetColor(Resource.Color.TbClipTopToolbar));

            FillData(false);

            return view;
        }

        public override void OnDestroyView()
        {
            LinearLayout _layout = (LinearLayout)view;
            _layout.RemoveView(NoteActivity.Sketch);
            NoteActivity.Sketch.OnCameraButtonClick -= OnCameraButtonClick;
            base.OnDestroyView();
        }

        public override void OnPause()
        {
            base.OnPause();
            SavePAGE2Info();
        }

        void SavePAGE2Info()
        {
            // This stores the bitmap returned by CurrentSketch, which FillData later hands back to
            // SetPhoto.
            saveInfo.PutParcelable(saveFromPAGE2_Bmp, NoteActivity.Sketch.CurrentSketch());
        }

        /// <summary>
        /// One source is picked, in this order: the note's stored sketch on the first fill, the
        /// camera photo when asked for, and otherwise the Bundle's saved bitmap.
        /// </summary>
        public void FillData(bool loadCameraPhoto)
        {

            if (initialAddNote)
            {
                initialAddNote = false;
                // The sketch is found from the survey document's file path and the note's sketch
                // path. It is saved at once, so a rebuild before any pause still restores it.
                NoteActivity.Sketch.LoadSketch(NoteActivity.SurveyDocument.FilePath, NoteActivity.Note.PathSketch);
                SavePAGE2Info();
            }
            else if (loadCameraPhoto)
            {
                loadCameraPhoto = false;
                NoteActivity.Sketch.SetPhoto();
            }
            else {
                Bitmap savSketch = (Bitmap)saveInfo.GetParcelable(saveFromPAGE2_Bmp);
                NoteActivity.Sketch.SetPhoto(savSketch);
            }
        }


        void OnCameraButtonClick(object sender, System.EventArgs e)
        {
            Intent n = new Intent(MediaStore.ActionImageCapture);
            // The camera writes its full image to the PhotoHR file, and the result goes to the
            // host activity under FillDataRequestCode.
            n.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(NoteActivity.Sketch.PhotoHR));
            NoteActivity.StartActivityForResult(n, (int)NoteActivity.FillDataRequestCode);
        }
    }
}
