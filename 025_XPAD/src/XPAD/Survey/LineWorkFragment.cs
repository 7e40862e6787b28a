/*
 * Shows the surveying line works as a list with a command bar on a tab of the dlgLineWork
 * activity. The active tab edits the fieldbook's live ActiveLineworks list and drives its draw and
 * continue commands. The other tab lists copies wrapping saved polylines, offering restore and
 * delete. Rows, the popup menu and confirmation dialogs all act on the shared lineWorkList by
 * position, and the chosen position travels from ShowItemMenu to the dialog callbacks through
 * popup.Tag. Changes on one tab are pushed to the other through the activity's FirstTabFragment
 * and SecondTabFragment.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    /// <summary>
    /// A fragment hosting one list of TLinework rows; it listens for its own popup's item clicks
    /// and dismissals.
    /// </summary>
    public class LineWorkFragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        public View view;
        /// <summary>
        /// Host activity; supplies the document, fieldbook, labels, current line work, tab
        /// indicator and bottom toolbar used throughout.
        /// </summary>
        internal dlgLineWork parentActivity;

        /// <summary>
        /// For the active tab this is the fieldbook's own ActiveLineworks list, so Remove calls
        /// here change the fieldbook as well; for the other tab it is a freshly built list of
        /// wrappers.
        /// </summary>
        private List<TLinework> lineWorkList;
        private ListView listview;
        internal LineWorkAdapter adapter;
        private TextView DescriptionTextView;
        private LinearLayout descriptionLabel;
        private Button backtocadButton;
        private Button codeWorkButton;
        private Button multicodeWorkButton;
        private LinearLayout MeasurementLayout;
        private Button CodeTextView;
        private Button PauseTextView;
        private Button CloseTextView;
        /// <summary>
        /// True for the tab working on live line works; it selects the data source, the popup
        /// items, the empty-state layout and what a row click does.
        /// </summary>
        private bool active;

        public LineWorkFragment()
        {
        }

        /// <summary>
        /// The activity must be passed in here, since the constructor and OnCreateView read it
        /// immediately.
        /// </summary>
        public LineWorkFragment(dlgLineWork activity,bool active)
        {
            parentActivity = activity;
            this.active = active;

            // The active tab shares the fieldbook list rather than copying it, so later fieldbook
            // changes show after a NotifyDataSetChanged.
            if (this.active)
            {
                lineWorkList = parentActivity.Document.fieldbook.ActiveLineworks;
            }
            else
            {
                // The other tab gets a snapshot that RefreshLineWorks rebuilds whenever the
                // drawing data may have changed.
                lineWorkList = copyTLineWork();
            }
        }


        /// <summary>
        /// Wraps every polyline in the survey drawing data that neither saves its vertices
        /// separately nor is spline-fit in a new TLinework, keeping drawing order; returns an empty
        /// list when none qualify.
        /// </summary>
        List<TLinework> copyTLineWork()
        {
            List<TLinework> tList = new List<TLinework>();
            for (int i = 0; i < parentActivity.Document.Survey.SurveyDrawingData.Count; i += 1)
            {
                if (parentActivity.Document.Survey.SurveyDrawingData[i] is Surveying.PolylineEntity)
                {
                    Surveying.PolylineEntity cp = (Surveying.PolylineEntity)parentActivity.Document.Survey.SurveyDrawingData[i];
                    // Both conditions must hold; a polyline that is spline-fit or saves vertices
                    // separately is left out of the list.
                    if (!cp.SavesVerticesSeparately)
                    {
                        if (!cp.IsSplineFit)
                        {
                            TLinework nl = new TLinework();
                            nl.Polyline = cp;
                            tList.Add(nl);
                        }                        
                    }
                }
            }
            return tList;
        }


        /// <summary>
        /// Action ids for the row popup; OnCreateView adds a subset per tab and
        /// OnPopUpMenuItemClick switches on them.
        /// </summary>
        private const int ID_DELETE_POINT = 0;
        private const int ID_CLOSE_POLYLINE = 1;
        private const int ID_DELETE_POLYLINE = 2;
        private const int ID_RESTORE_POLYLINE = 3;
        private const int ID_EDIT_POLYLINE = 4;
        private const int ID_DELETE_PARENT_POINTS = 5;


        /// <summary>
        /// Inflates the layout, wires buttons and list, builds the popup and, on the active tab,
        /// restores the command bar to match a fieldbook command that is already running.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            view = inflater.Inflate(Resource.Layout.LineWorkLayout, container, false);
            listview = view.FindViewById<ListView>(Resource.Id.LineWorksListView);
            descriptionLabel = view.FindViewById<LinearLayout>(Resource.Id.descriptionLinearLayout);
            backtocadButton = view.FindViewById<Button>(Resource.Id.lwbackTocadWorks);
            codeWorkButton = view.FindViewById<Button>(Resource.Id.lwcodeWorks);
            multicodeWorkButton = view.FindViewById<Button>(Resource.Id.lwmulticodeWorks);
            MeasurementLayout = view.FindViewById<LinearLayout>(Resource.Id.lwmainMeasurementLayout);
            CodeTextView = view.FindViewById<Button>(Resource.Id.lwcodetxtCode);
            PauseTextView = view.FindViewById<Button>(Resource.Id.lwpause);
            CloseTextView = view.FindViewById<Button>(Resource.Id.lwmulticodetxtCode);
            DescriptionTextView = view.FindViewById<TextView>(Resource.Id.Description);

            // TABLET Land Adjust
            if(!Utils.IsTablet(parentActivity))
            { 
                // Only non-tablet high-resolution screens get a fixed size for the description bar
                // anchored to the bottom; other devices keep the layout's own sizing.
                if(Utils.IsHighResolution(parentActivity.Resources.DisplayMetrics))
                { 
                    if(Utils.IsLandscape(parentActivity))
                    { 
                        // In landscape the bar is 360+10+30+10 = 410 dp wide with a 10 px left
                        // margin and wraps its height.
                        RelativeLayout.LayoutParams v6params = new RelativeLayout.LayoutParams(MIRITIA.Core.Graphics.DPToPixel(parentActivity,360+10+30+10), ViewGroup.LayoutParams.WrapContent);
                        v6params.AddRule(LayoutRules.AlignParentBottom);
                        v6params.LeftMargin = 10;
                        descriptionLabel.LayoutParameters = v6params;
                    }
                    else
                    { 
                        // In portrait the bar wraps its width and is 80+10+10 = 100 dp tall.
                        RelativeLayout.LayoutParams v6params = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, MIRITIA.Core.Graphics.DPToPixel(parentActivity,80+10+10));
                        v6params.AddRule(LayoutRules.AlignParentBottom);
                        descriptionLabel.LayoutParameters = v6params;
                    }
                }
            }

            // The active flag becomes the adapter's allowSelection, which decides whether rows
            // show the command icons and click handlers.
            adapter = new LineWorkAdapter(parentActivity, active, view.Context, lineWorkList);

            listview.Adapter = adapter;
            listview.FastScrollEnabled = true;

            // Row taps go to OnListItemClick, which behaves differently per tab.
            listview.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnListItemClick);


            DescriptionTextView.Text = parentActivity.Labels[269];
            ((TextView)backtocadButton).Text = parentActivity.Labels[583];
            ((TextView)codeWorkButton).Text = parentActivity.Labels[582];
            ((TextView)multicodeWorkButton).Text = parentActivity.Labels[889];
            ((TextView)CodeTextView).Text = parentActivity.Labels[596];
            ((TextView)PauseTextView).Text = parentActivity.Labels[600];
            ((TextView)CloseTextView).Text = parentActivity.Labels[888];

            ((TextView)CodeTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.line, 0, 0, 0); // Left
            ((TextView)PauseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.pause, 0, 0, 0); // Left
            ((TextView)CloseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.endcommand, 0, 0, 0);// Left


            if (MIRITIA.Core.Utils.IsLandscape(parentActivity))
            { 
                ((TextView)multicodeWorkButton).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.multiline, 0,0, 0); // Left
            }
            else
            {
                ((TextView)multicodeWorkButton).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.multiline, 0, 0, 0); // Left
            }


            backtocadButton.Click += OnBackToCadButtonClick;
            codeWorkButton.Click += OnCodeDrawButtonClick;
            CodeTextView.Click += OnNextButtonClick;
            PauseTextView.Click += OnPauseButtonClick;
            CloseTextView.Click += OnEndCommandButtonClick;
            multicodeWorkButton.Click += OnMultiCodeDrawButtonClick;

            // Highlights the activity's current line work if it is in the list; IndexOf returns -1
            // when it is null or absent, and then nothing is checked.
            if (this.active == true)
            { 
                // select by item id index
                int indexOfCurrentItem = lineWorkList.IndexOf(parentActivity.CurrentLineWork);
                if (indexOfCurrentItem >= 0)
                { 
                    adapter.SetChecked(indexOfCurrentItem, true);
                }

                // When the list is empty the description text replaces the list; the description
                // bar stays visible on the active tab either way.
                if (lineWorkList.Count > 0) {
                    DescriptionTextView.Visibility = ViewStates.Gone;
                    listview.Visibility=ViewStates.Visible;
                    descriptionLabel.Visibility=ViewStates.Visible;
                }
                else {
                    DescriptionTextView.Visibility = ViewStates.Visible;
                    listview.Visibility = ViewStates.Gone;
                    descriptionLabel.Visibility = ViewStates.Visible;
                }
            }
            else
            { 
                // The other tab uses the same empty-state swap but always hides the description
                // bar, and UpdateEmptyState leaves it hidden.
                if (lineWorkList.Count > 0) {
                    DescriptionTextView.Visibility = ViewStates.Gone;
                    listview.Visibility=ViewStates.Visible;
                }
                else {
                    DescriptionTextView.Visibility = ViewStates.Visible;
                    listview.Visibility = ViewStates.Gone;
                }                

                descriptionLabel.Visibility=ViewStates.Gone;
            }


            // Setup popup
            popup = new MIRITIA.Components.UI.PopupMenu(parentActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
			// The active tab offers delete point, close polyline and delete polyline; the other
			// tab offers restore and delete polyline.
			if(this.active == true)
			{ 
				popup.AddPopupItem(new PopupItem(ID_DELETE_POINT, parentActivity.Labels[588]));
				popup.AddPopupItem(new PopupItem(ID_CLOSE_POLYLINE, parentActivity.Labels[890]));
                popup.AddPopupItem(new PopupItem(ID_DELETE_POLYLINE, parentActivity.Labels[589]));
			}
			else
			{
				popup.AddPopupItem(new PopupItem(ID_RESTORE_POLYLINE, parentActivity.Labels[591]));
				popup.AddPopupItem(new PopupItem(ID_DELETE_POLYLINE, parentActivity.Labels[589]));
			}
            
            popup.SetOnActionItemClickListener(this);
            popup.SetOnDismissListener(this);
            

            // Re-entering the tab while a command runs must reproduce the command bar and the
            // pause button's label and icon, because the fieldbook keeps the command state across
            // view recreations.
            if (this.active == true)
			{ 
                if (parentActivity.Document.fieldbook.LineworksCommandActive)
                {
                    setupCommandLayout(parentActivity.Document.fieldbook.LineworksCommandType);

                    if (parentActivity.Document.fieldbook.LineworksActiveCommand.IsPause)
                    {
                        ((TextView)PauseTextView).Text = parentActivity.Labels[601];
                        ((TextView)PauseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.play, 0, 0, 0); // Left
                    }
                    else
                    { 
                        ((TextView)PauseTextView).Text = parentActivity.Labels[600];
                        ((TextView)PauseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.pause, 0, 0, 0); // Left
                    }
                }
                else if (parentActivity.Document.fieldbook.MultiCodes)
                {
                    // The adapter starts in single choice, so this toggle switches multiple choice
                    // on when the fieldbook is in multi-code mode.
                    OnMultiCodeDrawButtonClick(multicodeWorkButton, null);
                }
            }

            return view;
        }



        /// <summary>
        /// Flips the adapter between single and multiple choice and marks the button pressed while
        /// multiple choice is on; SetSelectionMode clears any previous ticks.
        /// </summary>
        private void OnMultiCodeDrawButtonClick(object obj, EventArgs e)
        {
            bool v = adapter.IsSelectionMode; 
            adapter.SetSelectionMode(!v == true ? true : false);

            if (adapter.IsSelectionMode == true)
            {
                multicodeWorkButton.SetBackgroundResource(Resource.Color.xpad_state_pressed_bkgr);
            }
            else
            {
                multicodeWorkButton.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);
            }
        }


        /// <summary>
        /// Starts a DRAW command only if no command is running; multiple choice is turned off first
        /// so the command works on a single current line work.
        /// </summary>
        void OnCodeDrawButtonClick(object sender, EventArgs e)
        {
            if (!parentActivity.Document.fieldbook.LineworksCommandActive)
            {
                adapter.SetSelectionMode(false == true ? true : false);

                multicodeWorkButton.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);

                parentActivity.Document.fieldbook.ActivateCommand(LineworkMode.DRAW);

                setupCommandLayout(LineworkMode.DRAW);
            }
        }

        /// <summary>
        /// Starts a CONTINUE command only if no command is running; unlike the draw button it
        /// passes true, so the adapter ends in multiple choice while the multi-code button shows
        /// its normal background.
        /// </summary>
        void OnBackToCadButtonClick(object sender, EventArgs e)
        {
            if (!parentActivity.Document.fieldbook.LineworksCommandActive)
            {
                adapter.SetSelectionMode(true == true ? true : false);

                multicodeWorkButton.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);

                parentActivity.Document.fieldbook.ActivateCommand(LineworkMode.CONTINUE);

                setupCommandLayout(LineworkMode.CONTINUE);
            }
        }

        /// <summary>
        /// Switches the bar into command mode: the pressed button stays, the other start button,
        /// the measurement bar and the multi-code button disappear, and the toolbar's actions and
        /// select-code buttons are hidden.
        /// </summary>
        private void setupCommandLayout(LineworkMode mode)
        {
            // Any mode other than DRAW is laid out as CONTINUE.
            if (mode == LineworkMode.DRAW)
            {
                this.codeWorkButton.SetBackgroundResource(Resource.Color.xpad_state_pressed_bkgr);
                this.backtocadButton.Visibility = ViewStates.Gone;
            }
            else
            {
                this.backtocadButton.SetBackgroundResource(Resource.Color.xpad_state_pressed_bkgr);
                this.codeWorkButton.Visibility = ViewStates.Gone;
            }
            this.MeasurementLayout.Visibility = ViewStates.Gone;
            this.multicodeWorkButton.Visibility = ViewStates.Gone;

            // The tab indicator is hidden while paused and shown otherwise, so tab switching
            // follows the pause state.
            if (parentActivity.Document.fieldbook.LineworksActiveCommand.IsPause)
            {
                ((MIRITIA.Components.UI.TabPageIndicator)parentActivity.Indicator).Visibility = ViewStates.Gone;               
            }
            else
            {
                ((MIRITIA.Components.UI.TabPageIndicator)parentActivity.Indicator).Visibility = ViewStates.Visible;
            }
            ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.ActionsButtonId, ViewStates.Gone);
            ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.SelectCodeButtonId, ViewStates.Gone);

            // When running and the command points at an index, that row becomes current and
            // highlighted; Index must be below lineWorkList.Count, since it indexes the list
            // directly.
            if (parentActivity.Document.fieldbook.LineworksActiveCommand.IsPause == false)
            {
                if (parentActivity.Document.fieldbook.LineworksActiveCommand.Index >= 0)
                { 
                    parentActivity.CurrentLineWork = lineWorkList[parentActivity.Document.fieldbook.LineworksActiveCommand.Index];
                    adapter.SetChecked(parentActivity.Document.fieldbook.LineworksActiveCommand.Index, true);
                    adapter.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Asks the running command for the next line work and makes it current; the row is
        /// highlighted only when the command reports a non-negative index.
        /// </summary>
        void OnNextButtonClick(object sender, EventArgs e)
        {
            // Next() both advances the command and returns the new line work, so its Index is read
            // after the call.
            parentActivity.CurrentLineWork = parentActivity.Document.fieldbook.LineworksActiveCommand.Next();
            if (parentActivity.Document.fieldbook.LineworksActiveCommand.Index >= 0)
            {
                adapter.SetChecked(parentActivity.Document.fieldbook.LineworksActiveCommand.Index, true);
                adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Calls Pause() on each click and then lays the screen out from the resulting IsPause
        /// value, so both branches must fully set the button text, icon and toolbar.
        /// </summary>
        void OnPauseButtonClick(object sender, EventArgs e)
        {
            parentActivity.Document.fieldbook.LineworksActiveCommand.Pause();
            // The next button is disabled for as long as the command is paused.
            CodeTextView.Enabled = !parentActivity.Document.fieldbook.LineworksActiveCommand.IsPause;

            if (parentActivity.Document.fieldbook.LineworksActiveCommand.IsPause)
            {
                ((MIRITIA.Components.UI.TabPageIndicator)parentActivity.Indicator).Visibility = ViewStates.Gone;

                ((TextView)PauseTextView).Text = parentActivity.Labels[601];
                ((TextView)PauseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.play, 0, 0, 0); // Left     
                ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.ActionsButtonId, ViewStates.Gone);
                ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.SelectCodeButtonId, ViewStates.Gone);
            }
            else
            {
                ((MIRITIA.Components.UI.TabPageIndicator)parentActivity.Indicator).Visibility = ViewStates.Visible;

                // On resume the row the command points at becomes current again, in the same way
                // as setupCommandLayout.
                if (parentActivity.Document.fieldbook.LineworksActiveCommand.Index >= 0) { 
                    parentActivity.CurrentLineWork = lineWorkList[parentActivity.Document.fieldbook.LineworksActiveCommand.Index];
                    adapter.SetChecked(parentActivity.Document.fieldbook.LineworksActiveCommand.Index, true);
                    adapter.NotifyDataSetChanged();
                }

                ((TextView)PauseTextView).Text = parentActivity.Labels[600];
                ((TextView)PauseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.pause, 0, 0, 0); // Left
                ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.ActionsButtonId, ViewStates.Visible);
                ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.SelectCodeButtonId, ViewStates.Visible);
            }
        }

        /// <summary>
        /// Ends the command by activating NONE and restores every control that setupCommandLayout
        /// or a pause hid or disabled, including re-enabling the next button.
        /// </summary>
        void OnEndCommandButtonClick(object sender, EventArgs e)
        {
            parentActivity.Document.fieldbook.ActivateCommand(LineworkMode.NONE);
            ((TextView)PauseTextView).Text = parentActivity.Labels[600];
            ((TextView)PauseTextView).SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.pause, 0, 0, 0); // Left           
            backtocadButton.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);
            codeWorkButton.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);
            backtocadButton.Visibility = ViewStates.Visible;
            codeWorkButton.Visibility = ViewStates.Visible;
            multicodeWorkButton.Visibility= ViewStates.Visible;
            MeasurementLayout.Visibility = ViewStates.Visible;
            CodeTextView.Enabled = true;

            ((MIRITIA.Components.UI.TabPageIndicator)parentActivity.Indicator).Visibility = ViewStates.Visible;
            ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.ActionsButtonId, ViewStates.Visible);
            ((MIRITIA.Components.UI.ToolBar)((MIRITIA.Components.UI.BaseActivity)parentActivity).BottomBar).SetButtonVisibility((int)parentActivity.SelectCodeButtonId, ViewStates.Visible);
            // Rows are rebound so their remove and duplicate icons disappear now that no command
            // is active.
            adapter.NotifyDataSetChanged();
        }

		/// <summary>
		/// On the active tab a tap only matters while a command runs; on the other tab it
		/// highlights the row and opens its popup.
		/// </summary>
		void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
            if (active)
			{
                if (parentActivity.IsLineworksCommandActive)
                {
                    // The highlight state before the toggle decides whether the tap selects or
                    // deselects.
                    bool checkedd2 = adapter.IsSelected(e.Position);

                    // In multiple choice SetChecked ignores the flag and toggles the tick; in
                    // single choice it makes this row the only highlighted one or clears it.
                    adapter.SetChecked(e.Position, !checkedd2 == true ? true : false);

                    // Only single choice changes the current line work; in multiple choice the tap
                    // just toggles a tick.
                    if (!adapter.IsSelectionMode)
                    {
                        if (!checkedd2)
                        {
                            TLinework item = lineWorkList[e.Position];
                            if (parentActivity.CurrentLineWork != item)
                            {
                                parentActivity.CurrentLineWork = item;
                            }
                        }
                        else
                        {
                            // Tapping the already highlighted row clears the current line work, so
                            // the command has no target.
                            parentActivity.CurrentLineWork = null;
                        }
                    }
                    adapter.NotifyDataSetChanged();
                }
			}
			else
			{
				// Highlights the tapped row before showing the menu so the user sees which line
				// work the menu applies to.
				adapter.SetChecked(e.Position, true);
				adapter.NotifyDataSetChanged();
                ShowItemMenu(e.View, e.Position);
			}
		}


		/// <summary>
		/// Swaps between the list and the description text depending on whether lineWorkList is
		/// empty; call it after anything adds or removes items.
		/// </summary>
		internal void UpdateEmptyState()
		{
			if(this.active == true)
			{
				if(lineWorkList.Count > 0)
				{
					DescriptionTextView.Visibility = ViewStates.Gone;
					listview.Visibility = ViewStates.Visible;
					descriptionLabel.Visibility = ViewStates.Visible;
				}
				else
				{
					DescriptionTextView.Visibility = ViewStates.Visible;
					listview.Visibility = ViewStates.Gone;
					descriptionLabel.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				if(lineWorkList.Count > 0)
				{
					DescriptionTextView.Visibility = ViewStates.Gone;
					listview.Visibility = ViewStates.Visible;
				}
				else
				{
					DescriptionTextView.Visibility = ViewStates.Visible;
					listview.Visibility = ViewStates.Gone;
				}
			}
		}

		/// <summary>
		/// Brings the view in line with the data after another part of the dialog changed it.
		/// </summary>
		internal void RefreshLineWorks()
		{
			// The active tab shares the fieldbook list, so notifying the adapter is enough.
			if (this.active == true)
			{
				UpdateEmptyState();
				adapter.NotifyDataSetChanged();
			}
			else
			{
				// The other tab rebuilds its snapshot and hands the new list to the adapter,
				// because the adapter keeps its own reference.
				lineWorkList = copyTLineWork();
				adapter.UpdateItems(lineWorkList);

				UpdateEmptyState();
			}
		}


		/// <summary>
		/// Shared by all rows; its Tag carries the row index from ShowItemMenu to the action
		/// handler and the dialog callbacks.
		/// </summary>
		private MIRITIA.Components.UI.PopupMenu popup;

		/// <summary>
		/// Stores the row index in the popup and shows it under the anchor view; pos must be a
		/// valid index, and nothing is shown when that entry is null.
		/// </summary>
		internal void ShowItemMenu(object anchor, int pos)
		{
			TLinework lwp = lineWorkList[pos];
			if (lwp != null)
			{
				popup.Tag = pos;
				popup.Show((View)anchor);
			}
		}

		/// <summary>
		/// Runs the chosen action on the row saved in popup.Tag; every destructive action asks for
		/// confirmation and does the work in a callback that reads popup.Tag again.
		/// </summary>
		public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
		{
			switch (actionId)
			{
			case ID_RESTORE_POLYLINE:
				// Clears the row highlight before the dialog opens.
				this.adapter.ClearSelection();

			    int pos5 = (int)popup.Tag;
				TLinework lwr = lineWorkList[pos5];
				if(lwr != null)
				{
					MIRITIA.Messages.MessageWarningYesNo(this.parentActivity, parentActivity.Labels[978], parentActivity.Labels[1132] + MIRITIA.Core.Common.CRCR + lwr.ToString(), new MIRITIA.Messages.MessageProc(doRestoreDeletedPolyline));
				}
				break;
			case ID_CLOSE_POLYLINE:
			    int pos2 = (int)popup.Tag;
				TLinework lwc = lineWorkList[pos2];

				if(lwc != null)
				{
					if(lwc.Polyline != null)
					{
						// Closing needs at least three vertices; with two or fewer the action
						// silently does nothing.
						if(lwc.Polyline.Vertices.Count > 2)
						{
							MIRITIA.Messages.MessageWarningYesNo(this.parentActivity, parentActivity.Labels[593], parentActivity.Labels[311] + MIRITIA.Core.Common.CRCR + lwc.ToString(), new MIRITIA.Messages.MessageProc(doClosePolyline));
						}
					}
				}
				break;
			case ID_DELETE_POINT:
			    int pos1 = (int)popup.Tag;
				TLinework lwp = lineWorkList[pos1];
				if(lwp != null)
				{
					if(lwp.Polyline != null)
					{
						// Deleting a point needs at least one vertex; on an empty polyline nothing
						// is asked.
						if(lwp.Polyline.Vertices.Count > 0)
						{
							MIRITIA.Messages.MessageWarningYesNo(this.parentActivity, parentActivity.Labels[592], parentActivity.Labels[311] + MIRITIA.Core.Common.CRCR + lwp.ToString(), new MIRITIA.Messages.MessageProc(doDeleteNewPoint));
						}
					}
				}
				break;
			case ID_DELETE_POLYLINE:
				// Clears the row highlight before the first of two confirmation dialogs.
				this.adapter.ClearSelection();

			    int pos3 = (int)popup.Tag;
				TLinework lwd = lineWorkList[pos3];

				if(lwd != null)
				{
					MIRITIA.Messages.MessageWarningYesNo(this.parentActivity, parentActivity.Labels[594], parentActivity.Labels[311] + MIRITIA.Core.Common.CRCR + lwd.ToString(), new MIRITIA.Messages.MessageProc(doDeletePolyline));
				}
				break;
			default:
				break;
			}

		}

        /// <summary>
        /// Dismissing the popup needs no action, so this listener is empty.
        /// </summary>
        public void OnPopupDismiss()
        {
        }


        /// <summary>
        /// Finishes a line work on the active list: marks it active, deletes an empty polyline from
        /// the database and the survey or saves a non-empty one, drops the wrapper from the list
        /// and picks the first remaining one as current.
        /// </summary>
        private void doExpandAll(int viewId, bool firstEnter = true)
        {
            TLinework lwp = lineWorkList[viewId];

            if (lwp != null)
            {
                if (lwp.Polyline != null)
                {
                    // Set before saving, so the stored polyline reflects the finished state.
                    lwp.Active = true;

                    // Zero points means nothing was measured, so the polyline is removed instead
                    // of being kept as an empty entity.
                    if (lwp.PointCount == 0)
                    {
                        lwp.Polyline.Delete(parentActivity.Document.Database);
                        bool result = parentActivity.Document.Survey.RemoveItem(lwp.Polyline);
                    }
                    else
                    {
                        lwp.Polyline.Save(parentActivity.Document.Database);
                    }

                    // Both the activity's and the fieldbook's current reference are cleared,
                    // because the wrapper is about to leave the list.
                    if (parentActivity.Document.fieldbook.CurrentLineWork == lwp)
                    {
                        parentActivity.CurrentLineWork = null;
                        parentActivity.Document.fieldbook.CurrentLineWork = null;
                    }

                    // On the active tab this also removes it from the fieldbook's ActiveLineworks,
                    // since both names refer to one list; that is why the count below can be
                    // tested on the fieldbook and the item then read from lineWorkList.
                    lineWorkList.Remove(lwp);
                    if (parentActivity.Document.fieldbook.ActiveLineworks.Count > 0)
                    {
                        parentActivity.CurrentLineWork = lineWorkList[0];
                        adapter.SetChecked(0, true); // select item in listview
                    }
                    else
                    {
                        parentActivity.Document.fieldbook.CurrentLineWork = null;
                        parentActivity.CurrentLineWork = null;
                    }

                    // LoadTemplate passes false to skip the per-item refresh and refreshes both
                    // tabs once after its loop.
                    if (firstEnter)
                    {
                        adapter.NotifyDataSetChanged();

                        parentActivity.FirstTabFragment.UpdateEmptyState();
                        // The other tab is rebuilt so the just-saved polyline can appear among its
                        // copies.
                        parentActivity.SecondTabFragment.RefreshLineWorks();
                    }
                }
            }
        }

		/// <summary>
		/// On Yes, moves the chosen copy back into the fieldbook: it is marked active and saved,
		/// removed from this tab, and registered again through AddLineWork, whose returned line
		/// work gets its last point updated.
		/// </summary>
		void doRestoreDeletedPolyline(MIRITIA.Messages.DialogButton button)
		{
			if(button == MIRITIA.Messages.DialogButton.Yes)
			{
				int pos = (int)popup.Tag;
				TLinework lwp = lineWorkList[pos];

				if(lwp != null && lwp.Polyline != null)
				{
					lwp.Active = true;
					lwp.Polyline.Save(parentActivity.Document.Database);

					// Removing first keeps this tab's list in step with the polyline now living in
					// the active list.
					bool b = lineWorkList.Remove(lwp);
					TLinework restored = parentActivity.Document.fieldbook.AddLineWork(lwp.Polyline);
					parentActivity.Document.fieldbook.UpdateLastPoint(restored);

					adapter.NotifyDataSetChanged();

					// The active tab is refreshed to show the restored line work and this tab only
					// updates its empty state, since its list was already edited.
					parentActivity.FirstTabFragment.RefreshLineWorks();
					parentActivity.SecondTabFragment.UpdateEmptyState();
				}
			}
		}

        /// <summary>
        /// Creates a new line work from the one at itemID through the fieldbook and makes it
        /// current; the source stays in the list.
        /// </summary>
        private void doCopyLineWork(int itemID)
        {
            TLinework lwp = lineWorkList[itemID];
            if (lwp != null)
            {
                if (lwp.Polyline != null)
                {
                    parentActivity.CurrentLineWork = parentActivity.Document.fieldbook.AddLineWorkFromAnother(lwp);

                    // In single choice this clears every highlight, leaving only the tick that
                    // follows the new current line work.
                    adapter.SetChecked(0, false);

                    adapter.NotifyDataSetChanged();
                }
            }
        }

		/// <summary>
		/// On Yes, closes the chosen polyline by appending a closing vertex, then finishes it the
		/// same way doExpandAll does.
		/// </summary>
		void doClosePolyline(MIRITIA.Messages.DialogButton button)
		{
			if (button == MIRITIA.Messages.DialogButton.Yes)
			{
				int pos = (int)popup.Tag;
				TLinework lwp = lineWorkList[pos];

				if(lwp != null && lwp.Polyline != null)
				{
					lwp.Active = true;

                    // Checked again because the polyline may have changed between opening the
                    // dialog and answering it.
                    if (lwp.Polyline.Vertices.Count > 2)
                    {
                        lwp.Polyline.AppendClosingVertex();
                        parentActivity.Document.fieldbook.UpdateLastPoint(lwp);
                    }

                    // A closed polyline with a zero point count is still deleted rather than
                    // saved.
                    if (lwp.PointCount == 0)
                    {
                        lwp.Polyline.Delete(parentActivity.Document.Database);
                        parentActivity.Document.Survey.RemoveItem(lwp.Polyline);
                    }
                    else
                    {
                        lwp.Polyline.Save(parentActivity.Document.Database);
                    }

                    if (parentActivity.Document.fieldbook.CurrentLineWork == lwp)
                    {
                        parentActivity.CurrentLineWork = null;
                        parentActivity.Document.fieldbook.CurrentLineWork = null;
                    }

                    bool b = lineWorkList.Remove(lwp);
                    if (parentActivity.Document.fieldbook.ActiveLineworks.Count > 0)
                    {
                        parentActivity.CurrentLineWork = lineWorkList[0];
                        adapter.SetChecked(0, false);
                    }
                    else
                    {
                        parentActivity.Document.fieldbook.CurrentLineWork = null;
                        parentActivity.CurrentLineWork = null;
                    }
                    adapter.NotifyDataSetChanged();

                    // Only the active tab flags the drawing for regeneration and refreshes both
                    // tabs.
                    if (active == true)
                    {
                        parentActivity.RegenerationRequired = true;                        
                        parentActivity.FirstTabFragment.UpdateEmptyState();
                        parentActivity.SecondTabFragment.RefreshLineWorks();
                    }
                }
			}
		}

		/// <summary>
		/// On Yes, calls Reset2 on the chosen polyline, saves it, updates the fieldbook's last
		/// point and flags the drawing for regeneration.
		/// </summary>
		void doDeleteNewPoint(MIRITIA.Messages.DialogButton button)
		{
			if (button == MIRITIA.Messages.DialogButton.Yes) 
			{
				int pos = (int)popup.Tag;
				TLinework lwp = lineWorkList[pos];

				if(lwp != null && lwp.Polyline != null && lwp.Polyline.Vertices.Count > 0)
				{ 
					lwp.Polyline.Reset2();
					lwp.Polyline.Save(parentActivity.Document.Database);

                    parentActivity.Document.fieldbook.UpdateLastPoint(lwp);

                    parentActivity.RegenerationRequired = true;

					adapter.NotifyDataSetChanged();
				}
			}
		}

		/// <summary>
		/// On Yes, opens a second dialog asking whether the polyline's points should go too; its
		/// answer, whatever it is, reaches doDeletePolylineConfirmed.
		/// </summary>
		void doDeletePolyline(MIRITIA.Messages.DialogButton button)
		{
			if (button == MIRITIA.Messages.DialogButton.Yes)
			{
				MIRITIA.Messages.MessageWarningYesNo(this.parentActivity, parentActivity.Labels[895], parentActivity.Labels[311], new MIRITIA.Messages.MessageProc(doDeletePolylineConfirmed));
			}
		}

		/// <summary>
		/// Runs for any answer to the second dialog: the polyline is always deleted, and its points
		/// are deleted only on Yes.
		/// </summary>
		void doDeletePolylineConfirmed(MIRITIA.Messages.DialogButton button)
		{
			// Example: Yes sets deletePoints to true and every found vertex point is removed; any
			// other button keeps the points and removes only the polyline.
			bool deletePoints = button == MIRITIA.Messages.DialogButton.Yes;

			int pos = (int)popup.Tag;
			TLinework lwp = lineWorkList[pos];

			if(lwp != null)
			{
                if (lwp.Polyline != null)
                {
                    // The polyline row goes from the database first; its Vertices are still read
                    // below to find the points.
                    lwp.Polyline.Delete(parentActivity.Document.Database);

                    // delete points
                    if (deletePoints && (!lwp.Polyline.SavesVerticesSeparately))
					{
						// Out parameters filled by the point and measurement lookups in the loop.
						TTopoPoint p;

						FieldbookBase measure;

						foreach (Surveying.PointRecord fbitem in lwp.Polyline.Vertices)
						{
							// Each vertex's Code is used as the point id; vertices with no
							// matching point are skipped.
							int index = parentActivity.Document.Survey.FindPointByID(fbitem.Code, out p);
                            if (p != null)
							{
                                // When a measurement produced this point, its Deleted flag is set
                                // to false and it is saved through its concrete type; measurements
                                // of other types get the flag set but are not saved here.
                                if (parentActivity.Document.Survey.FindMeasureToPointByName(p.PointName, out measure))
                                {
                                    measure.Deleted = false;
                                    if (measure is FieldbookMeasureGPS)
                                    {
                                        ((FieldbookMeasureGPS)measure).Save(parentActivity.Document.Database);
                                    }
                                    else if (measure is FieldbookMeasureTPS)
                                    {
                                        ((FieldbookMeasureTPS)measure).Save(parentActivity.Document.Database);
                                    }
                                    else if (measure is FieldbookMeasureGPSDistDist)
                                    {
                                        ((FieldbookMeasureGPSDistDist)measure).Save(parentActivity.Document.Database);
                                    }
                                    else if (measure is FieldbookMeasureGPSAlignOffset)
                                    {
                                        ((FieldbookMeasureGPSAlignOffset)measure).Save(parentActivity.Document.Database);
                                    }
                                }

                                // The point is removed from the database and then from the
                                // survey's point collection.
                                p.Delete(parentActivity.Document.Database);
                                parentActivity.Document.Survey.TopoPoints.RemoveItem((Surveying.CadEntity)p);
                            }
						}
					}

                    // Removes the polyline entity from the survey whether or not its points were
                    // removed.
                    bool result= parentActivity.Document.Survey.RemoveItem(lwp.Polyline);

                    // On the active tab the wrapper is removed first, and the current line work
                    // then moves to the first one left in the fieldbook.
                    if (active == true)
                    {
                        lineWorkList.Remove(lwp);

                        if (parentActivity.Document.fieldbook.CurrentLineWork == lwp)
                        {
                            parentActivity.CurrentLineWork = null;
                            parentActivity.Document.fieldbook.CurrentLineWork = null;
                        }

                        if (parentActivity.Document.fieldbook.ActiveLineworks.Count > 0)
                        {
                            parentActivity.CurrentLineWork = parentActivity.Document.fieldbook.ActiveLineworks[0];
                            adapter.SetChecked(0, false);
                        }
                        else
                        {
                            parentActivity.Document.fieldbook.CurrentLineWork = null;
                            parentActivity.CurrentLineWork = null;
                        }
                    }
					
					// On the active tab the wrapper was already removed above, so this returns
					// false; on the other tab this is where it leaves the list.
					bool b = lineWorkList.Remove(lwp);
					// Clears the row highlight, since the deleted row's position may now belong to
					// another line work.
					adapter.SetChecked(0, false);
                    adapter.NotifyDataSetChanged();

					parentActivity.RegenerationRequired = false;
					if(active == true)
					{
						parentActivity.FirstTabFragment.UpdateEmptyState();
					}
					else
					{
						parentActivity.SecondTabFragment.UpdateEmptyState();
					}
				}
			}
		}

        /// <summary>
        /// Finishes every line work on this list, then loads the template's line works for code
        /// into it and refreshes both tabs.
        /// </summary>
        internal void LoadTemplate(string code)
		{
            // Each doExpandAll call removes entry 0, so the loop walks the list from the front
            // until it is empty.
            while (lineWorkList.Count>0)
			{
				doExpandAll(0, false);
			}

			// Refreshing both tabs between the loop and the load lets the other tab pick up the
			// polylines just saved.
			RefreshLineWorks();
            parentActivity.SecondTabFragment.RefreshLineWorks();

            // The template fills lineWorkList in place, which on the active tab is the fieldbook's
            // list.
            parentActivity.Document.fieldbook.LoadLineworksTemplate(lineWorkList, code);
            RefreshLineWorks();
		}


        // An adapter is the link between a view that handles a list of items (ie listView)
        // and the list of datasets to be visualised
        internal class LineWorkAdapter : BaseAdapter<TLinework>
        {
            /// <summary>
            /// The host activity, used for inflating rows, reading labels and command state, and
            /// reaching both tab fragments.
            /// </summary>
            dlgLineWork activity;

            /// <summary>
            /// The list being shown; it is the same object the fragment holds until UpdateItems
            /// replaces it.
            /// </summary>
            List<TLinework> mTLineWorkList;

            /// <summary>
            /// True on the active tab; enables the command icons, their click handlers and the tick
            /// column.
            /// </summary>
            bool allowSelection;
            bool multipleChoice;

            /// <summary>
            /// Ticks used in multiple choice, keyed by row position.
            /// </summary>
            SparseBooleanArray checkBoxCheckArray;
            /// <summary>
            /// Row highlight used in single choice; SetChecked keeps at most one entry in it.
            /// </summary>
            SparseBooleanArray selectedCheckArray;

            /// <summary>
            /// The context parameter is not stored; inflation uses the activity's LayoutInflater.
            /// </summary>
            public LineWorkAdapter(dlgLineWork act, bool allowselection, Context context, List<TLinework> autolineworklist)
            {
                this.activity = act;
                this.mTLineWorkList = autolineworklist;

                this.allowSelection = allowselection;
                this.multipleChoice = false;

                this.selectedCheckArray = new SparseBooleanArray();
                this.checkBoxCheckArray = new SparseBooleanArray();
            }

            /// <summary>
            /// Ids are row positions, so they change when items are removed.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            public override TLinework this[int position]
            {
                get { return mTLineWorkList[position];  } 
            }

            public override int Count
            {
                get { return mTLineWorkList.Count; }
            }

            /// <summary>
            /// Swaps in a new list and redraws; the fragment must call this after replacing its own
            /// list or the adapter keeps showing the old one.
            /// </summary>
            internal void UpdateItems(List<TLinework> lst)
            {
                mTLineWorkList = lst;
                this.NotifyDataSetChanged();
            }

            /// <summary>
            /// Builds or reuses a row and binds it to the line work at position; click handlers are
            /// attached only when a row is created, so recycled rows keep theirs and resolve the
            /// row from the list view when clicked.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = convertView; // re-use an existing view, if one is available
                ItemViewHolder holder = null;

                LinearLayout item = null;
                if (view == null)
                {
                    if (MIRITIA.Core.Utils.IsTablet(activity))
                    {
                        item = (LinearLayout)activity.LayoutInflater.Inflate(Resource.Layout.lineworklist_item, parent, false);
                    }
                    else
                    {
                        // Non-tablet high-resolution screens get a separate row layout for
                        // landscape and for portrait; everything else uses the standard layout.
                        if (MIRITIA.Core.Utils.IsHighResolution(activity.Resources.DisplayMetrics))
                        {
                            if (MIRITIA.Core.Utils.IsLandscape(activity))
                            {
                                item = (LinearLayout)activity.LayoutInflater.Inflate(Resource.Layout.lineworklist_item_lowdensity_lanscape, parent, false);
                            }
                            else
                            {
                                item = (LinearLayout)activity.LayoutInflater.Inflate(Resource.Layout.lineworklist_item_lowdensity_portrait, parent, false);
                            }
                        }
                        else
                        { 
                            item = (LinearLayout)activity.LayoutInflater.Inflate(Resource.Layout.lineworklist_item, parent, false);
                        }
                    }
                    view = item;

                    holder = new ItemViewHolder();

                    holder.selectIcon = item.FindViewById<ImageView>(Resource.Id.imageViewLabelCheck);
                    holder.typeIcon = item.FindViewById<ImageView>(Resource.Id.imageViewType);
                    holder.statusIcon = item.FindViewById<ImageView>(Resource.Id.imageviewMulticodeType);
                    holder.removeIcon = item.FindViewById<ImageView>(Resource.Id.imageviewCheck);
                    holder.duplicateIcon = item.FindViewById<ImageView>(Resource.Id.imageviewUncheck);

                    holder.numberText = item.FindViewById<TextView>(Resource.Id.descriptionTextView);
                    holder.codeText = item.FindViewById<TextView>(Resource.Id.codeTextView);
                    holder.pointCountText = item.FindViewById<TextView>(Resource.Id.pointCountTextView);
                    holder.menuButton = item.FindViewById<ImageButton>(Resource.Id.popupButton);

                    // On the active tab all icon handlers are attached once; whether a click does
                    // anything is controlled through Clickable and the checks inside each handler.
                    if(allowSelection == true)
                    { 
                        holder.menuButton.Click += OnMenuButtonClick;

                        if(activity.IsLineworksCommandActive == true)
                        {
                            holder.removeIcon.Visibility = ViewStates.Visible;
                            holder.duplicateIcon.Visibility = ViewStates.Visible;
                        }
                        else
                        { 
                            holder.removeIcon.Visibility = ViewStates.Gone;
                            holder.duplicateIcon.Visibility = ViewStates.Gone;
                        }

                        // In multiple choice every row icon is made unclickable so taps reach the
                        // row instead; remove, duplicate and menu also need a running command.
                        holder.typeIcon.Clickable = !multipleChoice;
                        holder.statusIcon.Clickable = !multipleChoice;
                        holder.removeIcon.Clickable = activity.IsLineworksCommandActive && !multipleChoice;
                        holder.duplicateIcon.Clickable = activity.IsLineworksCommandActive && !multipleChoice;
                        holder.menuButton.Clickable = activity.IsLineworksCommandActive && !multipleChoice;

                        holder.typeIcon.Click += OnTypeIconClick;
                        holder.statusIcon.Click += OnStatusIconClick;
                        holder.removeIcon.Click += OnRemoveIconClick;
                        holder.duplicateIcon.Click += OnDuplicateIconClick;
                    }
                    else
                    { 
                        // On the other tab the menu button is made unclickable and the command and
                        // status icons are hidden, so only a row tap opens the menu.
                        holder.menuButton.Clickable = false;
                        holder.selectIcon.Visibility = ViewStates.Gone;
                        holder.removeIcon.Visibility = ViewStates.Gone;
                        holder.duplicateIcon.Visibility = ViewStates.Gone;
                        holder.statusIcon.Visibility = ViewStates.Gone;
                    }

                    // The holder is stored in the view's Tag so a recycled row can skip the
                    // FindViewById lookups.
                    view.Tag = holder;
                }
                else 
                {
                    view = convertView;
                    holder = (ItemViewHolder)view.Tag;
                }


                // Position must be within the current list; the holder is always set by this
                // point, new or reused.
                TLinework wl = mTLineWorkList[position];

                if (holder != null) 
                {
                    // The type icon combines two facts: whether any point exists yet and whether
                    // the line work is expandable, giving four images.
                    if (wl.PointCount == 0) 
                    { 
                        if(wl.Type == LineworkType.EXPANDABLE)
                        {
                            holder.typeIcon.SetImageResource(Resource.Drawable.newexpanded);
                        }
                        else
                        { 
                            holder.typeIcon.SetImageResource(Resource.Drawable.new_line);
                        }
                    }
                    else 
                    {			
                        if(wl.Type == LineworkType.EXPANDABLE)
                        { 
                            holder.typeIcon.SetImageResource(Resource.Drawable.expanded);
                        }
                        else
                        { 
                            holder.typeIcon.SetImageResource(Resource.Drawable.old_line);
                        }
                    }

                    // A status of 0 shows the available image for the line work's type; any other
                    // value shows the has-to-draw image for that type.
                    if (wl.status == 0)
                    {
                        if(wl.Type == LineworkType.EXPANDABLE)
                        { 
                            holder.statusIcon.SetImageResource(Resource.Drawable.expandedavaliable);
                        }
                        else
                        { 
                            holder.statusIcon.SetImageResource(Resource.Drawable.availableline);
                        }
                    }
                    else
                    {
                        if(wl.Type == LineworkType.EXPANDABLE)
                        { 
                            holder.statusIcon.SetImageResource(Resource.Drawable.expanded_hastodraw_closedline);
                        }
                        else
                        { 
                            holder.statusIcon.SetImageResource(Resource.Drawable.vectorline);
                        }
                    }

                    // The row shows a string-table prefix followed by the line work number, its
                    // code and a labelled point count.
                    holder.numberText.Text = Surveying.StringTable.GetString2(2192) + wl.Number;
                    holder.codeText.Text = wl.Code;
                    holder.pointCountText.Text = activity.Labels[602] + ": " + wl.PointCount;

                    // Clickability and visibility are refreshed on every bind, because a command
                    // may have started or ended since the row was created.
                    if (allowSelection == true)
                    {
                        holder.removeIcon.Clickable = activity.IsLineworksCommandActive && !multipleChoice;
                        holder.duplicateIcon.Clickable = activity.IsLineworksCommandActive && !multipleChoice;
                        holder.menuButton.Clickable = activity.IsLineworksCommandActive && !multipleChoice;
                        holder.typeIcon.Clickable = !multipleChoice;
                        holder.statusIcon.Clickable = !multipleChoice;

                        if (activity.IsLineworksCommandActive == true)
                        {
                            holder.removeIcon.Visibility = ViewStates.Visible;
                            holder.duplicateIcon.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            holder.removeIcon.Visibility = ViewStates.Gone;
                            holder.duplicateIcon.Visibility = ViewStates.Gone;
                        }
                    }

                    // Multiple choice shows ticks and highlight from checkBoxCheckArray; single
                    // choice ticks the activity's current line work and highlights from
                    // selectedCheckArray, so tick and highlight can differ.
                    if (this.multipleChoice == true)
                    {
                        if (this.checkBoxCheckArray != null && this.checkBoxCheckArray.Get(position))
                        {
                            view.SetBackgroundResource(Resource.Color.xpad_state_pressed_bkgr);
                            holder.selectIcon.SetImageResource(Resource.Drawable.xpad_secondary_check_selected);
                        }
                        else
                        {
                            view.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);
                            holder.selectIcon.SetImageResource(Resource.Drawable.xpad_secondary_check_unselected);
                        }
                    }
                    else
                    {
                        if (activity.CurrentLineWork == wl)
                        {
                            holder.selectIcon.SetImageResource(Resource.Drawable.xpad_secondary_check_selected);
                        }
                        else
                        {
                            holder.selectIcon.SetImageResource(Resource.Drawable.xpad_secondary_check_unselected);
                        }

                        if (this.selectedCheckArray != null && this.selectedCheckArray.Get(position))
                        {
                            view.SetBackgroundResource(Resource.Color.xpad_state_pressed_bkgr);
                        }
                        else
                        {
                            view.SetBackgroundResource(Resource.Color.xpad_normal_bkgr);
                        }
                    }
                }

                return view;
            }

            /// <summary>
            /// Marks the clicked row's line work expandable while a command is active or paused,
            /// then redraws it.
            /// </summary>
            private void OnTypeIconClick(object sender, EventArgs e)
            {
                if (activity.IsLineworksCommandActive == true || activity.Document.fieldbook.LineworksActiveCommand.IsPause)
                {
                    View vParent = ((View)sender).Parent as View;

                    // The position is looked up in the first tab's list view, the one whose rows
                    // have this handler attached.
                    int listViewPosition = activity.FirstTabFragment.listview.GetPositionForView(vParent);
                    mTLineWorkList[listViewPosition].Type = LineworkType.EXPANDABLE;

                    this.NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Marks the clicked row's line work not expandable under the same conditions as the
            /// type icon.
            /// </summary>
            private void OnStatusIconClick(object sender, EventArgs e)
            {
                if (activity.IsLineworksCommandActive == true || activity.Document.fieldbook.LineworksActiveCommand.IsPause)
                {
                    View vParent = ((View)sender).Parent as View;

                    int listViewPosition = activity.FirstTabFragment.listview.GetPositionForView(vParent);
                    mTLineWorkList[listViewPosition].Type = LineworkType.NOT_EXPANDABLE;

                    this.NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Finishes the clicked line work through the first tab's doExpandAll, only while a
            /// command runs in single choice.
            /// </summary>
            private void OnRemoveIconClick(object sender, EventArgs e)
            {
                if (activity.IsLineworksCommandActive == true && !multipleChoice)
                {
                    View vParent = ((View)sender).Parent as View;

                    int listViewPosition = activity.FirstTabFragment.listview.GetPositionForView(vParent);
                    activity.FirstTabFragment.doExpandAll(listViewPosition, true);
                }
            }

            /// <summary>
            /// Duplicates the clicked line work through the first tab, only while a command runs in
            /// single choice.
            /// </summary>
            private void OnDuplicateIconClick(object sender, EventArgs e)
            {
                if (activity.IsLineworksCommandActive == true && !multipleChoice)
                {
                    View vParent = ((View)sender).Parent as View;

                    int listViewPosition = activity.FirstTabFragment.listview.GetPositionForView(vParent);
                    activity.FirstTabFragment.doCopyLineWork(listViewPosition);
                }
            }

            /// <summary>
            /// Highlights the clicked row alone and opens its popup on the tab that owns this
            /// adapter.
            /// </summary>
            private void OnMenuButtonClick(object sender, EventArgs e)
            {
                View vParent = ((View)sender).Parent as View;

                // On the active tab the menu works only while a command runs in single choice; on
                // the other tab it always works.
                if (allowSelection)
                {
                    if (activity.IsLineworksCommandActive == true && !multipleChoice)
                    {
                        int listViewPosition = activity.FirstTabFragment.listview.GetPositionForView(vParent);
                        ClearSelection();
                        SetChecked(listViewPosition, true);
                        activity.FirstTabFragment.ShowItemMenu(sender, listViewPosition);
                    }
                }
                else
                {
                    // The position comes from the second tab's list view, since that tab's adapter
                    // has allowSelection false.
                    int listViewPosition = activity.SecondTabFragment.listview.GetPositionForView(vParent);
                    ClearSelection();
                    SetChecked(listViewPosition, true);
                    activity.SecondTabFragment.ShowItemMenu(sender, listViewPosition);
                }
            }

            /// <summary>
            /// Drops the single-choice highlight; multiple-choice ticks are left as they are.
            /// </summary>
            internal void ClearSelection()
            {
                selectedCheckArray.Clear();
                this.NotifyDataSetChanged();
            }

            /// <summary>
            /// In multiple choice the tick at pos is flipped regardless of isChecked; in single
            /// choice every highlight is cleared and pos is set to isChecked. Example: single
            /// choice, SetChecked(3, true) leaves only row 3 highlighted, and SetChecked(0, false)
            /// leaves none.
            /// </summary>
            public void SetChecked(int pos, bool isChecked)
            {
                if (this.multipleChoice == true)
                {
                    bool b = this.checkBoxCheckArray.Get(pos);
                    this.checkBoxCheckArray.Put(pos,!b);
                }
                else
                {
                    this.selectedCheckArray.Clear();
                    this.selectedCheckArray.Put(pos,isChecked);
                }
                this.NotifyDataSetChanged();
            }

            internal bool IsSelectionMode
            {
                get
                {
                    return this.multipleChoice;
                }
            }

            /// <summary>
            /// Changing mode always clears the ticks, so switching multiple choice off and on
            /// starts with nothing ticked.
            /// </summary>
            internal void SetSelectionMode(bool mul)
            {
                this.checkBoxCheckArray.Clear();
                multipleChoice = mul;
                this.NotifyDataSetChanged();
            }

            /// <summary>
            /// Reads the multiple-choice tick; SparseBooleanArray returns false for a position that
            /// was never set.
            /// </summary>
            internal bool IsChecked(int pos)
            {
                return this.checkBoxCheckArray.Get(pos);
            }

            /// <summary>
            /// Reads the single-choice highlight; a position never set reads false.
            /// </summary>
            internal bool IsSelected(int pos)
            {
                return this.selectedCheckArray.Get(pos);
            }

            /// <summary>
            /// Derives from Java.Lang.Object so an instance can be stored in a view's Tag and read
            /// back on reuse.
            /// </summary>
            public class ItemViewHolder : Java.Lang.Object
            {
                public ImageView selectIcon;
                public ImageView typeIcon;
                public ImageView statusIcon;
                public ImageView removeIcon;
                public ImageView duplicateIcon;

                public TextView numberText;
                public TextView codeText;
                public TextView pointCountText;
                public ImageButton menuButton;
            }
        }
	}
}
