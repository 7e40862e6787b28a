using System;
using System.IO;
using System.Text;
using Android.Content;

namespace XPAD.Catasto
{
  public class DBUtils
  {
    public DBUtils()
    {
    }

    /// <summary>
    /// For external storage, creates the folder `path` if needed and returns it; for internal
    /// storage, returns the app's database folder.
    /// </summary>
    public static string GetDataBasePath(Android.Content.Context context, bool externalStorage, string path, string databaseName)
    {
      string myPath = "";

      if (externalStorage) // esterna
      {
        string filename = context.Resources.GetString(Resource.String.FileName);

        myPath = path;

        if (!Directory.Exists(myPath))
        {
          DirectoryInfo dir = Directory.CreateDirectory(myPath);
        }
      }
      else
      {
        // The app's database folder: callers combine it with databaseName, as for external storage.
        path = Path.GetDirectoryName(context.GetDatabasePath(databaseName).AbsolutePath);
      }
      return path;
    }

    /// <summary>
    /// Returns true only when the file existed and was removed; a file that does not exist returns
    /// false.
    /// </summary>
    public static bool DeleteDataBase(Android.Content.Context context, bool externalStorage, string dbPath, string databaseName)
    {
      // Controllo se il file esiste altrimenti esco
      bool bRes = false;
      if (DataBaseExists(context, externalStorage, dbPath, databaseName))
      {
        if (externalStorage)
        {
          try
          {
            // Creating the directory here is a side effect of building the path.
            string path = Path.Combine(GetDataBasePath(context, externalStorage, dbPath, databaseName), databaseName);
            File.Delete(path);
            bRes = true;
          }
          catch { bRes = false; }
        }
        else
        {
          // Internal databases are removed through Context.DeleteDatabase, which also deletes the
          // files that belong with the database.
          return context.DeleteDatabase(databaseName);
        }
      }
      else
        return false;

      return bRes;

    }

    /// <summary>
    /// External storage checks the folder combined with databaseName; internal storage checks the
    /// app database path directly.
    /// </summary>
    public static bool DataBaseExists(Android.Content.Context context, bool externalStorage, string dbPath, string databaseName)
    {
      string dbFile = "";

      if (externalStorage) // esterna
      {
        dbFile = Path.Combine(GetDataBasePath(context, externalStorage, dbPath, databaseName), databaseName);
      }
      else
      {
        dbFile = context.GetDatabasePath(databaseName).AbsolutePath;
      }
      return File.Exists(dbFile);
    }

  }
}
