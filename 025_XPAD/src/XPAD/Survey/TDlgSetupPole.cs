/*
 * Android activity for editing pole settings: pole length, reflector number (1 to 3), reflector
 * distance and a plumb distance. OnCreate loads the stored pole list and picks its first entry for
 * editing, adding a default entry if the list is empty. It then fills the input panels from that
 * entry. On OK, SaveSettings validates the inputs, writes them back into the entry, saves the
 * whole list and returns the chosen reflector number to the caller. Cancel finishes with Canceled
 * and saves nothing.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.TPS;
using XPAD.Instruments;

namespace XPAD.Survey
{
	[Activity(Label = "DlgSetupPole")]
    public class TDlgSetupPole : BaseActivity,ToolBar.IOnBarListener
    {
        /// <summary>
        /// Bottom-bar positions match the order of the AddButton calls in InitComponents: Cancel is
        /// added first and OK second.
        /// </summary>
        private const short _BAR_BUTTON_CANCEL = 0;
        private const short _BAR_BUTTON_OK     = 1;

        private PanelLabelInput     FTStationName;
        private PanelDistanceInput  FTPoleLength;
        private PanelComboInput     FTReflector;
        private PanelDistanceInput  FTReflectorDist;
        private PanelDistanceInput  FTPlumbDist;
        private PolePanel           FPanelPole;

        private ArrayList   FTPoleList;
        /// <summary>
        /// This refers to an element of FTPoleList, not a copy, so editing it and then saving
        /// FTPoleList stores the changes.
        /// </summary>
        private TPoleSettings   FTPole;

        /// <summary>
        /// Indices used: 0 is the title and pole length caption, 1 and 3 are validation messages,
        /// 2, 4, 5 and 6 are captions, and 7 is the spinner title.
        /// </summary>
        string[]    CellLabels;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Must load before InitComponents, which indexes into these labels for captions.
            CellLabels = MIRITIA.LanguageManager.LoadStrings("DLG_POLE_SETUP");

            SetContentView(Resource.Layout.XP_DlgPoleSetup);

            FTPoleList = new System.Collections.ArrayList();

            InstrumentsProfiles.LoadPoleList(FTPoleList);

            // Only the first stored pole is edited. With an empty list, the new default pole
            // becomes the only entry that SavePoleList will write.
            if (FTPoleList.Count > 0)
            {
                this.FTPole = (MIRITIA.Instruments.TPS.TPoleSettings)FTPoleList[0];
            }
            else
            {
                this.FTPole = new TPoleSettings();
                FTPoleList.Add(FTPole);
            }

            // Runs after FTPole is set because it reads the pole's values into the controls.
            InitComponents();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                if (position == _BAR_BUTTON_CANCEL)
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
                else if (position == _BAR_BUTTON_OK)
                {
                    // If validation fails, a message is shown and the activity stays open.
                    if (SaveSettings())
                    {
                        Intent resultIntent = new Intent();
                        // FPanelPole.NReflector is updated by FTReflector_ItemSelected from the
                        // combo's selection.
                        resultIntent.PutExtra(AndroidStrings.RETURNED_POS1, FPanelPole.NReflector);
                        SetResult(Result.Ok, resultIntent);
                        Finish();
                    }
                }
            }
        }

        ///***********************************************************************
        /// PRIVATE METHODS
        ///***********************************************************************

        bool SaveSettings()
        {
            bool Result = false;

            // Pole length and reflector distance must be strictly positive. The plumb distance is
            // not checked here, so zero is accepted.
            if (FTPoleLength.EditComponent.Value <= 0.0)
            {
                Messages.MessageInformationOK(this, FTPoleLength.Caption, CellLabels[1]);
            }
            else if (FTReflectorDist.EditComponent.Value <= 0.0)
            {
                Messages.MessageInformationOK(this, FTReflectorDist.Caption, CellLabels[3]);
            }
            else
            {
                FTPole.PoleLength = FTPoleLength.EditComponent.Value;
                // The spinner position is 0-based and the reflector number is 1-based, so position
                // 2 becomes reflector 3.
                FTPole.NReflector = FTReflector.ComboComponent.SelectedItemPosition + 1;
                FTPole.ReflectorDist = FTReflectorDist.EditComponent.Value;
                // The plumb-distance field is stored in the pole's CalcTolerance property.
                FTPole.CalcTolerance = FTPlumbDist.EditComponent.Value;

                // The whole list is written back, so any other stored poles are saved unchanged.
                InstrumentsProfiles.SavePoleList(FTPoleList);

                Result = true;
            }

            return Result;
        }

        void InitComponents()
        {
            /// APP BAR
            AppBar.Title = CellLabels[0];
            /// BOTTOM BAR
            BottomBar.AddButton(Resource.Menu.BarCancel);
            BottomBar.AddButton(Resource.Menu.BarOk);

            // Registered after both buttons exist, so clicks on either position reach
            // OnBarItemClicked.
            BottomBar.RegisterBarListener(this);

            /// CONTROLS
            FTStationName   = FindViewById<PanelLabelInput>(Resource.Id.FTStationName);
            FTPoleLength    = FindViewById<PanelDistanceInput>(Resource.Id.FTPoleLength);
            // All three distance editors use the document's distance unit and decimal digits, and
            // have a minimum of 0.
            FTPoleLength.EditComponent.MinValue = 0.0;
            FTPoleLength.EditComponent.CheckMinValue = true;
            FTPoleLength.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            FTPoleLength.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            int ReflectorSelectIndex=0;
            // A reflector number of 0 or less, as in a fresh default pole, selects the first item.
            // Otherwise it maps back to 0-based, so reflector 2 gives index 1.
            if (FTPole.NReflector > 0)
            {
               ReflectorSelectIndex = FTPole.NReflector - 1; 
            }

            FTReflector      = FindViewById<PanelComboInput>(Resource.Id.FTReflector);
            FTReflector.ComboComponent.SetDialogStyle(Resource.Style.CustomDialog);
            // The handler is attached before SetSpinner fills the combo.
            FTReflector.ComboComponent.ItemSelected += FTReflector_ItemSelected;

            FTReflectorDist     = FindViewById<PanelDistanceInput>(Resource.Id.FTReflectorDist);
            FTReflectorDist.EditComponent.MinValue = 0.0;
            FTReflectorDist.EditComponent.CheckMinValue = true;
            FTReflectorDist.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            FTReflectorDist.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            FTPlumbDist     = FindViewById<PanelDistanceInput>(Resource.Id.FTPlumbDist);
            FTPlumbDist.EditComponent.MinValue = 0.0;
            FTPlumbDist.EditComponent.CheckMinValue = true;
            FTPlumbDist.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            FTPlumbDist.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            
            FPanelPole  = FindViewById<PolePanel>(Resource.Id.XP_PanelPole);
            
            /// CAPTION
            FTStationName.Caption = CellLabels[5];
            FTPoleLength.Caption = CellLabels[0];
            FTReflector.Caption = CellLabels[6];
            FTReflectorDist.Caption = CellLabels[2];
            FTPlumbDist.Caption = CellLabels[4];
            
            /// VALUES
            FTPoleLength.EditComponent.Value = FTPole.PoleLength;
            // Reflector_GetList fills this list and passes the same instance to SetSpinner.
            System.Collections.ArrayList ReflectorList = new System.Collections.ArrayList();
            FTReflector.ComboComponent.SetSpinner(CellLabels[7], Reflector_GetList(ReflectorList), ReflectorSelectIndex);
            FTReflectorDist.EditComponent.Value = FTPole.ReflectorDist;
            FTPlumbDist.EditComponent.Value = FTPole.CalcTolerance;
        }
        
        /// <summary>
        /// Clears the given list, fills it with the strings "1", "2" and "3", and returns that same
        /// instance.
        /// </summary>
        ArrayList Reflector_GetList(ArrayList ReflectorProfiles)
        {
            ReflectorProfiles.Clear();

            for (int Index = 1; Index <= 3; Index = Index + 1)
            {
                ReflectorProfiles.Add(Index.ToString());
            }


            return ReflectorProfiles;
        }

        private void FTReflector_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Uses the same 0-based to 1-based mapping as SaveSettings, so the pole panel shows
            // the reflector number that OK will store.
            FPanelPole.NReflector = FTReflector.ComboComponent.SelectedItemPosition + 1;
        }
    }    
}
