/*
 * Turns stakeout offsets into spoken guidance by choosing and playing sound clips. Callers pass
 * the straight-line distance to the target and its forward and right components. Each public
 * method does nothing while a clip is already playing, and plays an arrival clip once the target
 * is within the survey's distance tolerance. Otherwise PlaySoundTPS announces the dominant
 * direction and a bucketed distance on every call. PlaySound speaks only when its bucketed
 * distance or direction codes differ from the last ones spoken, and keeps that memory in three
 * fields that the constructor, the arrival branches and Reset reinitialise.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Surveying;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Holds the application context, the command-line document that supplies survey settings and
    /// distance units, and the memory PlaySound uses to suppress repeated announcements.
    /// </summary>
    public class StakeoutVocalNavigator
    {
        /// <summary>
        /// Constant kept with the class; no method here reads it.
        /// </summary>
        private const int TPS_AUTOCALL = 1;

        private Android.Content.Context m_appContext;
        /// <summary>
        /// Source of SurveyConfig (DistanceTolerance, ReferenceGPS) and of
        /// LineStore.DistanceUnits2, which decides between feet and metre bucketing.
        /// </summary>
        private CommandLineInvoker m_appDoc;

        /// <summary>
        /// Last distance code PlaySound announced, compared on each call so an unchanged reading
        /// stays silent.
        /// </summary>
        private int lastfDistance = 0;
        /// <summary>
        /// Last forward-direction code PlaySound announced; it takes part in the same change test
        /// as the distance code.
        /// </summary>
        private int lastForwardDistance = 0;
        /// <summary>
        /// Last right-direction code PlaySound announced; any one of the three codes differing
        /// triggers speech.
        /// </summary>
        private int lastRightDistance = 0;

        /// <summary>
        /// One-shot gate for the GPS reference clip in PlaySound: the clip plays only while this is
        /// false, and the flag is then reassigned from a configured value.
        /// </summary>
        private bool gpsFirstPlay;

        /// <summary>
        /// Seeds the announcement memory and the GPS gate from configured resource values, so the
        /// first PlaySound call compares against those rather than against zero.
        /// </summary>
        public StakeoutVocalNavigator(Context context, CommandLineInvoker doc)
        {
            m_appContext = context;
            m_appDoc = doc;

            lastfDistance = ResourceIds.GetInt(160115);
            lastForwardDistance = ResourceIds.GetInt(160119);
            lastRightDistance = ResourceIds.GetInt(160123);
            gpsFirstPlay = ResourceIds.GetInt(160127) != 0;
        }

        /// <summary>
        /// Stateless variant: it names only the dominant axis and that axis's distance, and never
        /// consults or updates the last-announced codes except when clearing them on arrival.
        /// </summary>
        public void PlaySoundTPS(double m_dTargetDistance, double m_dForwardDistanceDir, double m_dRightDistanceDir)
        {
            // A call made while a clip is still playing returns at once without queuing, so
            // callers can invoke this on every position update.
            if (MIRITIA.Core.Sound.IsPlaying == false)
            {
                // Any exception from settings lookup or sound playback is swallowed here, so a
                // failed announcement never propagates to the caller.
                try
                {
                    // The comparison is inclusive: a distance exactly equal to the tolerance
                    // counts as arrived.
                    if (m_dTargetDistance <= m_appDoc.SurveyConfig.DistanceTolerance)
                    {
                        // Clears PlaySound's memory as well, so that method announces again as
                        // soon as the target is left.
                        lastfDistance = ResourceIds.GetInt(159559);
                        lastForwardDistance = ResourceIds.GetInt(159563);
                        lastRightDistance = ResourceIds.GetInt(159567);

                        // The arrival clip comes from RootSounds, while the guidance clips below
                        // come from PathSounds.
                        MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(28984));

                        return;
                    }
                    else
                    {
                        string pathSoundDir = "";
                        string pathSoundlfDist = "";

                        double dDistanceDir = 0;

                        // Right wins only when its magnitude is strictly larger; ties go to the
                        // forward axis. Example: right -3.2, forward 1.5 selects the right axis,
                        // with 3.2 as the distance to speak.
                        if (Math.Abs(m_dRightDistanceDir) > Math.Abs(m_dForwardDistanceDir))
                        {
                            // The sign of the right offset, tested against a configured threshold,
                            // chooses between the two lateral clips.
                            if (m_dRightDistanceDir > ResourceIds.GetDouble(159587))
                                pathSoundDir = StringTable.GetString2(29007);
                            else
                                pathSoundDir = StringTable.GetString2(29026);

                            // Only the magnitude is bucketed; the direction has already been
                            // captured in pathSoundDir.
                            dDistanceDir = Math.Abs(m_dRightDistanceDir);
                        }
                        else
                        {
                            // Same sign test on the forward offset, choosing between the two
                            // forward-axis clips.
                            if (m_dForwardDistanceDir > ResourceIds.GetDouble(159595))
                                pathSoundDir = StringTable.GetString2(29043);
                            else
                                pathSoundDir = StringTable.GetString2(29066);

                            // The magnitude of the forward offset becomes the distance to
                            // announce.
                            dDistanceDir = Math.Abs(m_dForwardDistanceDir);
                        }

                        // Distance code that the table below maps to a clip name; feet readings
                        // below the lowest bucket become negative codes, metre readings
                        // non-negative ones.
                        int iDistDir;
                        // Feet are used only when the distance unit code matches one of four
                        // configured values and the interface language is English; every other
                        // combination falls through to metres.
                        if (((int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159603) ||
                            (int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159607) ||
                            (int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159611) ||
                            (int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159615)) &&
                            MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ENGLISH)
                        {
                            // The offsets arrive in metres; for example, 2 m converts to about
                            // 6.56 ft before bucketing.
                            double dfeet_fl = MIRITIA.Core.Maths.MeterToFeet(dDistanceDir);
                            // Thresholds are tested in order, so the first one exceeded decides
                            // the bucket code. Below the last, the floor is negated, so 6.56 ft
                            // (if under every threshold) becomes -6, kept apart from a metre
                            // reading of 6.
                            if (dfeet_fl > ResourceIds.GetDouble(159619))
                                iDistDir = ResourceIds.GetInt(159627);
                            else if (dfeet_fl > ResourceIds.GetDouble(159631))
                                iDistDir = ResourceIds.GetInt(159639);
                            else if (dfeet_fl > ResourceIds.GetDouble(159643))
                                iDistDir = ResourceIds.GetInt(159651);
                            else if (dfeet_fl > ResourceIds.GetDouble(159655))
                                iDistDir = ResourceIds.GetInt(159663);
                            else if (dfeet_fl > ResourceIds.GetDouble(159667))
                                iDistDir = ResourceIds.GetInt(159675);
                            else if (dfeet_fl > ResourceIds.GetDouble(159679))
                                iDistDir = ResourceIds.GetInt(159687);
                            else
                                iDistDir = -(int)Math.Floor(dfeet_fl);
                        }
                        else
                        {
                            // Same ladder shape in metres; below the last threshold the distance
                            // is floored, so 3.2 m becomes code 3.
                            if (dDistanceDir > ResourceIds.GetDouble(159691))
                                iDistDir = ResourceIds.GetInt(159699);
                            else if (dDistanceDir > ResourceIds.GetDouble(159703))
                                iDistDir = ResourceIds.GetInt(159711);
                            else if (dDistanceDir > ResourceIds.GetDouble(159715))
                                iDistDir = ResourceIds.GetInt(159723);
                            else if (dDistanceDir > ResourceIds.GetDouble(159727))
                                iDistDir = ResourceIds.GetInt(159735);
                            else if (dDistanceDir > ResourceIds.GetDouble(159739))
                                iDistDir = ResourceIds.GetInt(159747);
                            else
                                iDistDir = (int)Math.Floor(dDistanceDir);
                        }

                        // Codes are matched against fixed configured values and against this base
                        // plus offsets 0, 5 and 11 to 20; any code without a match leaves the
                        // distance clip empty, so only the direction is spoken.
                        int iNumberBase = ResourceIds.GetInt(159775);
                        // The checks run in order, so if a configured value coincides with a
                        // base-relative code, the earlier clip wins.
                        if (iDistDir == ResourceIds.GetInt(159755))
                            pathSoundlfDist = StringTable.GetString2(29091);
                        else if (iDistDir == ResourceIds.GetInt(159759))
                            pathSoundlfDist = StringTable.GetString2(29118);
                        else if (iDistDir == ResourceIds.GetInt(159763))
                            pathSoundlfDist = StringTable.GetString2(29145);
                        else if (iDistDir == ResourceIds.GetInt(159771))
                            pathSoundlfDist = StringTable.GetString2(29170);
                        else if (iDistDir == iNumberBase)
                            pathSoundlfDist = StringTable.GetString2(29195);
                        else if (iDistDir == iNumberBase + 5)
                            pathSoundlfDist = StringTable.GetString2(29214);
                        else if (iDistDir == iNumberBase + 11)
                            pathSoundlfDist = StringTable.GetString2(29235);
                        else if (iDistDir == iNumberBase + 12)
                            pathSoundlfDist = StringTable.GetString2(29250);
                        else if (iDistDir == iNumberBase + 13)
                            pathSoundlfDist = StringTable.GetString2(29265);
                        else if (iDistDir == iNumberBase + 14)
                            pathSoundlfDist = StringTable.GetString2(29284);
                        else if (iDistDir == iNumberBase + 15)
                            pathSoundlfDist = StringTable.GetString2(29301);
                        else if (iDistDir == iNumberBase + 16)
                            pathSoundlfDist = StringTable.GetString2(29318);
                        else if (iDistDir == iNumberBase + 17)
                            pathSoundlfDist = StringTable.GetString2(29333);
                        else if (iDistDir == iNumberBase + 18)
                            pathSoundlfDist = StringTable.GetString2(29352);
                        else if (iDistDir == iNumberBase + 19)
                            pathSoundlfDist = StringTable.GetString2(29371);
                        else if (iDistDir == iNumberBase + 20)
                            pathSoundlfDist = StringTable.GetString2(29388);
                        else if (iDistDir == ResourceIds.GetInt(159779))
                            pathSoundlfDist = StringTable.GetString2(29409);
                        else if (iDistDir == ResourceIds.GetInt(159783))
                            pathSoundlfDist = StringTable.GetString2(29430);
                        else
                            pathSoundlfDist = "";

                        // Each clip is played only when its name is longer than a configured
                        // length, which is how an empty name from the table is skipped; the
                        // direction clip is issued before the distance clip.
                        if (pathSoundDir.Length > ResourceIds.GetInt(159787))
                        {
                            MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + pathSoundDir);
                        }

                        // The distance clip follows directly after the direction clip, with no
                        // check of whether the first is still playing.
                        if (pathSoundlfDist.Length > ResourceIds.GetInt(159791))
                        {
                            MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + pathSoundlfDist);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Change-driven variant with three zones: within tolerance it plays the arrival clip;
        /// beyond a configured limit it speaks direction and distance only when the codes change;
        /// in between it clears the memory and may play a GPS reference clip.
        /// </summary>
        public void PlaySound(double m_dTargetDistance, double m_dForwardDistanceDir, double m_dRightDistanceDir)
        {
            if (MIRITIA.Core.Sound.IsPlaying == false)
            {
                try
                {
                    // Inclusive tolerance check, shared with the other two methods.
                    if (m_dTargetDistance <= m_appDoc.SurveyConfig.DistanceTolerance)
                    {
                        // Clearing the memory here guarantees that the first guidance after
                        // leaving the target is spoken.
                        lastfDistance = ResourceIds.GetInt(159795);
                        lastForwardDistance = ResourceIds.GetInt(159799);
                        lastRightDistance = ResourceIds.GetInt(159803);

                        MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(28984));

                        return;
                    }
                    else if (m_dTargetDistance > ResourceIds.GetDouble(159807))
                    {
                        // Re-seeds the GPS gate whenever the target is past the limit, which
                        // decides whether the reference clip plays the next time the middle zone
                        // is entered.
                        gpsFirstPlay = ResourceIds.GetInt(159815) != 0;

                        // Direction codes from configured values; together with iDistance they
                        // form the triple compared with the stored memory.
                        int iForwardDir;
                        int iRightDir;
                        int iDistance;
                        // Up to three clips are spoken in order: a forward-axis clip, a lateral
                        // clip and a distance clip; empty names are skipped.
                        string pathSoundDir_ff = "";
                        string pathSoundDir_fl = "";
                        string pathSoundlf = "";

                        // Forward branch: forward must exceed a threshold and strictly dominate. A
                        // lateral clip is added when the forward-to-right ratio is below a
                        // configured value; for forward 4 and right -2 the ratio is 2, and a zero
                        // right offset gives an infinite ratio and no lateral clip.
                        if (m_dForwardDistanceDir > ResourceIds.GetDouble(159819) && Math.Abs(m_dForwardDistanceDir) > Math.Abs(m_dRightDistanceDir))
                        {
                            iRightDir = ResourceIds.GetInt(159827);
                            iForwardDir = ResourceIds.GetInt(159831);
                            pathSoundDir_ff = StringTable.GetString2(29043);
                            if (Math.Abs(m_dForwardDistanceDir / m_dRightDistanceDir) < ResourceIds.GetDouble(159835))
                            {
                                // The sign of the right offset picks the lateral clip and its
                                // direction code, so switching sides counts as a change even when
                                // the distance is the same.
                                if (m_dRightDistanceDir > ResourceIds.GetDouble(159843))
                                {
                                    iRightDir = ResourceIds.GetInt(159851);
                                    pathSoundDir_fl = StringTable.GetString2(29007);
                                }
                                else
                                {
                                    iRightDir = ResourceIds.GetInt(159855);
                                    pathSoundDir_fl = StringTable.GetString2(29026);
                                }
                            }
                        }
                        else if (Math.Abs(m_dForwardDistanceDir) < Math.Abs(m_dRightDistanceDir))
                        {
                            // Lateral branch: right strictly dominates, so only a lateral clip and
                            // fixed forward code are used and no forward-axis clip is spoken.
                            iForwardDir = ResourceIds.GetInt(159859);
                            if (m_dRightDistanceDir > ResourceIds.GetDouble(159863))
                            {
                                iRightDir = ResourceIds.GetInt(159871);
                                pathSoundDir_fl = StringTable.GetString2(29007);
                            }
                            else
                            {
                                iRightDir = ResourceIds.GetInt(159875);
                                pathSoundDir_fl = StringTable.GetString2(29026);
                            }
                        }
                        else
                        {
                            // Reached on equal magnitudes, or when forward dominates without
                            // exceeding its threshold; a single alternative clip is spoken with
                            // fixed direction codes.
                            iRightDir = ResourceIds.GetInt(159879);
                            iForwardDir = ResourceIds.GetInt(159883);
                            pathSoundDir_ff = StringTable.GetString2(29453);
                        }

                        // Same feet-or-metres choice as in PlaySoundTPS, but here the full target
                        // distance is bucketed instead of one axis.
                        if (((int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159887) ||
                            (int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159891) ||
                            (int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159895) ||
                            (int)m_appDoc.LineStore.DistanceUnits2.PointOriginCoordinates == ResourceIds.GetInt(159899)) &&
                            MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ENGLISH)
                        {
                            // Example: 10 m becomes about 32.8 ft before the ladder is applied.
                            double dfeet_ff = MIRITIA.Core.Maths.MeterToFeet(m_dTargetDistance);
                            // First threshold exceeded wins; below the last one, the negated floor
                            // keeps feet codes apart from metre codes.
                            if (dfeet_ff > ResourceIds.GetDouble(159903))
                                iDistance = ResourceIds.GetInt(159911);
                            else if (dfeet_ff > ResourceIds.GetDouble(159915))
                                iDistance = ResourceIds.GetInt(159923);
                            else if (dfeet_ff > ResourceIds.GetDouble(159927))
                                iDistance = ResourceIds.GetInt(159935);
                            else if (dfeet_ff > ResourceIds.GetDouble(159939))
                                iDistance = ResourceIds.GetInt(159947);
                            else if (dfeet_ff > ResourceIds.GetDouble(159951))
                                iDistance = ResourceIds.GetInt(159959);
                            else if (dfeet_ff > ResourceIds.GetDouble(159963))
                                iDistance = ResourceIds.GetInt(159971);
                            else
                                iDistance = -(int)Math.Floor(dfeet_ff);
                        }
                        else
                        {
                            // Metre ladder; for example, 7.4 m and 7.1 m both floor to 7 if below
                            // every threshold, which the change test then treats as the same
                            // reading.
                            if (m_dTargetDistance > ResourceIds.GetDouble(159975))
                                iDistance = ResourceIds.GetInt(159983);
                            else if (m_dTargetDistance > ResourceIds.GetDouble(159987))
                                iDistance = ResourceIds.GetInt(159995);
                            else if (m_dTargetDistance > ResourceIds.GetDouble(159999))
                                iDistance = ResourceIds.GetInt(160007);
                            else if (m_dTargetDistance > ResourceIds.GetDouble(160011))
                                iDistance = ResourceIds.GetInt(160019);
                            else if (m_dTargetDistance > ResourceIds.GetDouble(160023))
                                iDistance = ResourceIds.GetInt(160031);
                            else
                                iDistance = (int)Math.Floor(m_dTargetDistance);
                        }

                        // Silence unless one of the three codes differs. The memory is updated
                        // before the clips are chosen, so a reading is announced once even if
                        // playback fails.
                        if ((iDistance != lastfDistance) || (iForwardDir != lastForwardDistance) || (iRightDir != lastRightDistance))
                        {
                            lastfDistance = iDistance;
                            lastForwardDistance = iForwardDir;
                            lastRightDistance = iRightDir;

                            // Same code-to-clip table as in PlaySoundTPS, including the
                            // base-relative offsets and the empty result for unmatched codes.
                            int iNumberBase = ResourceIds.GetInt(160059);
                            if (iDistance == ResourceIds.GetInt(160039))
                                pathSoundlf = StringTable.GetString2(29091);
                            else if (iDistance == ResourceIds.GetInt(160043))
                                pathSoundlf = StringTable.GetString2(29118);
                            else if (iDistance == ResourceIds.GetInt(160047))
                                pathSoundlf = StringTable.GetString2(29145);
                            else if (iDistance == ResourceIds.GetInt(160055))
                                pathSoundlf = StringTable.GetString2(29170);
                            else if (iDistance == iNumberBase)
                                pathSoundlf = StringTable.GetString2(29195);
                            else if (iDistance == iNumberBase + 5)
                                pathSoundlf = StringTable.GetString2(29214);
                            else if (iDistance == iNumberBase + 11)
                                pathSoundlf = StringTable.GetString2(29235);
                            else if (iDistance == iNumberBase + 12)
                                pathSoundlf = StringTable.GetString2(29250);
                            else if (iDistance == iNumberBase + 13)
                                pathSoundlf = StringTable.GetString2(29265);
                            else if (iDistance == iNumberBase + 14)
                                pathSoundlf = StringTable.GetString2(29284);
                            else if (iDistance == iNumberBase + 15)
                                pathSoundlf = StringTable.GetString2(29301);
                            else if (iDistance == iNumberBase + 16)
                                pathSoundlf = StringTable.GetString2(29318);
                            else if (iDistance == iNumberBase + 17)
                                pathSoundlf = StringTable.GetString2(29333);
                            else if (iDistance == iNumberBase + 18)
                                pathSoundlf = StringTable.GetString2(29352);
                            else if (iDistance == iNumberBase + 19)
                                pathSoundlf = StringTable.GetString2(29371);
                            else if (iDistance == iNumberBase + 20)
                                pathSoundlf = StringTable.GetString2(29388);
                            else if (iDistance == ResourceIds.GetInt(160063))
                                pathSoundlf = StringTable.GetString2(29409);
                            else if (iDistance == ResourceIds.GetInt(160067))
                                pathSoundlf = StringTable.GetString2(29430);
                            else
                                pathSoundlf = "";

                            // Forward-axis clip first; its name is empty in the lateral branch.
                            if (pathSoundDir_ff.Length > ResourceIds.GetInt(160071))
                            {
                                MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + pathSoundDir_ff);
                            }

                            // Lateral clip second; it is present only in the lateral branch or
                            // when the ratio test adds it.
                            if (pathSoundDir_fl.Length > ResourceIds.GetInt(160075))
                            {
                                MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + pathSoundDir_fl);
                            }

                            // Distance clip last; it is skipped when the code had no entry in the
                            // table.
                            if (pathSoundlf.Length > ResourceIds.GetInt(160079))
                            {
                                MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + pathSoundlf);
                            }
                        }
                    }
                    else
                    {
                        // Clearing the memory in the middle zone makes guidance speak again as
                        // soon as the distance passes the limit.
                        lastfDistance = ResourceIds.GetInt(160083);
                        lastForwardDistance = ResourceIds.GetInt(160087);
                        lastRightDistance = ResourceIds.GetInt(160091);

                        // The reference clip plays at most once per arming of the gate, not on
                        // every call in this zone.
                        if (!gpsFirstPlay)
                        {
                            // ReferenceGPS selects one of three clips: the value 0, one configured
                            // value, or anything else.
                            if ((int)m_appDoc.SurveyConfig.ReferenceGPS == 0)
                            {
                                MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + StringTable.GetString2(29478));
                            }
                            else if ((int)m_appDoc.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(160095))
                            {
                                MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + StringTable.GetString2(29501));
                            }
                            else
                            {
                                MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.PathSounds + StringTable.GetString2(29524));
                            }
                            // Re-arms or disarms the gate from a configured value after the clip
                            // has been issued.
                            gpsFirstPlay = ResourceIds.GetInt(160099) != 0;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Arrival-only check: plays the arrival clip within tolerance and otherwise stays silent,
        /// without touching the announcement memory.
        /// </summary>
        public void PlayOnPosition(double dDistance)
        {
            if (MIRITIA.Core.Sound.IsPlaying == false)
            {
                try
                {
                    if (dDistance <= m_appDoc.SurveyConfig.DistanceTolerance)
                    {
                        MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(28984));
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Restores the last-announced codes to configured values, so the next PlaySound guidance
        /// is spoken regardless of what was said before; the GPS gate is left unchanged.
        /// </summary>
        public void Reset()
        {
            lastfDistance = ResourceIds.GetInt(160103);
            lastForwardDistance = ResourceIds.GetInt(160107);
            lastRightDistance = ResourceIds.GetInt(160111);
        }

    }
}
