/*
 * Turns total-station settings into display text and numeric values: short labels for EDM modes,
 * reflector types and aiming modes, prism descriptions with their additive constants, and the
 * constant to apply for a given instrument. GetPrismDesc, GetPrismConstant and TargetConstant each
 * repeat one table of fixed constants per prism type (MiniPrism 17.5, MiniPrism360 30.0, Prism360
 * 23.1, MiniPrism344 34.4, round 0.0 mm). Custom uses the value passed in. A change to a constant
 * must therefore be made in all three. The profile-based methods choose the IR, reflectorless or
 * tape target block by the profile's reflector type, and treat Prism and ReflectorLongRange alike.
 */
using Android.Content;
using Android.Preferences;
using MIRITIA.Core;
using static MIRITIA.Core.Common;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// Holds only static members and keeps no state of its own, so every method can be called
    /// without an instance.
    /// </summary>
    public class TPSUtilities
    {
        /// <summary>The zenith angle of a level sight (radians): vertical angles are counted from the zenith.</summary>
        public const double kTopographicVerticalZero = System.Math.PI / 2.0;

        /// <summary>
        /// Maps each EDM mode to a short label, with Continuous shown as TRK. Any other mode gives
        /// an empty string rather than throwing.
        /// </summary>
        public static string GetEDMModeDesc(TPSEDMMode mode)
        {
            if(mode == TPSEDMMode.Standard)
            {
                return "STD";
            }
            else if(mode == TPSEDMMode.Fast)
            {
                return "FAST";
            }
            else if (mode == TPSEDMMode.Continuous)
            {
                return "TRK";
            }

            return "";
        }

        /// <summary>
        /// Labels the reflector type alone, without a constant, and gives an empty string for
        /// unlisted values. The overload below adds the constant taken from a profile.
        /// </summary>
        public static string GetTargetDesc(TPSReflectorType rt)
        {
            if(rt == TPSReflectorType.Prism)
            {
                return "Prism";
            }
            else if(rt == TPSReflectorType.ReflectorLongRange)
            {
                return "Prism LR";
            }
            else if (rt == TPSReflectorType.ReflectorLess)
            {
                return "Reflectorless";
            }
            else if (rt == TPSReflectorType.Tape)
            {
                return "Tape";
            }

            return "";
        }

        /// <summary>
        /// Builds the target label from the profile's active reflector type. Prism types delegate
        /// to GetPrismDesc with the IR target, while reflectorless and tape use their own target
        /// block's constant. bOneLine puts a space or a CRLF between the name and the bracketed
        /// constant, so a tape constant of 0 gives "Tape (0.0)" or "Tape\r\n(0.0)". The profile
        /// must not be null.
        /// </summary>
        public static string GetTargetDesc(InstrumentProfileTPS profile, bool bOneLine)
        {
            if((profile.TPSSettings.ReflectorType == TPSReflectorType.Prism) || (profile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange))
            {
                return GetPrismDesc(profile.TargetIR.PrismType, profile.TargetIR.PrismConstant, bOneLine);
            }
            else if (profile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
            {
                string sDesc;

                sDesc = "Reflectorless";

                if(bOneLine)
                {
                    sDesc += " ";
                }
                else
                {
                    sDesc += "\r\n";
                }
                sDesc += "(" + profile.TargetRL.PrismConstant.ToString("F1", nfs.nfi) + ")";

                return sDesc;
            }
            else if (profile.TPSSettings.ReflectorType == TPSReflectorType.Tape)
            {
                string sDesc;

                sDesc = "Tape";

                if (bOneLine)
                {
                    sDesc += " ";
                }
                else
                {
                    sDesc += "\r\n";
                }
                sDesc += "(" + profile.TargetTape.PrismConstant.ToString("F1", nfs.nfi) + ")";

                return sDesc; ;
            }

            return "";
        }

        /// <summary>
        /// Describes a prism type for display. With bOneLine the name and constant share a line;
        /// otherwise the constant moves after a CRLF. bShort applies only to the one-line form and
        /// drops the constant. Custom formats dK with one decimal, so dK = -34.4 gives the label
        /// followed by " (-34.4 mm)". Every other type shows its fixed constant and ignores dK.
        /// </summary>
        public static string GetPrismDesc(TPSPrismType tp, double dK, bool bOneLine, bool bShort = false)
        {
            string sDesc = "";

            // SetStrings runs before strList is indexed, because the Custom, mini and round labels
            // below all come from that shared list.
            TPSInstrument.SetStrings();

            switch(tp)
            {
                case TPSPrismType.Custom:
                    if(bOneLine)
                    {
                        if(bShort)
                        {
                            sDesc = TPSInstrument.strList[6];
                        }
                        else
                        {
                            sDesc = TPSInstrument.strList[6] + " (" + dK.ToString("F1", nfs.nfi) + " mm)";
                        }
                    }
                    else
                    {
                        sDesc = TPSInstrument.strList[6] + "\r\n(" + dK.ToString("F1", nfs.nfi) + " mm)";
                    }
                    break;

                case TPSPrismType.MiniPrism:
                    if (bOneLine)
                    {
                        if (bShort)
                        {
                            sDesc = TPSInstrument.strList[7];
                        }
                        else
                        {
                            sDesc = TPSInstrument.strList[7] + " (17.5 mm)";
                        }
                    }
                    else
                    {
                        sDesc = TPSInstrument.strList[7] + "\r\n(17.5 mm)";
                    }
                    break;

                case TPSPrismType.MiniPrism360:
                    if (bOneLine)
                    {
                        if (bShort)
                        {
                            // The short form reuses the MiniPrism label, so in short mode
                            // MiniPrism and MiniPrism360 read the same.
                            sDesc = TPSInstrument.strList[7];
                        }
                        else
                        {
                            sDesc = TPSInstrument.strList[7] + " 360° (30.0 mm)";
                        }
                    }
                    else
                    {
                        sDesc = TPSInstrument.strList[7] + " 360°\r\n(30.0 mm)";
                    }
                    break;

                case TPSPrismType.Prism360:
                    if(bOneLine)
                    {
                        if(bShort)
                        {
                            sDesc = "360°";
                        }
                        else
                        {
                            sDesc = "360° (23.1 mm)";
                        }
                    }
                    else
                    {
                        sDesc = "360°\r\n(23.1 mm)";
                    }
                    break;

                case TPSPrismType.MiniPrism344:
                    if (bOneLine)
                    {
                        if (bShort)
                        {
                            // The short form is the same "360°" as Prism360; only the long forms
                            // show the differing constant.
                            sDesc = "360°";
                        }
                        else
                        {
                            sDesc = "360° (34.4 mm)";
                        }
                    }
                    else
                    {
                        sDesc = "360°\r\n(34.4 mm)";
                    }
                    break;

                case TPSPrismType.None:
                    sDesc = "";
                    break;

                // RoundPrism and any value not listed above land here and show a 0.0 mm constant.
                default: // Round
                    if (bOneLine)
                    {
                        if (bShort)
                        {
                            sDesc = TPSInstrument.strList[8];
                        }
                        else
                        {
                            sDesc = TPSInstrument.strList[8] + " (0.0 mm)";
                        }
                    }
                    else
                    {
                        sDesc = TPSInstrument.strList[8] + "\r\n(0.0 mm)";
                    }
                    break;
            }

            return sDesc;
        }

        /// <summary>
        /// Returns only the constant text. For reflectorless and tape the given dK is shown
        /// whatever tp is. For prisms the fixed table applies and dK counts only for Custom, so
        /// MiniPrism with dK 5 still gives "17.5 mm".
        /// </summary>
        public static string GetPrismConstant(TPSReflectorType ReflectorType, TPSPrismType tp, double dK)
        {
            string sDesc = "";

            if((ReflectorType == TPSReflectorType.ReflectorLess) || (ReflectorType == TPSReflectorType.Tape))
            {
                sDesc = dK.ToString("F1", nfs.nfi) + " mm";
            }
            else
            {
                switch (tp)
                {
                    case TPSPrismType.Custom:
                        sDesc = dK.ToString("F1", nfs.nfi) + " mm";
                        break;

                    case TPSPrismType.MiniPrism:
                        sDesc = "17.5 mm";
                        break;

                    case TPSPrismType.MiniPrism360:
                        sDesc = "30.0 mm";
                        break;

                    case TPSPrismType.Prism360:
                        sDesc = "23.1 mm";
                        break;

                    case TPSPrismType.MiniPrism344:
                        sDesc = "34.4 mm";
                        break;

                    case TPSPrismType.None:
                        sDesc = "";
                        break;

                    default: // Round
                        sDesc = "0.0 mm";
                        break;
                }
            }

            return sDesc;
        }

        /// <summary>
        /// Gives the numeric constant in mm for the instrument's current target, matching the fixed
        /// table used for display. Reflectorless and tape results depend on the instrument class.
        /// For instances of the six listed classes, a reflectorless constant of exactly 0 becomes
        /// 34.4, and a tape target is always 34.4 whatever its stored constant. Other classes
        /// return the stored value. Reflector types not handled here return 0.
        /// </summary>
        public static float TargetConstant(TPSInstrument tps)
        {
            InstrumentProfileTPS p = tps.TPSProfile;

            if ((p.TPSSettings.ReflectorType == TPSReflectorType.Prism) || (p.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange))
            {
                switch (p.TargetIR.PrismType)
                {
                    case TPSPrismType.Custom:
                        return p.TargetIR.PrismConstant;

                    case TPSPrismType.MiniPrism:
                        return 17.5f;

                    case TPSPrismType.MiniPrism360:
                        return 30.0f;

                    case TPSPrismType.Prism360:
                        return 23.1f;

                    case TPSPrismType.MiniPrism344:
                        return 34.4f;

                    case TPSPrismType.RoundPrism:
                    default:
                        return 0.0f;
                }
            }
            else if (p.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
            {
                // This is an exact comparison with 0.0f. A stored 0 is replaced only for the
                // listed classes, so 0 on TPS_AlrinorGeoCOM yields 34.4 while 0 on any other class
                // stays 0.
                if (p.TargetRL.PrismConstant == 0.0f)
                {
                    if (tps is TPS_ZalnoLixZoom80 || tps is TPS_AlrinorGeoCOM || tps is TPS_AlrinorFlexLinePlus || tps is TPS_AlrinorGSIOnLine || tps is TPS_AlrinorGeoCOMAuto || tps is TPS_ZalnoLixZoom90)
                    {
                        return 34.4f;
                    }
                    else
                    {
                        return p.TargetRL.PrismConstant;
                    }
                }
                else
                {
                    return p.TargetRL.PrismConstant;
                }
            }
            else if (p.TPSSettings.ReflectorType == TPSReflectorType.Tape)
            {
                if (tps is TPS_ZalnoLixZoom80 || tps is TPS_AlrinorGeoCOM || tps is TPS_AlrinorFlexLinePlus || tps is TPS_AlrinorGSIOnLine || tps is TPS_AlrinorGeoCOMAuto || tps is TPS_ZalnoLixZoom90)
                {
                    return 34.4f;
                }
                else
                {
                    return p.TargetTape.PrismConstant;
                }
            }

            return 0.0f;
        }

        /// <summary>
        /// Steps through a fixed cycle: RoundPrism, MiniPrism, Prism360, MiniPrism360,
        /// MiniPrism344, Custom, None, then back to RoundPrism. A value outside the cycle returns
        /// None, whose successor re-enters the cycle at RoundPrism.
        /// </summary>
        public static TPSPrismType GetNextPrismType(TPSPrismType pt)
        {
            if (pt == TPSPrismType.RoundPrism)
            {
                return TPSPrismType.MiniPrism;
            }
            else if (pt == TPSPrismType.MiniPrism)
            {
                return TPSPrismType.Prism360;
            }
            else if (pt == TPSPrismType.Prism360)
            {
                return TPSPrismType.MiniPrism360;
            }
            else if (pt == TPSPrismType.MiniPrism360)
            {
                return TPSPrismType.MiniPrism344;
            }
            else if (pt == TPSPrismType.MiniPrism344)
            {
                return TPSPrismType.Custom;
            }
            else if (pt == TPSPrismType.Custom)
            {
                return TPSPrismType.None;
            }
            else if (pt == TPSPrismType.None)
            {
                return TPSPrismType.RoundPrism;
            }

            return TPSPrismType.None;
        }

        /// <summary>
        /// Reads the prism type from whichever target block the active reflector type selects. A
        /// null profile or an unhandled reflector type gives None.
        /// </summary>
        public static TPSPrismType GetPrismType(InstrumentProfileTPS profile)
        {
            if (profile != null)
            {
                if ((profile.TPSSettings.ReflectorType == TPSReflectorType.Prism) || (profile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange))
                {
                    return profile.TargetIR.PrismType;
                }
                else if (profile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
                {
                    return profile.TargetRL.PrismType;
                }
                else if (profile.TPSSettings.ReflectorType == TPSReflectorType.Tape)
                {
                    return profile.TargetTape.PrismType;
                }
            }

            return TPSPrismType.None;
        }

        /// <summary>
        /// Aim mode applies only to the Prism reflector type; ReflectorLongRange and all other
        /// types give None. The ATR setting wins over lock status, so a locked-in instrument with
        /// ATR on still reports ATR.
        /// </summary>
        public static TPSPrismAimMode PrismAimMode(TPSInstrument tps)
        {
            if (tps.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
            {
                if (tps.TPSProfile.TPSSettings.ATRState == true)
                {
                    return TPSPrismAimMode.ATR;
                }
                else if (tps.CurrentLockStatus == TPSLockStatus.LockedIn)
                {
                    return TPSPrismAimMode.Lock;
                }
                else
                {
                    return TPSPrismAimMode.Manual;
                }
            }

            return TPSPrismAimMode.None;
        }

        /// <summary>
        /// Returns a label only when the reflector is Prism, and gives an empty string for every
        /// other reflector type. Every mode other than ATR and Lock, including None, gets the same
        /// strList[11] label.
        /// </summary>
        public static string GetPrismAimModeDesc(TPSReflectorType reflectorType, TPSPrismAimMode mode)
        {
            if(reflectorType == TPSReflectorType.Prism)
            {
                TPSInstrument.SetStrings();

                if (mode == TPSPrismAimMode.ATR)
                {
                    return TPSInstrument.strList[9];
                }
                else if (mode == TPSPrismAimMode.Lock)
                {
                    return TPSInstrument.strList[10];
                }
                else
                {
                    return TPSInstrument.strList[11];
                }
            }

            return "";
        }
    }
}
