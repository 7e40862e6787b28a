/*
 * Abstract base for a drawing record stored in a RecordFile, holding its file offset, id, subtype,
 * label and selection and hidden flags. Subclasses supply redrawing for the CAD view, Google and
 * OSM maps and the 3D viewer, plus item removal and topology updates. Load reads the fields in the
 * same order Save writes them. Save runs under the file's SyncRoot lock. It either appends a new
 * record, chosen by SubType, or edits the record at the current offset.
 */
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Util;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using XPAD.Document;

namespace Surveying
{
  public abstract class CadRecord : Java.Lang.Object
  {
    #region FIELDS
    /// <summary>
    /// Position of the record in the RecordFile; StreamPosition reads and writes this same field.
    /// </summary>
    internal long Offset;
    public long StreamPosition { get { return Offset; } set { Offset = value; } }
    public uint RecordId;
    public SubDocumentType SubType;
    public bool IsHidden;
    public string Label;
    public bool IsSelected;
    protected CommandLineInvoker OwnerDocument;
    #endregion

    #region ABSTRACT METHODS
    public abstract void Regen(XCAD cad, List<CadEntity> lstDisplayList);

    public abstract void RegenGoogleMap(GoogleMap map, ref LatLngBounds.Builder bounds);

    public abstract void RegenGL3DViewer(GL3DRenderer renderer, List<GLBasicEntity> lstEntities);

    public abstract void RegenOsmMap(OsmMapViewer map);

    public abstract bool RemoveItem(CadEntity data);

    public abstract void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc);
    #endregion

    #region CONSTRUCTORS
    public CadRecord(CommandLineInvoker document, string strName, SubDocumentType type)
    {
      Initialize(document, strName, type);
    }

    public CadRecord(
      CommandLineInvoker document,
      string strName,
      SubDocumentType type,
      nint handle,
      global::Android.Runtime.JniHandleOwnership transfer)
      : base(handle, transfer)
    {
      Initialize(document, strName, type);
    }

    /// <summary>
    /// Both constructors go through here, so only the document, name and type come from the caller.
    /// Offset, id and both flags start from ResourceIds values.
    /// </summary>
    private void Initialize(CommandLineInvoker document, string strName, SubDocumentType type)
    {
      Offset = ResourceIds.GetInt(19364);
      OwnerDocument = document;
      RecordId = (uint)ResourceIds.GetInt(19368);
      Label = strName;
      SubType = type;
      IsSelected = ResourceIds.GetInt(19372) != 0;
      IsHidden = ResourceIds.GetInt(19376) != 0;
    }
    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// Order must match Save: uint id, short subtype, string label, bool selected; iPos becomes
    /// Offset.
    /// </summary>
    public virtual void Load(RecordFile db, long iPos, ushort iVersion)
    {
      Offset = iPos;
      RecordId = db.ReadUInt();
      SubType = (SubDocumentType)db.ReadShort();
      Label = db.ReadString();
      IsSelected = db.ReadBool();
    }

    /// <summary>
    /// Resets offset, id and selection only; Label, SubType and IsHidden keep their values.
    /// </summary>
    public virtual void ClearAll()
    {
      Offset = ResourceIds.GetInt(19380);
      RecordId = (uint)ResourceIds.GetInt(19384);
      IsSelected = ResourceIds.GetInt(19388) != 0;
    }

    public virtual void Save(RecordFile db)
    {
      lock (db.SyncRoot)
      {
        bool bUpdateStructure = false;
        // An offset equal to this ResourceIds value marks a record not yet in the file.
        if (Offset == ResourceIds.GetInt(19400))
        {
          // A zero id gets a new one from the file's counter before the record is appended.
          if (RecordId == 0)
          {
            RecordId = db.IncrementCounter();
          }
          // SubType 0 and three other subtype values each pass their own AppendRecord arguments.
          // For any other subtype Offset keeps its unsaved value, and the comparison below decides
          // whether to write.
          if (SubType == 0)
          {
            Offset = db.AppendRecord((short)ResourceIds.GetInt(19404), (ushort)ResourceIds.GetInt(19408), (uint)ResourceIds.GetInt(19412));
          }
          else if ((int)SubType == ResourceIds.GetInt(19416))
          {
            Offset = db.AppendRecord((short)ResourceIds.GetInt(19420), (ushort)ResourceIds.GetInt(19424), (uint)ResourceIds.GetInt(19428));
          }
          else if ((int)SubType == ResourceIds.GetInt(19432))
          {
            Offset = db.AppendRecord((short)ResourceIds.GetInt(19436), (ushort)ResourceIds.GetInt(19440), (uint)ResourceIds.GetInt(19444));
          }
          else if ((int)SubType == ResourceIds.GetInt(19448))
          {
            Offset = db.AppendRecord((short)ResourceIds.GetInt(19452), (ushort)ResourceIds.GetInt(19456), (uint)ResourceIds.GetInt(19460));
          }
          bUpdateStructure = Offset > ResourceIds.GetInt(19464);
        }
        else
        {
          // An existing record is rewritten in place only when TryBeginEdit returns true;
          // otherwise nothing is written.
          bUpdateStructure = db.TryBeginEdit(Offset);
        }
        if (bUpdateStructure)
        {
          db.Write(RecordId);
          db.Write((short)SubType);
          db.WriteString(Label);
          db.Write(IsSelected);

          // Commits after the four writes; adding a field here needs the same change in Load.
          db.CommitRecord();
        }
      }
    }

    public virtual void Delete(RecordFile db)
    {
      db.BeginEditAt(Offset);
    }
    #endregion
  }
}
