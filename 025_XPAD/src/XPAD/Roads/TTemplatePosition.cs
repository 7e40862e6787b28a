/*
 * Pairs a station with a left and a right template name, stored as one RecordFile record. Load
 * reads the fields at a known position. Save, under the file's lock, first assigns an id from the
 * file counter when the id is zero. It then appends a new record or edits the existing one.
 */
using System;
using Surveying;

namespace XPAD.Roads
{
  /// <summary>
  /// TTemplatePosition.
  /// </summary>
  public class TTemplatePosition
  {
    internal long   position;
    internal UInt32 idObject;
    internal UInt32 idSubDoc; // Il sottoprogetto da cui deriva il tracciato.
    public Double  Station;
    public String  TemplateLeft;
    public String  TemplateRight;

    public TTemplatePosition(UInt32 iIDSubDoc)
    {
      idSubDoc      = iIDSubDoc;
      position      = ResourceIds.GetInt(46152);
      idObject      = (UInt32)ResourceIds.GetInt(46156);
      Station       = ResourceIds.GetDouble(46160);
      TemplateLeft  = "";
      TemplateRight = "";
    }
    public void Load(RecordFile db, long iPos, UInt32 iIDSubPrj)
    {
      position      = iPos;
      // Fields are read in the order Save writes them: id, station, left name, right name.
      idObject      = db.ReadUInt();
      idSubDoc      = iIDSubPrj;
      Station       = db.ReadDouble();
      TemplateLeft  = db.ReadString();
      TemplateRight = db.ReadString();
    }
    public void Save(RecordFile db)
    {
      Boolean lBol;

      lock(db.SyncRoot)
      {
        lBol = (Byte)ResourceIds.GetInt(46132) != 0;
        if(idObject == 0) idObject = db.IncrementCounter();
        if(position == ResourceIds.GetInt(46136))
        {
          position         = db.AppendRecord((Int16)ResourceIds.GetInt(46140), (UInt16)ResourceIds.GetInt(46144), idSubDoc);
          // A write happens only if AppendRecord returned a position above the configured
          // threshold. Otherwise the record is left unwritten.
          lBol = position > ResourceIds.GetInt(46148);
        }
        else lBol = db.TryBeginEdit(position);
        if(lBol)
        {
          db.Write(idObject);
          db.Write(Station);
          db.WriteString(TemplateLeft);
          db.WriteString(TemplateRight);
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
