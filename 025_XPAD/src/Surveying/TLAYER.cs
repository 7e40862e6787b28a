/*
 * Keeps a list of named layer entries that are stored as records in a RecordFile, in Java object
 * streams, and as DXF layer text. PageEntry reads its fields from a record with ReadFrom, and
 * Commit either appends a new record or rewrites the existing one, writing the fields in the same
 * order ReadFrom reads them. PageEntryList finds or creates entries by name and hides or shows
 * them. It hides an entry by making its Order negative and shows it again by making Order
 * positive, or by toggling IsOn in memory. TLayerSortClass orders entries by Name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MIRITIA;
using MIRITIA.Work;
using Surveying;

namespace Surveying
{
    public class PageEntry : Java.Lang.Object, Java.IO.ISerializable
    {
        /// <summary>
        /// A value of -1 means no record exists yet, so the next Commit appends a new record and
        /// stores the handle it returns.
        /// </summary>
        public long Handle;
        /// <summary>
        /// PageEntryList uses the sign of this value as a hidden flag. GetOrAdd sets it to the
        /// entry's list index.
        /// </summary>
        public int Order;
        public string Name;                         // layer name
        public bool IsOn;
        /// <summary>
        /// WriteText uses the absolute value of this field as the DXF colour offset.
        /// </summary>
        public short Layer;
        /// <summary>
        /// Index into the LayerList passed to WriteText; that entry's name is written as the parent
        /// name.
        /// </summary>
        public short ParentIndex;

        public PageEntry()
        {
            InitializeDefaults();
        }
        /// <summary>
        /// Constructor for the peer object built from a Java handle; it sets the same defaults as
        /// the plain constructor.
        /// </summary>
        public PageEntry( IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base( handle, transfer)
        {
            InitializeDefaults();
        }
        public void InitializeDefaults()
        {
            Order = CXdo.g_white;
            Handle = -1;
            Name = "";
            IsOn = true;
            Layer = -1;
            ParentIndex = -1;
        }
        /// <summary>
        /// Reads the fields in the order Commit writes them: int, string, bool, short, short.
        /// </summary>
        public void ReadFrom(RecordFile file, long handle)
        {
            Handle = handle;
            Order = file.ReadInt();
            Name = file.ReadString().Trim();
            IsOn = file.ReadBool();

            Layer = file.ReadShort();
            ParentIndex = file.ReadShort();
            // Negative stored values are replaced with the model viewport and layer 0 ids, so a
            // loaded entry never keeps -1 here.
            if (Layer < 0)
            {
                Layer = CCAD_INTERFACE.VPORT_MODEL;
            }
            if (ParentIndex < 0)
            {
                ParentIndex = CCAD_INTERFACE.LAYER_0_ID;
            }
        }
        public void Commit(RecordFile file)
        {
            // Appending or starting an edit, then writing and committing, happen under one lock so
            // writes from other threads cannot land in the middle of this record.
            lock (file.SyncRoot)
            {
                bool ready;
                if (Handle == -1)
                {
                    Handle = file.AppendRecord((short)ResourceIds.GetInt(105730), (ushort)ResourceIds.GetInt(105734), (uint)ResourceIds.GetInt(105738));
                    // A handle of 0 or less from AppendRecord means no record was created; the
                    // fields are then not written.
                    ready = Handle > 0;
                }
                else
                {
                    ready = file.TryBeginEdit(Handle);
                }
                if (ready)
                {
                    // The write order must stay in step with ReadFrom, or loaded entries get
                    // shifted fields.
                    file.Write(Order);
                    file.WriteString(Name);
                    file.Write(IsOn);
                    file.Write(Layer);
                    file.Write(ParentIndex);
                    file.CommitRecord();
                }
            }
        }
        public void Erase(RecordFile file)
        {
            file.BeginEditAt(Handle);
        }
        //==================================================================================================
        public void WriteText(StreamWriter outFile, LayerList table)
        {
            // If ParentIndex is negative or the table gives null, the first layer name is written
            // as the parent.
            string name = LayerList.FirstLayerName;

            LayerInfo record = null;
            if (ParentIndex >= 0)
            {
                record = table[ParentIndex];
            }
            if (record != null)
            {
                name = record.Name;
            }

            // save layer name
            WriteDxfLayerStr(outFile, CDxf.STR_CODE_2, CDxf.STR_NAME);
            WriteDxfLayerStr(outFile, CDxf.STR_CODE_VALUE, MIRITIA.Core.Utils.ACADNameToString(Name));

            WriteDxfLayerStr(outFile, "6", CDxf.STR_CONTINUOUS);

            // Example: Layer = -3 gives MIN_COLOR_VALUE + 3. Layer = 0 gives exactly
            // MIN_COLOR_VALUE, which fails the range test and becomes white.
            int c_number = Math.Abs(Layer);
            c_number = c_number + CDxf.MIN_COLOR_VALUE;
            if (c_number <= CDxf.MIN_COLOR_VALUE || c_number > CDxf.MAX_COLOR_VALUE)
                c_number = CDxf.COLOR_WHITE;

            // In DXF, a negative colour in group 62 marks the layer as off, so IsOn is written as
            // the sign of the colour.
            if (IsOn)
                WriteDxfLayerStr(outFile, CDxf.STR_CODE_62, c_number.ToString()); // color  
            else
                WriteDxfLayerStr(outFile, CDxf.STR_CODE_62, (-c_number).ToString()); // color  

            WriteDxfLayerStr(outFile, CDxf.STR_CODE_360, MIRITIA.Core.Utils.ACADNameToString(name));
        }
        //==================================================================================================
        // write layer info. One line of text for each line in dxf    
        private void WriteDxfLayerStr(StreamWriter outFile, string strCode, string strText)
        {
            // Each code and value is followed by CR, so every pair takes two lines.
            outFile.Write(strCode + MIRITIA.Core.Common.CR);
            outFile.Write(strText + MIRITIA.Core.Common.CR);
        }
        /// <summary>
        /// Java serialization hook. It must read the same types in the same order writeObject
        /// writes them: long, int, UTF, boolean, short, short.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void readObject(Java.IO.ObjectInputStream s)
        {
            s.DefaultReadObject();

            Handle = s.ReadLong();
            Order = s.ReadInt();
            Name = s.ReadUTF();
            IsOn = s.ReadBoolean();

            Layer = s.ReadShort();
            ParentIndex = s.ReadShort();
        }
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void writeObject(Java.IO.ObjectOutputStream s)
        {
            s.DefaultWriteObject();

            s.WriteLong(Handle);
            s.WriteInt(Order);
            s.WriteUTF(Name);
            s.WriteBoolean(IsOn);

            s.WriteShort(Layer);
            s.WriteShort(ParentIndex);
        }
    };
    //==============================================================================
    public class PageEntryList : List<PageEntry>
    {
        public PageEntryList()
        {
        }
        /// <summary>
        /// Returns the first entry that matches name without regard to case. Otherwise it appends a
        /// new entry, gives it Order equal to its index, and commits it at once to the file.
        /// </summary>
        public PageEntry GetOrAdd(RecordFile file, string name, bool visible, short vpId, short layerId)
        {
            short index = IndexOfName(name);
            if (index < 0)
            {
                PageEntry layer = new PageEntry();
                Add(layer);

                layer.Order = Count - 1;
                layer.Name = name;
                layer.IsOn = visible;
                // The viewport id is stored as a positive number, so a negative vpId gives the
                // same colour as its positive value.
                layer.Layer = Math.Abs(vpId);
                layer.ParentIndex = layerId;
                layer.Commit(file);

                return layer;
            }
            return this[index];
        }
        public short IndexOfName(string name)
        {
            // Returns -1 when nothing matches. Entries with negative Order are skipped, so
            // GetOrAdd adds a new entry for a name whose entry is hidden.
            short res = -1;
            name = name.ToUpper();
            for (int ii = 0; ii < this.Count; ii++)
            {
                PageEntry layer = this[ii];
                if (layer.Order >= 0)
                {
                    if (layer.Name.ToUpper() == name)
                    {
                        res = (short)ii;
                        break;
                    }
                }
            }
            return res;
        }

        //==============================================================================
        public PageEntry FindByOrder(int id)
        {
            // Returns the first entry whose Order equals id exactly, or null. Hidden entries,
            // which have negative Order, match only a negative id.
            PageEntry layer;
            PageEntry res = null;
            for (int ii = 0; ii < this.Count; ii++)
            {
                layer = this[ii];
                if (layer.Order == id)
                {
                    res = layer;
                    break;
                }
            }
            return res;
        }
        //==============================================================================
        public void LoadPageIndices(RecordFile file, bool noreset, out int externalChanges, out int addedChanges, out int deletedChanges, out int updatedChanges, out int modifiedChanges)
        {
            // The string array needs at least four items, and five when noreset is true. Each out
            // value is the Order of the entry that was found or created.
            String[] msgLangArray = LanguageManager.LoadStrings(Strings.ID_list_string_accumulated_changes);

            // Makes sure this entry exists before the others; its Order is not returned.
            GetOrAdd(file, Strings.c_lay_added, false, (short)1, (short)1);
            addedChanges = GetOrAdd(file, msgLangArray[1], false, (short)2, (short)1).Order;
            deletedChanges = GetOrAdd(file, msgLangArray[2], false, (short)3, (short)1).Order;
            updatedChanges = GetOrAdd(file, msgLangArray[3], false, (short)4, (short)1).Order;
            externalChanges = GetOrAdd(file, msgLangArray[0], false, (short)4, (short)1).Order;
            if (noreset)
            {
                modifiedChanges = GetOrAdd(file, msgLangArray[4], false, (short)2, (short)1).Order;
            }
            else
            {
                // The modified-changes entry is neither looked up nor created in this case.
                modifiedChanges = Strings.NO_CONFIGURATION;
            }
        }
        //==============================================================================
        public void HideOthers(RecordFile file, int onLayerId)
        {
            {
                // Example: with onLayerId 1, Order 3 becomes -3 and -3 stays -3. Order 0 stays 0
                // because -0 is 0. Every entry is committed, including the one left visible.
                for (int ii = 0; ii < this.Count; ii++)
                {
                    PageEntry layer = this[ii];
                    if (layer.Order != onLayerId)
                    {
                        layer.Order = -Math.Abs(layer.Order);
                    }
                    layer.Commit(file);
                }
            }
        }
        //==============================================================================
        public void ShowAll(RecordFile file, int layerId)
        {
            // Makes every Order positive again and commits each entry, undoing HideOthers.
            PageEntry layer;
            int ii = 0;
            while (ii < this.Count)
            {
                layer = this[ii];
                layer.Order = Math.Abs(layer.Order);
                layer.Commit(file);
                ii = ii + 1;
            }
        }
        //==============================================================================
        public void ShowAt(int layerId)
        {
            // layerId is a list index, not an Order value. The change is not committed here, so
            // the record file is not updated by this call.
            if (layerId >= 0)
            {
                if (layerId < this.Count)
                {
                    PageEntry layer = this[layerId];
                    layer.Order = Math.Abs(layer.Order);
                }
            }
        }
        //==============================================================================
        // applied in reverse order
        public void CommitReverse(RecordFile file, int layerId)
        {
            // Commits entries from the last to the first.
            PageEntry layer;
            int ii = Count;
            while (ii > 0)
            {
                layer = this[--ii];
                layer.Commit(file);
            }
        }
        //==============================================================================
        // hide all visible layers except the given one, collecting the hidden ones in the list
        public void CollectVisibleExcept(int order, List<PageEntry> brakeLayers)
        {
            // Changes IsOn only in memory, with no Commit. The list gets each entry this call
            // switched off, so RestoreVisible can turn exactly those back on.
            PageEntry layer;
            int ii = 0;
            while (ii < this.Count)
            {
                layer = this[ii];
                if (layer.Order != order && layer.IsOn)
                {
                    layer.IsOn = false;
                    if (brakeLayers != null)
                    {
                        brakeLayers.Add(layer);
                    }
                }
                ii = ii + 1;
            }
        }
        //==============================================================================
        // make visible again the layers in list
        public void RestoreVisible(List<PageEntry> brakeLayers)
        {
            // brakeLayers must not be null. Only IsOn is set, and nothing is committed.
            int bl = 0;
            while (bl < brakeLayers.Count)
            {
                brakeLayers[bl].IsOn = true;
                bl = bl + 1;
            }
        }
    };
}

namespace XPAD.CAD
{
    /// <summary>
    /// Sorts entries by Name.
    /// </summary>
    public class TLayerSortClass : IComparer<PageEntry>
    {
        int IComparer<PageEntry>.Compare(PageEntry X, PageEntry Y)
        {
            PageEntry x = X;
            PageEntry y = Y;
            // Uses string.CompareTo, which is culture-sensitive; a null Name on x throws.
            return x.Name.CompareTo(y.Name);
        }
    }
}
