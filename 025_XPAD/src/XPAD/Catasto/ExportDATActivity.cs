/*
 * Runs a three-page wizard that turns the survey's fieldbook into a list of measures for preview
 * and sharing as a file. The pager cannot be swiped, so the bottom-bar buttons change pages
 * through the indicator: leaving the first page loads non-deleted measures into SelectedMeasures,
 * leaving the second page checks base stations, 3D state and the chosen topo point, and entering
 * the third page fills the preview. The internal builders share OutputMeasures, StationTallies and
 * StationNameMappings: BuildExportMeasures and CreateMeasuresFromTopoPoints fill OutputMeasures,
 * and BuildStationTallies numbers stations and points, which ResolveUniqueName depends on. Sharing
 * writes the preview rows to a temporary file next to the document, and OnDestroy deletes that
 * file.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using XPAD.Survey;
using Surveying;
using AAdvanceViewPager = MIRITIA.Components.UI.AdvanceViewPager;
using Context = Android.Content.Context;

namespace XPAD.Catasto
{
	[Activity(Label = "ExportDAT")]
	public class ExportDATActivity : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// A result under this code, with Ok, makes OnActivityResult rebuild SelectedMeasures
        /// through LoadNewMeasList.
        /// </summary>
        private const short requestSendMail_1 = 100;
        /// <summary>
        /// Sent to the share screen; an Ok result closes this activity.
        /// </summary>
        internal const short RequestSaveFile = 101;
        /// <summary>
        /// Sent to DatiStatisticiActivity: Ok writes the protocol into page one, Canceled closes
        /// the export.
        /// </summary>
        internal const short RequestFinish = 102;
        // Page one's job picker (the DOCFA measures) hands its result back under the code whose
        // result loads the picked measures.
        internal const short CALLING_ACTIVITY_PAGE1_FRAGMENT = requestSendMail_1;
        /// <summary>
        /// Page indices match the positions handled by TabPageAdapter.GetItem and the three entries
        /// of PageTitles.
        /// </summary>
        protected const short PAGES_PARAM = 0;
        protected const short PAGES_OPZGPS = 1;
        protected const short PAGES_PREVIEW = 2;

        /// <summary>
        /// Button positions follow the order in which init adds the buttons. OnBarItemClicked maps
        /// position 0 to a step back, 1 to the statistics screen, 2 to validating and stepping
        /// forward, and 3 to sharing the file.
        /// </summary>
        private const short BTN_OK = 0;
        private const short BTN_REFRESH = 1;
        private const short BTN_MAIL = 2;
        private const short BTN_NEXT = 3;

        /// <summary>
        /// Its length is the adapter's page count, so a new page also needs a new entry here.
        /// </summary>
        internal string[] PageTitles;
        internal CommandLineInvoker Document;
        internal ExportDAT_Page1Fragment FragmentPage1;
        internal ExportDAT_Page2Fragment FragmentPage2;
        internal ExportDAT_Page3Fragment FragmentPage3;
        internal String ShareSubject;
        /// <summary>
        /// Set only in init: it is true when the province is ".MO" and ExportDatHaveZoccoli is
        /// non-zero. In every other case it stays false.
        /// </summary>
        internal bool IsSpecialProvince;
        internal bool IsPendingExport;
        /// <summary>
        /// At 0, LoadMeasList rebuilds SelectedMeasures from the fieldbook. LoadNewMeasList sets
        /// any other value, and then LoadMeasList keeps the current selection.
        /// </summary>
        internal ExportDAT.DataType TempListState;
        /// <summary>
        /// Holds the fieldbook entries themselves. OutputMeasures holds copies made with Assign, or
        /// measures built here, so renaming and covariance changes touch only the copies.
        /// </summary>
        internal ArrayList SelectedMeasures;
        internal ArrayList OutputMeasures;
        /// <summary>
        /// Pairs each original station or point name with the number string that replaces it on
        /// export.
        /// </summary>
        internal ArrayList StationNameMappings;
        /// <summary>
        /// ReportLayout objects used as counters: Title is the station name, Columns counts its
        /// measures, and Rows holds the last number given out for its points.
        /// </summary>
        internal ArrayList StationTallies;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ExportDATView);

            // Must be set before init, because init reads the survey's statistical data and
            // configuration.
            Document = MainActivity.AppActivity.Document;
            init();
            if (!Document.Survey.DatiStatistici.IsSaved)
            {
				// When the statistical data is unsaved, the user is warned, and dismissing the
				// warning opens the statistics screen. The last argument passes the
				// ShowMessageInfo setting.
				MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString(20992), StringTable.GetString(20993) + Common.CR + StringTable.GetString(20994), (MIRITIA.Messages.DialogButton ca) =>
				{
					StartStatisticheDatiActivity(ca);
				}, (Document.configuration.ShowMessageInfo));
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Same path OnBtn_SendFile writes to: the document's folder joined with the fixed
            // temporary file name.
            String tempFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Document.FilePath), CommandLineInvoker.filetempNamePSV);
            if (System.IO.File.Exists(tempFile)) System.IO.File.Delete(tempFile);

            // Disposes only the fragments the adapter actually created.
            if (FragmentPage1 != null) FragmentPage1.Dispose();
            if (FragmentPage2 != null) FragmentPage2.Dispose();
            if (FragmentPage3 != null) FragmentPage3.Dispose();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Page three is not paused here; only the two input pages are.
            if (FragmentPage1 != null) FragmentPage1.OnPause();
            if (FragmentPage2 != null) FragmentPage2.OnPause();
        }
	    
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only the bottom bar is handled; clicks on any other toolbar are ignored.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BTN_OK:
						// OnBtn_Forward moves back one page, or closes the activity on the first
						// page.
						OnBtn_Forward();
                        break;

                    case BTN_REFRESH:
						// No dialog button applies here, so a default value is passed.
						StartStatisticheDatiActivity(default(MIRITIA.Messages.DialogButton));
                        break;

                    case BTN_MAIL:
                        // OnBtn_Backward validates the current page and then moves forward.
                        OnBtn_Backward();
                        break;

                    case BTN_NEXT:
                        OnBtn_SendFile();
                        break;
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == RequestFinish)
            {
                // The protocol field gets the year minus 2000 followed by Protocollo, with no
                // padding. A year 23 past 2000 with protocol P gives 23 then P; a year 5 past 2000
                // gives a single digit 5.
                if (resultCode == Result.Ok)
                {
                    ((TextView)FragmentPage1.ProtocolInput.EditComponent).Text = (Document.Survey.DatiStatistici.Date.Year - 2000).ToString() + Document.Survey.DatiStatistici.Protocollo;
                }
                else if (resultCode == Result.Canceled)
                {
                    // Leaving the statistics screen without confirming ends the whole export.
                    Finish();
                }
            }
            else if (requestCode == requestSendMail_1)
            {
                if (resultCode == Result.Ok)
                {
                    LoadNewMeasList();
                }
            }
            else if (requestCode == RequestSaveFile)
            {
                if (resultCode == Result.Ok)
                {
                    Finish();
                }
            }
        }

        private void init()
        {
            // Same string id as the title of the unsaved-statistics warning.
            AppBar.Title = StringTable.GetString(20992);
            // One title a page (parameters, GPS options, preview); nothing in the source gives
            // their texts, so they are empty.
            PageTitles = new string[] { "", "", "" };
            // The buttons are added in BTN_ order: OK at 0, the image button at 1 (BTN_REFRESH,
            // hidden at first with Gone), mail at 2, Next at 3.
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButtonWithImage(Resource.Drawable.icon48_complete, StringTable.GetString(26996));
            BottomBar.AddButton(Resource.Drawable.ico_mail_48x48);
            BottomBar.AddButton(BottomBarButton.Next);
            ((ToolBar)BottomBar).SetButtonVisibility(BTN_REFRESH, ViewStates.Gone);

            ((ToolBar)BottomBar).RegisterBarListener(this);

            // Starts in the state where LoadMeasList rebuilds the selection from the fieldbook.
            TempListState = 0;
            SelectedMeasures = new ArrayList();
            OutputMeasures = new ArrayList();
            StationNameMappings = new ArrayList();
            StationTallies = new ArrayList();

            DatiStatistici datiStat = Document.Survey.DatiStatistici;
            // The province is upper-cased, so ".mo" also matches; Provincia must not be null.
            if (datiStat.Provincia.ToUpper() == ".MO")
            {
                IsSpecialProvince = Document.configuration.ExportDatHaveZoccoli != 0;
            }

            // Runs last, so fragments created by the adapter find the lists already allocated.
            populateData();
        }

		private void StartStatisticheDatiActivity(MIRITIA.Messages.DialogButton button)
		{
			// richiama DatiStatisticiActivity
			Intent intent = new Intent(this, typeof(DatiStatisticiActivity));
			// The outcome comes back to OnActivityResult under RequestFinish.
			this.StartActivityForResult(intent, RequestFinish);
		}

        /// <summary>
        /// This returns false as soon as one GPS measure lacks the 3D state bit (MGPSSTATE_3D). It
        /// returns true when there are no GPS measures at all.
        /// </summary>
        private bool AltitudeExistOnlyOnGPS()
        {
            // Measures that are not GPS are skipped. A list of TPS, 3D GPS and non-3D GPS gives
            // false; a list with only TPS measures gives true.
            bool bRet = true;

            foreach (Object fbmeas in SelectedMeasures)
            {
                if (fbmeas is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS fbgps = (FieldbookMeasureGPS)fbmeas;

                    // The state is masked with the 3D bit. A result of 0 means it is not set.
                    if ((fbgps.State & MeasureGPSState.MGPSSTATE_3D) == 0)
                    {
                        bRet = false;
                        break;
                    }
                }
            }

            return (bRet);
        }


        /// <summary>
        /// Returns false when two GPS measures name the same base but SamePosition says their base
        /// positions differ. It compares each GPS measure with every earlier one, so n measures
        /// take up to n(n-1)/2 comparisons.
        /// </summary>
        private bool CheckForTheSamePointName()
        {
            bool bRet = true;

            // The loop stops at 1 because index 0 has no earlier entry to compare against.
            for (int i = SelectedMeasures.Count - 1; i > 0; i--)
            {
                if (((CadEntity)SelectedMeasures[i]) is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS gps0 = (FieldbookMeasureGPS)SelectedMeasures[i];

                    for (int f = i - 1; f >= 0; f--)
                    {
                        if (((CadEntity)SelectedMeasures[f]) is FieldbookMeasureGPS)
                        {
                            FieldbookMeasureGPS gps1 = (FieldbookMeasureGPS)SelectedMeasures[f];

                            // Bases with different names are never compared, even when they stand
                            // at the same position.
                            if (gps0.BaseName == gps1.BaseName)
                            {
                                // controllo se le basi sono su due posizioni nello spazio diverse
                                if (gps0.BaseGPSPos.SamePosition(gps1.BaseGPSPos) == false)
                                {
                                    bRet = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Ends the outer loop once the inner loop finds a conflict.
                if (bRet == false) break;
            }

            return (bRet);
        }

        private void LoadMeasList()
        {
            // Any non-zero state keeps the selection that was already loaded, for example measures
            // picked through page one.
            if (TempListState == 0)
            {
                // The fieldbook is walked from its last entry down, so SelectedMeasures ends up in
                // reverse fieldbook order.
                SelectedMeasures.Clear();

                // recupera l'elenco delle misure non eliminate
                for (int fbi = Document.Survey.Fieldbook.Count - 1; fbi >= 0; fbi--)
                {
                    CadEntity curr = Document.Survey.Fieldbook[fbi];

                    // Only these four measure kinds are taken. Deleted ones and every other entity
                    // are skipped.
                    if (curr is FieldbookMeasureTPS)
                    {
                        FieldbookMeasureTPS TPSmeas = (FieldbookMeasureTPS)curr;
                        if (!TPSmeas.Deleted)
                            SelectedMeasures.Add(TPSmeas);
                    }
                    else if (curr is FieldbookMeasureGPS)
                    {
                        FieldbookMeasureGPS GPSmeas = (FieldbookMeasureGPS)curr;
                        if (!GPSmeas.Deleted)
                            SelectedMeasures.Add(GPSmeas);
                    }
                    else if (curr is FieldbookMeasureGPSDistDist)
                    {
                        FieldbookMeasureGPSDistDist GPSdistdistMeas = (FieldbookMeasureGPSDistDist)curr;
                        if (!GPSdistdistMeas.Deleted)
                            SelectedMeasures.Add((FieldbookMeasureGPSDistDist)curr);
                    }
                    else if (curr is FieldbookMeasureGPSAlignOffset)
                    {
                        FieldbookMeasureGPSAlignOffset GPSoffsetMeas = (FieldbookMeasureGPSAlignOffset)curr;
                        if (!GPSoffsetMeas.Deleted)
                            SelectedMeasures.Add((FieldbookMeasureGPSAlignOffset)curr);
                    }
                }
            }
        }

        private void LoadNewMeasList()
        {
            // Cleared before anything else, so the selection is empty even when there is no
            // temporary list.
            SelectedMeasures.Clear();

            //Get measures from template
            if (Document.Survey.TempMeasList != null)
            {
                FieldbookBase measure;
                for (Int32 index = 0; index < Document.Survey.TempMeasList.Count; index++)
                {
                    // Each entry must be a FieldbookBase; the Deleted read needs a non-null value.
                    measure = Document.Survey.TempMeasList[index] as FieldbookBase;

                    if (!measure.Deleted)
                        SelectedMeasures.Add(measure);
                }
                //Clear TempMeasList
                Document.Survey.TempMeasList.Clear();

                if (SelectedMeasures.Count > 0)
                {
                    // The label shows a space then the count, for example " 12". With zero
                    // measures the label is left as it was.
                    FragmentPage1.CountLabel.Text = Common.SP + SelectedMeasures.Count.ToString();
                    FragmentPage1.CountLabel.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                // With a non-zero state, LoadMeasList keeps the now empty selection instead of
                // reading the fieldbook.
                TempListState = (ExportDAT.DataType)2;
                return;
            }
        }

        /// <summary>
        /// Points every GPS measure in OutputMeasures at the given base. Because OutputMeasures
        /// holds copies, the fieldbook entries are unchanged; GPS measures built from offsets are
        /// rewritten as well.
        /// </summary>
        internal void UpdateBaseStation(string pBasestationName , GPSPosition pBaseGPSPos, XYZPoint pBasePos)
        {
            CadEntity fbmeas;

            for (int fbi = 0; fbi < OutputMeasures.Count; fbi++)
            {
                fbmeas = (CadEntity)OutputMeasures[fbi];

                if (fbmeas is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS fbgps = (FieldbookMeasureGPS)fbmeas;

                    fbgps.BaseName = pBasestationName;
                    fbgps.BaseGPSPos = pBaseGPSPos;
                    fbgps.BasePos = pBasePos;

                    // All six covariance terms are overwritten with double.MinValue.
                    fbgps.CovXX = (double.MinValue);
                    fbgps.CovXY = (double.MinValue);
                    fbgps.CovXZ = (double.MinValue);
                    fbgps.CovYY = (double.MinValue);
                    fbgps.CovYZ = (double.MinValue);
                    fbgps.CovZZ = (double.MinValue);

                }
            }

        }

        /// <summary>
        /// Appends to OutputMeasures without clearing it, so calling it again on a filled list adds
        /// every measure a second time.
        /// </summary>
        internal void BuildExportMeasures()
        {
            // copia le misure selezionate nell'elenco di export
            FieldbookMeasureTPS newTPSmeas = null;
            FieldbookMeasureGPS newGPSmeas = null;
            FieldbookMeasureGPSDistDist newGPSdistdistMeas = null;
            FieldbookMeasureGPSAlignOffset newGPSoffsetMeas = null;

            // True only when the fourth switch is both enabled and checked. In that case no point
            // names are recorded and the removal pass finds nothing to drop.
            bool bUsaDISTO = (FragmentPage2.FourthSwitchInput.SwitchComponent.Enabled && FragmentPage2.FourthSwitchInput.SwitchComponent.Checked);

            ArrayList offsetpoints = new ArrayList();  // elenco di punti offset esportati
            ArrayList measurepoints = new ArrayList();  // elenco di tutti i punti di misura gps e total

            // Keeps the order of SelectedMeasures; only a converted measure changes type in place.
            for (int fbi = 0; fbi < SelectedMeasures.Count; fbi++)
            {
                CadEntity curr = (CadEntity)SelectedMeasures[fbi];

                if (curr is FieldbookMeasureTPS)
                {
                    FieldbookMeasureTPS TPSmeas = (FieldbookMeasureTPS)curr;

                    newTPSmeas = new FieldbookMeasureTPS();
                    // Assign copies the measure, so later renaming leaves the fieldbook entry
                    // untouched.
                    newTPSmeas.Assign(TPSmeas);

                    OutputMeasures.Add(newTPSmeas);
                }
                else if (curr is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS GPSmeas = (FieldbookMeasureGPS)curr;

                    newGPSmeas = new FieldbookMeasureGPS();
                    newGPSmeas.Assign(GPSmeas);

                    OutputMeasures.Add(newGPSmeas);
                }
                else if (curr is FieldbookMeasureGPSAlignOffset)
                {
                    FieldbookMeasureGPSAlignOffset GPSoffsetMeas = (FieldbookMeasureGPSAlignOffset)curr;

                    //Se flag conversione abilitata e (di default true)
                    if (FragmentPage2.ThirdSwitchInput.SwitchComponent.Enabled)
                    {
                        // se ci sono le condizioni per convertirlo in GPS
                        if (FragmentPage2.ThirdSwitchInput.SwitchComponent.Checked && GPSoffsetMeas.PointGPSPos.ValidPosition())
                        {
                            // se e' la stazione master
                            if (FragmentPage2.TopoPointInput.PointSelected.PointGPSPosition.ValidPosition())
                            {
                                //viene creao un GPS fittizio con posizione master e offset, solo offset senza posizione master non viene esportato
                                newGPSmeas = new FieldbookMeasureGPS();

                                // The base of the built measure is the selected topo point, with
                                // base ID 0 and antenna height 0.
                                newGPSmeas.BaseAntennaHeight = 0.0f;
                                newGPSmeas.BaseGPSPos = FragmentPage2.TopoPointInput.PointSelected.PointGPSPosition;
                                newGPSmeas.BaseID = 0;
                                newGPSmeas.BaseName = FragmentPage2.TopoPointInput.PointSelected.PointName;
                                newGPSmeas.BasePos = FragmentPage2.TopoPointInput.PointSelected.PointPosition;

                                // The covariance matrix is taken over from the offset measure
                                // unchanged.
                                newGPSmeas.CovXX = GPSoffsetMeas.CovXX;
                                newGPSmeas.CovXY = GPSoffsetMeas.CovXY;
                                newGPSmeas.CovXZ = GPSoffsetMeas.CovXZ;
                                newGPSmeas.CovYY = GPSoffsetMeas.CovYY;
                                newGPSmeas.CovYZ = GPSoffsetMeas.CovYZ;
                                newGPSmeas.CovZZ = GPSoffsetMeas.CovZZ;

                                newGPSmeas.PointCode = GPSoffsetMeas.PointCode;
                                newGPSmeas.PointDesc = GPSoffsetMeas.PointDesc;
                                newGPSmeas.PointGPSPos = GPSoffsetMeas.PointGPSPos; // quella relativa
                                newGPSmeas.PointID = GPSoffsetMeas.PointID;
                                newGPSmeas.PointName = GPSoffsetMeas.PointName;
                                newGPSmeas.PointPos = GPSoffsetMeas.PointPos; // quella calcolata
                                newGPSmeas.RecordDateTime = GPSoffsetMeas.RecordDateTime;
                                newGPSmeas.RecordType = GPSoffsetMeas.RecordType;
                                newGPSmeas.State = GPSoffsetMeas.State;
                                newGPSmeas.PDOP = 0; // campo inutilizzato dalla fase di export
                                OutputMeasures.Add(newGPSmeas);

                                // registra i nominativi dei punti destinazione da non inserire perche' doppioni
                                if (!bUsaDISTO)
                                {
                                    if (offsetpoints.IndexOf(GPSoffsetMeas.Point1Name) < 0)
                                        offsetpoints.Add(GPSoffsetMeas.Point1Name);
                                    if (offsetpoints.IndexOf(GPSoffsetMeas.Point2Name) < 0)
                                        offsetpoints.Add(GPSoffsetMeas.Point2Name);
                                }

                                // Skips the copy below, so a converted offset appears only as the
                                // GPS measure built above.
                                continue;
                            }
                        }
                    }

                    // Reached when any conversion condition fails; the offset is exported as a
                    // copy of itself.
                    newGPSoffsetMeas = new FieldbookMeasureGPSAlignOffset();
                    newGPSoffsetMeas.Assign(GPSoffsetMeas);
                    OutputMeasures.Add(newGPSoffsetMeas);

                    // registra i nominativi dei punti destinazione da non inserire perche' doppioni
                    if (!bUsaDISTO)
                    {
                        // Reference points of offsets kept as offsets go into measurepoints. A
                        // name in this list protects its GPS measure from removal.
                        if (measurepoints.IndexOf(GPSoffsetMeas.Point1Name) < 0)
                            measurepoints.Add(GPSoffsetMeas.Point1Name);
                        if (measurepoints.IndexOf(GPSoffsetMeas.Point2Name) < 0)
                            measurepoints.Add(GPSoffsetMeas.Point2Name);
                    }
                }
                else if (curr is FieldbookMeasureGPSDistDist)
                {
                    FieldbookMeasureGPSDistDist GPSdistdistMeas = (FieldbookMeasureGPSDistDist)curr;

                    //Se flag conversione abilitata e (di default true)
                    if (FragmentPage2.ThirdSwitchInput.SwitchComponent.Enabled)
                    {
                        // se ci sono le condizioni per convertirlo in GPS
                        if (FragmentPage2.ThirdSwitchInput.SwitchComponent.Checked)
                        {
                            // se e' la stazione master
                            if (GPSdistdistMeas.PointGPSPos.ValidPosition() && FragmentPage2.TopoPointInput.PointSelected.PointGPSPosition.ValidPosition())
                            {
                                //viene creao un GPS fittizio con posizione master e offset, solo offset senza posizione master non viene esportato
                                newGPSmeas = new FieldbookMeasureGPS();

                                newGPSmeas.BaseAntennaHeight = 0.0f;
                                newGPSmeas.BaseGPSPos = FragmentPage2.TopoPointInput.PointSelected.PointGPSPosition;
                                newGPSmeas.BaseID = 0;
                                newGPSmeas.BaseName = FragmentPage2.TopoPointInput.PointSelected.PointName;
                                newGPSmeas.BasePos = FragmentPage2.TopoPointInput.PointSelected.PointPosition;

                                newGPSmeas.CovXX = GPSdistdistMeas.CovXX;
                                newGPSmeas.CovXY = GPSdistdistMeas.CovXY;
                                newGPSmeas.CovXZ = GPSdistdistMeas.CovXZ;
                                newGPSmeas.CovYY = GPSdistdistMeas.CovYY;
                                newGPSmeas.CovYZ = GPSdistdistMeas.CovYZ;
                                newGPSmeas.CovZZ = GPSdistdistMeas.CovZZ;

                                newGPSmeas.PointCode = GPSdistdistMeas.PointCode;
                                newGPSmeas.PointDesc = GPSdistdistMeas.PointDesc;
                                newGPSmeas.PointGPSPos = GPSdistdistMeas.PointGPSPos; // quella relativa
                                newGPSmeas.PointID = GPSdistdistMeas.PointID;
                                newGPSmeas.PointName = GPSdistdistMeas.PointName;
                                newGPSmeas.PointPos = GPSdistdistMeas.PointPos; // quella calcolata
                                newGPSmeas.RecordDateTime = GPSdistdistMeas.RecordDateTime;
                                newGPSmeas.RecordType = GPSdistdistMeas.RecordType;
                                newGPSmeas.State = GPSdistdistMeas.State;
                                newGPSmeas.PDOP = 0; // campo inutilizzato dalla fase di export
                                OutputMeasures.Add(newGPSmeas);

                                // registra i nominativi dei punti destinazione da non inserire perche' doppioni
                                if (!bUsaDISTO)
                                {
                                    if (offsetpoints.IndexOf(GPSdistdistMeas.Point1Name) < 0)
                                        offsetpoints.Add(GPSdistdistMeas.Point1Name);
                                    if (offsetpoints.IndexOf(GPSdistdistMeas.Point2Name) < 0)
                                        offsetpoints.Add(GPSdistdistMeas.Point2Name);
                                }

                                continue;
                            }
                        }
                    }

                    newGPSdistdistMeas = new FieldbookMeasureGPSDistDist();
                    newGPSdistdistMeas.Assign(GPSdistdistMeas);
                    // Distance-distance measures that are not converted are exported as copies.
                    OutputMeasures.Add(newGPSdistdistMeas);

                    // registra i nominativi dei punti destinazione (allineamento e distanza/distanza)
                    if (!bUsaDISTO)
                    {
                        if (measurepoints.IndexOf(GPSdistdistMeas.Point1Name) < 0) measurepoints.Add(GPSdistdistMeas.Point1Name);
                        if (measurepoints.IndexOf(GPSdistdistMeas.Point2Name) < 0) measurepoints.Add(GPSdistdistMeas.Point2Name);
                    }
                }
            }

            // se non cessa d'usare le distanze degli offset, per il corretto funzionamento necessita di eliminare dall'elenco finale i punti che ora sono registrati in "offsetpoints"
            if (!FragmentPage2.FourthSwitchInput.SwitchComponent.Checked)
            {
                // Runs whenever the fourth switch is unchecked, whatever its Enabled state. A GPS
                // measure is removed when its point name is in offsetpoints and not in
                // measurepoints. For example, a converted offset with references "A" and "B", plus
                // a GPS measure of "A" that no kept offset references, drops that GPS measure.
                for (int fbi = 0; fbi < OutputMeasures.Count; )
                {
                    CadEntity fbmeas = (CadEntity)OutputMeasures[fbi];
                    if (fbmeas is FieldbookMeasureGPS)
                    {
                        if (offsetpoints.IndexOf(((FieldbookMeasureGPS)fbmeas).PointName) >= 0)
                        {
                            if (measurepoints.IndexOf(((FieldbookMeasureGPS)fbmeas).PointName) < 0)
                            {
                                // After a removal the index stays put, because the next item has
                                // moved into this slot.
                                OutputMeasures.RemoveAt(fbi);
                                continue;
                            }
                        }
                    }

                    fbi++;
                }
            }
        }

        internal void BuildStationTallies()
        {
            // Both lists are rebuilt from scratch, but the measures are renamed in place. A second
            // call on the same OutputMeasures therefore sees the numbers given out by the first
            // call.
            StationNameMappings.Clear();
            StationTallies.Clear();

            FieldbookMeasureTPS tpsMeas;
            FieldbookMeasureGPS gpsMeas;
            FieldbookMeasureGPSDistDist distDistMeas;
            FieldbookMeasureGPSAlignOffset offsetMeas;
            ReportLayout tally;
            CadEntity curr;

            // registra le stazioni presenti
            for (int i = 0; i < OutputMeasures.Count; i++)
            {
                curr = (CadEntity)OutputMeasures[i];
                if (curr is FieldbookMeasureTPS)
                {
                    tpsMeas = (FieldbookMeasureTPS)curr;
                    // Only non-empty station names get a tally, and FindStationTally stops the
                    // same name from getting two.
                    if (tpsMeas.StationName.Length > 0 && !FindStationTally(tpsMeas.StationName, out tally))
                    {
                        tally = new ReportLayout();
                        tally.Title = tpsMeas.StationName;
                        tally.Columns = 0;
                        tally.Rows = 0;
                        StationTallies.Add(tally);
                    }
                }
                else if (curr is FieldbookMeasureGPS)
                {
                    gpsMeas = (FieldbookMeasureGPS)curr;
                    if (gpsMeas.BaseName.Length > 0 && !FindStationTally(gpsMeas.BaseName, out tally))
                    {
                        tally = new ReportLayout();
                        tally.Title = gpsMeas.BaseName;
                        tally.Columns = 0;
                        tally.Rows = 0;
                        StationTallies.Add(tally);
                    }
                }
            }

            // One extra tally, titled with string 39264, collects every alignment-offset and
            // distance-distance measure. It is added last, so it receives the last station number.
            tally = new ReportLayout();
            tally.Title = StringTable.GetString2(39264);
            tally.Columns = 0;
            tally.Rows = 0;
            StationTallies.Add(tally);

            // conta le misure di ogni stazione
            for (int i = 0; i < OutputMeasures.Count; i++)
            {
                curr = (CadEntity)OutputMeasures[i];
                if (curr is FieldbookMeasureTPS)
                {
                    tpsMeas = (FieldbookMeasureTPS)curr;
                    if (FindStationTally(tpsMeas.StationName, out tally))
                        tally.Columns += 1;
                }
                else if (curr is FieldbookMeasureGPS)
                {
                    gpsMeas = (FieldbookMeasureGPS)curr;
                    if (FindStationTally(gpsMeas.BaseName, out tally))
                        tally.Columns += 1;
                }
                else if (curr is FieldbookMeasureGPSAlignOffset)
                {
                    if (FindStationTally(StringTable.GetString2(39264), out tally))
                        tally.Columns += 1;
                }
                else if (curr is FieldbookMeasureGPSDistDist)
                {
                    if (FindStationTally(StringTable.GetString2(39264), out tally))
                        tally.Columns += 1;
                }
            }

            // The largest per-station count decides the numbering step below.
            int maxCount = 0;
            for (int i = 0; i < StationTallies.Count; i++)
            {
                tally = (ReportLayout)StationTallies[i];
                if (tally.Columns > maxCount)
                    maxCount = tally.Columns;
            }

            // Three steps, together with the thresholds between them, are read from ResourceIds; a
            // larger maximum count falls into a later band.
            int step;
            if (maxCount < ResourceIds.GetInt(215051))
                step = ResourceIds.GetInt(215055);
            else if (maxCount < ResourceIds.GetInt(215059))
                step = ResourceIds.GetInt(215063);
            else
                step = ResourceIds.GetInt(215067);

            // assegna la numerazione delle stazioni
            int stationNumber = step;
            for (int i = 0; i < StationTallies.Count; i++)
            {
                tally = (ReportLayout)StationTallies[i];
                if (tally.Title == StringTable.GetString2(39264))
                    tally.Rows = ResourceIds.GetInt(215075);
                else
                    tally.Rows = stationNumber;

                // The shared tally's title is also mapped to a station number, even though its
                // Rows starts from a different value.
                StationNameMappings.Add(new StringPair(tally.Title, stationNumber.ToString()));
                stationNumber += step;
            }

            // rinomina stazioni e punti
            string stationName;
            for (int i = 0; i < OutputMeasures.Count; i++)
            {
                curr = (CadEntity)OutputMeasures[i];
                if (curr is FieldbookMeasureTPS)
                {
                    tpsMeas = (FieldbookMeasureTPS)curr;
                    // The original station name is kept because the point's tally is looked up by
                    // the title from before renaming.
                    stationName = tpsMeas.StationName;
                    tpsMeas.StationName = ResolveUniqueName(tpsMeas.StationName, tpsMeas.StationName);
                    if (tpsMeas.PointName.Length <= ResourceIds.GetInt(215091) || tpsMeas.PointName[ResourceIds.GetInt(215095)] != ResourceIds.GetInt(215099) || tpsMeas.PointName[ResourceIds.GetInt(215103)] != ResourceIds.GetInt(215107))
                        tpsMeas.PointName = ResolveUniqueName(tpsMeas.PointName, stationName);
                }
                else if (curr is FieldbookMeasureGPS)
                {
                    gpsMeas = (FieldbookMeasureGPS)curr;
                    stationName = gpsMeas.BaseName;
                    gpsMeas.BaseName = ResolveUniqueName(gpsMeas.BaseName, gpsMeas.BaseName);
                    if (gpsMeas.PointName.Length <= ResourceIds.GetInt(215115) || gpsMeas.PointName[ResourceIds.GetInt(215119)] != ResourceIds.GetInt(215123) || gpsMeas.PointName[ResourceIds.GetInt(215127)] != ResourceIds.GetInt(215131))
                        gpsMeas.PointName = ResolveUniqueName(gpsMeas.PointName, stationName);
                }
                else if (curr is FieldbookMeasureGPSAlignOffset)
                {
                    offsetMeas = (FieldbookMeasureGPSAlignOffset)curr;
                    // These lookups use an empty station name. An unmapped reference name gets a
                    // number only if some tally carries that title; otherwise it keeps its text.
                    offsetMeas.Point1Name = ResolveUniqueName(offsetMeas.Point1Name, "");
                    offsetMeas.Point2Name = ResolveUniqueName(offsetMeas.Point2Name, "");
                    if (offsetMeas.PointName.Length <= ResourceIds.GetInt(215139) || offsetMeas.PointName[ResourceIds.GetInt(215143)] != ResourceIds.GetInt(215147) || offsetMeas.PointName[ResourceIds.GetInt(215151)] != ResourceIds.GetInt(215155))
                        offsetMeas.PointName = ResolveUniqueName(offsetMeas.PointName, StringTable.GetString2(39264));
                }
                else if (curr is FieldbookMeasureGPSDistDist)
                {
                    distDistMeas = (FieldbookMeasureGPSDistDist)curr;
                    distDistMeas.Point1Name = ResolveUniqueName(distDistMeas.Point1Name, "");
                    distDistMeas.Point2Name = ResolveUniqueName(distDistMeas.Point2Name, "");
                    if (distDistMeas.PointName.Length <= ResourceIds.GetInt(215163) || distDistMeas.PointName[ResourceIds.GetInt(215167)] != ResourceIds.GetInt(215171) || distDistMeas.PointName[ResourceIds.GetInt(215175)] != ResourceIds.GetInt(215179))
                        distDistMeas.PointName = ResolveUniqueName(distDistMeas.PointName, StringTable.GetString2(39264));
                }
            }
        }

        /// <summary>
        /// The first mapping whose original name matches wins. Otherwise the station's tally
        /// counter is raised and recorded, so every later use of the same name anywhere reuses that
        /// number. With Rows at 100, a new "P7" becomes "101", and each later "P7" returns "101"
        /// whatever its station. When no tally matches, the name is returned unchanged and nothing
        /// is recorded.
        /// </summary>
        internal string ResolveUniqueName(string name, string stationName)
        {
            string result = name;
            bool found = false;
            StringPair mapping;

            for (int i = 0; i < StationNameMappings.Count; i++)
            {
                mapping = (StringPair)StationNameMappings[i];
                if (mapping.First == name)
                {
                    result = mapping.Second;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                ReportLayout tally;
                if (FindStationTally(stationName, out tally))
                {
                    tally.Rows += 1;
                    mapping = new StringPair(name, tally.Rows.ToString());
                    result = tally.Rows.ToString();
                    StationNameMappings.Add(mapping);
                }
            }

            return result;
        }

        /// <summary>
        /// A linear search that returns the first tally whose title matches exactly. When none
        /// matches, the result is false and tally is null.
        /// </summary>
        private bool FindStationTally(string stationName, out ReportLayout tally)
        {
            bool found = false;
            tally = null;

            for (int i = 0; i < StationTallies.Count; i++)
            {
                ReportLayout curr = (ReportLayout)StationTallies[i];
                if (curr.Title == stationName)
                {
                    tally = curr;
                    found = true;
                    break;
                }
            }

            return found;
        }

        internal void SortExportMeasures()
        {
            TSortMeasuresClass sorter = new TSortMeasuresClass();
            sorter.OnIsStationPoint += new TSortMeasuresClass.OnIsStationPointRequest(IsStationPoint);
            // Sorts OutputMeasures in place. The comparer asks IsStationPoint, through its event,
            // whether a name belongs to a station.
            OutputMeasures.Sort(sorter);
        }

        /// <summary>
        /// True when any GPS base name or TPS station name in OutputMeasures equals the name.
        /// Offset and distance-distance measures never count.
        /// </summary>
        private bool IsStationPoint(string pointName)
        {
            bool bRet = false;

            for (int i = 0; i < OutputMeasures.Count; i++)
            {
                CadEntity curr = (CadEntity)OutputMeasures[i];
                if (curr is FieldbookMeasureGPS)
                {
                    if (((FieldbookMeasureGPS)curr).BaseName == pointName)
                    {
                        bRet = true;
                        break;
                    }
                }
                else if (curr is FieldbookMeasureTPS)
                {
                    if (((FieldbookMeasureTPS)curr).StationName == pointName)
                    {
                        bRet = true;
                        break;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// For each standard GPS, TPS or manual topo point, and each GPS point flagged
        /// ppFirstGPSPos, clones a template measure aimed at the point. Each new measure is
        /// inserted at index 0, so the points end up ahead of the existing content in reverse
        /// order. A point is skipped when the fieldbook has no usable template.
        /// </summary>
        internal void CreateMeasuresFromTopoPoints()
        {
            // inserisce tra le misure di export tutti i punti TPS o GPS del rilievo
            GPSPosition newptgps = default(GPSPosition);
            TTopoPoint currpnt;
            FieldbookMeasureGPS lastGPSmeas = null;
            FieldbookMeasureTPS lastTSPmeas = null;

            for (int i = 0; i < Document.Survey.TopoPoints.Count; i++)
            {
                currpnt = (TTopoPoint)Document.Survey.TopoPoints[i];
                if (currpnt.PointType == TPointType.ppStdPointGPS || currpnt.PointType == TPointType.ppStdPointTPS || currpnt.PointType == TPointType.ppStdPointManual
                    || (currpnt.PointType == TPointType.ppGPS && (currpnt.PointFlags & TTopoPointFlags.ppFirstGPSPos) == TTopoPointFlags.ppFirstGPSPos))
                {
                    // cerca l'ultimo (dal piu' recente) riferimento GPS che rappresenta la misura
                    if (lastGPSmeas == null)
                    {
                        CadEntity currfbmeas;
                        for (int curri = Document.Survey.Fieldbook.Count - 1; curri >= 0; curri--)
                        {
                            currfbmeas = Document.Survey.Fieldbook[curri];

                            if (currfbmeas is FieldbookMeasureGPS && !((FieldbookMeasureGPS)currfbmeas).Deleted)
                            {
                                lastGPSmeas = (FieldbookMeasureGPS)currfbmeas;
                                break;
                            }
                        }
                        if (lastGPSmeas == null)
                        {
                            for (int curri = Document.Survey.Fieldbook.Count - 1; curri >= 0; curri--)
                            {
                                currfbmeas = Document.Survey.Fieldbook[curri];

                                if (currfbmeas is FieldbookMeasureTPS && !((FieldbookMeasureTPS)currfbmeas).Deleted)
                                {
                                    lastTSPmeas = (FieldbookMeasureTPS)currfbmeas;
                                    break;
                                }
                            }
                        }
                    }

                    if (lastGPSmeas != null)
                    {
                        FieldbookMeasureGPS ptmeas = new FieldbookMeasureGPS();
                        ptmeas.Assign(lastGPSmeas);

                        ptmeas.PointName = currpnt.PointName;

                        // se disponibile la posizione GPS usa quella invece del punto evidenziato
                        if (currpnt.GPSData && currpnt.PointGPSPosition.ValidPosition())
                        {
                            ptmeas.PointGPSPos = currpnt.PointGPSPosition;
                        }
                        else if (Document.GpsStore.IsoLocal2Ellipsoid(currpnt.PointPosition.X, currpnt.PointPosition.Y, currpnt.PointPosition.Z, out newptgps.Latitude, out newptgps.Longitude, out newptgps.Height))
                        {
                            ptmeas.PointGPSPos = newptgps;
                        }

                        // DataFlags of the topo point becomes the measure's point ID.
                        ptmeas.PointID = currpnt.DataFlags;

                        // valori fittizi per la matrice di covarianza
                        ptmeas.CovXX = 9.9990e-4;
                        ptmeas.CovXY = 9.9990e-5;
                        ptmeas.CovXZ = 1.0000e-4;
                        ptmeas.CovYY = 9.9990e-4;
                        ptmeas.CovYZ = 1.0000e-4;
                        ptmeas.CovZZ = 1.0000e-4;

                        OutputMeasures.Insert(0, ptmeas);
                    }
                    else if (lastTSPmeas != null)
                    {
                        double DeltaX;
                        double DeltaY;
                        double DeltaZ;
                        double Azimuth;
                        double AngoloZenitale;
                        double DistanzaSlope;

                        // Versore gives the azimuth and a first zenith angle. The slope distance
                        // runs from the station raised by the instrument height to the point at
                        // zero prism height. Both Z values must be set, because .Value is read.
                        Maths.Versore(lastTSPmeas.StationPos, currpnt.PointPosition, out DeltaX, out DeltaY, out DeltaZ, out Azimuth, out AngoloZenitale);
                        DistanzaSlope = Maths.Distance3D(lastTSPmeas.StationPos.X, lastTSPmeas.StationPos.Y, lastTSPmeas.StationPos.Z.Value + lastTSPmeas.InstrumentHeight, currpnt.PointPosition.X, currpnt.PointPosition.Y, currpnt.PointPosition.Z.Value + 0);
                        // se la distanza e' > 0 ridefinisce l'angolo zenitale
                        if (DistanzaSlope > Maths.TOLL)
                        {
                            Double DeltaZ2 = (currpnt.PointPosition.Z.Value + 0) - (lastTSPmeas.StationPos.Z.Value + lastTSPmeas.InstrumentHeight);
                            AngoloZenitale = (Maths.PI / 2) - Math.Asin(DeltaZ2 / DistanzaSlope);
                        }

                        FieldbookMeasureTPS ptmeas = new FieldbookMeasureTPS();
                        ptmeas.Assign(lastTSPmeas);
                        ptmeas.PointName = currpnt.PointName;
                        ptmeas.HorizAngle = Azimuth;
                        ptmeas.VertAngle = AngoloZenitale;
                        ptmeas.SlopeDist.IsValue = true;
                        ptmeas.SlopeDist.Value = DistanzaSlope;
                        // Zero prism height matches the +0 used in the distance above.
                        ptmeas.PrismHeight = 0;
                        ptmeas.MeasureMode = TPSMeasureMode.DistanceTracking;
                        ptmeas.ReflectorType = MIRITIA.Instruments.TPS.TPSReflectorType.Prism;
                        ptmeas.PointPos = currpnt.PointPosition;
                        ptmeas.PointID = currpnt.DataFlags;

                        OutputMeasures.Insert(0, ptmeas);
                    }
                }
            }
        }

        private void populateData()
        {
            // The adapter is built before it is attached, so the pager can ask it for the first
            // fragments.
            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            PageControl = FindViewById<AAdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            ((AAdvanceViewPager)PageControl).PagerEnabled = false;
            Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Invisible;
        }

        private void OnBtn_Forward()
        {
            int currentPage = GetCurrentPage();
            // On the first page this cancels and closes the activity instead of stepping back.
            if (currentPage == 0)
            {
                SetResult(Result.Canceled);
                Finish();
            }
            else
            {
                if (currentPage > ExportDATActivity.PAGES_PARAM)
                {
                    currentPage--;
                }

                // Refresh is hidden only when landing on the parameter page; stepping from preview
                // back to page two leaves it as it was.
                if (currentPage == ExportDATActivity.PAGES_PARAM)
                {
                    ((ToolBar)BottomBar).SetButtonVisibility(ExportDATActivity.BTN_REFRESH, ViewStates.Invisible);
                }

                ((ToolBar)BottomBar).SetButtonVisibility(ExportDATActivity.BTN_MAIL, ViewStates.Invisible);
                ((ToolBar)BottomBar).SetButtonVisibility(ExportDATActivity.BTN_NEXT, ViewStates.Invisible);
            }
            // Moving the indicator also moves the pager attached to it.
            Indicator.SetCurrentItem(currentPage);
        }

		private void OnBtn_SendFile()
		{
			// passa attraverso il fileshare
			System.IO.StreamWriter sw = null;
			try
			{
				// Written next to the document under the fixed name that OnDestroy later deletes.
				String tempFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Document.FilePath), CommandLineInvoker.filetempNamePSV);
				sw = new System.IO.StreamWriter(tempFilePath);
				// RowTexts is filled by FragmentPage3.FillData when the preview page is entered.
				for (int i = 0; i < FragmentPage3.RowTexts.Count; i++)
				{
					// Every row, the last included, ends with Common.CR.
					sw.Write((String)FragmentPage3.RowTexts[i] + Common.CR);
				}

				Android.Content.Intent intent = new Android.Content.Intent(this, typeof(XPAD.ImportExport.ShareFileActivity2));
				intent.PutExtra(XPAD.ImportExport.ShareFileActivity2.PARAM_SHARE_FILE, new String[] { tempFilePath });
				// The share title is ShareSubject, a space, then the file name; the extension is
				// taken from that same file name.
				intent.PutExtra(XPAD.ImportExport.ShareFileActivity2.PARAM_SHARE_TITLE, ShareSubject + " " + CommandLineInvoker.filetempNamePSV);
				intent.PutExtra(XPAD.ImportExport.ShareFileActivity2.PARAM_SHARE_EXT, System.IO.Path.GetExtension(CommandLineInvoker.filetempNamePSV));
				intent.PutExtra("message", CommandLineInvoker.filetempNamePSV);
				this.StartActivityForResult(intent, RequestSaveFile);
			}
			catch (System.Exception)
			{
				// Any failure, whether opening the file, writing it or starting the share screen,
				// only shows this toast.
				MIRITIA.Core.Toast.MakeText(this, StringTable.GetString(25415), ToastLength.Long).Show();
			}
			finally
			{
				// The writer is closed on success and on failure alike.
				if (sw != null)
				{
					sw.Close();
					sw.Dispose();
				}
			}
		}
         
        /// <summary>
        /// Validates the current page and, if that passes, moves one page forward. Each check stops
        /// at its first failure, so the user sees one message.
        /// </summary>
        private void OnBtn_Backward()
        {
            int currentPage = GetCurrentPage();
            bool isValid = true;

            if (currentPage == ExportDATActivity.PAGES_PARAM)
            {
                // Measures are loaded only after the statistical data is saved;
                // FragmentPage1.OnPause runs before LoadMeasList.
                if (!Document.Survey.DatiStatistici.IsSaved)
                {
                    isValid = false;
					MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString(20992), StringTable.GetString(20993) + Common.CR + StringTable.GetString(20994));
                }
                else
                {
                    FragmentPage1.OnPause();
                    LoadMeasList();
                }
            }
            else if (currentPage == ExportDATActivity.PAGES_OPZGPS)
            {
				// With the second switch off or disabled, base-name consistency is checked first
				// and 3D state second. The isValid guard keeps a second warning from stacking on
				// the first.
				if (!FragmentPage2.SecondSwitchInput.SwitchComponent.Enabled || !FragmentPage2.SecondSwitchInput.SwitchComponent.Checked)
				{
					if (!CheckForTheSamePointName())
					{
						isValid = false;
						MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString(20992), StringTable.GetString(25596) + Common.CRCR + StringTable.GetString(25648));
					}
				}

				if (isValid && (!FragmentPage2.SecondSwitchInput.SwitchComponent.Enabled || !FragmentPage2.SecondSwitchInput.SwitchComponent.Checked))
                {
                    if (!AltitudeExistOnlyOnGPS())
                    {
                        isValid = false;
						MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString(20992), StringTable.GetString(25619) + Common.CRCR + StringTable.GetString(25648));
					}
				}

                // When the main switch is on, a topo point must be selected and must carry GPS
                // data.
                if (isValid && FragmentPage2.MainSwitchInput.SwitchComponent.Checked)
                {
                    if (FragmentPage2.TopoPointInput.PointSelected == null)
                    {
						isValid = false;
						MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString(20992), StringTable.GetString(25895));
                    }
                    else if (!FragmentPage2.TopoPointInput.PointSelected.GPSData)
                    {
                        isValid = false;
						MIRITIA.Messages.MessageWarningOK(this, StringTable.GetString(20992), StringTable.GetString(25907));
                    }
                }
            }

            if(isValid)
            {
                // Capped at the last page: on preview the page stays 2, and FillData runs again to
                // rebuild the rows.
                if(currentPage +1 < PageAdapter.Count)
                {
                    currentPage++;
                }
                if(currentPage != 0)
                {
                    ((ToolBar)BottomBar).SetButtonVisibility(ExportDATActivity.BTN_REFRESH, ViewStates.Invisible);
                }
                if(currentPage ==2)
                {
                    ((ToolBar)BottomBar).SetButtonVisibility(ExportDATActivity.BTN_REFRESH, ViewStates.Visible);
                    ((ToolBar)BottomBar).SetButtonVisibility(ExportDATActivity.BTN_MAIL, ViewStates.Visible);
                    // Runs on each entry to the preview, so the rows reflect the current options.
                    FragmentPage3.FillData();
                }

                Indicator.SetCurrentItem(currentPage);
            }
        }

        internal int GetCurrentPage()
        {
            // The page is read from the indicator, which SetCurrentItem updates.
            return ((TabPageIndicator)Indicator).CurrentPage;
        }
 
	    #region tab adapter
        /// <summary>
        /// Creates each page fragment once and stores it on the activity, so the activity's
        /// FragmentPage fields and the pager share the same instances.
        /// </summary>
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            private ExportDATActivity Parent;

	        public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, ExportDATActivity activity) 
                : base(fm)
	        {
                Parent = activity;
	        }

	        public override Android.Support.V4.App.Fragment GetItem(int position) 
	        {
	            Android.Support.V4.App.Fragment frag = null;

	            switch (position)
	            {
		            case ExportDATActivity.PAGES_PARAM:
			            if (Parent.FragmentPage1 == null)
				            Parent.FragmentPage1 = new ExportDAT_Page1Fragment(Parent);
			            frag = Parent.FragmentPage1;
			            break;

		            case ExportDATActivity.PAGES_OPZGPS:
			            if (Parent.FragmentPage2 == null)
				            Parent.FragmentPage2 = new ExportDAT_Page2Fragment(Parent);
			            frag = Parent.FragmentPage2;
			            break;

		            case ExportDATActivity.PAGES_PREVIEW:
			            if (Parent.FragmentPage3 == null)
				            Parent.FragmentPage3 = new ExportDAT_Page3Fragment(Parent);
			            frag = Parent.FragmentPage3;
			            break;

		            default:
			            // Positions outside the three known pages get a blank fragment.
			            frag = new Android.Support.V4.App.Fragment();
			            break;
	            }
	            return frag;
	        }

	        public override int Count 
            {
		        // Three titles make three pages.
		        get { return Parent.PageTitles.Length; }
	        }

	        public String GetTitle(int position) 
            {
		        // The position wraps modulo the title count: with three titles, position 4 uses
		        // entry 1. Titles are upper-cased.
		        return Parent.PageTitles[position % Parent.PageTitles.Length].ToUpper();
	        }
	        public bool IsVisible(int position)
	        {
		        // No page is ever hidden.
		        return true;
	        }
        }
		#endregion
    }
	
}
