/*
 * Keeps a per-province SQLite table of measured distances, one row per LIBRETTO and DATA pair, and
 * reads them back as Distanze objects. The constructor builds the file name by putting the
 * province code in front of _MIS.db and asks DBUtils.GetDataBasePath for its folder. OnCreate
 * makes the table the first time the helper opens the file. FindPF matches rows by LIBRETTO prefix
 * and splits each LIBRETTO value on underscores into a name, an inclined distance and a squared
 * distance.
 */
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MIRITIA.Core;

namespace XPAD.Catasto
{
  public class DBMisurate: SQLiteOpenHelper
  {
    public const string DATABASE_NAME = "_MIS.db";

    public const string TABLE_MISURATE = "tbMisurate";

    public const string MISURATE_FIELD_DATA = "DATA";

    private Context mContext;

    /// <summary>
    /// LIBRETTO plus DATA is the primary key, so inserting the same pair twice fails; IF NOT EXISTS
    /// lets OnCreate run against a file that already has the table.
    /// </summary>
    private string createTableMisurate = "CREATE TABLE IF NOT EXISTS [" + TABLE_MISURATE + "] (" +
                                              "[LIBRETTO] NVARCHAR NOT NULL , " +
                                              "[DISTANZA_INCLINATA] FLOAT DEFAULT 0.0 NOT NULL , " +
                                              "[DISTANZA_SQUADRATA] FLOAT DEFAULT 0.0 NOT NULL , " +
                                              "[DATA] NVARCHAR NOT NULL,CONSTRAINT[PK_" + TABLE_MISURATE + "] PRIMARY KEY([LIBRETTO],[DATA]));";

    public DBMisurate(Context context, bool externalStorage, string path, string code_Provincia): 
                      base(context, Path.Combine(DBUtils.GetDataBasePath(context, externalStorage, path, code_Provincia + DATABASE_NAME),code_Provincia + DATABASE_NAME), null, DATABASE_VERSION)
    {
      mContext = context;
    }
    /// <summary>
    /// Passed to the base constructor; OnUpgrade is empty, so raising it leaves the table as it is.
    /// </summary>
    private static int DATABASE_VERSION = 1;

    public override void OnCreate(SQLiteDatabase db)
    {
      db.ExecSQL(createTableMisurate);
    }

    public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
    {
    }
    public List<Distanze> FindPF(string pf1, string pf2)
    {
      List<Distanze> list = new List<Distanze>();
      try
      {
        // Every condition is joined by OR, so a row matches when LIBRETTO starts with either
        // prefix, and either order of the arguments matches.
        string SelectQuery = "SELECT * FROM tbMisurate WHERE LIBRETTO LIKE ? OR LIBRETTO LIKE ? OR " +
                             "LIBRETTO LIKE ? OR LIBRETTO LIKE ?";
        string[] args = new string[] { pf1 + "%", pf2 + "%", pf2 + "%", pf1 + "%" };
        SQLiteDatabase db = this.ReadableDatabase;

        ICursor cursor = db.RawQuery(SelectQuery, args);

        // looping through all rows and adding to list
        if (cursor.MoveToFirst())
        {
          do
          {
            Distanze dist = new Distanze();
            // A LIBRETTO such as "A12_d15.3_s14.9" gives Libretto "A12", and "15.3" and "14.9" go
            // to Common.StringToDouble once the leading 'd' and 's' are trimmed.
            string[] sArray = cursor.GetString(cursor.GetColumnIndex("LIBRETTO")).Split('_');
            // With fewer than three parts the Distanze is still added, holding whatever values its
            // constructor gave it.
            if (sArray.Length >= 3)
            {
              dist.Libretto = sArray[0];
              dist.Dist = Common.StringToDouble(sArray[1].TrimStart(new char[] { 'd' }));
              dist.Sq = Common.StringToDouble(sArray[2].TrimStart(new char[] { 's' }));
            }
            list.Add(dist);
          } while (cursor.MoveToNext());
        }
      }
      catch { }
      // An exception ends the loop and returns the rows gathered so far, possibly none.
      return list;
    }
  }
}
