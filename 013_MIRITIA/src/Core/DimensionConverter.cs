/*
 * Parses dimension strings such as "12.5dp" into a number and an Android complex unit, then
 * converts them to pixels through TypedValue.ApplyDimension. Both string methods go through
 * stringToInternalDimension, which matches DIMENSION_PATTERN and looks the lower-cased unit up in
 * dimensionConstantLookup. An unmatched string or an unknown unit raises NumberFormatException.
 * Two separate helpers convert between dp and pixels directly from the display density.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Android.Content.Res;
using Android.Runtime;
using Android.Util;

using Java.Lang;

namespace MIRITIA.Core
{
    public class DimensionConverter
    {
        /// <summary>
        /// Maps lower-case unit suffixes to ComplexUnitType values boxed as Java Integer, with
        /// "dip" and "dp" giving the same unit. It is built once by initDimensionConstantLookup
        /// when the class is initialised.
        /// </summary>
        public static readonly Dictionary<string, Integer> dimensionConstantLookup = initDimensionConstantLookup();

        private class InternalDimension
        {
            public float value;
            public Integer unit;

            public InternalDimension(float value, Integer unit)
            {
                this.value = value;
                this.unit = unit;
            }
        }

        private static Dictionary<string, Integer> initDimensionConstantLookup()
        {
            Dictionary<string, Integer> lookup = new Dictionary<string, Integer>();
            lookup.Add("px", new Integer((int)ComplexUnitType.Px));
            lookup.Add("dip", new Integer((int)ComplexUnitType.Dip));
            lookup.Add("dp", new Integer((int)ComplexUnitType.Dip));
            lookup.Add("sp", new Integer((int)ComplexUnitType.Sp));
            lookup.Add("pt", new Integer((int)ComplexUnitType.Pt));
            lookup.Add("in", new Integer((int)ComplexUnitType.In));
            lookup.Add("mm", new Integer((int)ComplexUnitType.Mm));
            return lookup;
        }



        /// <summary>
        /// Accepts optional surrounding whitespace, digits with optional '.digits' parts, and a
        /// letters-only unit. Group 1 holds the number and group 3 the unit. No sign is accepted,
        /// so "-4dp" never matches.
        /// </summary>
        private static Regex DIMENSION_PATTERN = new Regex("^\\s*(\\d+(\\.\\d+)*)\\s*([a-zA-Z]+)\\s*$");

        // Wraps TypedValue.applyDimension() and utilizes DIMENSION_PATTERN
        // to parse the dimension string.
        public static int stringToDimensionPixelSize(string dimension, DisplayMetrics metrics)
        {
            InternalDimension iDimension = stringToInternalDimension(dimension);
            float value = iDimension.value;
            float f = TypedValue.ApplyDimension((ComplexUnitType)(int)iDimension.unit, value, metrics);
            // Rounds to nearest by adding 0.5 before truncating, so 0.6px gives 1 and 0.4px gives
            // 0. A non-zero input that still rounds to 0 gets 1 or -1 to match its sign, so a
            // small size never collapses to nothing.
            int res = (int)(f + 0.5f);
            if (res != 0) return res;
            if (value == 0) return 0;
            if (value > 0) return 1;
            return -1;
        }

        public static float stringToDimension(string dimension, DisplayMetrics metrics)
        {
            InternalDimension iDimension = stringToInternalDimension(dimension);
            return TypedValue.ApplyDimension((ComplexUnitType)(int)iDimension.unit, iDimension.value, metrics);
        }

        /// <summary>
        /// Uses only the first match, since the anchors allow at most one. Returns the parsed float
        /// together with the boxed unit.
        /// </summary>
        private static InternalDimension stringToInternalDimension(string dimension)
        {
            var matches = DIMENSION_PATTERN.Matches(dimension);
            if (matches.Count > 0)
            {
                Match match = matches[0];

                float value = Java.Lang.Float.ValueOf(match.Groups[1].ToString()).FloatValue();
                string unit = match.Groups[3].ToString().ToLower();
                Integer multiplier;
                // TryGetValue leaves multiplier null for an unlisted suffix such as "em", and that
                // triggers the exception below.
                dimensionConstantLookup.TryGetValue(unit, out multiplier);
                if (multiplier == null)
                {
                    throw new NumberFormatException();
                }
                return new InternalDimension(value, multiplier);
            }

            throw new NumberFormatException();
        }

        // Convert dp into pixel value.
        public static int convertDpToPixel(float dp, DisplayMetrics metrics)
        {
            // Truncates toward zero instead of rounding: 10dp at density 1.5 gives 15, and 3dp at
            // 1.5 gives 4 because 4.5 is cut down.
            int pxValue = (int)(dp * metrics.Density);
            return pxValue;
        }

        // Convert pixel value to dp
        public static float convertPixelsToDp(float px, DisplayMetrics metrics)
        {
            // Inverse of convertDpToPixel with no truncation, so 15px at density 1.5 gives 10dp.
            float dpValue = (px / metrics.Density);
            return dpValue;
        }

    }
}
