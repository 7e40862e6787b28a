/*
 * Builds polyline and text entities for a drawing and sends each finished one to one of two
 * places. When importBlocks is set, entities get resource-defined flags and a handle, have their
 * color remapped by name and are buffered in entityList. Otherwise they are saved into the
 * document and added to the drawing, or, for polylines, handed to SavePolylineHandler when one is
 * set. WriteSegments cuts a polyline into runs chosen by an index list and writes each run by
 * calling itself with no list. AddPoint and PlaceText feed vertices and labels into the same
 * output paths.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments;
using MIRITIA.XDoButton;
using Java.Lang;
using XPAD.ImportExport;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using Math = System.Math;

namespace Surveying {
    public partial class CommandParser
    {
        /// <summary>
        /// Copies the attributes into a fresh polyline: attr_draw_after goes to LineTypeIndex and
        /// attr_linewidth to LineTypeScale2. The caller chooses whether the polyline is closed.
        /// </summary>
        private PolylineEntity CreateRecord(int attr_layer_number, short attr_color, short attr_draw_after, float attr_linewidth, bool attr_closed)
        {
            PolylineEntity retVal = new PolylineEntity();
            retVal.LayerIndex = attr_layer_number;
            retVal.ColorIndex = attr_color;
            retVal.LineTypeIndex = attr_draw_after;
            retVal.LineTypeScale2 = attr_linewidth;
            retVal.IsClosed = attr_closed;
            return retVal;
        }
        /// <summary>
        /// With a null or empty list, plHS itself is written as one entity. Otherwise each entry in
        /// aspectos picks a vertex of plHS through its absolute value. Vertices are gathered into
        /// pieces, and each piece is written through a recursive call with a null list, so the
        /// recursion never goes deeper than one level.
        /// </summary>
        private void WriteSegments(PolylineEntity plHS, List<int> aspectos, string strasName) {
            if (aspectos == null || aspectos.Count == 0) {
                // Import mode refreshes the extent before buffering, so the stored entity's bounds
                // match its final vertices.
                if (importBlocks) {
                    plHS.DataFlags = (uint)ResourceIds.GetInt(196999);
                    plHS.Handle = ResourceIds.GetInt(197003);
                    plHS.UpdateExtent();
                    plHS.ColorIndex = MapCodeByName(plHS.ColorIndex, strasName);
                    entityList.Add(plHS);
                }
                else {
                    // The polyline is saved into the document first; a set SavePolylineHandler
                    // then takes the place of adding it directly to the drawing entities.
                    plHS.Save(document.Document);
                    if (SavePolylineHandler != null)
                        SavePolylineHandler(plHS);
                    else
                        document.Drawing.Entities.Add(plHS);
                }                
                return;
            }
            PolylineEntity plHS2 = null;
            // Each piece inherits plHS's layer, color, line type and width, while its closed flag
            // comes from a resource value rather than from plHS.
            plHS2 = CreateRecord(plHS.LayerIndex, plHS.ColorIndex, plHS.LineTypeIndex, plHS.LineTypeScale2, ResourceIds.GetInt(197007) != 0);
            int iasp = ResourceIds.GetInt(197011);
            while (iasp < aspectos.Count) {
                // A vertex is added when the current entry passes the threshold, or when the entry
                // before it did. An entry that ends a run can therefore still add its vertex after
                // a qualifying predecessor. Math.Abs lets negative entries address a vertex too.
                if (aspectos[iasp] > ResourceIds.GetInt(197015) || (iasp > ResourceIds.GetInt(197019) && aspectos[iasp - ResourceIds.GetInt(197023)] > ResourceIds.GetInt(197027))) {
                    plHS2.AddVertex(plHS.Vertices[Math.Abs(aspectos[iasp]) - ResourceIds.GetInt(197031)]);
                }
                // A piece ends when the entry fails the threshold or repeats the previous
                // qualifying entry. It is written only if it has reached the minimum vertex count;
                // otherwise its vertices are dropped and the same record collects the next piece.
                if (aspectos[iasp] <= ResourceIds.GetInt(197035) || (iasp > ResourceIds.GetInt(197039) && aspectos[iasp] == aspectos[iasp - ResourceIds.GetInt(197043)] && aspectos[iasp] > ResourceIds.GetInt(197047))) {
                    if (plHS2.Vertices.Count >= ResourceIds.GetInt(197051)) {
                        WriteSegments(plHS2, null, strasName);
                        plHS2 = CreateRecord(plHS.LayerIndex, plHS.ColorIndex, plHS.LineTypeIndex, plHS.LineTypeScale2, ResourceIds.GetInt(197055) != 0);
                    }
                    else {
                        plHS2.Vertices.Clear();
                    }
                }
                iasp = iasp + ResourceIds.GetInt(197059);
            }
            // The run still open when the loop ends is written under the same minimum vertex
            // count.
            if (plHS2 != null) {
                if (plHS2.Vertices.Count >= ResourceIds.GetInt(197063)) {
                    WriteSegments(plHS2, null, strasName);
                }
            }
        }

        /// <summary>
        /// Appends a vertex that carries asp in its Distance field. In import mode nothing else
        /// happens; otherwise a forced point also becomes a separate topo point when auxiliary
        /// lines are exported, using the polyline's attributes.
        /// </summary>
        private void AddPoint(PolylineEntity plHS, XYZPoint nPoint, double asp, bool attr_force)
        {            
            PointRecord hsPeg = new PointRecord();
            hsPeg.Location = nPoint;
            hsPeg.Distance = asp;
            plHS.AddVertex(hsPeg);
            if (importBlocks)
                return;

            if (attr_force && ExportAuxiliaryLines)
                AddTopoPoint(nPoint, plHS.LayerIndex, plHS.ColorIndex, plHS.LineTypeIndex, plHS.LineTypeScale2);
        }
        /// <summary>
        /// Splits the label into lines and moves the anchor according to the alignment code. Terms
        /// in cos and sin of asp move the anchor along the text baseline, and terms in sin and
        /// minus cos move it across the baseline. The lines are then written as rotated text
        /// entities.
        /// </summary>
        private void PlaceText(string sLabel, XYZPoint nPoint, double asp, double textHeight, double widthFactor,
                                                       int attr_layer_number, short attr_color, short attr_draw_after, float attr_linewidth,
                                                       int attr_horizontalAlignment, string strasName) {
            string[] lablS = SplitFields(sLabel);

            // Height of the whole block: one textHeight per line plus a spacing fraction of
            // textHeight for each gap between lines.
            double lineOffset = textHeight * lablS.Length + textHeight * ResourceIds.GetDouble(197067) * (lablS.Length - ResourceIds.GetInt(197075));
            double MaximumDelta = ResourceIds.GetDouble(197079);
            foreach (string s in lablS)
                if (s != null && s.Length > MaximumDelta)
                    MaximumDelta = s.Length;
            // The longest line's character count, floored at a resource value, becomes an
            // approximate block width in drawing units.
            MaximumDelta = MaximumDelta * textHeight * widthFactor;

            if (attr_horizontalAlignment == ResourceIds.GetInt(197095)) {
                nPoint.X += lineOffset * Math.Sin(asp);
                nPoint.Y -= lineOffset * Math.Cos(asp);
            }
            else if (attr_horizontalAlignment == ResourceIds.GetInt(197099)) {
                nPoint.X += -MaximumDelta / ResourceIds.GetDouble(197103) * Math.Cos(asp) + lineOffset * Math.Sin(asp);
                nPoint.Y += -MaximumDelta / ResourceIds.GetDouble(197111) * Math.Sin(asp) - lineOffset * Math.Cos(asp);
            }
            else if (attr_horizontalAlignment == ResourceIds.GetInt(197119)) {
                nPoint.X += -MaximumDelta * Math.Cos(asp) + lineOffset * Math.Sin(asp);
                nPoint.Y += -MaximumDelta * Math.Sin(asp) - lineOffset * Math.Cos(asp);
            }
            else if (attr_horizontalAlignment == ResourceIds.GetInt(197123)) {
                nPoint.X += textHeight / ResourceIds.GetDouble(197127) * Math.Sin(asp);
                nPoint.Y -= textHeight / ResourceIds.GetDouble(197135) * Math.Cos(asp);
            }
            else if (attr_horizontalAlignment == ResourceIds.GetInt(197143)) {
                nPoint.X += -MaximumDelta / ResourceIds.GetDouble(197147) * Math.Cos(asp) + lineOffset / ResourceIds.GetDouble(197155) * Math.Sin(asp);
                nPoint.Y += -MaximumDelta / ResourceIds.GetDouble(197163) * Math.Sin(asp) - lineOffset / ResourceIds.GetDouble(197171) * Math.Cos(asp);
            }
            else if (attr_horizontalAlignment == ResourceIds.GetInt(197179)) {
                nPoint.X += -MaximumDelta * Math.Cos(asp) + lineOffset / ResourceIds.GetDouble(197183) * Math.Sin(asp);
                nPoint.Y += -MaximumDelta * Math.Sin(asp) - lineOffset / ResourceIds.GetDouble(197191) * Math.Cos(asp);
            }
            else if (attr_horizontalAlignment != ResourceIds.GetInt(197199)) {
                if (attr_horizontalAlignment == ResourceIds.GetInt(197203)) {
                    nPoint.X += -MaximumDelta / ResourceIds.GetDouble(197207) * Math.Cos(asp);
                    nPoint.Y += -MaximumDelta / ResourceIds.GetDouble(197215) * Math.Sin(asp);
                }
                else if (attr_horizontalAlignment == ResourceIds.GetInt(197223)) {
                    nPoint.X += -MaximumDelta * Math.Cos(asp);
                    nPoint.Y += -MaximumDelta * Math.Sin(asp);
                }
            }

            // Lines are written from last to first. The anchor then steps up the perpendicular
            // after each line, so the stack builds upward from the bottom.
            for (int i = lablS.Length - ResourceIds.GetInt(197227); i >= ResourceIds.GetInt(197259); i -= ResourceIds.GetInt(197255)) {
                // Null lines are skipped without moving the anchor, so they leave no blank gap.
                if (lablS[i] != null) {
                    TextEntity pl = new TextEntity();
                    pl.LayerIndex = attr_layer_number;
                    pl.ColorIndex = attr_color;
                    pl.LineTypeIndex = attr_draw_after;
                    pl.LineTypeScale2 = attr_linewidth;
                    // XYZPoint is a struct, so each line keeps the anchor as it stands here when
                    // nPoint moves on.
                    pl.Location = nPoint;
                    pl.Text = lablS[i];
                    pl.Rotation = asp;
                    pl.Height = textHeight;
                    pl.WidthFactor = widthFactor;
                    // Text in import mode follows the same buffering as polylines; outside import
                    // mode it never goes through SavePolylineHandler.
                    if (importBlocks) {
                        pl.DataFlags = (uint)ResourceIds.GetInt(197231);
                        pl.Handle = ResourceIds.GetInt(197235);
                        pl.ColorIndex = MapCodeByName(pl.ColorIndex, strasName);
                        entityList.Add(pl);
                    }
                    else {
                        pl.Save(document.Document);
                        document.Drawing.Entities.Add(pl);
                    }
                    // Moves the anchor across the baseline by textHeight times a spacing factor,
                    // ready for the line above.
                    nPoint.X = nPoint.X - Math.Sin(asp) * textHeight * ResourceIds.GetDouble(197239);
                    nPoint.Y = nPoint.Y + Math.Cos(asp) * textHeight * ResourceIds.GetDouble(197247);
                }
            }
        }
    }
}
