using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Database;

namespace XPAD.Catasto
{
    /// <summary>
    /// The cadastral screens' look-ups of provinces and municipalities in the provinces database
    /// (DBProvince: table Province with Nome, Sigla and CODICE; table Comuni with CODICE and the
    /// province's code CODICE_PROVINCIA, which the fiducial point archives are named by), and the
    /// parts of a sheet code.
    /// </summary>
    public static class CatastoUtils
    {
        /// <summary>A text of the cadastral screens by its key: the entry at the key's place in the language form "LanguageKeys", empty when the language file does not hold it.</summary>
        public static string TranslateString(LanguageKeys key)
        {
            string[] strings = MIRITIA.LanguageManager.LoadStrings("LanguageKeys");
            return (int)key < strings.Length ? strings[(int)key] : "";
        }

        /// <summary>Fills names with the provinces' names; only those with a downloaded archive when onlyDownloaded.</summary>
        public static void LoadProvince(Context context, ArrayList names, bool onlyDownloaded)
        {
            names.Clear();
            DBProvince db = new DBProvince(context);
            List<Provincia> list = onlyDownloaded ? db.GetProvince(ProvinceArchType.TRACCIATI, true) : db.GetProvince(ProvinceArchType.Comune, false);
            foreach (Provincia p in list)
                names.Add(p.Nome);
        }

        /// <summary>The code (Sigla) of the province of that name; empty when there is none.</summary>
        public static string GetSiglaProvincia(Context context, string nome)
        {
            return QueryFirst(context, "SELECT Sigla FROM Province WHERE Nome=?", nome);
        }

        /// <summary>The name of the province of that code (Sigla or CODICE); empty when there is none.</summary>
        public static string GetProvincia(Context context, string codice)
        {
            return QueryFirst(context, "SELECT Nome FROM Province WHERE Sigla=? OR CODICE=?", codice, codice);
        }

        /// <summary>
        /// Fills the three parallel lists with the municipalities of a province: their codes, their
        /// names and the names shown in the list.
        /// </summary>
        public static void LoadComuni(Context context, string siglaProvincia, ArrayList codes, ArrayList names, ArrayList labels)
        {
            codes.Clear();
            names.Clear();
            labels.Clear();
            ICursor c = new DBProvince(context).ReadableDatabase.RawQuery(
                "SELECT CODICE, Nome FROM Comuni WHERE CODICE_PROVINCIA=? ORDER BY Nome", new[] { siglaProvincia ?? "" });
            if (c.MoveToFirst())
            {
                do
                {
                    codes.Add(c.GetString(0));
                    names.Add(c.GetString(1));
                    labels.Add(c.GetString(1));
                } while (c.MoveToNext());
            }
            c.Close();
        }

        /// <summary>
        /// Fills the two parallel lists with the update types of the cadastral surveys (table Tipi
        /// of the provinces database: CODICE and Nome), in the order of their codes.
        /// </summary>
        public static void LoadTipi(Context context, ArrayList codes, ArrayList names)
        {
            codes.Clear();
            names.Clear();
            ICursor c = new DBProvince(context).ReadableDatabase.RawQuery("SELECT CODICE, Nome FROM Tipi ORDER BY CODICE", null);
            if (c.MoveToFirst())
            {
                do
                {
                    codes.Add(c.GetString(0));
                    names.Add(c.GetString(1));
                } while (c.MoveToNext());
            }
            c.Close();
        }

        /// <summary>
        /// The origin points of a sheet (table Origini of the provinces database: the province's
        /// Sigla, the sheet's id FOGLIO, and the latitude, longitude in radians and grid east and
        /// north of its two origin points). Gives true when the sheet is there (its first origin is
        /// given); found tells whether it has its second origin too.
        /// </summary>
        public static bool FindOrigine(Context context, string sigla, string foglio, out double lat1, out double lon1,
            out double x1, out double y1, out double lat2, out double lon2, out double x2, out double y2, out bool found)
        {
            lat1 = lon1 = x1 = y1 = lat2 = lon2 = x2 = y2 = 0.0;
            found = false;
            ICursor c = new DBProvince(context).ReadableDatabase.RawQuery(
                "SELECT LAT1, LON1, X1, Y1, LAT2, LON2, X2, Y2 FROM Origini WHERE SIGLA=? AND FOGLIO=?",
                new[] { sigla ?? "", (foglio ?? "").Trim() });
            bool sheet = c.MoveToFirst();
            if (sheet)
            {
                lat1 = c.GetDouble(0); lon1 = c.GetDouble(1); x1 = c.GetDouble(2); y1 = c.GetDouble(3);
                found = !c.IsNull(4);
                if (found)
                {
                    lat2 = c.GetDouble(4); lon2 = c.GetDouble(5); x2 = c.GetDouble(6); y2 = c.GetDouble(7);
                }
            }
            c.Close();
            return sheet;
        }

        /// <summary>
        /// Splits a sheet code (the part of a fiducial point's name before the first '/') into the
        /// municipality's code (4 characters), the section (1) and the sheet (4); missing parts
        /// are empty.
        /// </summary>
        public static void GetPFData(string code, out string codComune, out string sez, out string foglio)
        {
            code = (code ?? "").Split('/')[0].Trim();
            codComune = Part(code, 0, 4);
            sez = Part(code, 4, 1);
            foglio = Part(code, 5, 4);
        }

        /// <summary>The municipality's code of a fiducial point's name.</summary>
        public static string ExtractCodComune(string pfName)
        {
            string codComune, sez, foglio;
            GetPFData(pfName, out codComune, out sez, out foglio);
            return codComune;
        }

        static string Part(string s, int start, int length)
        {
            if (start >= s.Length)
                return "";
            return s.Substring(start, System.Math.Min(length, s.Length - start));
        }

        static string QueryFirst(Context context, string sql, params string[] args)
        {
            for (int i = 0; i < args.Length; i++)
                args[i] = args[i] ?? "";
            ICursor c = new DBProvince(context).ReadableDatabase.RawQuery(sql, args);
            string result = c.MoveToFirst() ? c.GetString(0) : "";
            c.Close();
            return result;
        }
    }
}
