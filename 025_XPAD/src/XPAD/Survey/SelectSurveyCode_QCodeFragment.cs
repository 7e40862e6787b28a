/*
 * Shows one page of the document's quick-code list in a grid and lets the user either pick a code
 * or reassign slots on that page. The constructor copies that page's slice of the library's
 * QuickCodes into pageCodes, and the adapter draws from that same list object. In Browse mode a
 * tap returns the code to the parent activity and finishes it. In Edit mode a tap remembers the
 * slot in the grid's Tag and opens another code picker, and ReplaceCode then fills that slot.
 * PersistPageCodes writes the page back into the library at its offset and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace XPAD.Survey
{
    public class SelectSurveyCode_QCodeFragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        
        /// <summary>
        /// Supplies the layout inflater, localized strings and the activity result target for every
        /// action here.
        /// </summary>
        internal SelectSurveyCode ParentActivity;
        
        /// <summary>
        /// Besides displaying codes, its Tag carries the slot index between an Edit tap and
        /// ReplaceCode.
        /// </summary>
        internal Android.Widget.GridView CodeGrid;

        private SelectSurveyCode_QCodeFragment.QCodeAdapter codeAdapter;

        internal Surveying.CommandLineInvoker SurveyDocument;

        /// <summary>
        /// Shared by reference with the adapter, so in-place reloads show up after
        /// NotifyDataSetChanged. Slots may hold null, which the adapter draws as blank text.
        /// </summary>
        private System.Collections.Generic.List<SurveyCode> pageCodes;

        /// <summary>
        /// Zero-based page number; the page starts at pageIndex * SelectSurveyCode.QCodesPerPage in
        /// QuickCodes.
        /// </summary>
        private int pageIndex;

        internal int SelectionLimit;

        internal SelectSurveyCode_QCodeFragment.QCodeFragmentMode Mode;

		public SelectSurveyCode_QCodeFragment()
        {
        }

        public SelectSurveyCode_QCodeFragment(SelectSurveyCode activity, int qcodePage)
        {
            this.Mode = SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Browse;
            this.ParentActivity = activity;
            this.SurveyDocument = MainActivity.AppActivity.Document;
            this.pageIndex = qcodePage;
            this.pageCodes = new System.Collections.Generic.List<SurveyCode>();
            // The list is filled here, before any view exists, so the adapter built in
            // OnCreateView starts with data.
            this.LoadPageCodes();
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            this.view = inflater.Inflate(2130903108, container, false);
            this.CodeGrid = this.view.FindViewById<Android.Widget.GridView>(2131427581);
            // Landscape uses 3 columns and portrait uses 6. Cell sizes are set separately by the
            // adapter.
            if ((MIRITIA.Core.Utils.IsLandscape(this.ParentActivity) == true))
            {
                this.CodeGrid.SetNumColumns(3);
                this.CodeGrid.Measure(this.CodeGrid.Width, this.CodeGrid.Height);
            }
            else
            {
                this.CodeGrid.SetNumColumns(6);
                this.CodeGrid.Measure(this.CodeGrid.Width, this.CodeGrid.Height);
            }

            this.CodeGrid.ItemClick += this.OnCodeItemClick;

            this.codeAdapter = new SelectSurveyCode_QCodeFragment.QCodeAdapter(this.ParentActivity, this.pageCodes);

            this.CodeGrid.Adapter = this.codeAdapter;

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
            this.HandlePause();
        }

        private void HandlePause()
        {

        }

        private void LoadPageCodes()
        {
            // Clearing the list in place, instead of replacing it, keeps the adapter's reference
            // valid.
            this.pageCodes.Clear();

            int i = 0;

            while ((i < this.SurveyDocument.CodeLibrary.QuickCodes.Count))
            {
                // Keeps indices in [pageIndex*N, pageIndex*N + N). For example, with N = 12 and
                // page 2, indices 24 through 35 are taken. A short last page, or a page past the
                // end, just gets fewer items or none.
                if ((i >= (this.pageIndex * SelectSurveyCode.QCodesPerPage)))
                {
                    if ((i < (SelectSurveyCode.QCodesPerPage + (this.pageIndex * SelectSurveyCode.QCodesPerPage))))
                    {
                        this.pageCodes.Add(this.SurveyDocument.CodeLibrary.QuickCodes[i]);
                    }
                }

                i = (i + 1);
            }
        }

        public void FillData()
        {
            // Reloads from the library, so any unsaved slot changes on this page are lost.
            this.LoadPageCodes();
            this.codeAdapter = new SelectSurveyCode_QCodeFragment.QCodeAdapter(this.ParentActivity, this.pageCodes);
            this.CodeGrid.Adapter = this.codeAdapter;
        }

		void OnCodeItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if ((e.Position >= 0))
            {
                if ((e.Position < this.pageCodes.Count))
                {
                    if ((this.Mode == SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Browse))
                    {
                        // An empty slot does nothing in Browse mode.
                        if ((this.pageCodes[e.Position] != null))
                        {
                            Android.Content.Intent intent = new Android.Content.Intent();

                            // The code goes back under "SELECTED_CODE" with a "return" flag, so
                            // SurveyCode must be Java-serializable for this cast.
                            intent.PutExtra("SELECTED_CODE", ((Java.IO.ISerializable)(this.pageCodes[e.Position])));
                            Android.Content.Intent intent2 = intent.PutExtra("return", true);
                            this.ParentActivity.SetResult(Android.App.Result.Ok, intent);
                            this.ParentActivity.Finish();
                            return;
                        }
                    }
                    else if ((this.Mode == SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Edit))
                    {
                        // Boxed position that ReplaceCode later unboxes as an int to know which
                        // slot to overwrite.
                        this.CodeGrid.Tag = (Java.Lang.Object)e.Position;
                        Android.Content.Intent intent = new Android.Content.Intent(this.ParentActivity, typeof(XPAD.Survey.SelectSurveyCode));

                        Android.Content.Intent intent2 = intent.PutExtra("SELECTED_CODE", ((Java.IO.ISerializable)(this.pageCodes[e.Position])));
                        // Reopens the same picker activity with the tapped code and edit_code_mode
                        // set. The request code EDIT_QCODE_ACTIVITY identifies the reply.
                        Android.Content.Intent intent3 = intent.PutExtra("edit_code_mode", true);
                        this.ParentActivity.StartActivityForResult(intent, SelectSurveyCode.EDIT_QCODE_ACTIVITY);
                    }
                }
            }
        }

        internal void ShowModeWarning()
        {
            // Each call switches to the other mode and shows the matching localized warning. The
            // redraw afterwards refreshes the grid for the new mode.
            if ((this.Mode == SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Browse))
            {
                this.Mode = SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Edit;
                MIRITIA.Messages.MessageWarningOK(this.ParentActivity, this.ParentActivity.LocalizedStrings[582], this.ParentActivity.LocalizedStrings[1503]);
            }
            else if ((this.Mode == SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Edit))
            {
                this.Mode = SelectSurveyCode_QCodeFragment.QCodeFragmentMode.Browse;
                MIRITIA.Messages.MessageWarningOK(this.ParentActivity, this.ParentActivity.LocalizedStrings[513], this.ParentActivity.LocalizedStrings[1504]);
            }

            this.codeAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Expects a prior Edit tap to have stored a slot index in CodeGrid.Tag.
        /// </summary>
        internal void ReplaceCode(SurveyCode code)
        {
            int extensionData = ((int)(this.CodeGrid.Tag));
            if ((code != null))
            {
                SurveyCode selectedcode;
                // Looks the code up by its Code text and stores the library's own instance. If the
                // lookup fails, the slot is left unchanged.
                if (this.SurveyDocument.CodeLibrary.FindCode(code.Code, null, out selectedcode))
                {
                    this.pageCodes[extensionData] = selectedcode;
                    this.codeAdapter.NotifyDataSetChanged();
                }
            }
            else
            {
                // A null code clears the slot, and the grid then shows it as blank.
                this.pageCodes[extensionData] = null;
                this.codeAdapter.NotifyDataSetChanged();
            }
        }

        internal void Refresh()
        {
            // Recualculamos la página de códigos seleccionados.
            this.LoadPageCodes();
            // A new adapter isn't needed because LoadPageCodes refilled the list the adapter
            // already holds.
            this.codeAdapter.NotifyDataSetChanged();
        }
        
        internal void PersistPageCodes()
        {
            int i = 0;

            while ((i < this.pageCodes.Count))
            {
                // Uses the same offset as LoadPageCodes, so slot i returns to the library index it
                // came from before the code library is saved.
                this.SurveyDocument.CodeLibrary.QuickCodes[(i + (this.pageIndex * SelectSurveyCode.QCodesPerPage))] = this.pageCodes[i];
                i = (i + 1);
            }

            SurveyDocument.CodeLibrary.SaveSurveyCodes();
        }

		/// <summary>
		/// Grid adapter over a list it does not copy, so changes made by the fragment appear on the
		/// next redraw.
		/// </summary>
		public class QCodeAdapter : Android.Widget.BaseAdapter
        {
            private SelectSurveyCode activity;

			private System.Collections.Generic.List<SurveyCode> items;

            public QCodeAdapter(SelectSurveyCode context, System.Collections.Generic.List<SurveyCode> objects)
            {
                this.activity = context;
                this.items = objects;
            }

            public override long GetItemId(int position)
            {
                // Positions double as IDs because items have no stable key of their own.
                return position;
            }

            public override int Count
            {
                get
                {
                    return this.items.Count;
                }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                return this.items[position];
            }

            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                // GetItem hands back a Java.Lang.Object, so the cast recovers the SurveyCode. Null
                // slots stay null here.
                SurveyCode task = this.GetItem(position) as SurveyCode;

                if ((convertView == null))
                {
                    convertView = ((Android.App.Activity)this.activity).LayoutInflater.Inflate(Resource.Layout.quickcode_row, parent, false);

                    // Obtenemos el ancho de la pantalla para establecer la restricción a cada código.
                    // En cada columna sólo cabrán 3 códigos.
                    convertView.LayoutParameters = new Android.Widget.AbsListView.LayoutParams(((MIRITIA.Core.Graphics.GetDeviceSize(this.activity).X / 3) - 15), MIRITIA.Core.Graphics.DPToPixel(this.activity, 53));
                }

                Android.Widget.TextView viewById = convertView.FindViewById<Android.Widget.TextView>(2131427573);
                Android.Widget.TextView viewById2 = convertView.FindViewById<Android.Widget.TextView>(2131427579);

                // Recycled views must have both fields reset, otherwise an empty slot would show a
                // previous code.
                if (task != null)
                {
                    viewById.Text = task.Code;
                    viewById2.Text = task.Description;
                }
                else
                {
                    viewById.Text = "";
                    viewById2.Text = "";
                }

                return convertView;
            }
        }

		/// <summary>
		/// Browse is 0, the enum default, so a fragment starts in Browse even before the
		/// constructor sets it.
		/// </summary>
		public enum QCodeFragmentMode
        {
            Browse = 0,
            Edit = 1,
        }
    }
}
