/*
 * Holds the province and point data types and a SQLite helper for the province database. When the
 * database is first created, the helper fills it from the Province.sql asset, then stamps each
 * province whose archive files already sit in the app data folder. For each archive type, a
 * province counts as downloaded when its update column holds DateTime ticks greater than zero.
 * SetUpdate writes ticks, SetNullUpdate writes NULL, and GetProvince and ExistsDwlDataProvince
 * filter and decode by that rule. TPFData carries a field-by-field Java serialization pair.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using MIRITIA.Core;


using Android.Util;
using Android.Database.Sqlite;
using Android.Database;
using Android.Content.Res;
using Android.Content;

namespace XPAD.Catasto
{
	/// <summary>
	/// A province row whose IsUpdate and LastUpdate are set together by SetUpdate and
	/// SetNullUpdate; GetProvince fills them from the column of the queried archive type.
	/// </summary>
	public class Provincia : Java.Lang.Object
    {
        public int id;

        public string Nome;
        public string Sigla;
        public DateTime LastUpdate;
        public bool IsUpdate;

        public Provincia()
        {
        }

        public void SetUpdate(DateTime date)
        {
            IsUpdate = true;
            LastUpdate = date;
        }

        public void SetNullUpdate()
        {
            IsUpdate = false;
            // new DateTime(0) equals DateTime.MinValue, the same value a zero tick count decodes
            // to.
            LastUpdate = new DateTime(0);
        }
    }

    public class Distanze : Java.Lang.Object
    {
        double m_dDist;
        double m_dSq;
        string m_Libretto;

        /// <summary>
        /// Both numbers start as NaN, which compares unequal to everything, itself included, so
        /// checks for an unset value must use double.IsNaN.
        /// </summary>
        public Distanze()
        {
            m_dDist = double.NaN;
            m_dSq = double.NaN;
            m_Libretto = "";
        }

        public Distanze(double dist, double sq, string libretto)
        {
            m_dDist = dist;
            m_dSq = sq;
            m_Libretto = libretto;
        }


        public double Dist
        {
            get { return m_dDist; }
            set { m_dDist = value; }
        }

        public double Sq
        {
            get { return m_dSq; }
            set { m_dSq = value; }
        }

        public string Libretto
        {
            get { return m_Libretto; }
            set { m_Libretto = value; }
        }
    }

    public class TPFData : Java.Lang.Object, Java.IO.ISerializable
    {
        public int ID;
        public string Nome;
        public XYZPoint Position;
        public bool bGPSPosition;
        public GPSPosition GPSPosition;

        public string Desc;
        public string DescAlt;
        public string Part;

        public int Att;
        public int AttAlt;

		public double DistanceFromCurrPos;

        /// <summary>
        /// Both constructors call Reset so Position and GPSPosition exist before _readObject writes
        /// into their fields. The handle constructor is the one the Xamarin runtime uses when it
        /// wraps an instance created on the Java side.
        /// </summary>
        public TPFData()
        {
            Reset();
        }

        public TPFData(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            Reset();
        }

        public void Reset()
        {
            ID = 0;
            Nome = "";
            Position = new XYZPoint();
            bGPSPosition = false;
            GPSPosition = new GPSPosition();
            GPSPosition.Reset();

            Desc = "";
            DescAlt = "";
            Part = "";

            Att = 0;
            AttAlt = 0;

			// Stays NaN until a distance is assigned.
			DistanceFromCurrPos= double.NaN; 
		}

        /// <summary>
        /// Java serialization hook that reads the fields in exactly the order _writeObject writes
        /// them, after the default fields. Adding, removing or reordering a field in one method but
        /// not the other shifts every later read. Z's value and its IsValue flag travel as two
        /// separate entries.
        /// </summary>
        [Java.Interop.ExportAttribute("readObject", Throws = new Type[] { typeof(global::Java.IO.IOException), typeof(global::Java.Lang.ClassNotFoundException) })]
        void _readObject(global::Java.IO.ObjectInputStream p0)
        {
            p0.DefaultReadObject();
            ID = p0.ReadInt();
            Nome = p0.ReadUTF();

            Position.X = p0.ReadDouble();
            Position.Y = p0.ReadDouble();
            Position.Z.Value = p0.ReadDouble();
            Position.Z.IsValue = p0.ReadBoolean();

            bGPSPosition = p0.ReadBoolean();
            GPSPosition.Latitude = p0.ReadDouble();
            GPSPosition.Longitude = p0.ReadDouble();
            GPSPosition.Height = p0.ReadDouble();
            Desc = p0.ReadUTF();
            DescAlt = p0.ReadUTF();
            Part = p0.ReadUTF();

            Att = p0.ReadInt();
            AttAlt = p0.ReadInt();
            DistanceFromCurrPos = p0.ReadDouble();
        }

        [Java.Interop.ExportAttribute("writeObject", Throws = new Type[] { typeof(global::Java.IO.IOException), typeof(global::Java.Lang.ClassNotFoundException) })]
        void _writeObject(global::Java.IO.ObjectOutputStream p0)
        {
            p0.DefaultWriteObject();
            p0.WriteInt(ID);
            p0.WriteUTF(Nome);

            p0.WriteDouble(Position.X);
            p0.WriteDouble(Position.Y);
            p0.WriteDouble(Position.Z.Value);
            p0.WriteBoolean(Position.Z.IsValue);

            p0.WriteBoolean(bGPSPosition);
            p0.WriteDouble(GPSPosition.Latitude);
            p0.WriteDouble(GPSPosition.Longitude);
            p0.WriteDouble(GPSPosition.Height);
            p0.WriteUTF(Desc);
            p0.WriteUTF(DescAlt);
            p0.WriteUTF(Part);

            p0.WriteInt(Att);
            p0.WriteInt(AttAlt);
            p0.WriteDouble(DistanceFromCurrPos);
        }

    }

    /// <summary>
    /// Opens Province.db at version 10. OnCreate runs only when the file does not exist yet, and
    /// OnUpgrade is empty, so raising DATABASE_VERSION leaves existing schema and rows unchanged.
    /// </summary>
    public class DBProvince : SQLiteOpenHelper
    {
        public const string DATABASE_NAME = "Province.db";

        public const string TABLE_PROVINCE = "Province";
        public const string TABLE_COMUNI = "Comuni";

        public const string PROVINCE_FIELD_ID = "ID";
        public const string PROVINCE_FIELD_CODICE = "CODICE";

        public const string PROVINCE_FIELD_LAT = "LAT";
        public const string PROVINCE_FIELD_LNG = "LNG";

        /// <summary>
        /// Each column holds the DateTime.Ticks of the last download for its archive type, or 0 or
        /// NULL when there is none.
        /// </summary>
        public const string PROVINCE_FIELD_UPDATEMIS = "DATA_UPDATE_MIS";
        public const string PROVINCE_FIELD_UPDATETAF = "DATA_UPDATE_TAF";

        public const string COMUNI_FIELD_ID = "ID";
        public const string COMUNI_FIELD_CODICE = "CODICE";
        public const string COMUNI_FIELD_CODICEPROV = "CODICE_PROVINCIA";

        static int DATABASE_VERSION = 10;

        Context MContext;

        public DBProvince(Context context)
            : base(context, DATABASE_NAME, null, DATABASE_VERSION)
        {
            MContext = context;
        }

        /// <summary>
        ///     On Create procedure.
        /// </summary> 
        public override void OnCreate(SQLiteDatabase db)
        {
            loadProvinve(db);
        }

        private void loadProvinve(SQLiteDatabase db)
        {
            try
            {
                // The asset is read one line at a time, and each line is executed as one complete
                // SQL statement, all inside a single transaction.
                StreamReader sr = new StreamReader(MContext.Assets.Open("Province.sql"));

                String sql = sr.ReadLine();

                db.BeginTransaction();

                while (sql != null)
                {
                    db.ExecSQL(sql);
                    sql = sr.ReadLine();
                }

                db.SetTransactionSuccessful();
                db.EndTransaction();

				// Runs after the commit and uses the db passed to OnCreate, since WritableDatabase
				// cannot be requested while the helper is still opening. An exception from either
				// call, such as Directory.GetFiles on a missing MISURE or TRACCIATO folder, lands
				// in the catch below and skips the steps after it.
				LoadUpdatedProvince(ProvinceArchType.MISURE,db);
				LoadUpdatedProvince(ProvinceArchType.TRACCIATI, db);
			}
			catch (Exception e)
            {
                Log.Error("Errore Province DB", e.Message);
            }
        }

        void LoadUpdatedProvince(ProvinceArchType type,SQLiteDatabase db)
		{
			string sPath = "";
			string[] provUpdated;

			if (type == ProvinceArchType.MISURE)
			{
				sPath = MainActivity.AppDataFolder + "/" + "MISURE" + "/";

				provUpdated = System.IO.Directory.GetFiles(sPath, "*.misx");
			}
			else
			{
				sPath = MainActivity.AppDataFolder + "/" + "TRACCIATO" + "/";

				provUpdated = System.IO.Directory.GetFiles(sPath, "*.tafx");
			}


			if (provUpdated.Length > 0)
			{
				string sExt = "";

				for (int n = 0; n < provUpdated.Length; n++)
				{
					// The province code is the first three characters of the file name, so
					// "XYZ123.misx" looks up CODICE "XYZ".
					sExt = Path.GetFileName(provUpdated[n]).Substring(0, 3);

					Provincia p = GetProvincia(db, sExt);

					// Files whose prefix matches no province are skipped.
					if (p != null)
					{
						// The file's last write time becomes the stored update stamp for this
						// archive type.
						DateTime lastUpdated = File.GetLastWriteTime(Path.Combine(sPath, provUpdated[n]));

						SetUpdate(db, type, p.id, lastUpdated);
					}
				}
			}
		}

		/// <summary>
		///     On Upgrade procedure.
		/// </summary> 
		public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {

        }

        /// <summary>
        ///     Returns the provinces with or without downloaded data for the given archive type.
        /// </summary> 
		public List<Provincia> GetProvince(ProvinceArchType type, bool used)
		{
            List<Provincia> vals = new List<Provincia>();

            string sql = "SELECT * FROM Province ";

			// The filter is appended only for MISURE and TRACCIATI; any other type returns every
			// province, and the loop then decodes its stamp from the TRACCIATI column.
			if (type == ProvinceArchType.MISURE)
			{
				// A value greater than 0 means downloaded; 0 or NULL, as written by
				// SetNullUpdate, means not downloaded.
				if (used)
					sql += "WHERE " + PROVINCE_FIELD_UPDATEMIS + " > 0";
				else
					sql += "WHERE IFNULL(" + PROVINCE_FIELD_UPDATEMIS+ ",0)=0";
			}
			else if (type == ProvinceArchType.TRACCIATI)
			{
				if (used)
					sql += "WHERE " + PROVINCE_FIELD_UPDATETAF + " > 0";
				else
					sql += "WHERE IFNULL(" + PROVINCE_FIELD_UPDATETAF + ",0)=0";
			}

			SQLiteDatabase db = this.WritableDatabase;
            ICursor result = db.RawQuery(sql, null);

            if (result.MoveToFirst())
            {
                do
                {
					Provincia p = new Provincia();

					p.id = (int)result.GetInt(result.GetColumnIndex("ID"));
					p.Nome = (string)result.GetString(result.GetColumnIndex("Nome"));
					p.Sigla = (string)result.GetString(result.GetColumnIndex("Sigla"));

					// Holds the raw tick count read from the column of the queried type.
					long lastUpdate = 0;

					if (type == ProvinceArchType.MISURE)
					{
						lastUpdate = (long)result.GetLong(result.GetColumnIndex(PROVINCE_FIELD_UPDATEMIS));
					}
					else
					{
						lastUpdate = (long)result.GetLong(result.GetColumnIndex(PROVINCE_FIELD_UPDATETAF));
					}

					p.IsUpdate = lastUpdate > 0;

                    if (p.IsUpdate)
                    {
						// A tick count above DateTime.MaxValue.Ticks makes the constructor throw
						// ArgumentOutOfRangeException; such a row is returned as not updated
						// instead of failing the whole query. For example, 864000000000 ticks
						// decode to one day past DateTime.MinValue.
						try
						{
							p.LastUpdate = new DateTime(lastUpdate);
						}
						catch
						{
							p.IsUpdate = false;
						}
					}

					vals.Add(p);
                } while (result.MoveToNext());
            }

            return vals;
        }

        /// <summary>
        /// Returns null when no province has that CODICE. It takes the caller's db, so it also
        /// works while OnCreate is running.
        /// </summary>
        Provincia GetProvincia(SQLiteDatabase db, string sSigla)
        {
            Provincia p = null;

            string sql = "SELECT * FROM Province WHERE CODICE=?";

            ICursor result = db.RawQuery(sql, new[] { sSigla ?? "" });

            if (result.MoveToFirst())
            {
				p = new Provincia();

				p.id = (int)result.GetInt(result.GetColumnIndex("ID"));
				p.Nome = (string)result.GetString(result.GetColumnIndex("Nome"));
				p.Sigla = (string)result.GetString(result.GetColumnIndex("Sigla"));

				result.Close();
            }

            return p;
        }

        public GPSPosition GetProvinciaPosition(string codice)
        {
            string sql = "SELECT * FROM Province WHERE CODICE=?";

            SQLiteDatabase db = this.WritableDatabase;
            ICursor result = db.RawQuery(sql, new[] { codice ?? "" });

            if (result.MoveToFirst())
            {
                double lat = (double)result.GetDouble(result.GetColumnIndex("LAT"));
                double lng = (double)result.GetDouble(result.GetColumnIndex("LNG"));

                // The height is always 0.
                return new GPSPosition(lat, lng, 0);
            }

            // An unknown code returns 0,0,0 rather than null, so callers must treat that position
            // as "not found".
            return new GPSPosition(0, 0, 0);
        }

		public int SetUpdate(ProvinceArchType type, int idProvincia, DateTime update)
		{
			SQLiteDatabase db = this.WritableDatabase;
			return SetUpdate(db, type, idProvincia, update);
		}

		int SetUpdate(SQLiteDatabase db,ProvinceArchType type, int idProvincia, DateTime update)
        {
            ContentValues args = new ContentValues();
            // Ticks count 100 ns units since DateTime.MinValue, and GetProvince decodes them with
            // new DateTime(ticks). Any date after MinValue stores a value above 0 and so counts as
            // downloaded, while MinValue itself stores 0 and reads back as not downloaded.
            long dtValue = update.Ticks;

			if (type == ProvinceArchType.MISURE)
			{
				args.Put(PROVINCE_FIELD_UPDATEMIS, dtValue);
			}
			else
			{
				args.Put(PROVINCE_FIELD_UPDATETAF, dtValue);
			}

			// Returns the number of rows changed, which is 0 when no row has that ID.
			return db.Update("Province", args, PROVINCE_FIELD_ID + "=?", new[] { idProvincia.ToString() });

		}

		public int SetNullUpdate(ProvinceArchType type, int idProvincia)
		{
			SQLiteDatabase db = this.WritableDatabase;
			ContentValues args = new ContentValues();


			if (type == ProvinceArchType.MISURE)
            {
				// NULL, like 0, is matched by the GetProvince "not downloaded" filter.
				args.PutNull(PROVINCE_FIELD_UPDATEMIS);
            }
			else
			{
				args.PutNull(PROVINCE_FIELD_UPDATETAF);
			}

			return db.Update("Province", args, PROVINCE_FIELD_ID + "=?", new[] { idProvincia.ToString() });
        }

        /// <summary>
        /// Maps a comune code to its province code through the Comuni table, returning "" when no
        /// row matches.
        /// </summary>
        public string GetProvinciaFromCodComune(string codice)
        {
            string sql = "SELECT * FROM Comuni WHERE CODICE=?";

            SQLiteDatabase db = this.ReadableDatabase;
            ICursor result = db.RawQuery(sql, new[] { codice ?? "" });

            if (result.Count > 0)
            {
                if (result.MoveToFirst())
                    return (string)result.GetString(result.GetColumnIndex("CODICE_PROVINCIA"));

                return "";
            }

            return "";
        }

		/// <summary>
		/// True when at least one province holds a stamp greater than 0 for the type; any type
		/// other than MISURE checks the TAF column.
		/// </summary>
		public bool ExistsDwlDataProvince(ProvinceArchType type)
		{
			string sql = "";

			if (type == ProvinceArchType.MISURE)
			{
				sql = "SELECT * FROM Province WHERE DATA_UPDATE_MIS > 0";
			}
			else
			{
				sql = "SELECT * FROM Province WHERE DATA_UPDATE_TAF > 0";
			}

			SQLiteDatabase db = this.ReadableDatabase;
			ICursor result = db.RawQuery(sql, null);

			if (result.Count > 0)
			{
				return true;
			}

			return false;
		}

	}
}
