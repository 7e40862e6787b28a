/*
 * Turns lists of prefixed command lines into survey drawing entities: three methods build closed
 * five-vertex rectangle polylines, and one builds a circle between two measured points. Each
 * builder scans the lines, takes the first four characters as the command and everything from the
 * sixth character on as its parameter, and resolves point names through project.Survey. Geometry
 * is computed only when every needed point is found; the entity is then saved to project.Storage
 * and appended to SurveyDrawingData, and otherwise the method returns without adding anything.
 * AddLabelVertex is the shared step that wraps one computed corner into a PointRecord and appends
 * it to a polyline.
 */
using MIRITIA.Core;
using XPAD.Drawing;
using XPAD.Survey;

namespace Surveying
{
    internal partial class SurveyExporter
    {
        /// <summary>
        /// Builds the rectangle from the points named by "#;DM" and "#;DL", passing a default third
        /// position to Maths.CalcRectangleVertexes, and takes every vertex code from ResourceIds
        /// rather than from a survey point.
        /// </summary>
        private void BuildRectangleFromTwoPoints(string[] CaveList)
        {
            string sCommand;
            string sParameter;

            PolylineEntity pNewSdd = new PolylineEntity();

            TTopoPoint p1 = null;
            TTopoPoint p2 = null;
            bool bChanged;

            // The survey's RecordId and the curve type are set before parsing, so these values are
            // in place whatever the command lines contain.
            pNewSdd.SecondaryFlags = project.Survey.RecordId;
            pNewSdd.CurveType = (PolylineType)ResourceIds.GetInt(162319);
            for (int i = 0; i < CaveList.Length; i++)
            {
                // A line counts only with more than five characters: "#;DM P12" yields command
                // "#;DM" and parameter "P12", with the fifth character skipped as a separator; a
                // five-character line such as "#;DM " is ignored because its parameter would be
                // empty.
                if (CaveList[i].Length > 5)
                {
                    sCommand = CaveList[i].Substring(0, 4);
                    sParameter = CaveList[i].Substring(5);
                    // Unknown commands fall through to default and are ignored; if a command
                    // repeats, each later line's lookup replaces the earlier result, so the last
                    // occurrence wins.
                    switch (sCommand)
                    {
                        case "#;LO":
                            // The ResourceIds layer is a fallback, kept only when GetCodeData does
                            // not find the parameter in the code library; otherwise the returned
                            // cEDMType becomes the layer index, and the other out values are
                            // discarded.
                            pNewSdd.LayerIndex = ResourceIds.GetInt(162343);
                            if (project.CodeLibrary.GetCodeData(sParameter, out string sType, out int cEDMType, out short bCEDMSet, out short CEDMSet,
                                out XPAD.Survey.SurveyCodeType SurveyCodeType, out float Value))
                                pNewSdd.LayerIndex = cEDMType;
                            break;

                        case "#;DM":
                            project.Survey.FindPointByName(sParameter, true, false, out p1);
                            break;

                        case "#;DL":
                            project.Survey.FindPointByName(sParameter, true, false, out p2);
                            break;

                        default:
                            break;
                    }
                }
            }

            // A missing "#;DM" or "#;DL" line, or a name not in the survey, leaves p1 or p2 null;
            // nothing is built then.
            if (p1 == null || p2 == null)
                return;
            // Only indices 0 to 3 of the returned array are read, so the call is relied on to
            // return at least four corners.
            MIRITIA.Core.XYZPoint[] rgVertici = Maths.CalcRectangleVertexes(false, false,
                p1.PointPosition, p2.PointPosition, default(MIRITIA.Core.XYZPoint));

            // Five vertices are appended in the order 0, 1, 2, 3, 0; repeating the first corner
            // makes the outline end where it started before UpdateClosedFlag runs. Each vertex
            // gets its own width and code from ResourceIds.
            AddLabelVertex(pNewSdd, rgVertici[0], ResourceIds.GetDouble(162379), (uint)ResourceIds.GetInt(162387));
            AddLabelVertex(pNewSdd, rgVertici[1], ResourceIds.GetDouble(162395), (uint)ResourceIds.GetInt(162403));
            AddLabelVertex(pNewSdd, rgVertici[2], ResourceIds.GetDouble(162411), (uint)ResourceIds.GetInt(162419));
            AddLabelVertex(pNewSdd, rgVertici[3], ResourceIds.GetDouble(162427), (uint)ResourceIds.GetInt(162435));
            AddLabelVertex(pNewSdd, rgVertici[0], ResourceIds.GetDouble(162443), (uint)ResourceIds.GetInt(162451));

            // The closed flag and the point-derived data are updated after all vertices exist and
            // before Save, so the stored entity reflects the complete outline; the entity is added
            // to SurveyDrawingData only after it has been saved. The bChanged result is not read.
            pNewSdd.UpdateClosedFlag();
            pNewSdd.UpdateFromPoints(project.Storage, project, out bChanged);
            pNewSdd.Save(project.Storage);
            project.Survey.SurveyDrawingData.Add(pNewSdd);
        }

        /// <summary>
        /// Appends one corner to the polyline as a PointRecord holding its position, a width in
        /// Distance and a code, and stamps Revision with the polyline's DataFlags as they stand at
        /// the time of the call.
        /// </summary>
        private void AddLabelVertex(
            PolylineEntity pNewSdd,
            MIRITIA.Core.XYZPoint Vertice,
            double dWidth,
            uint CodiceCEDM)
        {
            PointRecord pVertice = new PointRecord();
            pVertice.Location = Vertice;
            pVertice.Distance = dWidth;
            pVertice.Code = CodiceCEDM;
            pVertice.Revision = pNewSdd.DataFlags;
            pNewSdd.AddVertex(pVertice);
        }

        /// <summary>
        /// Parses "#;DM", "#;DL" and "#;DP" into pNord, pEst and pOvest and passes all three
        /// positions to Maths.CalcRectangleVertexes; unlike the two-point form, the first two
        /// corners carry the Ids of pNord and pEst as their codes.
        /// </summary>
        private void BuildRectangleFromThreePoints(string[] CaveList)
        {
            string sCommand;
            string sParameter;

            PolylineEntity pNewSdd = new PolylineEntity();

            TTopoPoint pNord = null;
            TTopoPoint pEst = null;
            TTopoPoint pOvest = null;
            bool bChanged;

            pNewSdd.SecondaryFlags = project.Survey.RecordId;
            pNewSdd.CurveType = (PolylineType)ResourceIds.GetInt(162455);
            for (int i = 0; i < CaveList.Length; i++)
            {
                if (CaveList[i].Length > 5)
                {
                    sCommand = CaveList[i].Substring(0, 4);
                    sParameter = CaveList[i].Substring(5);
                    switch (sCommand)
                    {
                        case "#;LO":
                            pNewSdd.LayerIndex = ResourceIds.GetInt(162479);
                            if (project.CodeLibrary.GetCodeData(sParameter, out string sType, out int cEDMType, out short bCEDMSet, out short CEDMSet,
                                out XPAD.Survey.SurveyCodeType SurveyCodeType, out float Value))
                                pNewSdd.LayerIndex = cEDMType;
                            break;

                        case "#;DM":
                            project.Survey.FindPointByName(sParameter, true, false, out pNord);
                            break;

                        case "#;DL":
                            project.Survey.FindPointByName(sParameter, true, false, out pEst);
                            break;

                        case "#;DP":
                            project.Survey.FindPointByName(sParameter, true, false, out pOvest);
                            break;

                        default:
                            break;
                    }
                }
            }

            // All three points must be present; a missing command line leaves its point null and
            // nothing is built then.
            if (pNord == null || pEst == null || pOvest == null)
                return;
            MIRITIA.Core.XYZPoint[] rgVertici = Maths.CalcRectangleVertexes(false, false,
                pNord.PointPosition, pEst.PointPosition, pOvest.PointPosition);

            // Vertex 0 is both first and last and carries pNord.Id both times, so the closing
            // vertex refers to the same survey point; corners 2 and 3 have no survey point and
            // take their codes from ResourceIds.
            AddLabelVertex(pNewSdd, rgVertici[0], ResourceIds.GetDouble(162523), pNord.Id);
            AddLabelVertex(pNewSdd, rgVertici[1], ResourceIds.GetDouble(162535), pEst.Id);
            AddLabelVertex(pNewSdd, rgVertici[2], ResourceIds.GetDouble(162547), (uint)ResourceIds.GetInt(162555));
            AddLabelVertex(pNewSdd, rgVertici[3], ResourceIds.GetDouble(162563), (uint)ResourceIds.GetInt(162571));
            AddLabelVertex(pNewSdd, rgVertici[0], ResourceIds.GetDouble(162579), pNord.Id);

            pNewSdd.UpdateClosedFlag();
            pNewSdd.UpdateFromPoints(project.Storage, project, out bChanged);
            pNewSdd.Save(project.Storage);
            project.Survey.SurveyDrawingData.Add(pNewSdd);
        }

        /// <summary>
        /// Reads the same three commands as BuildRectangleFromThreePoints and computes corners from
        /// the same three positions, but takes every vertex code and width from ResourceIds rather
        /// than from the survey points' Ids, and takes its curve type and layer fallback from
        /// different resource entries.
        /// </summary>
        private void BuildRectangleFromThreePointsRecreated(string[] CaveList)
        {
            string sCommand;
            string sParameter;

            PolylineEntity pNewSdd = new PolylineEntity();

            TTopoPoint pNord = null;
            TTopoPoint pEst = null;
            TTopoPoint pOvest = null;
            bool bChanged;

            pNewSdd.SecondaryFlags = project.Survey.RecordId;
            pNewSdd.CurveType = (PolylineType)ResourceIds.GetInt(162587);
            for (int i = 0; i < CaveList.Length; i++)
            {
                if (CaveList[i].Length > 5)
                {
                    sCommand = CaveList[i].Substring(0, 4);
                    sParameter = CaveList[i].Substring(5);
                    switch (sCommand)
                    {
                        case "#;LO":
                            pNewSdd.LayerIndex = ResourceIds.GetInt(162611);
                            if (project.CodeLibrary.GetCodeData(sParameter, out string sType, out int cEDMType, out short bCEDMSet, out short CEDMSet,
                                out XPAD.Survey.SurveyCodeType SurveyCodeType, out float Value))
                                pNewSdd.LayerIndex = cEDMType;
                            break;

                        case "#;DM":
                            project.Survey.FindPointByName(sParameter, true, false, out pNord);
                            break;

                        case "#;DL":
                            project.Survey.FindPointByName(sParameter, true, false, out pEst);
                            break;

                        case "#;DP":
                            project.Survey.FindPointByName(sParameter, true, false, out pOvest);
                            break;

                        default:
                            break;
                    }
                }
            }

            // If any of the three points is missing, nothing is built or added.
            if (pNord == null || pEst == null || pOvest == null)
                return;
            MIRITIA.Core.XYZPoint[] rgVertici = Maths.CalcRectangleVertexes(false, false,
            pNord.PointPosition, pEst.PointPosition, pOvest.PointPosition);

            AddLabelVertex(pNewSdd, rgVertici[0], ResourceIds.GetDouble(162655), (uint)ResourceIds.GetInt(162663));
            AddLabelVertex(pNewSdd, rgVertici[1], ResourceIds.GetDouble(162671), (uint)ResourceIds.GetInt(162679));
            AddLabelVertex(pNewSdd, rgVertici[2], ResourceIds.GetDouble(162687), (uint)ResourceIds.GetInt(162695));
            AddLabelVertex(pNewSdd, rgVertici[3], ResourceIds.GetDouble(162703), (uint)ResourceIds.GetInt(162711));
            AddLabelVertex(pNewSdd, rgVertici[0], ResourceIds.GetDouble(162719), (uint)ResourceIds.GetInt(162727));

            pNewSdd.UpdateClosedFlag();
            pNewSdd.UpdateFromPoints(project.Storage, project, out bChanged);
            pNewSdd.Save(project.Storage);
            project.Survey.SurveyDrawingData.Add(pNewSdd);
        }

        /// <summary>
        /// Builds a CircleEntity whose centre is the "#;DM" point and whose radius reaches the
        /// "#;DL" point; no polyline or AddLabelVertex is involved.
        /// </summary>
        private void BuildDistanceMeasurement(string[] CaveList)
        {
            string sCommand;
            string sParameter;

            CircleEntity pNewSdd = new CircleEntity();

            TTopoPoint pNord = null;
            TTopoPoint pEst = null;

            pNewSdd.SecondaryFlags = project.Survey.RecordId;
            for (int i = 0; i < CaveList.Length; i++)
            {
                if (CaveList[i].Length > 5)
                {
                    sCommand = CaveList[i].Substring(0, 4);
                    sParameter = CaveList[i].Substring(5);
                    switch (sCommand)
                    {
                        case "#;LO":
                            // Here the layer is looked up by name in project.Layers instead of
                            // through the code library, and an index below the ResourceIds
                            // threshold is replaced by the fallback layer.
                            pNewSdd.LayerIndex = project.Layers.IndexOfName(sParameter);
                            if (pNewSdd.LayerIndex < ResourceIds.GetInt(162751))
                                pNewSdd.LayerIndex = ResourceIds.GetInt(162755);
                            break;

                        case "#;DM":
                            project.Survey.FindPointByName(sParameter, true, false, out pNord);
                            // Centre and radius point ids are only set when the lookup succeeds.
                            if (pNord != null)
                            {
                                // The centre fields are filled while parsing, so a "#;DM" line
                                // without a matching "#;DL" still leaves the circle discarded at
                                // the check below, never saved.
                                pNewSdd.CenterPointId = pNord.Id;
                                pNewSdd.Center = pNord.PointPosition;
                            }
                            break;

                        case "#;DL":
                            project.Survey.FindPointByName(sParameter, true, false, out pEst);
                            if (pEst != null)
                                pNewSdd.RadiusPointId = pEst.Id;
                            break;

                        default:
                            break;
                    }
                }
            }

            // Without both points no circle is built. The radius ignores height: centre (0,0,0)
            // and radius point (3,4,10) give a radius of 5.
            if (pNord == null || pEst == null)
                return;
            // The radius can be computed only here, once both positions are known; the circle is
            // then saved and only afterwards added to SurveyDrawingData.
            pNewSdd.Radius = Maths.Distance2D(pNord.PointPosition, pEst.PointPosition);

            pNewSdd.Save(project.Storage);
            project.Survey.SurveyDrawingData.Add(pNewSdd);
        }
    }
}
