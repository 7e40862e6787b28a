/*
 * Stores a reference to a polyline as one RecordFile record. Load fills it from a record whose
 * position is already known. Save writes it back under the file's lock, either appending a new
 * record or editing the one at position.
 */
using System;
using Surveying;

namespace XPAD.Roads
{
  /// <summary>
  /// TPolylineReference.
  /// </summary>
  public class TPolylineReference
  {
    internal  long           position;
    internal  UInt32         idObject;
    internal  UInt32         idSubDoc; // Il sottoprogetto da cui deriva il tracciato.
    public    UInt32         IDPolyline;
    public    TAxis          Axis;

    public TPolylineReference(UInt32 iIDSubDoc)
    {
      idSubDoc   = iIDSubDoc;
      position   = ResourceIds.GetInt(46192);
      idObject   = (UInt32)ResourceIds.GetInt(46196);
      IDPolyline = (UInt32)ResourceIds.GetInt(46200);
      Axis       = null;
    }
    public void Load(RecordFile db, long iPos, UInt32 iIDSubPrj)
    {
      position      = iPos;
      idSubDoc      = iIDSubPrj;
      // Fields are read in the order Save writes them: object id, then polyline id. Axis is never
      // stored.
      idObject      = db.ReadUInt();
      IDPolyline    = db.ReadUInt();
    }
    public void Save(RecordFile db)
    {
      Boolean lBol;

      lock(db.SyncRoot)
      {
        lBol = (Byte)ResourceIds.GetInt(46172) != 0;
        // A zero id is replaced by the file's next counter value before anything is written.
        if(idObject == 0) idObject = db.IncrementCounter();
        // Only a position equal to the configured marker counts as unsaved and gets a new record.
        // The write then goes ahead only if the returned position passes the configured threshold.
        if(position == ResourceIds.GetInt(46176))
        {
          position         = db.AppendRecord((Int16)ResourceIds.GetInt(46180), (UInt16)ResourceIds.GetInt(46184), idSubDoc);
          lBol = position > ResourceIds.GetInt(46188);
        }
        else lBol = db.TryBeginEdit(position);
        if(lBol)
        {
          db.Write(idObject);
          db.Write(IDPolyline);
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
