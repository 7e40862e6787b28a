using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MIRITIA.Core
{
    /// <summary>
    /// Architectural feet-and-inches text, such as 12'-6 1/2", to the nearest 1/16 of an inch.
    /// </summary>
    public static class FractionConverter
    {
        const int Denominator = 16;

        static readonly Regex ArchitecturalPattern = new Regex(
            @"^\s*(?<sign>[-+])?\s*(?:(?<ft>\d+(?:\.\d+)?)\s*')?\s*-?\s*" +
            @"(?:(?<in>\d+(?:\.\d+)?)(?:\s*[- ]\s*(?<num>\d+)\s*/\s*(?<den>\d+))?|(?<num>\d+)\s*/\s*(?<den>\d+))?\s*""?\s*$");

        /// <summary>
        /// Rewrites a decimal number (feet when bFeet, else inches) as feet and inches, e.g.
        /// "12.5" gives 12'-6". Text that is not a number is left as it is.
        /// </summary>
        public static void ReformatForFeetAndInches(ref string sValue, bool bFeet)
        {
            double dValue;
            if (!double.TryParse(sValue, NumberStyles.Float, CultureInfo.CurrentCulture, out dValue) &&
                !double.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
                return;
            double dInches = bFeet ? dValue * 12.0 : dValue;
            long iSixteenths = (long)Math.Round(Math.Abs(dInches) * Denominator);
            long iFeet = iSixteenths / (12 * Denominator);
            long iInches = (iSixteenths / Denominator) % 12;
            long iNum = iSixteenths % Denominator, iDen = Denominator;
            while (iNum > 0 && iNum % 2 == 0)
            {
                iNum /= 2;
                iDen /= 2;
            }
            sValue = (dInches < 0 && iSixteenths > 0 ? "-" : "") + iFeet + "'-" + iInches + (iNum > 0 ? " " + iNum + "/" + iDen : "") + "\"";
        }

        /// <summary>
        /// Reads feet-and-inches text (12'-6 1/2", 12', 6", 1/2", or a plain decimal number of
        /// feet) as decimal feet. False when the text has another form.
        /// </summary>
        public static bool ArchitecturalAsReal(string sValue, out double dFeet)
        {
            dFeet = 0;
            if (sValue == null)
                return false;
            if (sValue.IndexOf('\'') < 0 && sValue.IndexOf('"') < 0)
                return double.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dFeet);
            Match m = ArchitecturalPattern.Match(sValue);
            if (!m.Success || sValue.Trim().Trim('-', '+').Length == 0)
                return false;
            double dInches = 0;
            if (m.Groups["ft"].Success)
                dInches += 12 * double.Parse(m.Groups["ft"].Value, CultureInfo.InvariantCulture);
            if (m.Groups["in"].Success)
                dInches += double.Parse(m.Groups["in"].Value, CultureInfo.InvariantCulture);
            if (m.Groups["num"].Success)
            {
                double dDen = double.Parse(m.Groups["den"].Value, CultureInfo.InvariantCulture);
                if (dDen == 0)
                    return false;
                dInches += double.Parse(m.Groups["num"].Value, CultureInfo.InvariantCulture) / dDen;
            }
            dFeet = (m.Groups["sign"].Value == "-" ? -dInches : dInches) / 12.0;
            return true;
        }
    }
}
