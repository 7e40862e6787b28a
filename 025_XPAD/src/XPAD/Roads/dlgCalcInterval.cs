/*
 * Lets the user split an axis's length into a chosen number of equal steps and hands back the
 * resulting interval. OnCreate reads the axis index and a previous stakeout interval from the
 * intent. It shows the axis length read-only and derives a starting step count. The interval field
 * always shows length divided by steps, and the text watcher recomputes it when the step count
 * changes. OK returns that interval under the same extra key it was read from; Cancel returns no
 * data.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using XPAD.Roads;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Roads
{
    [Activity(Label = "dlgCalcInterval")]
    public class dlgCalcInterval : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        public const string PARAM_AXIS_INDEX = "__axisIndex";
        public const string PARAM_ROAD_STAKEOUT_INTERVAL = "_roadStakeoutInterval";
        private const int BUTTON_CANCEL = 0;
        private const int BUTTON_OK = 1;
        public TAxis m_Axis;
        private int m_axisIndex;
        public CommandLineInvoker m_doc;
        private PanelDistanceInput m_intervalPanel;
        private PanelIntegerInput m_steps;
        private PanelDistanceInput m_panelInterval;
        private double m_roadStakeoutInterval;

        private string[] CellLabels;
        public dlgCalcInterval() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.dlg_road_calc_interval);           
            CellLabels = LanguageManager.LoadStrings("strings_road");
            BottomBar.AddButton(BottomBarButton.Cancel, Surveying.StringTable.GetString(0x5381));
            BottomBar.AddButton(BottomBarButton.OK, Surveying.StringTable.GetString(0x5500));
            BottomBar.AddButton((BottomBarButton) Resource.Id.btnTools, Resource.Drawable.tools_32x32);
            BottomBar.RegisterBarListener(this);
            AppBar.Title = CellLabels[0x5465];
            m_doc = MainActivity.AppActivity.Document;

            m_axisIndex = this.Intent.GetIntExtra(PARAM_AXIS_INDEX, 0);
            // A missing extra falls back to a 10.0 interval, which then yields the starting step
            // count.
            m_roadStakeoutInterval = Intent.GetDoubleExtra(PARAM_ROAD_STAKEOUT_INTERVAL, 10.0);

            // With no index extra the first axis of the document is used.
            m_Axis = (TAxis)m_doc.Axis[m_axisIndex];
            m_intervalPanel = FindViewById<PanelDistanceInput>(Resource.Id.panelInterval);
            m_steps = FindViewById<PanelIntegerInput>(Resource.Id.panelIntervalSteps);
            m_panelInterval = FindViewById<PanelDistanceInput>(Resource.Id.panelStakedInterval);
            m_intervalPanel.EditComponent.Value = m_Axis.Length;
            m_intervalPanel.EditComponent.Enabled = false;
            m_steps.EditComponent.AfterTextChanged += TextWatcher_TextChanged;
            m_panelInterval.EditComponent.Enabled = false;

            // Only intervals above 1 derive the step count from the axis; smaller or zero
            // intervals fall back to 10 steps, which also avoids dividing by zero.
            if (m_roadStakeoutInterval > 01)
            {
                // The cast truncates, e.g. length 105 with interval 10 gives 10 steps.
                m_steps.EditComponent.Value = (int)(m_Axis.Length / m_roadStakeoutInterval);
            } else
            {
                m_steps.EditComponent.Value = 10;
            }
            // Guards the division below; the cast again truncates, e.g. 105 / 10 steps shows 10.
            if (m_steps.EditComponent.Value > 0)
                m_panelInterval.EditComponent.Value = (int)(m_Axis.Length / m_steps.EditComponent.Value);
        }





        private void TextWatcher_TextChanged(object sender, EventArgs e)
        {
            if (m_steps.EditComponent.Value > 0)
            {
                m_panelInterval.EditComponent.Value = (int) (m_Axis.Length / m_steps.EditComponent.Value);
            } else
            {
                // A step count of zero or less clears the interval instead of dividing by it.
                m_panelInterval.EditComponent.Text = "";    
                }
        }      

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks from this dialog's bottom bar are handled.
            if (sender != BottomBar)
                return;
            // Positions follow the AddButton order in OnCreate; any other position, such as the
            // tools button, does nothing.
            switch (position)
            {
                case 0:  //cancel
                    SetResult(Result.Canceled); 
                    Finish();
                    return;
                case 1:  //ok                   
                    var outIntent = (new Intent()).PutExtra(PARAM_ROAD_STAKEOUT_INTERVAL, m_panelInterval.EditComponent.Value);
                    SetResult(Result.Ok, outIntent);
                    Finish();
                    return;

            }
        }
    }
}
