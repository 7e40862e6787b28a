/*
 * Holds a shared UI string table: SetStrings fills strList once, from ProcLanguageLoadStrings if a
 * handler is set, otherwise from 33 built-in English strings. Later calls change nothing while the
 * table is non-null.
 */
using System;

namespace MIRITIA.Components
{
    public delegate String[] OnLanguageStringsEventHandler();

    public class Components
    {
		/// <summary>
		/// Must be assigned before the first SetStrings call; assigning it later has no effect
		/// because the table is already filled.
		/// </summary>
		public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;

			
		public static string[] strList = null;

		public static void SetStrings()
        {
            if (strList == null)
            {
				if (ProcLanguageLoadStrings != null)
				{
					strList = ProcLanguageLoadStrings ();
				}
				else
				{
					// Callers index by position: 7 to 18 are January to December and 19 to 25 are
					// Sunday to Saturday.
					strList = new string[33];

					strList [0] = "** FREE **";
					strList [1] = "** FREE **";
					strList [2] = "Weather";
					strList [3] = "Updating data in progress...";
					strList [4] = "Cancel";
					strList [5] = "Close";
					strList [6] = "Delete";
					strList [7] = "January";
					strList [8] = "February";
					strList [9] = "March";
					strList [10] = "April";
					strList [11] = "May";
					strList [12] = "June";
					strList [13] = "July";
					strList [14] = "August";
					strList [15] = "September";
					strList [16] = "October";
					strList [17] = "November";
					strList [18] = "December";
					strList [19] = "Sunday";
					strList [20] = "Monday";
					strList [21] = "Tuesday";
					strList [22] = "Wednesday";
					strList [23] = "Thursday";
					strList [24] = "Friday";
					strList [25] = "Saturday";
					strList [26] = "Colors";
					strList [27] = "H";
					strList [28] = "h";
					strList [29] = "Name";
					strList [30] = "Code";
					strList [31] = "Settings";
					strList [32] = "OK";

				}
            }
        }
    }
}
