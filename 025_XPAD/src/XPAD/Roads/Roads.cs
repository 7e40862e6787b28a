/*
 * Describes a road cross-section template as an ordered list of vertices and draws it in a CAD
 * view. Draw starts at the origin and walks the vertices in order. Each vertex adds a horizontal
 * step, mirrored by the side sign, and a vertical step to the running position, so each vertex is
 * placed relative to the one before it. The first cut/fill vertex ends the walk. A second pass
 * retraces the same positions to place marks, then an axis point and a reference line are drawn.
 * TemplateVertex holds one step's data, copies it with Assign, reports its relative step with
 * GetOffsetXY, and serializes through Java object streams in a fixed field order.
 */
using System;
using System.Collections.Generic;
using Java.Interop;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.Roads
{

    public class SectionTemplate : Java.Lang.Object
    {
        public string Name;
        public List<TemplateVertex> Vertexes;
        /// <summary>
        /// Used in Draw as the horizontal position of the axis point, multiplied by the side sign,
        /// so the default 0.02 lands at x 0.02 on the right and -0.02 on the left.
        /// </summary>
        public float OffsetRotation;

        //Constructor
        public SectionTemplate()
        {
            this.Name = "";
            this.Vertexes = new List<TemplateVertex>();
            this.OffsetRotation = (float)0.02;
        }

        //Methods
        public void Draw(CommandLineInvoker docMain, XCAD cad, DrawingMode mode, TemplateVertex selvertex, int iDir) //iDir= +1 on Right, -1 on Left
        {
            // dx and dy hold the running end of the profile, starting at the origin; each segment
            // starts where the previous one ended.
            double dx = 0;
            double dy = 0;
            short siElabOriz;
            foreach (TemplateVertex vertex in this.Vertexes)
            {
                // The selected vertex is drawn with code 5 and the caller's mode, while the others
                // use code 1 and cdmNormal. Cut/fill lines always use siElabOriz and mode.
                if (vertex == selvertex)
                {
                    siElabOriz = 5;
                }
                else
                {
                    siElabOriz = 1;
                }

                if (vertex.Type == TemplateVertexType.OffsetOffset) //xOffset, yOffset
                {
                    if (vertex != selvertex) 
                        cad.DrawLine(dx, dy, cad.Layer7, dx + (vertex.OffsetX * iDir), dy + vertex.OffsetY, cad.Layer2, 1, 2, 1, DrawingMode.cdmNormal);
                    else
                        cad.DrawLine(dx, dy, cad.Layer7, dx + (vertex.OffsetX * iDir), dy + vertex.OffsetY, cad.Layer2, siElabOriz, 2, 1, mode); 

                    // Only x is mirrored by iDir; y is added unchanged, so both sides are
                    // symmetric. Example on the left (iDir -1): an offset step (3, -0.06) moves to
                    // (-3, -0.06), then a slope step with OffsetX 2 and Slope -0.5 moves to (-5,
                    // -1.06).
                    dx += vertex.OffsetX * iDir;
                    dy += vertex.OffsetY;
                }
                else if (vertex.Type == TemplateVertexType.OffsetSlope) //xOffset, Slope
                {
                    if (vertex != selvertex)
                        cad.DrawLine(dx, dy, cad.Layer7, dx + (vertex.OffsetX * iDir), dy + (vertex.OffsetX * vertex.Slope), cad.Layer2, 1, 2, 1, DrawingMode.cdmNormal);
                    else
                        cad.DrawLine(dx, dy, cad.Layer7, dx + (vertex.OffsetX * iDir), dy + (vertex.OffsetX * vertex.Slope), cad.Layer2, siElabOriz, 2, 1, mode);

                    dx += vertex.OffsetX * iDir;
                    dy += vertex.OffsetX * vertex.Slope;
                }
                else if (vertex.Type == TemplateVertexType.BaseCutFillSlope) //Base - Slope Cut - Slope Fill
                {
                    // Cut and fill lines reach outward as far as the base lies from the axis, e.g.
                    // a base at dx -4 draws lines ending at x -8. A base on the axis uses 0.04 so
                    // the lines still have length.
                    double dhlimit = Math.Abs(dx);
                    if (dhlimit == 0) dhlimit = 0.04;
                    //Draw cut and fill profile line:
                    cad.DrawLine(dx, dy, cad.Layer9, dx + (dhlimit * iDir), dy + (dhlimit * vertex.SlopeCut), cad.Layer2, siElabOriz, 2, 1, mode);
                    // The fill slope is subtracted, so a positive SlopeFill runs below the base
                    // while a positive SlopeCut runs above it.
                    cad.DrawLine(dx, dy, cad.Layer9, dx + (dhlimit * iDir), dy - (dhlimit * vertex.SlopeFill), cad.Layer2, siElabOriz, 2, 1, mode);


                    // Vertices after the first cut/fill vertex are neither drawn here nor marked
                    // in the second pass, which breaks at the same point.
                    break;
                }
            }

            // The origin gets a mark because the walk starts there and no vertex ends on it.
            cad.DrawMarkPoint(0, 0, cad.Layer4);
            // Reset so the mark pass retraces exactly the positions the drawing pass reached.
            dx = 0;
            dy = 0;
            foreach (TemplateVertex vertex in this.Vertexes)
            {
                //MARK SUL VERTICE
                if (vertex.Type == TemplateVertexType.OffsetOffset) //xOffset, yOffset
                {
                    dx += vertex.OffsetX * iDir;
                    dy += vertex.OffsetY;
                    cad.DrawMarkPoint(dx, dy, cad.Layer4);
                }
                else if (vertex.Type == TemplateVertexType.OffsetSlope) //xOffset, Slope
                {
                    dx += vertex.OffsetX * iDir;
                    // Like the first pass, this mark adds OffsetX * Slope to y regardless of side,
                    // so on either side the mark sits on the drawn line end. Example: OffsetX 2,
                    // Slope 0.5 gives a line end and a mark both at dy + 1.
                    dy += vertex.OffsetX * (vertex.Slope);
                    cad.DrawMarkPoint(dx, dy, cad.Layer4);
                }
                else if (vertex.Type == TemplateVertexType.BaseCutFillSlope) //Base - Slope Cut - Slope Fill
                {
                    short halign = 0; //non server a nulla SOLO per far gira la funzione
                    cad.DrawTopoPoint(dx, dy, cad.Layer4, "", "", 0, 5, 2, 2, 3, 256, 17, 0, ref halign); // base
                    // These marks sit Math.Abs(dx) out from the base, so for a base on the axis
                    // (dx 0) both marks fall on the base point itself.
                    cad.DrawMarkPoint(dx + (Math.Abs(dx) * iDir), dy + (Math.Abs(dx) * vertex.SlopeCut), cad.Layer4); // slope
                    cad.DrawMarkPoint(dx + (Math.Abs(dx) * iDir), dy - (Math.Abs(dx) * vertex.SlopeFill), cad.Layer4); // slope
                    break;
                }
            }

            // per far gira la funzione. TANTO NON SERVE A NULLA.
            short sAlign = 0;
            cad.DrawTopoPoint(this.OffsetRotation * iDir, 0, cad.Layer4, "", "", 0, 5, 2, 1, 3, 256, 17, 0, ref sAlign); //ASSE

            // linea orizzontale verde
            cad.DrawLine(0, cad.Layer7, 0, 1, cad.Layer10, 1, 2, 1, 2, 0, mode);


        }

    }


    /// <summary>
    /// Class Template Vertex
    /// </summary>
    public class TemplateVertex : Java.Lang.Object, Java.IO.ISerializable
    {

        //Properties
        public string Code;
        public TemplateVertexType Type;
        public float OffsetX;
        public float OffsetY;
        public float Slope;
        public float SlopeCut;
        public float SlopeFill;
        public bool ApplySuperelevWidening;



        //Constructors
        public TemplateVertex() : base()
        {
            this.Code = "";
            this.Type = 0;
            this.OffsetX = 0;
            this.OffsetY = 0;
            this.Slope = 0;
            this.SlopeCut = 0;
            this.SlopeFill = 0;
            this.ApplySuperelevWidening = false;
        }

        /// <summary>
        /// Constructor the Java interop layer uses to wrap an existing Java object; it resets the
        /// fields to the same defaults as the parameterless constructor.
        /// </summary>
        public TemplateVertex(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            this.Code = "";
            this.Type = 0;
            this.OffsetX = 0;
            this.OffsetY = 0;
            this.Slope = 0;
            this.SlopeCut = 0;
            this.SlopeFill = 0;
            this.ApplySuperelevWidening = false;
        }

        /// <summary>
        /// The fields must be read in exactly the order writeObject writes them: Code, Type, the
        /// five floats, then the flag. The short is cast to the enum without a range check.
        /// </summary>
        [Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void readObject(Java.IO.ObjectInputStream oStream)
        {
            
            oStream.DefaultReadObject();
            this.Code = oStream.ReadUTF();
            this.Type = (TemplateVertexType)oStream.ReadShort();
            this.OffsetX = oStream.ReadFloat();
            this.OffsetY = oStream.ReadFloat();
            this.Slope = oStream.ReadFloat();
            this.SlopeCut = oStream.ReadFloat();
            this.SlopeFill = oStream.ReadFloat();
            this.ApplySuperelevWidening = oStream.ReadBoolean();
        }

        [Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void writeObject(Java.IO.ObjectOutputStream oStream)
        {
            
            oStream.DefaultWriteObject();
            oStream.WriteUTF(this.Code);
            // Type travels as a 16-bit value, so every enum value must fit in Int16 to survive a
            // round trip.
            oStream.WriteShort((Int16)this.Type);
            oStream.WriteFloat((float)this.OffsetX);
            oStream.WriteFloat((float)this.OffsetY);
            oStream.WriteFloat((float)this.Slope);
            oStream.WriteFloat((float)this.SlopeCut);
            oStream.WriteFloat((float)this.SlopeFill);
            oStream.WriteBoolean(this.ApplySuperelevWidening);
        }



        //Methods
        public void Assign(TemplateVertex vertex)
        {
            this.Code = vertex.Code;
            this.Type = vertex.Type;
            this.OffsetX = vertex.OffsetX;
            this.OffsetY = vertex.OffsetY;
            this.Slope = vertex.Slope;
            this.SlopeCut = vertex.SlopeCut;
            this.SlopeFill = vertex.SlopeFill;
            this.ApplySuperelevWidening = vertex.ApplySuperelevWidening;
        }

        /// <summary>
        /// Returns the vertex's step relative to the previous vertex, without the side sign. For
        /// OffsetSlope the rise is derived, e.g. OffsetX 3 and Slope -0.02 give (3, -0.06).
        /// Cut/fill and any other type return false with both outputs zero.
        /// </summary>
        public bool GetOffsetXY(out double dOffsetX, out double dOffsetY)
        {
            if (this.Type == TemplateVertexType.OffsetOffset)
            {
                dOffsetX = this.OffsetX;
                dOffsetY = this.OffsetY;
                return true;
            }
            else if (this.Type == TemplateVertexType.OffsetSlope)
            {
                dOffsetX = this.OffsetX;
                dOffsetY = this.OffsetX * this.Slope;
                return true;
            }
            else
            {
                dOffsetX = 0;
                dOffsetY = 0;
                return false;
            }
        }

    }

}
