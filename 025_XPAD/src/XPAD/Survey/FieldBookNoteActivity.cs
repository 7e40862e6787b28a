/*
 * Lets the user create or change a field-book note, made of a code, a free-text note and a sketch,
 * and hands it back to the caller through the survey document's temporary measure list. OnCreate
 * reads the mode and index from the intent, takes or builds the Note, and wires up the sketch
 * panel, the bottom bar and a two-page pager whose fragments the adapter caches on the activity.
 * Accepting copies the page texts and saves the sketch. For a new note, a GIS data dialog opens
 * first, and the result is posted only when that dialog replies. OnActivityResult also handles
 * keyboard, GIS edit and fill-data replies.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Survey
{
    [Activity(Label = "dlgFieldBookNote")]
    public partial class FieldBookNoteActivity : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Pager positions: the adapter maps 0 and 1 to the first and second note fragments.
        /// </summary>
        private const Int16 TAB_PAGE_NOTE1 = 0,
                            TAB_PAGE_NOTE2 = 1;

        /// <summary>
        /// Intent extra keys. PARAM_NOTA_INDEX is read on start and written again into the OK
        /// result, so the caller gets back the index it passed.
        /// </summary>
        public const String PARAM_NOTA_NEW = "_new",
                            PARAM_NOTA_INDEX = "_index";

        /// <summary>
        /// Request codes for StartActivityForResult. OnActivityResult checks codes in an else-if
        /// chain, so a code equal to one tested earlier would be handled by that earlier branch.
        /// </summary>
        internal const Int16 RequestGisEdit = 1,
						   RequestKeyboard = 2;

        /// <summary>
        /// Used for the GIS dialog opened after accepting a new note. Its reply always ends the
        /// activity with an OK result.
        /// </summary>
        private const Int16 REQ_GET_GISDATA_NEW = 3;

        /// <summary>
        /// Bottom bar positions, matching the order in which SetupBars adds the buttons.
        /// </summary>
        private const Int16 BTN_CANCEL = 0,
                                      BTN_ACCEPT = 1;

        /// <summary>
        /// Checked first in OnActivityResult. An OK reply with this code reloads the second page
        /// through FillData(false).
        /// </summary>
        internal Int16 FillDataRequestCode;
        private String[] tabPageTitles;
        /// <summary>
        /// Taken from the PARAM_NOTA_NEW extra, defaulting to true. True builds a fresh note and
        /// routes accept through the GIS dialog.
        /// </summary>
        internal Boolean IsEditing;
        /// <summary>
        /// Slot of the edited note in the temporary measure list, or Constants.INV when the extra
        /// is absent.
        /// </summary>
        internal Int32 NoteIndex;
        /// <summary>
        /// Shared document of the main activity. Its line processor's temporary list carries notes
        /// in and out of this activity.
        /// </summary>
        internal Surveying.CommandLineInvoker SurveyDocument;
        internal FieldbookNote Note;
        internal PanelSketch Sketch;
        /// <summary>
        /// Created on the first keyboard request and reused afterwards. Its text is read back when
        /// the keyboard dialog returns OK.
        /// </summary>
        private TextEdit editKeyboard;
        /// <summary>
        /// Set by the adapter when it creates or restores a page. GetNoteFromUI reads NotePage1's
        /// panels and expects it to be set by then.
        /// </summary>
        internal Note_Page1Fragment NotePage1;
        internal Note_Page2Fragment NotePage2;
        /// <summary>
        /// Localised texts for "dlgNote", indexed by STR constants.
        /// </summary>
        internal String[] Strings;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Must load before SetupBars, which takes the bar title and tab titles from these
            // strings.
            Strings = LanguageManager.LoadStrings("dlgNote");

            // Create your application here
            SetContentView(Resource.Layout.Survey_FieldBook_Note);

            SurveyDocument = MainActivity.AppActivity.Document;

            IsEditing = this.Intent.GetBooleanExtra(PARAM_NOTA_NEW, true);

            NoteIndex = this.Intent.GetIntExtra(PARAM_NOTA_INDEX, Constants.INV);

            if (IsEditing)
            {
                Note = new FieldbookNote();
            }
            else
            {
                // The caller must leave the note to edit as the temporary measure object at
                // NoteIndex. The list is cleared on cancel, and on accept it is cleared so the
                // same slot can carry the edited note back.
                Note = (FieldbookNote)SurveyDocument.LineProcessor.GetTmpMeasureObj(NoteIndex);
            }

            Sketch = new PanelSketch(this);

            // The point-name button is offered only when NoteIndex is negative.
            Sketch.ShowPointNameButton = NoteIndex < 0;

            Sketch.OnGetTextKeyboard += panelSketch_OnGetTextKeyboard;

            Sketch.OnGetCoordsName += panelSketch_OnGetCoordsName;

            // SetupBars also builds the tab layout, so the pages exist only after this call.
            SetupBars();
        }

        protected override void OnDestroy()
        {
            // The sketch is released before the base teardown; the fragments and the keyboard
            // editor are released after it.
            Sketch.Dispose();

            base.OnDestroy();

            if (NotePage1 != null)
                NotePage1.Dispose();

            if (NotePage2 != null)
                NotePage2.Dispose();

            if (editKeyboard != null)
            {
                editKeyboard.Dispose();
                editKeyboard = null;
            }
        }

        private void SetupBars()
        {
            if (IsEditing)
                AppBar.Title = Strings[STR.new_Note];
            else
                AppBar.Title = Strings[STR.edit_Note];

            //Bottom bars buttons creation

            BottomBar.AddButton(Resource.Drawable.ic_cancel_white_48dp, Resource.String.cancel);
            BottomBar.AddButton(Resource.Drawable.ic_check_white_48dp, Resource.String.accept);
            BottomBar.AddButton(Resource.Drawable.gis_kml, Resource.String.pcm_setLinkGIS);

            // Routes bottom bar clicks to OnBarItemClicked.
            BottomBar.RegisterBarListener(this);

            SetupTabLayout();
        }

        /// <summary>
        /// On OK, the temporary list is cleared before Note is added, and the returned intent
        /// carries NoteIndex. On cancel, the list is cleared only for an existing note, which the
        /// caller had placed there.
        /// </summary>
        private void AcceptCancelResult(Boolean ok)
        {
            if (ok)
            {
                Intent t = new Intent();
                t.PutExtra(PARAM_NOTA_INDEX, NoteIndex);
                SurveyDocument.LineProcessor.ClearTmpMeasureList();
                SurveyDocument.LineProcessor.AddTmpMeasureObj(Note);
                SetResult(Result.Ok, t);
            }
            else
            {
                if (!IsEditing)
                    SurveyDocument.LineProcessor.ClearTmpMeasureList();
                SetResult(Result.Canceled);
            }

            // Both paths close the activity.
            Finish();
        }

        private void SetupTabLayout()
        {
            tabPageTitles = new String[] { Strings[STR.note_Page1], Strings[STR.note_Page2] };

            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.adv_viewPager);
            // The adapter caches the pages it creates on this activity's NotePage1 and NotePage2.
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = false;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.tab_indicator);

            // With swiping disabled and the tab strip hidden, the user cannot move between the two
            // pages by tabs or swipes.
            Indicator.SetViewPager(PageControl);

            ((Android.Views.View)Indicator).Visibility = Android.Views.ViewStates.Gone;
        }

        public void OnBarItemClicked(ToolBar sender, Int32 position)
        {

            // Clicks from other bars are ignored.
            if (sender == BottomBar)
            {
                Boolean ok;

                switch (position)
                {
                    case BTN_CANCEL:

                        // Same outcome as AcceptCancelResult(false).
                        if (!IsEditing)
                            SurveyDocument.LineProcessor.ClearTmpMeasureList();
                        SetResult(Result.Canceled);
                        Finish();

                        break;

                    case BTN_ACCEPT:

                        // False when the code, the note text and the sketch are all empty.
                        ok = GetNoteFromUI();

                        // A new note goes to the GIS data dialog first, and the activity finishes
                        // only from that dialog's reply; with nothing entered it stays open. An
                        // existing note is returned at once, and an empty entry cancels.
                        if (IsEditing)
                        {
                            if (ok)
                            {
                                Intent t = new Intent(this, typeof(XPAD.GIS.dlgEditGISData));
                                t.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_NEW, IsEditing);
                                t.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_CODES, Note.Code);
                                t.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA, Note.GISData);
                                t.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_CHANGE_HANTENNA, false);
                                StartActivityForResult(t, REQ_GET_GISDATA_NEW);
                            }
                        }
                        else
                            AcceptCancelResult(ok);

                        break;

                }
            }
        }

        protected override void OnActivityResult(Int32 requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Keyboard, GIS edit and fill-data replies do not finish the activity. Only the
            // new-note GIS reply does.
            if (requestCode == FillDataRequestCode)
            {
                if (resultCode == Result.Ok)
                {
                    if (NotePage2 != null)
                        NotePage2.FillData(false);
                }
            }
            else if (requestCode == REQ_GET_GISDATA_NEW)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        String gisData = data.GetStringExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA);

						Note.GISData = gisData;

                    }
                }

                // Runs whatever the reply: a cancelled GIS dialog still accepts the note, keeping
                // its earlier GISData.
                AcceptCancelResult(true);
            }
            else if (requestCode == RequestGisEdit)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        String gisData = data.GetStringExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA);
						Note.GISData = gisData;
                    }
                }
            }
            else if (requestCode == RequestKeyboard)
            {
                if (resultCode == Result.Ok)
                {
                    // The typed text becomes the sketch's text name.
                    Sketch.SetTextName = editKeyboard.Text;
                }
            }
        }

        #region Aceptar

        /// <summary>
        /// Copies both texts into Note, saves the sketch and sets the type to TEXT_SKETCH, but only
        /// if at least one of code, note or sketch is present.
        /// </summary>
        private Boolean GetNoteFromUI()
        {
            if ((NotePage1.CodePanel.EditComponent.Text.Length > 0) ||
                (NotePage1.NotePanel.EditComponent.Text.Length > 0) ||
                (Sketch.CurrentSketch() != null))
            {
                Note.Code = NotePage1.CodePanel.EditComponent.Text;
                Note.Note = NotePage1.NotePanel.EditComponent.Text;
                // The file name comes from the note's record time in local time. Month, day, hour,
                // minute and second are padded to two digits, so hour 9, minute 5 and second 7
                // give 090507 after the underscore. The year is not padded.
                Note.PathSketch = Constants.DIR_SKETCH + "\\" +
                                     Note.RecordDateTime.ToLocalTime().Year.ToString() +
                                     Note.RecordDateTime.ToLocalTime().Month.ToString().PadLeft(2, '0') +
                                    Note.RecordDateTime.ToLocalTime().Day.ToString().PadLeft(2, '0') +
                                    "_" +
                                    Note.RecordDateTime.ToLocalTime().Hour.ToString().PadLeft(2, '0') +
                                    Note.RecordDateTime.ToLocalTime().Minute.ToString().PadLeft(2, '0') +
                                    Note.RecordDateTime.ToLocalTime().Second.ToString().PadLeft(2, '0');

                // Saved relative to the survey document's file path under the name just built.
                Sketch.SaveSketch(SurveyDocument.FilePath, "", Note.PathSketch);

                Note.NoteType = FieldbookNoteType.TEXT_SKETCH;

                return true;
            }

            return false;//Cancelado
        }

		#endregion

        /// <summary>
        /// Pager adapter backing the two note pages. It keeps the activity's page fields pointing
        /// at the live fragments.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            // A pager adapter that supplies fragments for each of the primary sections of the activity.
            private FieldBookNoteActivity activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, FieldBookNoteActivity activity)
                : base(fm)
            {
                this.activity = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment ret = null;

                switch (position)
                {
                    case FieldBookNoteActivity.TAB_PAGE_NOTE1:
                        // Created once and then reused, so every later request returns the same
                        // fragment the activity reads on accept.
                        if (activity.NotePage1 == null)
                        {
                            activity.NotePage1 = new Note_Page1Fragment(activity);
                        }
                        ret = activity.NotePage1;
                        break;
                    case FieldBookNoteActivity.TAB_PAGE_NOTE2:
                        if (activity.NotePage2 == null)
                        {
                            activity.NotePage2 = new Note_Page2Fragment(activity);
                        }
                        ret = activity.NotePage2;
                        break;
                    default:
                        // Count stops the pager from asking for positions beyond the titles, so
                        // this blank page only covers out-of-range calls.
                        ret = new Android.Support.V4.App.Fragment();
                        break;
                }

                return ret;
            }

            /// <summary>
            /// After a recreation the pager hands back the pages the system rebuilt without calling
            /// GetItem, so they are put back on the activity's fields, which the accept reads.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                Java.Lang.Object ret = base.InstantiateItem(container, position);
                switch (ret)
                {
                    case Note_Page1Fragment f: activity.NotePage1 = f; break;
                    case Note_Page2Fragment f: activity.NotePage2 = f; break;
                }
                return ret;
            }

            public override int Count
            {
                get
                {
                    // Two, one per tab title built in SetupTabLayout.
                    return activity.tabPageTitles.Length;
                }
            }

            public String GetTitle(int position)
            {
                // The modulo wraps the position, e.g. position 3 with two titles gives the second
                // title, upper-cased.
                return activity.tabPageTitles[position % activity.tabPageTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }

        #region PanelSketch

        /// <summary>
        /// Reuses one editor with cleared text and hands it to the keyboard dialog through a static
        /// setter before starting that dialog. The answer arrives in OnActivityResult under
        /// RequestKeyboard.
        /// </summary>
        private void panelSketch_OnGetTextKeyboard()
        {
            if (editKeyboard == null)
                editKeyboard = new TextEdit(this);
            else
                editKeyboard.Text = "";

            BaseDlgKeyboardActivity.SetDlgKeyboard(Strings[STR.edt_num], editKeyboard);

            Intent t = new Intent(this, typeof(BaseDlgKeyboardActivity));

            StartActivityForResult(t, RequestKeyboard);
        }

        /// <summary>
        /// Supplies the axis labels for the sketch. When CoordOrderXY is false, the east and north
        /// labels are swapped, so EastName receives the document's north label.
        /// </summary>
        private void panelSketch_OnGetCoordsName(out String EastName, out String NorthName, out String ElevName)
        {
            if (SurveyDocument.Formatting.CoordinateOptions.CoordOrderXY)
            {
                EastName = SurveyDocument.Formatting.CoordinateOptions.EastName;
                NorthName = SurveyDocument.Formatting.CoordinateOptions.NorthName;
            }
            else
            {
                NorthName = SurveyDocument.Formatting.CoordinateOptions.EastName;
                EastName = SurveyDocument.Formatting.CoordinateOptions.NorthName;
            }
            ElevName = SurveyDocument.Formatting.CoordinateOptions.ElevName;
        }

        #endregion



    }
}
