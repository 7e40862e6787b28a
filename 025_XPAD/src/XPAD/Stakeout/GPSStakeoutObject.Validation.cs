/*
 * Measures a GPS position during stakeout, checks its offsets from the target against the
 * session's tolerances, and decides whether and how the point is stored. CheckStakeoutTolerances
 * measures, calls ComputeStakeoutOffset, and then compares the offset fields it reads (slope,
 * distance, elevation) with the configured limits. When a limit is exceeded, it shows a yes/no
 * message whose callback is ForceStore. Otherwise it calls ForceStore directly. ForceStore either
 * opens the StakeoutResult page, with the measurement packed into an Intent, or saves the point at
 * once. StartStorePoint and BuildStoreInfo prepare the journal StorePoint activity, with the next
 * point name and, in some modes, the text currently shown on screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using Surveying;
using static MIRITIA.Messages;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Activity di picchettazione di un punto con GPS
    /// </summary>
    public partial class GPSStakeoutObject : BaseActivity, IOnBarListener
    {
        #region Metodi

        /// <summary>
        /// Esegue una misura con il GPS, verifica le tolleranze di picchettazione e memorizza il punto
        /// </summary>
        private void CheckStakeoutTolerances()
        {
            // MISURA INTEGRATA CON ACQUISIZIONE DIRECTION
            gpsReceiver.GPSData.MeasurePosition(out currentPosition, out hasPosition, out currentXyz);
            // The heading passed is the receiver's direction plus the session's direction offset.
            // If ComputeStakeoutOffset returns false, the method ends with no message and no
            // store.
            if (ComputeStakeoutOffset(currentXyz.X, currentXyz.Y, currentXyz.Z,
                        gpsReceiver.GPSData.Direction + session.GpsStore.DirectionOffset))
            {
                // Two stakeout modes are checked on slope alone. This branch returns in every
                // case, so the distance and elevation checks below never run for those modes.
                if ((int)stakeoutMode == ResourceIds.GetInt(246269) ||
 (int)stakeoutMode == ResourceIds.GetInt(246273))
                {
                    double slopeDifference, temp;
                    // The threshold decides which bound the slope is compared with, and temp keeps
                    // that bound for the message. For example, if slopeDelta.Value is 0.6 and
                    // above the threshold and leftOffset is 0.5, slopeDifference is -0.1, and its
                    // absolute value 0.1 is what is compared with StakeoutSlopeTolerance.
                    if (slopeDelta.Value > ResourceIds.GetDouble(246277))
                    {
                        temp = leftOffset;
                        slopeDifference = leftOffset - slopeDelta.Value;
                    }
                    else
                    {
                        temp = lowerBound;
                        slopeDifference = slopeDelta.Value - lowerBound;
                    }
                    // Verifica tolleranza pendenza
                    if (Math.Abs(slopeDifference) > session.SurveyConfig.StakeoutSlopeTolerance)
                    {
                        // The message shows the absolute slope delta next to the chosen bound. The
                        // button the user presses is handed to ForceStore, which decides whether
                        // to store.
                        MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(246293)] + Common.CRCR +
                                                                 session.LineStore.FormatSlope(Math.Abs(slopeDelta.Value)) +
                                                                 StringTable.GetString2(2669) + session.LineStore.FormatSlope(temp) +
                                                                 StringTable.GetString2(2681) + Common.CRCR +
                                                                 labels[ResourceIds.GetInt(246325)], ForceStore);
                    }
                    else
                    {
                        // Within slope tolerance, ForceStore is called directly with a button
                        // value from ResourceIds, in place of a user answer.
                        ForceStore((DialogButton)ResourceIds.GetInt(246329));
                    }
                    return;
                }

                // Verifica tolleranza distanza
                if (Math.Abs(targetDistance) > session.SurveyConfig.DistanceTolerance && elevationDelta.IsValue)
                {
                    // Verifica anche asse Z
                    if (Math.Abs(elevationDelta.Value) > session.SurveyConfig.ElevTolerance)
                    {
                        // This is reached only when the horizontal distance is out of tolerance,
                        // an elevation delta exists, and that delta is also out of tolerance. The
                        // message reports both values, each with its tolerance.
                        MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(246341)] + Common.CRCR +
                                                                 session.LineStore.FormatName(Math.Abs(targetDistance)) +
                                                                 StringTable.GetString2(2669) + session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance) +
                                                                 StringTable.GetString2(2681) + Common.CRCR +
                                                                 session.LineStore.FormatHeight(elevationDelta.Value) +
                                                                 StringTable.GetString2(2669) + session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance) +
                                                                 StringTable.GetString2(2681) + Common.CRCR +
                                                                 labels[ResourceIds.GetInt(246393)],
                                                                 ForceStore);
                        // Returning here stops the distance-only message below from being shown as
                        // well.
                        return;
                    }
                }

                // Verifica solo tolleranza distanza
                if (Math.Abs(targetDistance) > session.SurveyConfig.DistanceTolerance)
                {
                    // This is reached when the distance is out of tolerance but the elevation is
                    // either within tolerance or has no value. Only the distance is reported.
                    MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(246405)] + Common.CRCR +
                                                             session.LineStore.FormatName(Math.Abs(targetDistance)) +
                                                             StringTable.GetString2(2669) + session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance) +
                                                             StringTable.GetString2(2681) + Common.CRCR +
                                                             labels[ResourceIds.GetInt(246437)],
                                                             ForceStore);
                    return;
                }

                // Verifica solo tolleranza asse Z
                if (elevationDelta.IsValue)
                {
                    // From here on, the distance is within tolerance. For example, with
                    // DistanceTolerance 0.02, targetDistance 0.01, ElevTolerance 0.03 and
                    // elevationDelta -0.05, the absolute value 0.05 exceeds 0.03, so this message
                    // appears. It shows the signed value, -0.05.
                    if (Math.Abs(elevationDelta.Value) > session.SurveyConfig.ElevTolerance)
                    {
                        MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(246449)] + Common.CRCR +
                                                                 session.LineStore.FormatHeight(elevationDelta.Value) +
                                                                 StringTable.GetString2(2669) + session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance) +
                                                                 StringTable.GetString2(2681) + Common.CRCR +
                                                                 labels[ResourceIds.GetInt(246481)],
                                                                 ForceStore);
                        return;
                    }
                }

                // Every applicable check passed, or there was no elevation to check, so storage
                // goes ahead without a prompt.
                ForceStore((DialogButton)ResourceIds.GetInt(246485));
            }
        }

        /// <summary>
        /// Salvataggio forzato del punto dopo aver dato un messaggio
        /// </summary>
        /// <param name="button">Pulsante premuto sul messaggio</param>
        public void ForceStore(DialogButton button)
        {
            // Only the button value matching this resource leads to storage. Any other answer
            // leaves the point unstored and sets hasFix from a resource value.
            if ((int)button == ResourceIds.GetInt(246489))
            {
                // Store o passa alla pagina d'avviso di salvataggio o salva direttamente il punto
                if (session.SurveyConfig.ConfirmBeforeStore)
                {
                    // With ConfirmBeforeStore enabled, the point is not saved here. StakeoutResult
                    // is opened so the user can review it first.
                    StartStakeoutResult();
                }
                else
                {
                    // This saves immediately with empty text arguments. The remaining flag,
                    // numeric and float arguments all come from ResourceIds.
                    SaveStakeoutPoint("", "", "", ResourceIds.GetInt(246493) != 0, ResourceIds.GetInt(246497),
                        (short)ResourceIds.GetInt(246501), (short)ResourceIds.GetInt(246505), ResourceIds.GetSingle(246509));
                }
            }
            else
            {
                // A declined prompt resets hasFix, so the next measurement starts from that state.
                hasFix = ResourceIds.GetInt(246513) != 0;
            }
        }

        /// <summary>
        /// Vai alla pagina per l'avviso di salvataggio del punto
        /// </summary>
        private void StartStakeoutResult()
        {
            // Fine acquisizione dati GPS e apri la dialog per il salvataggio del punto
            GPSFixQuality fixType;
            // MeasureQuality requires all of these outputs, but only antenna and age are forwarded
            // to the result page.
            short dataAge, hdop, vdop, gpsSat;
            int fixStatus;
            float antenna, quality1, quality2, age, gstMajorError, gstMinorError, gstVerticalError, GPSGroundHeight;
            double quality3, quality4;
            DateTime time, UTCTime;
            // Quality is read at the moment the page opens, after the position measured in
            // CheckStakeoutTolerances.
            gpsReceiver.GPSData.MeasureQuality(out fixStatus, out fixType, out dataAge, out hdop, out vdop, out gpsSat, out antenna, out age,
                    out quality1, out quality2, out quality3, out quality4, out gstMajorError, out gstMinorError, out gstVerticalError, out GPSGroundHeight, out time, out UTCTime);
            // Intent extras hold only primitive values. So each value that can be absent is sent
            // as two extras: an IsValue flag and its Value.
            Intent intent = new Intent(this, typeof(StakeoutResult));
            intent.PutExtra(StringTable.GetString2(696), (int)stakeoutMode);
            intent.PutExtra(StringTable.GetString2(28957), targetDistance);
            intent.PutExtra(StringTable.GetString2(1091), elevationDelta.IsValue);
            intent.PutExtra(StringTable.GetString2(1108), elevationDelta.Value);
            intent.PutExtra(StringTable.GetString2(1127), heightValue.IsValue);
            intent.PutExtra(StringTable.GetString2(1146), heightValue.Value);
            intent.PutExtra(StringTable.GetString2(1167), axisOffset);
            // The Z coordinate and its flag are added here, and again under a second pair of keys
            // further down.
            intent.PutExtra(StringTable.GetString2(1184), currentXyz.Z.IsValue);
            intent.PutExtra(StringTable.GetString2(1203), currentXyz.Z.Value);
            intent.PutExtra(StringTable.GetString2(1224), fieldOne);
            intent.PutExtra(StringTable.GetString2(1237), fieldTwo);
            intent.PutExtra(StringTable.GetString2(1252), fieldThree);
            // This boolean extra is fixed by a resource value and does not depend on the
            // measurement.
            intent.PutExtra(StringTable.GetString2(1265), ResourceIds.GetInt(246517) != 0);
            intent.PutExtra(StringTable.GetString2(1274), (double)antenna);
            intent.PutExtra(StringTable.GetString2(1285), (double)age);
            intent.PutExtra(StringTable.GetString2(1311), currentXyz.X);
            intent.PutExtra(StringTable.GetString2(1330), currentXyz.Y);
            intent.PutExtra(StringTable.GetString2(1349), currentXyz.Z.Value);
            intent.PutExtra(StringTable.GetString2(1368), currentXyz.Z.IsValue);
            // The slope bounds and slope delta are passed even in modes that use only distance and
            // elevation.
            intent.PutExtra(StringTable.GetString2(36394), leftOffset);
            intent.PutExtra(StringTable.GetString2(36419), lowerBound);
            intent.PutExtra(StringTable.GetString2(36446), slopeDelta.Value);
            intent.PutExtra(StringTable.GetString2(36483), slopeDelta.IsValue);
            intent.PutExtra(StringTable.GetString2(36524), auxiliaryOne);
            intent.PutExtra(StringTable.GetString2(36541), auxiliaryTwo);
            intent.PutExtra(StringTable.GetString2(36558), auxiliaryValue.IsValue);
            intent.PutExtra(StringTable.GetString2(36583), auxiliaryValue.Value);

            // The request code iconIdSixth lets the returning result be matched to this page.
            this.StartActivityForResult(intent, iconIdSixth);
        }

        /// <summary>
        /// Memorizza il punto attualmente rilevato
        /// </summary>
        private void StartStorePoint()
        {
            // Salva il punto in un giornale
            string note, noteExt;
            // The note is the next point name, and the extended note is filled in according to the
            // stakeout mode.
            BuildStoreInfo(out note, out noteExt);
            Intent intent = new Intent(this, typeof(XPAD.Survey.StorePoint));
            // These three boolean flags come from resource values, not from the current
            // measurement.
            intent.PutExtra(StringTable.GetString2(1391), ResourceIds.GetInt(246521) != 0);
            intent.PutExtra(StringTable.GetString2(1418), ResourceIds.GetInt(246525) != 0);
            intent.PutExtra(StringTable.GetString2(969), note);
            // The extra between the note and the extended note is always an empty string.
            intent.PutExtra(StringTable.GetString2(982), "");
            intent.PutExtra(StringTable.GetString2(995), noteExt);
            intent.PutExtra(StringTable.GetString2(1435), ResourceIds.GetInt(246529) != 0);
            // The request code iconIdFirst identifies the StorePoint result when it comes back.
            this.StartActivityForResult(intent, iconIdFirst);
        }

        /// <summary>
        /// Completa le note per la memorizzazione del punto nel giornale
        /// </summary>
        /// <param name="note">Nota generica</param>
        /// <param name="noteExt">Nota estesa (lunga)</param>
        private void BuildStoreInfo(out string note, out string noteExt)
        {
            // Note per il salvataggio del punto nel giornale
            note = session.NextPointNameFromList2();

            // In alcune modalità aggiunge i valori visualizzati alla nota estesa
            if ((int)stakeoutMode == ResourceIds.GetInt(246533) || (int)stakeoutMode == ResourceIds.GetInt(246537))
            {
                // In these two modes, the extended note joins the text currently displayed in the
                // distance, bearing, caption and elevation labels, with a table string between
                // bearing and caption. The note therefore records what the user saw, as formatted
                // on screen.
                noteExt = distanceLabel.Text + bearingLabel.Text + StringTable.GetString2(3645) + captionText.Text + elevationLabel.Text;
            }
            else
            {
                // In every other mode, the extended note is empty.
                noteExt = "";
            }
        }

        #endregion
    }
}
