using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Media;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;

using static System.Math;

using Surveying;
using XPAD.Survey;
using static XPAD.MainActivity;
using XPAD.Instruments;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Esamina la matrice di trattamento utilizzata durante lo stakeout per
    /// steppare le operazioni permettendo di calcolare i residui rispetto alla
    /// posizione prefissata (del punto o della sezione)
    /// </summary>
    public partial class TPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {

        /// <summary>
        /// Calcola la distanza e la variazione di elevazione e verifica che rientrino entro le tolleranze tra punto da stakear e quello misurato
        /// </summary>
        private void ValidateAndStore()
        {
            // Stops on a false offset computation, so no tolerance check runs and nothing is
            // stored or prompted.
            if (ComputeStakeoutOffsets())
            {
                isFirstCall = IsEdmReady;
                lastPointPosition = MeasuredPoint;

                // Plan and height both out of tolerance gives one combined prompt; this check has
                // to come before the single-axis checks, or only the plan message would be shown.
                if (distance > session.SurveyConfig.DistanceTolerance && distanceValue.IsValue)
                {
                    // The height check uses the absolute value, so a point below the target is
                    // judged the same as one above it.
                    if (System.Math.Abs(distanceValue.Value) > session.SurveyConfig.ElevTolerance)
                    {
                        Messages.MessageInformationYesNo(this, "", labels[632] + Common.CRCR + session.LineStore.FormatName(distance) + StringTable.GetString2(2669) + session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance) + StringTable.GetString2(2681) + Common.CRCR + session.LineStore.FormatHeight(distanceValue.Value) + StringTable.GetString2(2669) + session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance) + StringTable.GetString2(2681) + Common.CRCR + labels[628], ForceStore);
                        return;
                    }
                }
                // Reached only when the height is within tolerance or absent, so this prompt
                // reports the plan offset alone.
                if (distance > session.SurveyConfig.DistanceTolerance)
                {
                    Messages.MessageInformationYesNo(this, "", labels[632] + Common.CRCR + session.LineStore.FormatName(distance) + StringTable.GetString2(2669) + session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance) + StringTable.GetString2(2681) + Common.CRCR + labels[628], ForceStore);
                    return;
                }
                // Without a valid height value, elevation is never checked and only the plan
                // distance can block storing.
                if (distanceValue.IsValue)
                {
                    if (System.Math.Abs(distanceValue.Value) > session.SurveyConfig.ElevTolerance)
                    {
                        Messages.MessageInformationYesNo(this, "", labels[629] + Common.CRCR + session.LineStore.FormatHeight(distanceValue.Value) + StringTable.GetString2(2669) + session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance) + StringTable.GetString2(2681) + Common.CRCR + labels[628], ForceStore);
                        return;
                    }
                }
                // Every tolerance passed, so this goes the same way as the user answering Yes and
                // skips the dialog.
                ForceStore(Messages.DialogButton.Yes);
            }
        }
        /// <summary>
        /// Memorizza il punto dell'esecuzione con o senza dialogo
        /// </summary>
        /// <param name="button">pulsayte di conferma</param>
        public void ForceStore(Messages.DialogButton button)
        {
            // Any answer other than Yes drops the measurement and hides the marker instead of
            // storing.
            if (button == Messages.DialogButton.Yes)
            {
                // With confirmation turned off, the point is saved at once with empty name and
                // description and zero values.
                if (session.SurveyConfig.ConfirmBeforeStore) OpenStakeoutResult();
                else SavePoint("", "", "", false, 0, 0, 0, 0f);
            }
            else isMarkerShown = false;
        }

        //* GESTIONE DIALOGO SALVATAGGIO PUNTO *

        /// <summary>
        /// Attiva il dialogo di salvataggio del punto
        /// </summary>
        private void OpenStakeoutResult()
        {
            Intent i = new Android.Content.Intent(this, typeof(StakeoutResult));
            i.PutExtra(StringTable.GetString2(28944), pointName);
            i.PutExtra(StringTable.GetString2(28957), distance);
            i.PutExtra(StringTable.GetString2(1091), distanceValue.IsValue);
            i.PutExtra(StringTable.GetString2(1108), distanceValue.Value);

            // The result screen always gets a false flag here and zeros for the two values after
            // it.
            i.PutExtra(StringTable.GetString2(1265), false);

            i.PutExtra(StringTable.GetString2(1274), 0);

            i.PutExtra(StringTable.GetString2(1285), 0);

            // Request code 122 lets the result handler tell this screen apart from the point-entry
            // screen, which uses 123.
            StartActivityForResult(i, 122);
        }
        /// <summary>
        /// Attiva il dialogo di annotazione del punto
        /// </summary>
        private void OpenStorePoint()
        {
            string hName, hDescription;
            ResolvePointName(out hName, out hDescription);

            Intent i = new Intent(this, typeof(StorePoint));
            i.PutExtra(StringTable.GetString2(1391), false);
            i.PutExtra(StringTable.GetString2(1418), false);
            i.PutExtra(StringTable.GetString2(969), hName);

            i.PutExtra(StringTable.GetString2(982), "");
            i.PutExtra(StringTable.GetString2(995), hDescription);

            i.PutExtra(StringTable.GetString2(1435), false);
            StartActivityForResult(i, 123);
        }
        /// <summary>
        /// Calcola nome e descrizione del punto da registrare sapendo che nella matrice di trattamento il nome può
        /// avere il suffisso "_* e che la descrizione della battuta potrebbe contenere un suffisso "-*"
        /// </summary>
        /// <param name="hName">nome da assegnare al punto</param>
        /// <param name="hDescription">descrizione da assegnare al punto</param>
        private void ResolvePointName(out string hName, out string hDescription)
        {
            // An empty target name falls through to the next free name from the list and gets an
            // empty description.
            if (pointName.Length > 0)
            {
                // A stored name pattern that is empty or lacks the placeholder is reset to the
                // default pattern, so the Replace below always has a placeholder to swap for the
                // target name.
                if (MainActivity.AppActivity.AppSettings.StakeoutPointName.Length == 0 ||
                    MainActivity.AppActivity.AppSettings.StakeoutPointName.IndexOf(StringTable.GetString2(28970)) < 0)
                {
                    MainActivity.AppActivity.AppSettings.StakeoutPointName = StringTable.GetString2(28973);
                }
                //assegno indirizzo del punto
                hName = MainActivity.AppActivity.AppSettings.StakeoutPointName.Replace(StringTable.GetString2(28970), pointName);
                // The description is built from a label plus the target name, so a stored point
                // can be traced back to the point it staked.
                hDescription = labels[ResourceIds.GetInt(299745)] + StringTable.GetString2(435) + pointName;
                //..se è tra i punti topografici
                if (session.Survey.FindPointByName(hName, true, true, out uint _))
                {
                    //scelgo nome alternativo che non sta tra i punti.. 
                    hName = session.NextPointNameAfter(hName);
                }
            }
            else
            {
                // Used when there is no target name, for example when staking a section rather
                // than a named point.
                hName = session.NextPointNameFromList2();
                hDescription = "";
            }
        }
    }
}
