// Stand-in for netDxf (DXF reading and writing, not served by a registry): the drawing entities the
// app exports, each writing its own group codes.
using System.Collections.Generic;
using netDxf.Blocks;
using netDxf.Tables;

namespace netDxf.Entities
{
    public abstract class EntityObject
    {
        /// <summary>
        /// Layer is null until set and is then written as layer 0; netDxf entities start on layer
        /// 0, and setting Layer to null throws.
        /// </summary>
        public Layer Layer { get; set; }
        /// <summary>
        /// LineType is null here until set and is then not written; netDxf entities start with the
        /// ByLayer line type, and null is rejected.
        /// </summary>
        public LineType LineType { get; set; }
        public AciColor Color { get; set; }
        public Dictionary<string, XData> XData { get; set; }

        protected EntityObject()
        {
            Color = AciColor.ByLayer;
        }

        internal void WriteCommon(DxfWriter w, string type)
        {
            w.Pair(0, type);
            w.Pair(8, Layer != null ? Layer.Name : "0");
            if (LineType != null)
                w.Pair(6, LineType.Name);
            if (Color != null && Color != AciColor.ByLayer)
                w.Pair(62, Color.Index);
        }

        internal void WriteXData(DxfWriter w)
        {
            if (XData == null)
                return;
            foreach (XData data in XData.Values)
            {
                w.Pair(1001, data.ApplicationRegistry.Name);
                foreach (XDataRecord record in data.XDataRecord)
                    w.Pair(record.Code, record.Value);
            }
        }

        internal abstract void Write(DxfWriter w);
    }

    public class Point : EntityObject
    {
        public Vector3 Location { get; set; }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "POINT");
            w.Point(10, Location);
            WriteXData(w);
        }
    }

    public class Line : EntityObject
    {
        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "LINE");
            w.Point(10, StartPoint);
            w.Point(11, EndPoint);
            WriteXData(w);
        }
    }

    public class Circle : EntityObject
    {
        public Vector3 Center { get; set; }
        public double Radius { get; set; }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "CIRCLE");
            w.Point(10, Center);
            w.Pair(40, Radius);
            WriteXData(w);
        }
    }

    public class Arc : EntityObject
    {
        public Vector3 Center { get; set; }
        public double Radius { get; set; }
        /// <summary>Degrees, counter-clockwise from the X axis.</summary>
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "ARC");
            w.Point(10, Center);
            w.Pair(40, Radius);
            w.Pair(50, StartAngle);
            w.Pair(51, EndAngle);
            WriteXData(w);
        }
    }

    public class Text : EntityObject
    {
        public string Value { get; set; }
        public Vector3 Position { get; set; }
        public double Height { get; set; }
        public double WidthFactor { get; set; }
        /// <summary>Degrees.</summary>
        public double Rotation { get; set; }

        /// <summary>
        /// Height starts at 0 here; netDxf's parameterless Text starts with a height of 1.
        /// </summary>
        public Text()
        {
            Value = "";
            WidthFactor = 1;
        }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "TEXT");
            w.Point(10, Position);
            w.Pair(40, Height);
            w.Pair(1, Value);
            w.Pair(50, Rotation);
            w.Pair(41, WidthFactor);
            WriteXData(w);
        }
    }

    public class Face3d : EntityObject
    {
        public Vector3 FirstVertex { get; set; }
        public Vector3 SecondVertex { get; set; }
        public Vector3 ThirdVertex { get; set; }
        public Vector3 FourthVertex { get; set; }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "3DFACE");
            w.Point(10, FirstVertex);
            w.Point(11, SecondVertex);
            w.Point(12, ThirdVertex);
            w.Point(13, FourthVertex);
            WriteXData(w);
        }
    }

    public class PolylineVertex
    {
        public Vector3 Location { get; set; }
    }

    /// <summary>A 3D polyline: a POLYLINE followed by its VERTEX entities and SEQEND.</summary>
    public class Polyline : EntityObject
    {
        public List<PolylineVertex> Vertexes { get; private set; }
        public bool IsClosed { get; set; }

        public Polyline()
        {
            Vertexes = new List<PolylineVertex>();
        }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "POLYLINE");
            w.Pair(66, 1);
            w.Point(10, new Vector3(0, 0, 0));
            w.Pair(70, 8 | (IsClosed ? 1 : 0));
            WriteXData(w);
            foreach (PolylineVertex vertex in Vertexes)
            {
                w.Pair(0, "VERTEX");
                w.Pair(8, Layer != null ? Layer.Name : "0");
                w.Point(10, vertex.Location);
                w.Pair(70, 32);
            }
            w.Pair(0, "SEQEND");
            w.Pair(8, Layer != null ? Layer.Name : "0");
        }
    }

    public class LwPolylineVertex
    {
        public Vector2 Location { get; set; }
        public double Bulge { get; set; }
    }

    public class LwPolyline : EntityObject
    {
        public List<LwPolylineVertex> Vertexes { get; private set; }
        public bool IsClosed { get; set; }

        public LwPolyline()
        {
            Vertexes = new List<LwPolylineVertex>();
        }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "LWPOLYLINE");
            w.Pair(90, Vertexes.Count);
            w.Pair(70, IsClosed ? 1 : 0);
            foreach (LwPolylineVertex vertex in Vertexes)
            {
                w.Pair(10, vertex.Location.X);
                w.Pair(20, vertex.Location.Y);
                if (vertex.Bulge != 0)
                    w.Pair(42, vertex.Bulge);
            }
            WriteXData(w);
        }
    }

    public class AttributeDefinition : EntityObject
    {
        public string Tag { get; private set; }
        public string Text { get; set; }
        public Vector3 Position { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// A null or empty tag is kept as it is here; netDxf's AttributeDefinition constructor
        /// rejects it.
        /// </summary>
        public AttributeDefinition(string tag)
        {
            Tag = tag;
            Text = "";
        }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "ATTDEF");
            w.Point(10, Position);
            w.Pair(40, Height);
            w.Pair(1, Text);
            w.Pair(3, Tag);
            w.Pair(2, Tag);
            w.Pair(70, 0);
        }
    }

    public class Attribute : EntityObject
    {
        public string Tag { get; private set; }
        public string Value { get; set; }
        public Vector3 Position { get; set; }
        public double Height { get; set; }

        internal Attribute(AttributeDefinition definition)
        {
            Tag = definition.Tag;
            Value = definition.Text;
            Layer = definition.Layer;
            Position = definition.Position;
            Height = definition.Height;
        }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "ATTRIB");
            w.Point(10, Position);
            w.Pair(40, Height);
            w.Pair(1, Value ?? "");
            w.Pair(2, Tag);
            w.Pair(70, 0);
        }
    }

    /// <summary>A block reference; it gets one attribute for each definition of its block.</summary>
    public class Insert : EntityObject
    {
        public Block Block { get; private set; }
        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; }
        public double Rotation { get; set; }
        public List<Attribute> Attributes { get; private set; }

        public Insert(Block block)
        {
            Block = block;
            Scale = new Vector3(1, 1, 1);
            Attributes = new List<Attribute>();
            foreach (AttributeDefinition definition in block.Attributes.Values)
                Attributes.Add(new Attribute(definition));
        }

        internal override void Write(DxfWriter w)
        {
            WriteCommon(w, "INSERT");
            if (Attributes.Count > 0)
                w.Pair(66, 1);
            w.Pair(2, Block.Name);
            w.Point(10, Position);
            w.Pair(41, Scale.X);
            w.Pair(42, Scale.Y);
            w.Pair(43, Scale.Z);
            w.Pair(50, Rotation);
            WriteXData(w);
            if (Attributes.Count > 0)
            {
                foreach (Attribute attribute in Attributes)
                    attribute.Write(w);
                w.Pair(0, "SEQEND");
                w.Pair(8, Layer != null ? Layer.Name : "0");
            }
        }
    }
}
