/*
 * Stores the fiducial points of one province in an SQLite table and looks them up by sheet, by
 * name prefix, or by a latitude/longitude box. Most lookups return the raw ICursor open for the
 * caller, and GetPFDataFromCursor turns the cursor's current row into a TPFData. The list overload
 * of GetPF runs the box query around a GPS position, fills the given list and sorts it by distance
 * from that position. GetPFDescr is a static entry point that finds the province from the point's
 * name through DBProvince, opens that province's database and returns the two descriptions joined
 * by Common.CR.
 */
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using MIRITIA.Core;

namespace XPAD.Catasto
{
  public class DBTaf : SQLiteOpenHelper
  {
    public const string DATABASE_NAME = "_TAF.db";
    public const string TABLE_TAF = "tbTaf";
    public const string TAF_FIELD_ID = "_id";
    public const string TAF_FIELD_CODCOMUNE = "CODICE_COMUNE";
    public const string TAF_FIELD_CODSEZ = "CODICE_SEZ";
    public const string TAF_FIELD_FOGLIO = "FOGLIO";
    public const string TAF_FIELD_PF = "PF";
    public const string TAF_FIELD_ALLEGATO = "ALLEGATO";
    public const string TAF_FIELD_PARTICELLA = "PARTICELLA";
    public const string TAF_FIELD_DESC_MONOGRAFIA_PLAN = "DESC_MONO_PLAN";
    public const string TAF_FIELD_NORD = "NORD";
    public const string TAF_FIELD_EST = "EST";
    public const string TAF_FIELD_ATTENDIBILITA_PLAN = "ATTENDIBILITA_PLAN";
    public const string TAF_FIELD_DESC_MONOGRAFIA_ALT = "DESC_MONO_ALT";
    public const string TAF_FIELD_ATTENDIBILITA_ALT = "ATTENDIBILITA_ALT";
    public const string TAF_FIELD_FOGLIO_ORIGINE = "FOGLIO_ORIGINE";
    public const string TAF_FIELD_QLM = "QLM";
    public const string TAF_FIELD_LAT = "LAT";
    public const string TAF_FIELD_LNG = "LNG";
    // The names dlgSavePF saves a fiducial point's row under: the columns above, as the readers of
    // the table read them (GetPF finds the saved row by its PF code; the sheet code's parts as
    // CatastoUtils.GetPFData gives them: municipality, sheet, section). PALI and NATURA have no
    // column in the table.
    public const string CV_TAFDB_TABLEPF = TABLE_TAF, CV_TAFDB_COLUMN__ID = TAF_FIELD_ID,
        CV_TAFDB_PF_CODTAF = TAF_FIELD_PF, CV_TAFDB_PF_REGION = TAF_FIELD_CODCOMUNE,
        CV_TAFDB_PF_PROVINCE = TAF_FIELD_FOGLIO, CV_TAFDB_PF_COMUNE = TAF_FIELD_CODSEZ,
        CV_TAFDB_PF_PART = TAF_FIELD_PARTICELLA, CV_TAFDB_PF_DEFCATANTICO = TAF_FIELD_DESC_MONOGRAFIA_PLAN,
        CV_TAFDB_PF_ATTCATANTICO = TAF_FIELD_ATTENDIBILITA_PLAN, CV_TAFDB_PF_DEFCATUAT = TAF_FIELD_DESC_MONOGRAFIA_ALT,
        CV_TAFDB_PF_ATTCATUAT = TAF_FIELD_ATTENDIBILITA_ALT, CV_TAFDB_PF_LAT = TAF_FIELD_LAT,
        CV_TAFDB_PF_LON = TAF_FIELD_LNG, CV_TAFDB_PF_HEIGHT = TAF_FIELD_QLM,
        CV_TAFDB_PF_PALI = "PALI", CV_TAFDB_PF_NATURA = "NATURA";

    private Context mContext;

    /// <summary>
    /// QLM defaults to 999.9, which the readers take as no known height; LAT and LNG default to
    /// 0.0, and the readers take a row as having no GPS position only when both are zero.
    /// </summary>
    private string createTableTaf = "CREATE  TABLE IF NOT EXISTS [" + TABLE_TAF + "] (" +
                                         "[_id] INTEGER PRIMARY KEY  AUTOINCREMENT  NOT NULL  UNIQUE , " +
                                         "[CODICE_COMUNE] CHAR(4) NOT NULL , " +
                                         "[CODICE_SEZ] CHAR(5) DEFAULT ' ' , " +
                                         "[FOGLIO] INTEGER NOT NULL , " +
                                         "[PF] TEXT NOT NULL , " +
                                         "[ALLEGATO] TEXT , " +
                                         "[PARTICELLA] TEXT , " +
                                         "[DESC_MONO_PLAN] TEXT DEFAULT ' ', " +
                                         "[NORD] registrylocale NOT NULL , " +
                                         "[EST] registrylocale NOT NULL , " +
                                         "[ATTENDIBILITA_PLAN] INTEGER DEFAULT 0 NOT NULL ," +
                                         "[DESC_MONO_ALT] TEXT  DEFAULT ' ' , " +
                                         "[ATTENDIBILITA_ALT] INTEGER DEFAULT 0 NOT NULL , " +
                                         "[FOGLIO_ORIGINE] INTEGER DEFAULT 0 NOT NULL , " +
                                         "[QLM] NUMERIC DEFAULT 999.9  NOT NULL , " +
                                         "[LAT] FLOAT DEFAULT 0.0 NOT NULL , " +
                                         "[LNG] FLOAT DEFAULT 0.0 NOT NULL);";

    /// <summary>
    /// The file name is the province code followed by "_TAF.db", so code "AB" opens "AB_TAF.db" in
    /// the folder DBUtils.GetDataBasePath returns.
    /// </summary>
    public DBTaf(Context context, bool externalStorage, string path, string code_Provincia) :
                 base(context, Path.Combine(DBUtils.GetDataBasePath(context, externalStorage, path, code_Provincia + DATABASE_NAME), code_Provincia + DATABASE_NAME), null, DATABASE_VERSION)
    {
      mContext = context;
    }

    /// <summary>
    /// Passed to the base constructor; OnUpgrade is empty, so raising it leaves the table as it is.
    /// </summary>
    private static int DATABASE_VERSION = 1;

    public override void OnCreate(SQLiteDatabase db)
    {
      db.ExecSQL(createTableTaf);
    }

    public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
    {
    }

    // Get list of all pf
    public ICursor GetPF()
    {
      // Returns every row, with no ORDER BY, so the order is whatever SQLite gives.
      string selectQuery = "SELECT * FROM tbTaf";
      SQLiteDatabase db = this.ReadableDatabase;

      ICursor cursor = db.RawQuery(selectQuery, null);

      return cursor;
    }

    // Get pf data
    public ICursor GetPF(string codComune, string foglio)
    {
      string selectQuery = "SELECT * FROM tbTaf WHERE CODICE_COMUNE=?" +
                           " AND FOGLIO=?" +
                           " ORDER BY PF ASC";
      SQLiteDatabase db = this.ReadableDatabase;

      // Null arguments are bound as empty strings instead of null.
      ICursor cursor = db.RawQuery(selectQuery, new string[] { codComune ?? "", foglio ?? "" });

      return cursor;
    }

    // Get pf data
    public ICursor GetPF(string nomePF)
    {
      string selectQuery = "SELECT * FROM tbTaf WHERE PF LIKE ?";
      SQLiteDatabase db = this.ReadableDatabase;

      // Prefix match: "12" finds "12", "123" and "12A"; SQLite LIKE ignores ASCII case, and a % or
      // _ inside nomePF acts as a wildcard.
      ICursor cursor = db.RawQuery(selectQuery, new string[] { nomePF + "%" });

      return cursor;
    }

    // Get nearest pf
    public ICursor GetPF(GPSPosition position, double radius)
    {

      // Converts the radius to an angle by dividing by the earth radius, so radius must be in the
      // same unit as MathsTopo.EARTH_RADIUS.
      double dLatRadius = radius / MIRITIA.Core.MathsTopo.EARTH_RADIUS;
      // The longitude half-width is widened by dividing by the cosine of the latitude, as
      // meridians draw closer away from the equator; the result is a rectangle, so its corners
      // reach further than radius.
      double dLonRadius = radius / (Math.Cos(position.Latitude) * MIRITIA.Core.MathsTopo.EARTH_RADIUS);

      // Example: latitude 45.0 with dLatRadius 0.01 keeps rows whose LAT lies from 44.99 to 45.01,
      // bounds included.
      double dLatMin = position.Latitude - dLatRadius;
      double dLatMax = dLatRadius + position.Latitude;
      double dLngMin = position.Longitude - dLonRadius;
      double dLngMax = dLonRadius + position.Longitude;

      // The bounds are formatted with Common.nfs.nfi, not the current culture, and written into
      // the SQL text instead of being bound.
      string selectQuery = "SELECT * FROM tbTaf WHERE LAT >= " + dLatMin.ToString(Common.nfs.nfi) +
                                                      " AND LAT <= " + dLatMax.ToString(Common.nfs.nfi) +
                                                      " AND LNG >= " + dLngMin.ToString(Common.nfs.nfi) +
                                                      " AND LNG <= " + dLngMax.ToString(Common.nfs.nfi);

      SQLiteDatabase db = this.ReadableDatabase;

      ICursor cursor = db.RawQuery(selectQuery, null);

      return cursor;

    }

    // Get nearest pf
    public void GetPF(List<TPFData> listPF, GPSPosition position, double radius)
    {
      if (listPF == null)
        listPF = new List<TPFData>();

      // Earlier contents are dropped, so the list ends up holding only this query's points.
      listPF.Clear();

      // Every row inside the rectangle is kept, even one further than radius from the position.
      ICursor cursor = this.GetPF(position, radius);

      if (cursor.MoveToFirst())
      {
        TPFData data = null;

        do
        {
          data = new TPFData();

          data.Nome = cursor.GetString(cursor.GetColumnIndex("PF"));
          data.Desc = cursor.GetString(cursor.GetColumnIndex("DESC_MONO_PLAN"));
          data.DescAlt = cursor.GetString(cursor.GetColumnIndex("DESC_MONO_ALT"));
          data.Position.Y = cursor.GetDouble(cursor.GetColumnIndex("NORD"));
          data.Position.X = cursor.GetDouble(cursor.GetColumnIndex("EST"));
          data.Position.Z.Value = cursor.GetDouble(cursor.GetColumnIndex("QLM"));
          data.Position.Z.IsValue = data.Position.Z.Value != 999.9;
          data.Part = cursor.GetString(cursor.GetColumnIndex("PARTICELLA"));
          data.Att = cursor.GetInt(cursor.GetColumnIndex("ATTENDIBILITA_PLAN"));
          data.AttAlt = cursor.GetInt(cursor.GetColumnIndex("ATTENDIBILITA_ALT"));
          data.GPSPosition.Latitude = cursor.GetDouble(cursor.GetColumnIndex("LAT"));
          data.GPSPosition.Longitude = cursor.GetDouble(cursor.GetColumnIndex("LNG"));
          data.bGPSPosition = ((data.GPSPosition.Latitude == 0) && (data.GPSPosition.Longitude == 0)) ? false : true;

          // Distance from the search position, computed by Maths.Distance2DLatLng on the point's
          // LAT/LNG; it is the key the sort below uses.
          data.DistanceFromCurrPos = Maths.Distance2DLatLng(data.GPSPosition.Latitude, data.GPSPosition.Longitude,
                                                            position.Latitude, position.Longitude);

          listPF.Add(data);

        } while (cursor.MoveToNext());
      }

      // Sort by position
      IComparer<TPFData> sort = new PFDataDistSortClass();

      // Nearest point first; with no rows the list stays empty.
      listPF.Sort(sort);

    }

    /// <summary>
    /// Orders TPFData by DistanceFromCurrPos, ascending; equal distances compare as 0, and
    /// List.Sort is not stable, so their relative order is not fixed.
    /// </summary>
    public class PFDataDistSortClass : IComparer<TPFData>
    {
      int IComparer<TPFData>.Compare(TPFData left, TPFData right)
      {
        return left.DistanceFromCurrPos.CompareTo(right.DistanceFromCurrPos);
      }
    }


    // Get nearest pf
    public ICursor GetPF( double dLatMin, double dLatMax, double dLngMin, double dLngMax)
    {

      // Same box query as the radius overload, with the bounds given directly and inclusive.
      string selectQuery = "SELECT * FROM tbTaf WHERE LAT >= " + dLatMin.ToString(Common.nfs.nfi) +
                                                      " AND LAT <= " + dLatMax.ToString(Common.nfs.nfi) +
                                                      " AND LNG >= " + dLngMin.ToString(Common.nfs.nfi) +
                                                      " AND LNG <= " + dLngMax.ToString(Common.nfs.nfi);

      SQLiteDatabase db = this.ReadableDatabase;

      ICursor cursor = db.RawQuery(selectQuery, null);

      return cursor;

    }

    

    // Get Fogli
    public System.Collections.ArrayList GetFogli(string codComune)
    {

      System.Collections.ArrayList list = new System.Collections.ArrayList();

      string selectQuery = "SELECT DISTINCT FOGLIO FROM tbTaf WHERE CODICE_COMUNE=? ORDER BY FOGLIO ASC";

      SQLiteDatabase db = this.ReadableDatabase;

      ICursor cursor = db.RawQuery(selectQuery, new string[] { codComune ?? "" });

      string sFoglio = "";

      // looping through all rows and adding to list
      if (cursor.MoveToFirst())
      {
        do
        {
          // FOGLIO is read as a string, so the list holds sheet numbers as text in the order of
          // the query's ORDER BY FOGLIO ASC; an unknown codComune gives an empty list.
          sFoglio = cursor.GetString(0);
          if ((list.IndexOf(sFoglio) < 0))
            list.Add(sFoglio);
        }
        while (cursor.MoveToNext());
      }

      return list;

    }

    // Get pf data from cursor
    public static TPFData GetPFDataFromCursor(ICursor cursor)
    {
      // Reads whichever row the cursor points at now, so the caller must move it there first; a
      // closed cursor gives null.
      if (!cursor.IsClosed)
      {
        TPFData pfData = new TPFData();

        pfData.Nome = cursor.GetString(cursor.GetColumnIndex("PF"));
        pfData.Desc = cursor.GetString(cursor.GetColumnIndex("DESC_MONO_PLAN"));
        pfData.DescAlt = cursor.GetString(cursor.GetColumnIndex("DESC_MONO_ALT"));
        pfData.Position.Y = cursor.GetDouble(cursor.GetColumnIndex("NORD"));
        pfData.Position.X = cursor.GetDouble(cursor.GetColumnIndex("EST"));
        pfData.Position.Z.Value = cursor.GetDouble(cursor.GetColumnIndex("QLM"));
        pfData.Position.Z.IsValue = pfData.Position.Z.Value != 999.9;
        pfData.Part = cursor.GetString(cursor.GetColumnIndex("PARTICELLA"));
        pfData.Att = cursor.GetInt(cursor.GetColumnIndex("ATTENDIBILITA_PLAN"));
        pfData.AttAlt = cursor.GetInt(cursor.GetColumnIndex("ATTENDIBILITA_ALT"));
        pfData.GPSPosition.Latitude = cursor.GetDouble(cursor.GetColumnIndex("LAT"));
        pfData.GPSPosition.Longitude = cursor.GetDouble(cursor.GetColumnIndex("LNG"));
        pfData.bGPSPosition = ((pfData.GPSPosition.Latitude == 0) && (pfData.GPSPosition.Longitude == 0)) ? false : true;

        return pfData;
      }
      return null;
    }

    public static string GetPFDescr(Context context, string nomePF, string dbPath)
    {
      string sDesc = "";

      string codComune, sez, foglio;
      DBProvince province = new DBProvince(context);
      try
      {
        string path = dbPath + "\\";
        // Splits nomePF into municipality code, section and sheet; only the municipality code is
        // used, to find the province whose database holds the point.
        CatastoUtils.GetPFData(nomePF, out codComune, out sez, out foglio);

        string prov = province.GetProvinciaFromCodComune(codComune);

        // Utils.IsSDCardMounted chooses between the folder built from dbPath and the app's own
        // database folder.
        DBTaf dbTaf = new DBTaf(context, Utils.IsSDCardMounted(), path, prov);

        if (dbTaf != null)
        {
          // Prefix lookup, so when several PF names start with nomePF the first row the cursor
          // returns is the one used.
          ICursor cursor = dbTaf.GetPF(nomePF);

          if ((cursor != null) && (cursor.MoveToFirst()))
          {
            TPFData pfData = DBTaf.GetPFDataFromCursor(cursor);
            if (pfData != null)
            {
              // Planimetric description, then the altimetric one, separated by Common.CR.
              sDesc = pfData.Desc + Common.CR + pfData.DescAlt;
            }

          }
          if (cursor != null)
          {
            cursor.Close();
            cursor.Dispose();
          }
          dbTaf.Close();
          dbTaf.Dispose();
        }
      }
      catch { }
      finally
      {
        // Runs whether or not the lookup threw, so the DBProvince helper is always closed and
        // disposed.
        province.Close();
        province.Dispose();
      }
      // Stays empty when the point is not found or any step throws.
      return sDesc;

    }

    /// <summary>
    /// Deletes the row whose _id equals ID; an ID with no row deletes nothing, and any exception is
    /// swallowed.
    /// </summary>
    public void DeletePF(int ID)
    {
      try
      {
        SQLiteDatabase db = this.WritableDatabase;

        // Delete row from the DB
        db.Delete("tbTaf", "_id=?", new String[] { ID.ToString() });
      }
      catch
      {


      }
    }

  }
}
