// Stand-in for netDxf (DXF reading and writing, not served by a registry): a drawing written as an
// ASCII DXF file (HEADER, TABLES, BLOCKS, ENTITIES). Entities are added up front, or, with
// RequestEntityOnSave, pulled from OnRequestEntity while the file is written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf
{
    public delegate EntityObject[] RequestEntityEventHandler(out bool hasMore);

    public delegate int RequestEntityCountEventHandler();

    public class DxfDocument
    {
        readonly List<EntityObject> entities = new List<EntityObject>();

        public DxfVersion Version { get; private set; }
        public bool RequestEntityOnSave { get; set; }
        public TableObjects<ApplicationRegistry> ApplicationRegistries { get; private set; }
        public TableObjects<LineType> LineTypes { get; private set; }
        public TableObjects<Layer> Layers { get; private set; }
        public TableObjects<Block> Blocks { get; private set; }

        public event RequestEntityEventHandler OnRequestEntity;
        public event RequestEntityCountEventHandler OnRequestEntityCount;

        public DxfDocument(DxfVersion version)
        {
            Version = version;
            ApplicationRegistries = new TableObjects<ApplicationRegistry>();
            LineTypes = new TableObjects<LineType>();
            Layers = new TableObjects<Layer>();
            Blocks = new TableObjects<Block>();
            // Only layer 0 is created here; a netDxf document also starts with default line types,
            // such as Continuous, ByLayer and ByBlock, and a Standard text style.
            Layers.Add(new Layer("0"));
        }

        public void AddEntity(EntityObject entity)
        {
            entities.Add(entity);
        }

        public int EntityCount
        {
            get { return RequestEntityOnSave && OnRequestEntityCount != null ? OnRequestEntityCount() : entities.Count; }
        }

        /// <summary>
        /// Writes only a HEADER holding $ACADVER, the LTYPE, LAYER and APPID tables, BLOCKS and
        /// ENTITIES, with no handles or OBJECTS section, and returns nothing; netDxf's Save writes
        /// a complete file with handles and returns whether it succeeded.
        /// </summary>
        public void Save(string file)
        {
            using (StreamWriter stream = new StreamWriter(file, false))
            {
                DxfWriter w = new DxfWriter(stream);
                w.Pair(0, "SECTION");
                w.Pair(2, "HEADER");
                w.Pair(9, "$ACADVER");
                w.Pair(1, VersionCode());
                w.Pair(0, "ENDSEC");

                w.Pair(0, "SECTION");
                w.Pair(2, "TABLES");
                w.Pair(0, "TABLE");
                w.Pair(2, "LTYPE");
                w.Pair(70, LineTypes.Count);
                foreach (LineType lineType in LineTypes)
                {
                    double length = 0;
                    foreach (double segment in lineType.Segments)
                        length += Math.Abs(segment);
                    w.Pair(0, "LTYPE");
                    w.Pair(2, lineType.Name);
                    w.Pair(70, 0);
                    w.Pair(3, lineType.Description ?? "");
                    w.Pair(72, 65);
                    w.Pair(73, lineType.Segments.Count);
                    w.Pair(40, length);
                    foreach (double segment in lineType.Segments)
                        w.Pair(49, segment);
                }
                w.Pair(0, "ENDTAB");
                w.Pair(0, "TABLE");
                w.Pair(2, "LAYER");
                w.Pair(70, Layers.Count);
                foreach (Layer layer in Layers)
                {
                    w.Pair(0, "LAYER");
                    w.Pair(2, layer.Name);
                    w.Pair(70, 0);
                    short color = layer.Color != null ? layer.Color.Index : (short)7;
                    // A layer that is off is written with a negative colour.
                    w.Pair(62, layer.IsVisible ? color : (short)-color);
                    w.Pair(6, layer.LineType != null ? layer.LineType.Name : "CONTINUOUS");
                    w.Pair(290, layer.Plot ? 1 : 0);
                }
                w.Pair(0, "ENDTAB");
                w.Pair(0, "TABLE");
                w.Pair(2, "APPID");
                w.Pair(70, ApplicationRegistries.Count);
                foreach (ApplicationRegistry registry in ApplicationRegistries)
                {
                    w.Pair(0, "APPID");
                    w.Pair(2, registry.Name);
                    w.Pair(70, 0);
                }
                w.Pair(0, "ENDTAB");
                w.Pair(0, "ENDSEC");

                w.Pair(0, "SECTION");
                w.Pair(2, "BLOCKS");
                foreach (Block block in Blocks)
                {
                    w.Pair(0, "BLOCK");
                    w.Pair(8, "0");
                    w.Pair(2, block.Name);
                    w.Pair(70, block.Attributes.Count > 0 ? 2 : 0);
                    w.Point(10, new Vector3(0, 0, 0));
                    w.Pair(3, block.Name);
                    foreach (EntityObject entity in block.Entities)
                        entity.Write(w);
                    foreach (AttributeDefinition definition in block.Attributes.Values)
                        definition.Write(w);
                    w.Pair(0, "ENDBLK");
                    w.Pair(8, "0");
                }
                w.Pair(0, "ENDSEC");

                w.Pair(0, "SECTION");
                w.Pair(2, "ENTITIES");
                if (RequestEntityOnSave && OnRequestEntity != null)
                {
                    bool hasMore = true;
                    while (hasMore)
                    {
                        EntityObject[] requested = OnRequestEntity(out hasMore);
                        if (requested == null)
                            continue;
                        foreach (EntityObject entity in requested)
                        {
                            if (entity != null)
                                entity.Write(w);
                        }
                    }
                }
                else
                {
                    foreach (EntityObject entity in entities)
                        entity.Write(w);
                }
                w.Pair(0, "ENDSEC");
                w.Pair(0, "EOF");
            }
        }

        string VersionCode()
        {
            switch (Version)
            {
                case DxfVersion.AutoCad12: return "AC1009";
                case DxfVersion.AutoCad2004: return "AC1018";
                case DxfVersion.AutoCad2007: return "AC1021";
                case DxfVersion.AutoCad2010: return "AC1024";
                default: return "AC1015";
            }
        }
    }

    /// <summary>Writes group code and value lines, numbers in the invariant culture.</summary>
    internal class DxfWriter
    {
        readonly TextWriter writer;

        internal DxfWriter(TextWriter writer)
        {
            this.writer = writer;
        }

        internal void Pair(int code, object value)
        {
            writer.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            if (value is double)
                writer.WriteLine(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else
                writer.WriteLine(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        internal void Point(int code, Vector3 point)
        {
            Pair(code, point.X);
            Pair(code + 10, point.Y);
            Pair(code + 20, point.Z);
        }
    }
}
