/*
 * Lets the user check points in the shared automatic point list and delete them along with every
 * measurement that uses them. The bottom bar buttons, by position, close the screen, open a
 * select-all or deselect-all menu, or ask for confirmation before deleting the checked points. The
 * point list and the measurement list both come from MisurateActivity.AppMisurate, and the adapter
 * is given that same list object, so deletions change the shared data directly. Both the back
 * button and a confirmed delete set Result.Ok and finish the activity.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Catasto.Misurate
{
    [Activity(Label = "@string/activity_lbl_deletePFActivity")]
    public class DeletePFActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra key that carries the calculation type as an int; OnCreate falls back to
        /// TypePFCalc.Auto when the extra is absent.
        /// </summary>
        public const string PARAM_TYPECALC = "_type";

        /// <summary>
        /// Bottom bar positions, matching the order in which InitForm adds the buttons: 0 back, 1
        /// select, 2 delete.
        /// </summary>
        const int JOB_EXIT = 0;
        const int JOB_SAVE = 1;
        const int JOB_SAVE_AS = 2;

        /// <summary>
        /// Ids given to each QuickAction and handed back to OnDialogMenuSelect.
        /// </summary>
        const int IND_SELECT_ALL = 0;
        const int IND_DESELECT_ALL = 1;

        private ListView mListView;
        private PFAdapter mAdapter;
        private TypePFCalc mTypeCalc;

        public DeletePFActivity() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            mTypeCalc = (TypePFCalc)Intent.Extras.GetInt(PARAM_TYPECALC, (int)TypePFCalc.Auto);

            SetContentView(Resource.Layout.deletepf);

            InitForm(); 
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks from the bottom bar are handled; clicks from any other bar are ignored.
            if (sender == BottomBar)
                switch (position)
                {
                    case JOB_EXIT:
                        {
                            this.SetResult(Result.Ok);
                            Finish();
                            break;
                        }
                    case JOB_SAVE:
                        {
                            List<QuickAction> actions = new List<QuickAction> { 
                                new QuickAction(Resources.GetString(Resource.String.button_elem_select_all), IND_SELECT_ALL),
                                new QuickAction(Resources.GetString(Resource.String.button_elem_deselect_all), IND_DESELECT_ALL)
                            };

                            Dialogs.DialogMenuList(this, Resources.GetString(Resource.String.dialog_msg_title_choose),actions, false, false, Resources.GetDimensionPixelSize(Resource.Dimension.dialog_width_large), OnDialogMenuSelect);
                            break;
                        }
                    case JOB_SAVE_AS:
                        {
                            // When nothing is checked, this button does nothing and no dialog
                            // appears.
                            if (mAdapter.CheckedItems.Count > 0)
                                Messages.MessageWarningYesNo(this, Resources.GetString(Resource.String.message_warn_error), Resources.GetString(Resource.String.message_deletepf), OnMessageWarningYesNo);

                            break;
                        }
                }
        }

        private void InitForm()
        {
            AppBar.Title = Resources.GetString(Resource.String.activity_lbl_deletePFActivity);
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_keyboard, GetString(Resource.String.bbutton_back));
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_select, GetString(Resource.String.bbutton_select));
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_delete, GetString(Resource.String.bbutton_delete));
            
            BottomBar.RegisterBarListener(this);

            mListView = FindViewById<ListView>(Resource.Id.lvDeletePF);
            // The adapter wraps the same lstPFAuto instance, so removals made by
            // DeletePFAndMisurate change what it shows through Count.
            mAdapter = new PFAdapter(this, MisurateActivity.AppMisurate.lstPFAuto, mListView);
            mListView.Adapter = mAdapter;
            mAdapter.SetMultiDeleteMode();

        }

        private void OnDialogMenuSelect(int choice)
        {
            if (choice == IND_SELECT_ALL)
                mAdapter.SelectAll();
            else if (choice == IND_DESELECT_ALL)
                mAdapter.DeselectAll();
        }

        private void OnMessageWarningYesNo(Messages.DialogButton clickedButton)
        {
            if (clickedButton == Messages.DialogButton.Yes)
            {
                int selItems = mAdapter.CheckedItems.Count;

                // Walks the checked items from last to first, removing each point and its
                // measurements before moving to the next one.
                for (int i = selItems - 1; i >= 0; i -= 1)
                {
                    PFData elementToDelete = mAdapter.CheckedItems[i] as PFData;
                    if (elementToDelete != null)
                        DeletePFAndMisurate(elementToDelete, MisurateActivity.AppMisurate.lstPFAuto, MisurateActivity.AppMisurate.lstMisurateAuto);
                }

                // When no measurement is left, the remaining points are dropped too. For example,
                // with measurements A-B and B-C, deleting A leaves B-C, so B and C stay; deleting
                // A and B removes both measurements and clears C as well.
                if (MisurateActivity.AppMisurate.lstMisurateAuto.Count == 0)
                    MisurateActivity.AppMisurate.lstPFAuto.Clear();

                mAdapter.ClearSelection();
                this.SetResult(Result.Ok);
                Finish();
            }
        }

        /// <summary>
        /// Removes every measurement whose first or second point has the same PF value as the given
        /// point, then removes the point itself. Counting down keeps RemoveAt from shifting entries
        /// that have not been checked yet.
        /// </summary>
        private void DeletePFAndMisurate(PFData PF, PFList lstPFAuto, List<MisurataItem> LstMisurateAuto) 
        {
            for (int i = LstMisurateAuto.Count - 1; i >= 0; i-- )
                if (LstMisurateAuto[i].GetPF1().PF == PF.PF || LstMisurateAuto[i].GetPF2().PF == PF.PF)
                    LstMisurateAuto.RemoveAt(i);

            lstPFAuto.Remove(PF);
        }

        public class PFAdapter : AdvanceListViewAdapter
        {
            private DeletePFActivity mActivity;
            private PFList mLstPFAuto;
            private TextView mTvwPF;
            
            public PFAdapter(DeletePFActivity activity, PFList objects, ListView listView) : base(activity, activity, listView, objects, Resource.Layout.pfautolist_item, Resource.Drawable.uncheck)
            {
                mActivity = activity;
                mLstPFAuto = objects;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row = base.GetView(position, convertView, parent);

                // If the base adapter returns no row, a fresh row is inflated from the item
                // layout.
                if (row == null)
                    row = mActivity.LayoutInflater.Inflate(Resource.Layout.pfautolist_item, null);

                mTvwPF = row.FindViewById<TextView>(Resource.Id.tvPFAutoPFSX);        

                PFData line = GetItem(position) as PFData;
                // The text is cleared first so that a reused row never keeps the previous point's
                // text when the item is not a PFData.
                mTvwPF.Text = "";
                if (line != null)
                {
                    mTvwPF.Text = line.PF;
                }

                return row;
            }

            /// <summary>
            /// Reads the live list count, so rows disappear as soon as points are removed from
            /// lstPFAuto.
            /// </summary>
            public override int Count
            {
                get
                {
                    return mLstPFAuto.Count;
                }
            }
        }
    }
}
