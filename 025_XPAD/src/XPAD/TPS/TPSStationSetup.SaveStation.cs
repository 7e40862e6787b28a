/*
 * Persists the result of a total-station setup. SaveStation copies the chosen station, height,
 * position and backsight values into the shared StationContext.TpsConfig, creates or updates the
 * station's topo point, saves the config and pushes the coordinates to the instrument.
 * ShowStationWarning then writes the fieldbook entries: AddStationNote writes a text note and then
 * calls AddSetupRecord for the geometric record. It also shows a confirmation dialog, and closing
 * that dialog finishes the activity with Result.Ok. Each record is saved to the database and also
 * inserted at index 0 of the matching in-memory survey list. CheckBackSight clears the pending
 * measure and moves on to the survey-position step only when the backsight check passes.
 */
namespace XPAD.TPS
{
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Widget;

    using MIRITIA;
    using MIRITIA.Components.UI;
    using MIRITIA.Components;
    using MIRITIA.Core;
    using MIRITIA.Instruments;
    using MIRITIA.Instruments.TPS;

    using XPAD.Document;
    using XPAD.Survey;
    using Android.Runtime;

    using Surveying;

    /// <summary>
    /// Classe per la configurazione dello stazionamento di uno strumento topografico
    /// </summary>
    public partial class TPSStationSetup : BaseTabFormActivity, ToolBar.IOnBarListener,
        Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Salvataggio dei valori di stazionamento.
        /// </summary>
        private void SaveStation(
            string stationName,
            string stationCode,
            float instrumentHeight,
            double stationGPSPos,
            double stationPos,
            XDouble stationPosZ,
            TTopoPoint topoPoint,
            double backSightDirection,
            double backSightCorrectionAngle,
            string backSightPointName,
            uint backSightPointId)
        {
            // Reset first so an adjustment from a previous station does not carry over; it is
            // restarted further down, and only in FreeStationKnownPlane mode.
            TraverseCalculator.ResetSecondaryAdjustment();

            this.StationContext.TpsConfig.Code = stationCode;
            this.StationContext.TpsConfig.Desc = "";
            this.StationContext.TpsConfig.InstrumHeight = instrumentHeight;
            // Both setup flags come from integer resource lookups, and any nonzero value counts as
            // true.
            this.StationContext.TpsConfig.SessionSetupDone = ResourceIds.GetInt(287021) != 0;
            this.StationContext.TpsConfig.SetupDone = ResourceIds.GetInt(287025) != 0;
            this.StationContext.TpsConfig.SetupMode = this.SetupMode;
            this.StationContext.TpsConfig.StationName = stationName;

            // The position is written into TpsConfig before the inverse and the point creation
            // below, because both read it back from there; Z stays an XDouble so it keeps whether
            // a height is set.
            this.StationContext.TpsConfig.StationPos.X = stationGPSPos;
            this.StationContext.TpsConfig.StationPos.Y = stationPos;
            this.StationContext.TpsConfig.StationPos.Z = stationPosZ;

            // Geographic coordinates are derived only when the GPS store has a horizontal
            // localization; otherwise StationGPSPos keeps whatever it already held.
            if (this.StationContext.GpsStore.HasHorizontalLocalization())
            {
                this.StationContext.GpsStore.Inverse(
                    this.StationContext.TpsConfig.StationPos.X,
                    this.StationContext.TpsConfig.StationPos.Y,
                    this.StationContext.TpsConfig.StationPos.Z,
                    out this.StationContext.TpsConfig.StationGPSPos.Latitude,
                    out this.StationContext.TpsConfig.StationGPSPos.Longitude,
                    out this.StationContext.TpsConfig.StationGPSPos.Height);
            }

            // A null topoPoint means a new station point is built from the values just stored in
            // TpsConfig, so the assignments above must come first.
            if (topoPoint == null)
            {
                this.StationContext.TpsConfig.StationID = this.CreateTopoPoint(
                    this.StationContext.TpsConfig.StationName,
                    this.StationContext.TpsConfig.StationPos,
                    this.StationContext.TpsConfig.StationGPSPos,
                    this.StationContext.TpsConfig.Code);
            }
            else
            {
                // An existing point is retyped as a station and saved again; its DataFlags then
                // serves as StationID, the same value CreateTopoPoint returns for a new point.
                topoPoint.PointType = TPointType.PtStation;
                topoPoint.Save(this.StationContext.Database);

                this.StationContext.TpsConfig.StationID = topoPoint.DataFlags;
            }

            this.StationContext.TpsConfig.BSDirection = backSightDirection;
            this.StationContext.TpsConfig.CorrectionAngle = backSightCorrectionAngle;
            this.StationContext.TpsConfig.BSPointName = backSightPointName;
            this.StationContext.TpsConfig.BSPointID = backSightPointId;

            // For a known-plane free station, the reference slots hold the from and to points, the
            // tolerance in RefPlaneOrPoint3.X and the last angle in RefPlaneDestPoint3.X.
            if (this.SetupMode == TPSSetupMode.FreeStationKnownPlane)
            {
                this.StationContext.TpsConfig.RefPlaneOrPoint1 = this.FromPoint;
                this.StationContext.TpsConfig.RefPlaneOrPoint2 = this.ToPoint;
                this.StationContext.TpsConfig.RefPlaneOrPoint3.X = this.Tolerance;

                this.StationContext.TpsConfig.RefPlaneDestPoint1 = this.refPlaneDestPoint1;
                this.StationContext.TpsConfig.RefPlaneDestPoint2 = this.refPlaneDestPoint2;
                this.StationContext.TpsConfig.RefPlaneDestPoint3.X = this.lastAngle;

                // Z.Value is read from both points without checking whether a height is set.
                TraverseCalculator.StartSecondaryAdjustment(
                    this.FromPoint.X, this.FromPoint.Y, this.FromPoint.Z.Value,
                    this.ToPoint.X, this.ToPoint.Y, this.ToPoint.Z.Value,
                    this.Tolerance);
            }

            // The config is saved only after StationID, the backsight and the reference fields are
            // filled; the instrument write then reads these same stored values.
            this.StationContext.TpsConfig.Save(this.StationContext.Database);

            this.WriteInstrumentStationSetup();

            // The station name is recorded on the line store's current data.
            this.StationContext.LineStore.CurrentData.StationChanged = stationName;
        }

        /// <summary>
        /// Scrittura parametri di stazionamento nel tacheometro.
        /// </summary>
        private void WriteInstrumentStationSetup()
        {
            // Instruments that do not report read/write support are skipped without any message;
            // the float instrument height is widened to double for the call.
            if (this.Instrument.SupportReadWriteStationSetup())
            {
                bool ok = this.Instrument.WriteStationSetup(
                    this.StationContext.TpsConfig.StationPos.X, this.StationContext.TpsConfig.StationPos.Y,
                    this.StationContext.TpsConfig.StationPos.Z.Value, (double)this.StationContext.TpsConfig.InstrumHeight);
            }
        }

        /// <summary>
        /// Mostra a video la conferma del termine del processo di inizializzazione.
        /// </summary>
        private void ShowStationWarning()
        {
            // The note and setup record are written before the dialog appears, so they are already
            // stored when the user sees the confirmation.
            this.AddStationNote(this.StationContext.TpsConfig.StationName);

            // OnWarningClosed runs when the dialog is dismissed.
            Messages.MessageWarningOK(
                this,
                this.AppBar.Title,
                this.Labels[(int)TPSSetupDoneMessages.ConfigDone],
                this.OnWarningClosed,
                false);
        }

        /// <summary>
        /// Gestione fine lavoro.
        /// </summary>
        private void OnWarningClosed(Messages.DialogButton answer)
        {
            // The answer is ignored, and any button leads to the same result. SessionSetupDone is
            // reset from another resource flag before the activity finishes.
            this.StationContext.TpsConfig.SessionSetupDone = ResourceIds.GetInt(287045) != 0;

            this.FinishWithResult(Result.Ok);
        }

        /// <summary>
        /// Salvataggio del punto di stazione come punto topografico.
        /// </summary>
        private uint CreateTopoPoint(
            string stationName, XYZPoint stationPos, GPSPosition stationGPSPos, string stationCode)
        {
            // GPSData is false only when latitude and longitude both equal UNKNOW_POSITION. For
            // example, a known latitude with an unknown longitude still gives true.
            TTopoPoint point = new TTopoPoint
            {
                PointFlags = TTopoPointFlags.UsedSouthCCW,
                GPSData = (stationGPSPos.Latitude == MIRITIA.Core.GPSPosition.UNKNOW_POSITION &&
                    stationGPSPos.Longitude == MIRITIA.Core.GPSPosition.UNKNOW_POSITION ? false : true),
                LineTypeIndex = (short)ResourceIds.GetInt(287081),
                LineTypeScale2 = ResourceIds.GetSingle(287085),
                QualityPlan = 0,
                QualityAlt = 0,
                ReferenceStation = stationName,
                PointCode = stationCode,
                PointDesc = "",
                PointGPSPosition = stationGPSPos,
                PointName = stationName,
                PointPosition = stationPos,
                PointType = TPointType.PtStation,
                XYZData = true
            };

            //// Inizializza descrizione attraverso codice.
            string sDesc;
            SurveyCodeType DefCode;
            // On a successful code lookup, the layer, symbol, colour and symbol size are written
            // straight into the point's fields; the description is replaced only on success and
            // otherwise stays empty.
            if (this.StationContext.CodeLibrary.GetCodeData(
                stationCode, out sDesc, out point.LayerIndex, out point.PointSymbol, out point.ColorIndex, out DefCode, out point.SymbolSize))
            {
                point.PointDesc = sDesc;
            }

            // DataFlags is read after the save and returned as the station ID.
            point.SaveWithSound(this.StationContext.Database);
            // Inserting at index 0 puts the newest point at the front of the survey's point list.
            this.StationContext.Survey.TopoPoints.Insert(0, point);

            return point.DataFlags;
        }

        /// <summary>
        /// Salvataggio parametri di stazionamento sul fieldbook.
        /// </summary>
        private void AddStationNote(string stationName)
        {
            // The note text is the setup label, then a string-table separator, then the station
            // name.
            string sT = this.Labels[(int)TPSSetupDoneMessages.SetupForInstrumentNoBS] + StringTable.GetString2(435) + stationName;
            FieldbookNote nt = new FieldbookNote()
            {
                Note = sT
            };
            // One mode-specific line is appended after a CR. OrientationZero and
            // BackSightOrientationZero share a label, and any mode not listed, such as
            // FreeStationKnownPlane, gets only the first line.
            if (this.SetupMode == TPSSetupMode.KnownZ)
            {
                nt.Note += Common.CR + this.Labels[(int)TPSSetupDoneMessages.KnownZDone];
            }
            else if (this.SetupMode == TPSSetupMode.FreeStation)
            {
                nt.Note += Common.CR + this.Labels[(int)TPSSetupDoneMessages.FreeStationDone];
            }
            else if (this.SetupMode == TPSSetupMode.COrientation)
            {
                nt.Note += Common.CR + this.Labels[(int)TPSSetupDoneMessages.COrientationDone];
            }
            else if (this.SetupMode == TPSSetupMode.OrientationZero ||
                this.SetupMode == TPSSetupMode.BackSightOrientationZero)
            {
                nt.Note += Common.CR + this.Labels[(int)TPSSetupDoneMessages.BaseOrientationDone];
            }
            else if (this.SetupMode == TPSSetupMode.FreeStationKnownZ)
            {
                nt.Note += Common.CR + this.Labels[(int)TPSSetupDoneMessages.FreeStationKnownZDone];
            }
            else if (this.SetupMode == TPSSetupMode.FreeStationKnownHeight)
            {
                nt.Note += Common.CR + this.Labels[(int)TPSSetupDoneMessages.FreeStationKnownHeightDone];
            }
            // The note is typed as a configuration entry before it is saved.
            nt.NoteType = FieldbookNoteType.Cfg;
            nt.Save(this.StationContext.Database);
            this.StationContext.Survey.Fieldbook.Insert(0, nt);

            // The setup record is written after the note; because both go to index 0, the record
            // ends up ahead of the note in the fieldbook list.
            this.AddSetupRecord(stationName);
        }

        /// <summary>
        /// Salvataggio dei campi di stazionamento che contengono informazioni geometriche
        /// sul fieldbook.
        /// </summary>
        private void AddSetupRecord(string stationName)
        {
            // In orientation-zero modes, the single backsight measure is saved and inserted before
            // the setup record is built. The final list order is then setup record, measure, note.
            if (this.SetupMode == TPSSetupMode.OrientationZero ||
                this.SetupMode == TPSSetupMode.BackSightOrientationZero)
            {
                if (this.currentMeasure != null)
                {
                    this.currentMeasure.Save(this.StationContext.Database);
                    this.StationContext.Survey.Fieldbook.Insert(0, this.currentMeasure);
                }
            }

            // The position is rebuilt as new XYZPoint and GPSPosition objects from TpsConfig,
            // carrying the Z validity flag. The free-station deviation fields take AuxValue and
            // the East, North and Elevation deltas.
            FieldbookTPSSetup fb = new FieldbookTPSSetup
            {
                SetupType = this.SetupMode,
                StationName = stationName,
                StationPos = new XYZPoint(
                    this.StationContext.TpsConfig.StationPos.X,
                    this.StationContext.TpsConfig.StationPos.Y,
                    this.StationContext.TpsConfig.StationPos.Z.Value,
                    this.StationContext.TpsConfig.StationPos.Z.IsValue),
                StationGPSPos = new GPSPosition(
                    this.StationContext.TpsConfig.StationGPSPos.Latitude,
                    this.StationContext.TpsConfig.StationGPSPos.Longitude,
                    this.StationContext.TpsConfig.StationGPSPos.Height),
                InstrumHeight = this.StationContext.TpsConfig.InstrumHeight,
                TPSModelID = (short)this.Instrument.TPSProfile.IDInstrument,
                CorrectionAngle = this.StationContext.TpsConfig.CorrectionAngle,
                dFreeStationDevStdCorrAz = this.AuxValue,
                dFreeStationDevStdX = this.EastDelta,
                dFreeStationDevStdY = this.NorthDelta,
                dFreeStationDevStdZ = this.ElevDelta,
                BSDirection = this.StationContext.TpsConfig.BSDirection,
                BSPointName = this.StationContext.TpsConfig.BSPointName,
                BSPointID = this.StationContext.TpsConfig.BSPointID
            };

            // Only the first entry of each group of four measures is referenced; with 10 entries,
            // indices 0, 4 and 8 are added.
            if (this.SetupMode == TPSSetupMode.FreeStation ||
                this.SetupMode == TPSSetupMode.FreeStationKnownZ)
            {
                for (int i = 0; i < this.Measures.Count; i = i + 4)
                {
                    fb.Measures.Add(this.Measures[i].DataFlags);
                }
            }
            else if (this.SetupMode == TPSSetupMode.COrientation)
            {
                // The same stride of four is applied to the pending measures in C-orientation
                // mode.
                for (int i = 0; i < this.pendingMeasures.Count; i = i + 4)
                {
                    fb.Measures.Add(this.pendingMeasures[i].DataFlags);
                }
            }
            else if (this.SetupMode == TPSSetupMode.OrientationZero ||
                this.SetupMode == TPSSetupMode.BackSightOrientationZero)
            {
                // Orientation-zero modes reference only the one measure saved above, if there is
                // one.
                if (this.currentMeasure != null)
                {
                    fb.Measures.Add(this.currentMeasure.DataFlags);
                }
            }

            // For KnownZ, FreeStationKnownHeight and FreeStationKnownPlane, no measure IDs are
            // added before the record is saved.
            fb.Save(this.StationContext.Database);
            this.StationContext.Survey.Fieldbook.Insert(0, fb);
        }

        private void CheckBackSight()
        {
            double MeanHz;
            TTopoPoint Po;
            bool MeanAngleRead;

            // The measure is cleared before the check so that a failed check leaves no stale
            // measure for AddSetupRecord.
            this.currentMeasure = null;

            // LaunchSurveyPos runs only when the backsight point data passes the check; otherwise
            // nothing further happens here.
            if (this.BackSight1PointFragment.CheckBSPointData(
                this.StationContext.TpsConfig.StationName,
                this.StationContext.TpsConfig.StationPos,
                out Po,
                out MeanHz,
                out MeanAngleRead))
            {
                this.LaunchSurveyPos();
            }
        }
    }
}
