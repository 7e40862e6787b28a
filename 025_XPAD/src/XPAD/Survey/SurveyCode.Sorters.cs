/*
 * Provides two comparers for sorting survey codes. One orders them alphabetically by Code. The
 * other puts the most recently used codes first and falls back to Code order for ties and for
 * codes that have never been used.
 */
using System;
using System.Collections.Generic;

using PointF = System.Drawing.PointF;

using Android.Graphics;
using MIRITIA;

using PointListF = System.Collections.Generic.List<System.Drawing.PointF>;
using System.Drawing;
using MIRITIA.Core;
using Android.Content;
using Ionic.Zip;
using Java.IO;
using Android.OS;

namespace XPAD.Survey {
	//=======================================================================================
	public class SurveyCodesAlphaSortClass : IComparer<SurveyCode>  {
		//-------------------------------------------------------------------------------------
		//---------------------------------------------------------------------------------
		int IComparer<SurveyCode>.Compare(SurveyCode o1, SurveyCode o2) {
			SurveyCode s1 = o1;
			SurveyCode s2 = o2;
			// Plain string comparison of the Code values.
			return s1.Code.CompareTo(s2.Code);
		}

	} // SurveyCodesAlphaSortClass


	//=======================================================================================
	public class SurveyCodesUsedSortClass : IComparer<SurveyCode> {
		//-------------------------------------------------------------------------------------
		//---------------------------------------------------------------------------------
		int IComparer<SurveyCode>.Compare(SurveyCode o1, SurveyCode o2) {
			SurveyCode s1 = o1;
			SurveyCode s2 = o2;
			// DateTime.MinValue.Ticks (0) marks a code as never used. When both codes have been
			// used, the larger tick count comes first: ticks 500 against 300 returns -1, so s1
			// sorts ahead. Equal ticks are ordered by Code.
			if (s1.LastUsedDateTime != DateTime.MinValue.Ticks && s2.LastUsedDateTime != DateTime.MinValue.Ticks) {
				if (s1.LastUsedDateTime < s2.LastUsedDateTime)
					return 1;
				else if (s1.LastUsedDateTime > s2.LastUsedDateTime)
					return -1;
				else
					return (s1.Code.CompareTo(s2.Code));
			}
			else if (s1.LastUsedDateTime != DateTime.MinValue.Ticks)
				return -1;
			else if (s2.LastUsedDateTime != DateTime.MinValue.Ticks)
				return 1;
			else
				return (s1.Code.CompareTo(s2.Code));
		}
	} // SurveyCodesUsedSortClass

} // XPAD.Survey
