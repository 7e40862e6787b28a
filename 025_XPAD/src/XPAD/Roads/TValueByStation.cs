/*
 * Keeps a code with a left and a right value at a station as one RecordFile record. It also
 * derives from Java.Lang.Object and carries the Java.IO.ISerializable marker. Save assigns a
 * counter id when the id is zero. It appends when position equals the configured marker and
 * otherwise edits at position, then writes the fields in the same order Load reads them.
 */
using System;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Roads
{
  /// <summary>
  /// TValueByStation.
  /// </summary>
  public class TValueByStation : Java.Lang.Object, Java.IO.ISerializable
  {
    internal long   position;
    internal UInt32 idObject;
    internal UInt32 idSubDoc; // Il sottoprogetto da cui deriva il tracciato.
    public String  Code;
    public Double  Station;
    public Double  ValueLeft;
    public Double  ValueRight;

    public TValueByStation(UInt32 iIDSubDoc)
    {
      idSubDoc   = iIDSubDoc;
      // position and idObject start at configured values. Save compares position with its own
      // configured marker to choose between appending and editing.
      position   = ResourceIds.GetInt(46228);
      idObject   = (UInt32)ResourceIds.GetInt(46232);
      Code       = "";
      Station    = ResourceIds.GetDouble(46236);
      ValueLeft  = ResourceIds.GetDouble(46244);
      ValueRight = ResourceIds.GetDouble(46252);
    }
    public void Load(RecordFile db, long iPos, UInt32 iIDSubPrj)
    {
      position      = iPos;
      idSubDoc      = iIDSubPrj;
      idObject      = db.ReadUInt();
      Code          = db.ReadString();
      Station       = db.ReadDouble();
      ValueLeft     = db.ReadDouble();
      ValueRight    = db.ReadDouble();
    }
    public void Save(RecordFile db)
    {
      Boolean lBol;

      lock(db.SyncRoot)
      {
        lBol = (Byte)ResourceIds.GetInt(46208) != 0;
        // Under the lock, the id is taken from the file counter only while it is still zero, so a
        // loaded record keeps its stored id.
        if(idObject == 0) idObject = db.IncrementCounter();
        if(position == ResourceIds.GetInt(46212))
        {
          position = db.AppendRecord((Int16)ResourceIds.GetInt(46216), (UInt16)ResourceIds.GetInt(46220), idSubDoc);
          lBol     = position > ResourceIds.GetInt(46224);
        }
        else lBol = db.TryBeginEdit(position);
        if(lBol)
        {
          db.Write(idObject);
          db.WriteString(Code);
          db.Write(Station);
          db.Write(ValueLeft);
          db.Write(ValueRight);
          db.CommitRecord();
        }
      };
    }
    public void Delete(RecordFile db)
    {
      db.BeginEditAt(position);
    }
  }
}
