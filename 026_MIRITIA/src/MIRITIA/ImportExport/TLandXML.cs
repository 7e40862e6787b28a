/*
 * Reads and writes LandXML survey files for an Android app, passing each parsed item to delegates
 * supplied by the caller instead of building its own model. An instance is bound to one file path
 * and holds the file's linear and angular units; ReadUnits sets them from the Units header, and
 * every coordinate and distance parse then depends on them. Import loads CgPoints (or drill holes
 * from a DRPPlan root), ImportCodes loads survey codes, ImportSurfaces loads triangulated
 * surfaces, and ImportAlignments stores its ten delegates in fields before walking horizontal,
 * vertical and cross-section geometry. Export builds a new document with points, control points
 * and plan-feature lines and saves it to the same path. Progress goes out through the
 * OnSetProgressBar event, which may be unset.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;

using Android.Content;
using Android.Widget;

using MIRITIA.Core;
namespace MIRITIA.ImportExport
{
	public partial class TLandXML
	{
		public const string DEFAULT_EXT = ".xml";
        /// <summary>
        /// Filter in description|pattern pairs; the three pairs differ only in the case of the
        /// extension, so each casing of .xml is listed.
        /// </summary>
        public const string DEFAULT_FILTER = "LandXML (*.xml)|*.xml" +
                                             "|LandXML (*.xml)|*.Xml" +
                                             "|LandXML (*.xml)|*.XML";

        /// <summary>
        /// Element and attribute names compared literally with node names on import and used to
        /// create nodes on export; the version string goes into the exported root element.
        /// </summary>
        private static string LANDXML_VERSION = "1.2";
        private static string LANDXML_ROOT = "LandXML";
        private static string LANDXML_ROOT_ATTR_DATE = "date";
        private static string LANDXML_ROOT_ATTR_TIME = "time";
        private static string LANDXML_ROOT_ATTR_VERS = "version";
        private static string LANDXML_ROOT_ATTR_READONLY = "readonly";
        private static string LANDXML_ROOT_ATTR_LANG = "language";
        private static string LANDXML_ROOT_ATTR_XMLNS = "xmlns";
        private static string LANDXML_APPLICATION_ELE = "Application";
        private static string LANDXML_APPLICATION_NAME = "name";
        private static string LANDXML_APPLICATION_MANUFACTURER = "manufacturer";
        private static string LANDXML_UNITS_ELE = "Units";
        private static string LANDXML_METRIC_ELE = "Metric";
        private static string LANDXML_METRIC_AREA_ATTR = "areaUnit";
        private static string LANDXML_METRIC_LINEAR_ATTR = "linearUnit";
        private static string LANDXML_METRIC_VOLUME_ATTR = "volumeUnit";
        private static string LANDXML_METRIC_TEMP_ATTR = "temperatureUnit";
        private static string LANDXML_METRIC_PRESSURE_ATTR = "pressureUnit";
        private static string LANDXML_METRIC_ANGLE_ATTR = "angularUnit";
        private static string LANDXML_CGPOINTS_ELE = "CgPoints";
        private static string LANDXML_CGPOINT_ELE = "CgPoint";
        private static string LANDXML_CGPOINT_ATTR_NAME = "name";
        private static string LANDXML_CGPOINT_ATTR_CODE = "code";
        private static string LANDXML_CGPOINT_ATTR_DESC = "desc";
        private static string LANDXML_CGPOINT_ATTR_TYPE = "pntSurv";
        private static string LANDXML_CGPOINT_ATTR_LATITUDE = "latitude";
        private static string LANDXML_CGPOINT_ATTR_LONGITUDE = "longitude";
        private static string LANDXML_CGPOINT_ATTR_HEIGHT = "ellipsoidHeight";

        /// <summary>
        /// Names used only by WriteCgLine when writing drawing lines as PlanFeatures.
        /// </summary>
        private static string LANDXML_PLANFEATURES_ELE = "PlanFeatures";
        private static string LANDXML_PLANFEATURE_ELE = "PlanFeature";
        private static string LANDXML_PLANFEATURE_COORDGEOM_ELE = "CoordGeom";
        private static string LANDXML_PLANFEATURE_LINE_ELE = "Line";
        private static string LANDXML_PLANFEATURE_START_ELE = "Start";
        private static string LANDXML_PLANFEATURE_END_ELE = "End";
        private static string LANDXML_PLANFEATURE_FEATURE_ELE = "Feature";
        private static string LANDXML_PLANFEATURE_PROPERTY_ELE = "Propery";
        private static string LANDXML_PLANFEATURE_ATTR_NAME = "name";
        private static string LANDXML_PLANFEATURE_ATTR_LABEL = "label";
        private static string LANDXML_PLANFEATURE_ATTR_VALUE = "value";
        private static string LANDXML_PLANFEATURE_ATTR_CODE = "code";

        /// <summary>
        /// Path read by every import method and overwritten by Export.
        /// </summary>
        private string sFileName;
        /// <summary>
        /// Linear unit used by Distance2Value for every coordinate, distance and station. It starts
        /// as meters and changes only when ReadUnits finds a linearUnit attribute, so it carries
        /// over between calls on the same instance.
        /// </summary>
        private DistanceUnits m_linearUnit;
        /// <summary>
        /// Angular unit read by LatLong2Value and Angle2Value. Its default, sexagesimal degrees,
        /// makes LatLong2Value treat a value that has a separator as packed degrees, minutes and
        /// seconds.
        /// </summary>
        private AngleType m_angleUnit;
        /// <summary>
        /// Android context used to show import and export error messages.
        /// </summary>
        private Context m_context;

        #region DRILL-HOLES
        /// <summary>
        /// XmlNode.Name includes the namespace prefix, so the IR: names match only children written
        /// with exactly that prefix.
        /// </summary>
        private static string LANDXML_DRPPLAN = "DRPPlan";
		private static string LANDXML_DRPPLAN_HOLE = "Hole";
		private static string LANDXML_DRPPLAN_HOLE_STARTPOINT = "StartPoint";
        private static string LANDXML_DRPPLAN_HOLE_ENDPOINT = "EndPoint";
        private static string LANDXML_DRPPLAN_HOLE_NAME = "HoleName";
        private static string LANDXML_DRPPLAN_HOLE_X = "IR:PointX";
        private static string LANDXML_DRPPLAN_HOLE_Y = "IR:PointY";
        private static string LANDXML_DRPPLAN_HOLE_Z = "IR:PointZ";
        #endregion

        #region SURVEY-CODE
        /// <summary>
        /// Attribute names read by ImportCodes from Code elements and from the first child element
        /// of each Code.
        /// </summary>
        private static string LANDXML_SURVEY_CODE = "Code";
        private static string LANDXML_SURVEY_CODE_NAME = "codeName";
        private static string LANDXML_SURVEY_CODE_DESC = "codeDesc";
        private static string LANDXML_SURVEY_CODE_TYPE = "codeType";
        private static string LANDXML_SURVEY_POINT_LINE_STYLE = "lineStyle";
        private static string LANDXML_SURVEY_POINT_LINE_COLOR = "lineColor";
        private static string LANDXML_SURVEY_POINT_LINE_WIDTH = "lineWidth";
        private static string LANDXML_SURVEY_POINT_CODE_LINE_WORK = "codeLinework";
        #endregion

        #region Alignment
        /// <summary>
        /// Callbacks captured by ImportAlignments so that ReadAlignment and the HAL, VAL and
        /// cross-section readers can reach them without passing them down; they hold whatever the
        /// latest ImportAlignments call supplied.
        /// </summary>
        private TAddAlignment m_pAddAlignment;
        private TSetAlignmentType m_pSetAlignmentType;
        private TAddHALElement m_pAddHALElement;
        private TAddVALElement m_pAddVALElement;
        private TAddXSection m_pAddXSection;
        private TAddXSectionSurface m_pAddXSectionSurface;
        private TAddXSectionSurfaceVertex m_pAddXSectionSurfaceVertex;
        private TXSectionSurfaceCheckSave m_pCheckSurface;
        private TAddVALVertexesList m_pAddVALVertexesList;
        private TAddPolylineReference m_pAddPolylineReference;
        #endregion

        #region lines
        /// <summary>
        /// Survey-code callback stored by ImportCodes before it reads the file.
        /// </summary>
        private TExternal_AddSurveyCode m_pAddSurveyCode;
        #endregion

        #region events
        /// <summary>
        /// To set the progress bar
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;
        #endregion

        #region class implementations
        /// <summary>
        /// Only records the context and path; nothing is read until an import method runs. Units
        /// start as meters and sexagesimal degrees until ReadUnits sees a Units header.
        /// </summary>
        public TLandXML(Context context, string sXmlFile)
		{
            m_context = context;
			sFileName = sXmlFile;
            OnSetProgressBar = null;
            m_linearUnit = DistanceUnits.duMeters;
            m_angleUnit = AngleType.atDegreeDMS;
		}
		
		/// <summary>
		/// Returns false when the file is missing, when either point delegate is null, or when
		/// parsing throws; otherwise it returns true, even if no CgPoints were found. iAdded counts
		/// points handed to a delegate, iRenamed those whose out flag came back true, and iIgnored
		/// the CgPoint children without a name (or drill-hole points missing a coordinate).
		/// addLineProc is used only on the drill-hole path.
		/// </summary>
		public bool Import(TExternal_AddPoint addPointProc, TExternal_AddPoint addDatumProc, TExternal_AddLine addLineProc,
                           out int iAdded, out int iIgnored, out int iRenamed)
		{
            bool bOk = false;
            
            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;

            if(File.Exists(sFileName))
			{
                if(addPointProc != null && addDatumProc != null)
                {
                    bool unused = false;
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities referenced
                    // by the file.
                    doc.XmlResolver = null;

					try
					{
						// check if its a drill-hole(DRPPlan) land.xml
						doc.Load(sFileName);

						// A DRPPlan root switches to the drill-hole reader, which does not call
						// ReadUnits, so its distances use whatever unit the instance already
						// holds.
						if(CheckIREDES(doc))
						{                            
							bOk = ImportIREDES(doc, addPointProc, addLineProc, ref iAdded, ref iIgnored, ref iRenamed);
						}
						else
						{
							// Units must be read before any coordinate is parsed, because
							// ReadCoords, Distance2Value and LatLong2Value depend on them.
							ReadUnits(doc);
							//Read CgPoints
							XmlNodeList xCgPoints = doc.GetElementsByTagName(LANDXML_CGPOINTS_ELE);
							if(xCgPoints != null)
							{
								XmlNode detailNode, entryNode, textnode;

                                bool bIgnore = false;
								// Each CgPoints element is a group, and every child node of a
								// group is read as one point.
								for(int i = 0; i < xCgPoints.Count; i++)
								{
                                    entryNode = xCgPoints[i];
									for(int j = 0; j < entryNode.ChildNodes.Count; j++)
									{
										textnode = entryNode.ChildNodes[j];
                                        bIgnore = false;

										// A fresh TCgPoint for each child, so no field carries
										// over from the previous point; Reset runs before any
										// field is filled.
										TCgPoint Cg = new TCgPoint();
										Cg.Reset();
										detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_NAME);
										if(detailNode != null)
										{
											Cg.Name = detailNode.Value;
										}
                                        else
                                        {
                                            // A point without a name is not added: bIgnore makes
                                            // the remaining attribute reads skip it, and it is
                                            // counted in iIgnored.
                                            bIgnore = true;
                                        }
                                        detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_CODE);
                                        if(detailNode != null && !bIgnore)
										{
											Cg.Code = detailNode.Value;
										}
                                        detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_DESC);
                                        if(detailNode != null && !bIgnore)
										{
											Cg.Desc = detailNode.Value;
										}
                                        detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_TYPE);
                                        if(detailNode != null && !bIgnore)
										{
                                            // A pntSurv of monument, control or reference, in any
                                            // letter case, marks a datum; any other value, or no
                                            // attribute, leaves IsDatum as Reset left it.
                                            Cg.IsDatum = detailNode.Value.ToUpper() == "MONUMENT" ||
                                                         detailNode.Value.ToUpper() == "CONTROL" ||
                                                         detailNode.Value.ToUpper() == "REFERENCE";
										}
                                        if(!bIgnore)
                                        {
                                            // The element text is "first second [third]";
                                            // ReadCoords puts the first number into Y, the second
                                            // into X and the optional third into Z.
                                            ReadCoords(textnode.InnerText, out Cg.X, out Cg.Y, out Cg.Z);
                                        }
                                        detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_LATITUDE);
                                        if(detailNode != null && !bIgnore)
										{
											// Latitude and longitude go through LatLong2Value,
											// which returns radians.
											Cg.Lat = LatLong2Value(detailNode.Value);
										}
                                        detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_LONGITUDE);
                                        if(detailNode != null && !bIgnore)
										{
											Cg.Lon = LatLong2Value(detailNode.Value);
										}
                                        detailNode = textnode.Attributes.GetNamedItem(LANDXML_CGPOINT_ATTR_HEIGHT);
                                        if(detailNode != null && !bIgnore)
										{
											// Ellipsoid height is a distance, so it is converted
											// with the file's linear unit.
											Cg.Height = Distance2Value(detailNode.Value);
										}

                                        if(!bIgnore)
                                        {
                                            unused = false;

                                            // Datums go to addDatumProc and other points to
                                            // addPointProc with the same arguments; whichever
                                            // delegate runs, a true out flag counts as a rename.
                                            if(Cg.IsDatum)
                                            {
                                                addDatumProc(Cg.Name, Cg.Code, Cg.Desc, "", 
                                                             new XYZPoint(Cg.X, Cg.Y, Cg.Z, true),
                                                             true, 
                                                             new GPSPosition(Cg.Lat, Cg.Lon, Cg.Height),
                                                             "",                                                                
                                                             false, out unused);
                                            }
                                            else
                                            {
                                                addPointProc(Cg.Name, Cg.Code, Cg.Desc, "", 
                                                             new XYZPoint(Cg.X, Cg.Y, Cg.Z, true), 
                                                             true, 
                                                             new GPSPosition(Cg.Lat, Cg.Lon, Cg.Height),
                                                             "",                                                                
                                                             false, out unused);
											}

                                            if(unused)
                                            {
                                                iRenamed++;
                                            }
                                            iAdded++;
                                        }
                                        else
                                        {
                                            iIgnored++;
                                        }

                                        if(OnSetProgressBar != null)
                                        {
                                            // Progress restarts for every CgPoints group. In a
                                            // group of 200 points, index 49 reports 100 * 50 / 200
                                            // = 25.
                                            OnSetProgressBar((int)(100.0 * (j + 1) / (double)entryNode.ChildNodes.Count));
                                        }
                                    }
								}
							}

							// This is reached even when the document has no CgPoints, so success
							// means the file parsed without an exception.
							bOk = true;
						}
					}
					catch(Exception xcp)
					{
						// On any exception the import stops and returns false, and the message
						// appears in a long toast; points already passed to the delegates stay
						// added.
						bOk = false;
                        MIRITIA.Core.Toast.MakeText(m_context, "ImpExpLandXML - Import" + Common.CRCR + xcp.Message, ToastLength.Long).Show();
					}
                    finally
                    {
                        // The finally block drives the bar to 100 even after an error.
                        if(OnSetProgressBar != null)
                        {
                            OnSetProgressBar(100);
                        }
                    }
				}
			}

			return bOk;
		}

        /// <summary>
        /// Passes each Code element in the document that has a codeName attribute to the
        /// survey-code delegate. Nothing happens when the file is missing or the delegate is null,
        /// and a parse error is shown through Messages.MessageError instead of being thrown.
        /// </summary>
        public void ImportCodes(TExternal_AddSurveyCode pAddSurveyCode)
        {
            bool unused;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            m_pAddSurveyCode = pAddSurveyCode;
            if (File.Exists(sFileName) && m_pAddSurveyCode != null)
            {
                try
                {
		            doc.Load(sFileName);

                    #region SURVEY-CODE
                    XmlNodeList xCodes = doc.GetElementsByTagName(LANDXML_SURVEY_CODE);
				    if(xCodes != null)
				    {
					    XmlNode detailNode, entryNode, textnode;
                        // These values are declared outside the loop, so a Code without desc,
                        // type, style, width or linework attributes keeps the previous Code's
                        // value; sLineColor is reset only when the Code has a child element
                        // without a color.
                        string sName = "";
                        string sDesc = null;
                        string sType = "";
                        string sLineStyle = "";
                        string sLineColor = null;
                        string sLineWidth = "";
                        string sLineWork = "";

                        for (int i = 0; i < xCodes.Count; i++)
					    {
						    entryNode = xCodes[i];

                            // name
                            detailNode = entryNode.Attributes.GetNamedItem(LANDXML_SURVEY_CODE_NAME);
						    // A Code without codeName is skipped entirely.
						    if (detailNode != null)
						    {
							    sName = detailNode.Value;							
                        
						        // desc
						        detailNode = entryNode.Attributes.GetNamedItem(LANDXML_SURVEY_CODE_DESC);
						        if (detailNode != null)
						        {
							        sDesc = detailNode.Value;
						        }
                            
						        // type
						        detailNode = entryNode.Attributes.GetNamedItem(LANDXML_SURVEY_CODE_TYPE);
						        if(detailNode != null)
						        {
							        sType = detailNode.Value;
						        }
                            
							    // Line appearance is read from the first child element of the
							    // Code.
							    if (entryNode.ChildNodes.Count > 0)                            
							    {								
								    textnode = entryNode.ChildNodes[0];

								    // line style
								    detailNode = textnode.Attributes.GetNamedItem(LANDXML_SURVEY_POINT_LINE_STYLE);
								    if (detailNode != null)
								    {
									    sLineStyle = detailNode.Value;								
								    }

								    // line colour
								    detailNode = textnode.Attributes.GetNamedItem(LANDXML_SURVEY_POINT_LINE_COLOR);
								    if (detailNode != null)
								    {
									    sLineColor = detailNode.Value;								
								    }
								    else
								    {
									    sLineColor = null;
								    }

								    // line width
								    detailNode = textnode.Attributes.GetNamedItem(LANDXML_SURVEY_POINT_LINE_WIDTH);
								    if (detailNode != null)
								    {
									    sLineWidth = detailNode.Value;								
								    }

								    // line work code
								    detailNode = textnode.Attributes.GetNamedItem(LANDXML_SURVEY_POINT_CODE_LINE_WORK);
								    if (detailNode != null)
								    {
									    sLineWork = detailNode.Value;								
								    }
							    }

							    Color clrNew = Color.Black;
							    // A color is used only when it is hexadecimal with a 0x prefix,
							    // which Convert.ToInt32 in base 16 accepts; anything else leaves
							    // black. Only the red, green and blue bytes are used afterwards.
							    if (!String.IsNullOrEmpty(sLineColor) && sLineColor.StartsWith("0x"))
							    {
								    clrNew = Color.FromArgb(Convert.ToInt32(sLineColor, 16));
							    }

                                // The color reaches the delegate as a palette index from
                                // FindNearestColor. Of the values read, only the name, description
                                // and that index are passed on; the other arguments are fixed.
                                short lColor = FindNearestColor(clrNew.R, clrNew.G, clrNew.B);
                                m_pAddSurveyCode(sName, sDesc, "", lColor, "", 0, (float)1.0, 0, out unused);
                            }
					    }
				    }
                    #endregion
                }
                catch (Exception xcp)
                {
                    Messages.MessageError(m_context, xcp.Message);
                }
            }
        }

        /// <summary>
        /// Returns the index of the table entry closest to the given color, measured as the sum of
        /// the absolute red, green and blue differences. The comparison is strict, so a tie keeps
        /// the earlier index. The index refers to the order of the table below.
        /// </summary>
        public short FindNearestColor(Byte bR, Byte bG, Byte bB)
        {
            short lBestIndex = 0;
            int[] lCOD_COLORS = new int[]
		    {  
		      0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0x000000, 0x414141, 0x808080,
		      0xFF0000, 0xFFAAAA, 0xBD0000, 0xBD7E7E, 0x810000, 0x815656, 0x680000, 0x684545, 0x4F0000, 0x4F3535,
		      0xFF3F00, 0xFFBFAA, 0xBD2E00, 0xBD8D7E, 0x811F00, 0x816056, 0x681900, 0x684E45, 0x4F1300, 0x4F3B35,
		      0xFF7F00, 0xFFD4AA, 0xBD5E00, 0xBD9D7E, 0x814000, 0x816B56, 0x683400, 0x685645, 0x4F2700, 0x4F4235,
		      0xFFBF00, 0xFFEAAA, 0xBD8D00, 0xBDAD7E, 0x816000, 0x817656, 0x684E00, 0x685F45, 0x4F3B00, 0x4F4935,
		      0xFFFF00, 0xFFFFAA, 0xBDBD00, 0xBDBD7E, 0x818100, 0x818156, 0x686800, 0x686845, 0x4F4F00, 0x4F4F35,
		      0xBFFF00, 0xEAFFAA, 0x8DBD00, 0xADBD7E, 0x608100, 0x768156, 0x4E6800, 0x5F6845, 0x3B4F00, 0x494F35,
		      0x7FFF00, 0xD4FFAA, 0x5EBD00, 0x9DBD7E, 0x408100, 0x6B8156, 0x346800, 0x566845, 0x274F00, 0x424F35,
		      0x3FFF00, 0xBFFFAA, 0x2EBD00, 0x8DBD7E, 0x1F8100, 0x608156, 0x196800, 0x4E6845, 0x134F00, 0x3B4F35,
		      0x00FF00, 0xAAFFAA, 0x00BD00, 0x7EBD7E, 0x008100, 0x568156, 0x006800, 0x456845, 0x004F00, 0x354F35,
		      0x00FF3F, 0xAAFFBF, 0x00BD2E, 0x7EBD8D, 0x00811F, 0x568160, 0x006819, 0x45684E, 0x004F13, 0x354F3B,
		      0x00FF7F, 0xAAFFD4, 0x00BD5E, 0x7EBD9D, 0x008140, 0x56816B, 0x006834, 0x456856, 0x004F27, 0x354F42,
		      0x00FFBF, 0xAAFFEA, 0x00BD8D, 0x7EBDAD, 0x008160, 0x568176, 0x00684E, 0x45685F, 0x004F3B, 0x354F49,
		      0x00FFFF, 0xAAFFFF, 0x00BDBD, 0x7EBDBD, 0x008181, 0x568181, 0x006868, 0x456868, 0x004F4F, 0x354F4F,
		      0x00BFFF, 0xAAEAFF, 0x008DBD, 0x7EADBD, 0x006081, 0x567681, 0x004E68, 0x455F68, 0x003B4F, 0x35494F,
		      0x007FFF, 0xAAD4FF, 0x005EBD, 0x7E9DBD, 0x004081, 0x566B81, 0x003468, 0x455668, 0x00274F, 0x35424F,
		      0x003FFF, 0xAABFFF, 0x002EBD, 0x7E8DBD, 0x001F81, 0x566081, 0x001968, 0x454E68, 0x00134F, 0x353B4F,
		      0x0000FF, 0xAAAAFF, 0x0000BD, 0x7E7EBD, 0x000081, 0x565681, 0x000068, 0x454568, 0x00004F, 0x35354F,
		      0x3F00FF, 0xBFAAFF, 0x2E00BD, 0x8D7EBD, 0x1F0081, 0x605681, 0x190068, 0x4E4568, 0x13004F, 0x3B354F,
		      0x7F00FF, 0xD4AAFF, 0x5E00BD, 0x9D7EBD, 0x400081, 0x6B5681, 0x340068, 0x564568, 0x27004F, 0x42354F,
		      0xBF00FF, 0xEAAAFF, 0x8D00BD, 0xAD7EBD, 0x600081, 0x765681, 0x4E0068, 0x5F4568, 0x3B004F, 0x49354F,
		      0xFF00FF, 0xFFAAFF, 0xBD00BD, 0xBD7EBD, 0x810081, 0x815681, 0x680068, 0x684568, 0x4F004F, 0x4F354F,
		      0xFF00BF, 0xFFAAEA, 0xBD008D, 0xBD7EAD, 0x810060, 0x815676, 0x68004E, 0x68455F, 0x4F003B, 0x4F3549,
		      0xFF007F, 0xFFAAD4, 0xBD005E, 0xBD7E9D, 0x810040, 0x81566B, 0x680034, 0x684556, 0x4F0027, 0x4F3542,
		      0xFF003F, 0xFFAABF, 0xBD002E, 0xBD7E8D, 0x81001F, 0x815660, 0x680019, 0x68454E, 0x4F0013, 0x4F353B,
		      0x333333, 0x505050, 0x696969, 0x828282, 0xBEBEBE, 0x000000, 0xFFFFFF
		    };

            Byte lR, lG, lB;
            int lElaboratedColor;
            int lElaboratedIndex = 0;
            // Starting above the largest possible distance, 3 * 255 = 765, guarantees that the
            // first entry is accepted.
            int lDistanceIndex = 0xFFFFFF;

            for (short lIndex = 0; lIndex < lCOD_COLORS.Length; lIndex++)
            {
                // color value
                lElaboratedColor = lCOD_COLORS[lIndex];

                // separate RGB
                lB = (Byte)(lElaboratedColor & 255);
                // Each entry is 0xRRGGBB. For an entry 0x123456, the low byte gives blue 0x56, one
                // shift then gives green 0x34, and a second shift gives red 0x12.
                lElaboratedColor = lElaboratedColor >> 8;
                lG = (Byte)(lElaboratedColor & 255);
                lElaboratedColor = lElaboratedColor >> 8;
                lR = (Byte)(lElaboratedColor & 255);

                // For the input (0x10, 0x20, 0x30) and the entry 0x123456, the distance is 2 + 20
                // + 38 = 60.
                lElaboratedIndex = Math.Abs(lR - bR) + Math.Abs(lG - bG) + Math.Abs(lB - bB);
                if (lElaboratedIndex < lDistanceIndex)
                {
                    lBestIndex = lIndex;
                    lDistanceIndex = lElaboratedIndex;
                }
            }

            return lBestIndex;
        }

        /// <summary>
        /// True when a top-level element of the document is named DRPPlan. An XmlDocument has at
        /// most one element child, so this tests the root name.
        /// </summary>
        private bool CheckIREDES(XmlDocument doc)
		{
			bool bIsIRE = false;

			for(int i = 0; i < doc.ChildNodes.Count; i++)
			{
				if(doc.ChildNodes[i] is XmlElement)
				{
					XmlElement node = (XmlElement)doc.ChildNodes[i];
					if(node.Name == LANDXML_DRPPLAN)
					{
						bIsIRE = true;
						break;
					}
				}
			}

			return bIsIRE;
		}

		/// <summary>
		/// Reads drill holes from the DRPPlan root. Each Hole's StartPoint becomes a point named
		/// hole name + "-T" and its EndPoint a point named hole name + "-B"; reaching an EndPoint
		/// also adds a line from the last stored start to that end. Returns true once a DRPPlan
		/// root has been processed.
		/// </summary>
		private bool ImportIREDES(XmlDocument doc, TExternal_AddPoint addPointProc, TExternal_AddLine addLineProc,
                                  ref int iAdded, ref int iIgnored, ref int iRenamed)
		{
            bool bOk = false;

		    for(int i = 0; i < doc.ChildNodes.Count; i++)
			{
				if(doc.ChildNodes[i] is XmlElement)
				{
					XmlElement node = (XmlElement)doc.ChildNodes[i];
					if(node.Name == LANDXML_DRPPLAN)
					{
						XmlNodeList pts = node.GetElementsByTagName(LANDXML_DRPPLAN_HOLE);
						if(pts != null)
						{
							bool bUnUsed;
                            MIRITIA.Core.XYZPoint oStartPoint = new MIRITIA.Core.XYZPoint();
                            MIRITIA.Core.XYZPoint oEndPoint = new MIRITIA.Core.XYZPoint();
							// c, d and e collect the IR:PointY, IR:PointX and IR:PointZ values of
							// one point element, and IsValue records whether each was found.
							MIRITIA.Core.XDouble c = new MIRITIA.Core.XDouble();
							MIRITIA.Core.XDouble d = new MIRITIA.Core.XDouble();
							MIRITIA.Core.XDouble e = new MIRITIA.Core.XDouble();

							XmlNode entryNode, point;
							string sPointName = "";
							for(int i2 = 0; i2 < pts.Count; i2++)
							{
								entryNode = pts.Item(i2);
									
								//parse all drillhole elements
								for(int j2 = 0; j2 < entryNode.ChildNodes.Count; j2++)
								{
									// Reset for every child, so a coordinate from an earlier point
									// cannot satisfy the completeness check for this one.
									c.Reset();
                                    d.Reset();
                                    e.Reset();

									if(entryNode.ChildNodes[j2].Name == LANDXML_DRPPLAN_HOLE_NAME)
									{
										// The name applies to the StartPoint and EndPoint children
										// that follow it, so HoleName must come first within the
										// Hole; otherwise the previous hole's name, or an empty
										// string, is used.
										sPointName = entryNode.ChildNodes[j2].InnerText;										
									}
									else if(entryNode.ChildNodes[j2].Name == LANDXML_DRPPLAN_HOLE_STARTPOINT || 
											entryNode.ChildNodes[j2].Name == LANDXML_DRPPLAN_HOLE_ENDPOINT)
									{
                                        // legge staxyz o endxyz
										point = entryNode.ChildNodes[j2];
										for(int k2 = 0; k2 < point.ChildNodes.Count; k2++)
										{
											if(point.ChildNodes[k2].Name == LANDXML_DRPPLAN_HOLE_X)
											{
												d.Value = Distance2Value(point.ChildNodes[k2].InnerText);
                                                d.IsValue = true;
											}
											else if(point.ChildNodes[k2].Name == LANDXML_DRPPLAN_HOLE_Y)
											{
												c.Value = Distance2Value(point.ChildNodes[k2].InnerText);
                                                c.IsValue = true;
											}
											else if(point.ChildNodes[k2].Name == LANDXML_DRPPLAN_HOLE_Z)
											{
												e.Value = Distance2Value(point.ChildNodes[k2].InnerText);
                                                e.IsValue = true;
                                            }                                            
										}

                                        // All three coordinates must be present; a point missing
                                        // any of them is counted in iIgnored and not added.
                                        if(c.IsValue && d.IsValue && e.IsValue)
                                        {
                                            bUnUsed = false;

                                            if(entryNode.ChildNodes[j2].Name == LANDXML_DRPPLAN_HOLE_STARTPOINT)
										    {
                                                // The IR:PointY value is the first XYZPoint argument
                                                // and the IR:PointX value the second; the fourth
                                                // string argument marks the point as a hole top.
                                                addPointProc(sPointName + "-T", "",
                                                             "", "DRILL-HOLES-TOP",
                                                             new MIRITIA.Core.XYZPoint(c.Value, d.Value, e.Value, true),
                                                             true,
                                                             new GPSPosition(),
                                                             "",
                                                             false,
                                                             out bUnUsed);

											    // The start is kept so that the EndPoint that
											    // follows can draw the hole line.
											    oStartPoint.X = c.Value;
											    oStartPoint.Y = d.Value;
											    oStartPoint.Z = e;
										    }
										    else
										    {
                                                addPointProc(sPointName + "-B", "",
                                                             "", "DRILL-HOLES-BOTTOM",
                                                             new MIRITIA.Core.XYZPoint(c.Value, d.Value, e.Value, true),
                                                             true,
                                                             new GPSPosition(),
                                                             "",
                                                             false,
                                                             out bUnUsed);

											    oEndPoint.X = c.Value;
											    oEndPoint.Y = d.Value;
											    oEndPoint.Z = e;

											    // The line joins the last stored start with this
											    // end, so a Hole whose EndPoint comes before its
											    // StartPoint uses the previous hole's start.
											    addLineProc(oStartPoint, oEndPoint, "DRILL-HOLES");
										    }

                                            if(bUnUsed)
                                            {
                                                iRenamed++;
                                            }
                                            iAdded++;
                                        }
                                        else
                                        {
                                            iIgnored++;
                                        }

                                        if(OnSetProgressBar != null)
                                        {
                                            // Progress is reported after each StartPoint or
                                            // EndPoint element.
                                            OnSetProgressBar((int)(100.0 * (i2 + 1) / (double)entryNode.ChildNodes.Count));
                                        }
                                    }
								}
							}

							bOk = true;
						}
					}
				}
            }

			return bOk;
		}

		/// <summary>
		/// Imports each Surface element as a triangulated surface: vertices come from Pnts,
		/// triangles from Faces resolved by point id, and each surface that received at least one
		/// triangle is saved. Returns false if the file or any delegate is missing, or on any
		/// exception, which is swallowed without a message.
		/// </summary>
		public bool ImportSurfaces(TAddSurfaceExternal pAddSurface, TAddSurfaceTriangleExternal pAddSurfaceTriangle,
                                   TSaveSurfaceExternal pSaveSurface)
		{
            bool bOk = false;
            
            if(File.Exists(sFileName) && pAddSurface != null && pAddSurfaceTriangle != null && pSaveSurface != null)
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				
				try
				{
					doc.Load(sFileName);
					ReadUnits(doc);

                    XmlNode xSurfName;
                    XmlElement xSurf;
                    string sSurfName;

                    XmlNodeList xSurfaces = doc.GetElementsByTagName("Surface");
					for(int i = 0; i < xSurfaces.Count; i++)
                    {
                        xSurf = (XmlElement)xSurfaces.Item(i);
                        xSurfName = xSurf.Attributes.GetNamedItem("name");
                        if(xSurfName != null)
                        {
                            sSurfName = xSurfName.Value;
                        }
                        else
                        {
                            // Without a name attribute the surface is named after the file, so
                            // "site.xml" gives "site".
                            sSurfName = Path.GetFileNameWithoutExtension(sFileName);
                        }

						// POINTS
						XmlNodeList xVertexes = xSurf.GetElementsByTagName("Pnts");
						char[] separator= new char[] {' '};
						int id;
						double x, y, z;
						TXYZ point;
						List<TXYZ> listPoints = new List<TXYZ>();

                        int m_xVertexesCount, unit, percent;
                        XmlNode m_xVertexesList, xVertex;
                        // Every Pnts block of a surface feeds the same list, which is new for each
                        // Surface; ids must therefore be unique within the surface.
                        for (var j = 0; j < xVertexes.Count; j++)
						{
							m_xVertexesList = xVertexes[j];
							m_xVertexesCount = m_xVertexesList.ChildNodes.Count;
							// Progress goes out about every tenth of the block: for 250 vertices,
							// unit is 25 and reports go out at k = 0, 25, 50 and so on. Below 10
							// vertices, unit is 0 and every vertex reports.
							unit = m_xVertexesCount / 10;
							percent = 0;

							xVertex = m_xVertexesList.FirstChild;
							for(int k = 0; k < m_xVertexesCount; k++)
							{
								if(OnSetProgressBar != null)
								{
									if (k >= percent)
									{
										OnSetProgressBar((int)((k * 100.0) / m_xVertexesCount));
										percent += unit;
									}
								}
                            
                                x = 0.0;
                                y = 0.0;
                                z = 0.0;
								ReadCoords(xVertex.InnerText, out x, out y, out z);
	                            // The id comes from the vertex's first attribute, whatever its
	                            // name; a non-numeric id throws and ends the import.
	                            id = int.Parse(xVertex.Attributes[0].Value);
								point = new TXYZ(id, x, y, z);
								listPoints.Add(point);
                            
								xVertex = xVertex.NextSibling;
                            }
						}

						// TRIANGLES
						XmlNodeList xTriangles = xSurf.GetElementsByTagName("Faces");
						uint lSurfaceID;
						int index1 = -1, index2 = -1, index3 = -1;
						// Reading Faces[0] throws when a surface has no Faces element, and the
						// catch then returns false.
						int faceNumber = xTriangles[0].ChildNodes.Count;
						int pt1, pt2, pt3;
						TXYZ t1, t2, t3;
						XmlNode nodeFaces, fase;
                        string triangle;
						IComparer<TXYZ> sort = new PointSortClass();

						// The sort is required because GetPointIndexFromId binary-searches with
						// the same comparer.
						listPoints.Sort(sort);

                        for (int j = 0; j < xTriangles.Count; j++)
					    {
							// 0 means no surface has been created yet; the surface is created at
							// the first triangle that resolves.
							lSurfaceID = 0;

						    nodeFaces = xTriangles[j];
                            m_xVertexesCount = nodeFaces.ChildNodes.Count;
                            unit = m_xVertexesCount / 10;
                            percent = 0;

                            fase = nodeFaces.FirstChild;
						    for(int k = 0; k < m_xVertexesCount; k++)
						    {
							    if(OnSetProgressBar != null)
							    {
								    if(k >= percent)
								    {
									    OnSetProgressBar((int)((k * 100.0) / m_xVertexesCount));
									    percent += unit;
								    }
							    }
                            
                                // iValue counts tokens, so for the face text "12 7 31" the ids are
                                // 12, 7 and 31; tokens after the third are ignored.
                                int iValue = 1;
                                triangle = fase.InnerText;
                                triangle = triangle.Trim();

                                if(triangle.Length > 0)
                                {
                                    string[] cutted = triangle.Split(separator);
                                    foreach(string s in cutted)
                                    {
									    switch(iValue)
									    {
									    case 1:
										    index1 = Convert.ToInt32(s);
										    break;
									    case 2:
										    index2 = Convert.ToInt32(s);
										    break;
									    case 3:
										    index3 = Convert.ToInt32(s);
										    break;
									    }
                                        iValue++;
                                    }
                                
                                    // A triangle is added only when all three ids resolve;
                                    // otherwise the face is skipped without notice.
                                    pt1 = GetPointIndexFromId(index1, listPoints, sort);
                                    if(pt1 > -1)
                                    {
                                        t1 = listPoints[pt1];
                                        pt2 = GetPointIndexFromId(index2, listPoints, sort);
                                        if(pt2 > -1)
                                        {
                                            t2 = listPoints[pt2];
                                            pt3 = GetPointIndexFromId(index3, listPoints, sort);
                                            if(pt3 > -1)
                                            {
                                                t3 = listPoints[pt3];
                                                if(lSurfaceID == 0)
                                                {
                                                    pAddSurface(sSurfName, out lSurfaceID);
                                                }

                                                pAddSurfaceTriangle(lSurfaceID, t1.x, t1.y, t1.z,
                                                                                t2.x, t2.y, t2.z,
                                                                                t3.x, t3.y, t3.z);
                                            }
                                        }
                                    }
                                }

							    fase = fase.NextSibling;
                            }
                            
                            // lSurfaceID is reset for every Faces block, so a surface with several
                            // Faces blocks is created and saved once per block, and a block with
                            // no resolvable triangle saves nothing.
                            if(lSurfaceID > 0)
                            {
								pSaveSurface(lSurfaceID);
						    }
                        }
                    }
                    bOk = true;
				}
				catch
				{
                    bOk = false;
				}
				finally
				{
					if(OnSetProgressBar != null)
					{
						OnSetProgressBar(100);
					}
				}
			}

            return bOk;
		}

        /// <summary>
        /// Stores the ten delegates in fields, then reads units, alignments and features from the
        /// file; nothing happens if the file is missing. Errors are shown through
        /// Messages.MessageError instead of being thrown.
        /// </summary>
        public void ImportAlignments(TAddAlignment pAddAlignment, TSetAlignmentType pSetAlignment,
                                     TAddHALElement pAddHALElement, TAddVALElement pAddVALElement,
                                     TAddXSection pAddXSection,
                                     TAddXSectionSurface pAddXSectionSurf,
                                     TAddXSectionSurfaceVertex pAddXSectionSurfVert,
                                     TXSectionSurfaceCheckSave pCheckSurface,
                                     TAddVALVertexesList pAddVALVertList,
                                     TAddPolylineReference pAddPolylineReference)
        {
            if(File.Exists(sFileName))
            {
                m_pAddAlignment = pAddAlignment;
                m_pSetAlignmentType = pSetAlignment;
                m_pAddHALElement = pAddHALElement;
                m_pAddVALElement = pAddVALElement;
                m_pAddXSection = pAddXSection;
                m_pAddXSectionSurface = pAddXSectionSurf;
                m_pAddXSectionSurfaceVertex = pAddXSectionSurfVert;
                m_pCheckSurface = pCheckSurface;
                m_pAddVALVertexesList = pAddVALVertList;
                m_pAddPolylineReference = pAddPolylineReference;
                
                bool bOpenedCorrect = false;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                try
                {
                    doc.Load(sFileName);
                    // The flag separates a failed load from a failure while reading the geometry;
                    // only a failed load is retried.
                    bOpenedCorrect = true;
                    ReadUnits(doc);
                    ReadAlignments(doc);
                    ReadFeature(doc);
                }
                catch(Exception e)
                {
                    // try to remove control chars
                    if(!bOpenedCorrect)
                    {
                        try
                        {
                            FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
                            // The retry parses through an XmlTextReader with a UTF-8 parser
                            // context and no resolver.
                            XmlParserContext context = new XmlParserContext(
                                                                null, null, "", XmlSpace.Default,
                                                                Encoding.UTF8);

                            XmlTextReader xRead = new XmlTextReader(fs, XmlNodeType.Document, context);
                            xRead.XmlResolver = null;
                            doc.Load(xRead);

                            ReadUnits(doc);
                            ReadAlignments(doc);
                            ReadFeature(doc);
                        }
                        catch(Exception ex)
                        {
                            Messages.MessageError(m_context, ex.Message);
                        }
                    }
                    else
                    {
                        // A failure after a good load is only reported, and anything already sent
                        // to the delegates stays.
                        Messages.MessageError(m_context, e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Every Alignment element anywhere in the document is read, in document order.
        /// </summary>
        private void ReadAlignments(XmlDocument doc)
        {
            XmlNodeList xAlignments = doc.GetElementsByTagName("Alignment");
            for(int i = 0; i < xAlignments.Count; i++)
            {
                ReadAlignment((XmlElement)xAlignments.Item(i));
            }
        }

        /// <summary>
        /// An alignment needs a non-empty name, and staStart defaults to 0. The id returned by
        /// m_pAddAlignment is carried by every HAL, VAL and cross-section call for this alignment.
        /// </summary>
        private void ReadAlignment(XmlNode alignment)
        {
            XmlNode node = alignment.Attributes.GetNamedItem("name");
            if(node != null && node.Value.Length > 0)
            {
                string sName = node.Value;
                double dStart = 0.0;
                
                node = alignment.Attributes.GetNamedItem("staStart");
                if(node != null)
                {
                    dStart = Distance2Value(node.Value);
                }

                uint iID = m_pAddAlignment(sName, dStart);

                // children
                for(int i = 0; i < alignment.ChildNodes.Count; i++)
                {
                    if(OnSetProgressBar != null)
                    {
                        // Integer progress over the alignment's children: child 3 of 12 reports 3
                        // * 100 / 12 = 25.
                        OnSetProgressBar(i * 100 / alignment.ChildNodes.Count);
                    }

                    // Children other than CoordGeom, Profile and CrossSects are ignored.
                    if(alignment.ChildNodes[i].Name == "CoordGeom")
                    {
                        ReadHAL(iID, alignment.ChildNodes[i]);
                    }
                    else if(alignment.ChildNodes[i].Name == "Profile")
                    {
                        ReadVAL(iID, alignment.ChildNodes[i]);
                    }
                    else if(alignment.ChildNodes[i].Name == "CrossSects")
                    {
                        ReadXSections(iID, alignment.ChildNodes[i]);
                    }
                }

                if(OnSetProgressBar != null)
                {
                    OnSetProgressBar(100);
                }
            }
        }

        /// <summary>
        /// Reads horizontal elements in document order. dAzimuth is passed to each reader: curves
        /// and spirals recompute it from their own geometry, while straights and irregular segments
        /// only add the azimuth value returned by the delegate.
        /// </summary>
        private void ReadHAL(uint iAlignment, XmlNode hal)
        {
            bool isIrregular = false;
            double dAzimuth = 0.0;
            for(int i = 0; i < hal.ChildNodes.Count; i++)
            {
                if(hal.ChildNodes[i].Name == "Line")
                {
                    ReadHALStraight(iAlignment, hal.ChildNodes[i], ref dAzimuth);
                }
                else if(hal.ChildNodes[i].Name == "Curve")
                {
                    ReadHALCurve(iAlignment, hal.ChildNodes[i], ref dAzimuth);
                }
                else if(hal.ChildNodes[i].Name == "Spiral")
                {
                    ReadHALClotohid(iAlignment, hal.ChildNodes[i], ref dAzimuth);
                }
                else if(hal.ChildNodes[i].Name == "IrregularLine")
                {
                    isIrregular = true;
                    ReadHALIrregularLine(iAlignment, hal.ChildNodes[i], ref dAzimuth);
                }
            }

            // An alignment with any IrregularLine gets type 1 after all its elements have been
            // added.
            if(isIrregular)
            {
                m_pSetAlignmentType(iAlignment, 1);
            }
        }

        /// <summary>
        /// Adds one straight from Start to End, and only when both parse. Following ReadCoords, x
        /// holds the second number of each text and y the first.
        /// </summary>
        private void ReadHALStraight(uint iAlignment, XmlNode straight, ref double dAzimuth)
        {
            bool result1 = false, result2 = false;
            double x1= 0.0, y1 = 0.0, z1 = 0.0;
            double x2 = 0.0, y2 = 0.0, z2 = 0.0;

            for(int i = 0; i < straight.ChildNodes.Count; i++)
            {
                if(straight.ChildNodes[i].Name == "Start")
                {
                    result1 = ReadCoords(straight.ChildNodes[i].InnerText, out x1, out y1, out z1);
                }
                else if(straight.ChildNodes[i].Name == "End")
                {
                    result2 = ReadCoords(straight.ChildNodes[i].InnerText, out x2, out y2, out z2);
                }
            }

            if(result1 && result2)
            {
                // calc length and azimuth 
                double dX, dY, dZ, dL, dDist;
                    
                // Versore gives the direction components from start to end, which Versore2Azimut
                // turns into the start azimuth, and dDist, which is passed as the element length;
                // both radii are 0.0 for a straight.
                Maths.Versore(x1, y1, x2, y2, out dX, out dY, out dZ,
                                out dL, out dDist);

                double dAziIre;
                // new XDouble() passes no start station; among these readers, only the
                // irregular-line reader supplies one.
                m_pAddHALElement(iAlignment, new XDouble(), x1, y1, Maths.Versore2Azimut(dX, dY),
                                dDist, 0.0, 0.0, 0.0,
                                out dAziIre);
                dAzimuth += dAziIre;
            }
        }

        private void ReadHALCurve(uint iAlignment, XmlNode curve, ref double dAzimuth)
        {
            // A Curve without a radius is skipped. rot="ccw" makes a left curve; any other rot, or
            // none, makes a right curve.
            XmlNode node = curve.Attributes.GetNamedItem("radius");
            if(node != null)
            {						
                double dCurveRadius = Distance2Value(node.Value);
                bool bIsRight = true;
                node = curve.Attributes.GetNamedItem("rot");
                if(node != null && node.Value == "ccw")
                {
                    bIsRight = false;
                }
                 
                bool bStart = false;
                bool bEnd = false;
                bool bCenter = false;
                double dStartX = 0, dStartY = 0, dStartZ = 0;
                double dEndX = 0, dEndY = 0, dEndZ = 0;
                double dCenterX = 0, dCenterY = 0, dCenterZ = 0;

                for(int n = 0; n < curve.ChildNodes.Count; n++)
                {
                    if(curve.ChildNodes[n].Name == "Start")
                    {
                        bStart = ReadCoords(curve.ChildNodes[n].InnerText, out dStartX, out dStartY, out dStartZ);
                    }
                    else if(curve.ChildNodes[n].Name == "End")
                    {
                        bEnd = ReadCoords(curve.ChildNodes[n].InnerText, out dEndX, out dEndY, out dEndZ);
                    }
                    else if(curve.ChildNodes[n].Name == "Center")
                    {
                        bCenter = ReadCoords(curve.ChildNodes[n].InnerText, out dCenterX, out dCenterY, out dCenterZ);
                    }
                }

                if(bStart)
                {
                    if(bEnd)
                    {
                        if(bCenter)
                        {
                            // The arc length is computed from the center, start and end, the
                            // radius and the turn side.
                            double dCurveLenght = Maths.CalcArcLength(dCenterX, dCenterY, dStartX, dStartY, dEndX, dEndY, dCurveRadius, bIsRight);

                            // get direction to centre
                            double dX, dY, dZ, dL, dDist;
                            // The tangent at the start is perpendicular to the line to the center,
                            // so a quarter turn is subtracted for a right curve and added for a
                            // left one.
                            Maths.Versore(dStartX, dStartY, dCenterX, dCenterY, out dX, out dY, out dZ, out dL, out dDist);

                            if(bIsRight)
                            {
                                dAzimuth = Maths.Versore2Azimut(dX, dY) - Math.PI / 2.0;
                            }
                            else
                            {
                                dAzimuth = Maths.Versore2Azimut(dX, dY) + Math.PI / 2.0;
                            }

                            if(!bIsRight)
                            {
                                // A left curve is passed to the delegate as a negative radius,
                                // used as both the start and the end radius.
                                dCurveRadius = -dCurveRadius;
                            }

                            double dAziIre;
                            m_pAddHALElement(iAlignment, new XDouble(), dStartX, dStartY, dAzimuth,
                                            dCurveLenght, dCurveRadius, dCurveRadius, 0.0,
                                            out dAziIre);
                            dAzimuth += dAziIre;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a spiral only when length, radiusStart, radiusEnd and rot are all present, the
        /// length is positive, at least one radius is finite, and Start, End and PI all parse.
        /// </summary>
        private void ReadHALClotohid(uint iAlignment, XmlNode clot, ref double dAzimuth)
        {
            XmlNode node = clot.Attributes.GetNamedItem("length");
            XmlNode node1 = clot.Attributes.GetNamedItem("radiusStart");
            XmlNode node2 = clot.Attributes.GetNamedItem("radiusEnd");
            XmlNode node3 = clot.Attributes.GetNamedItem("rot");
            if(node != null && node1 != null && node2 != null && node3 != null)
            {
                double dLength = Distance2Value(node.Value);

                double dRadiusStart;
                // INF, +INF or -INF in any letter case marks a straight end and becomes radius
                // 0.0; finite radii lose their sign here and get it back from rot.
                if(node1.Value.ToUpper() != "INF" && node1.Value.ToUpper() != "+INF" && node1.Value.ToUpper() != "-INF")
                {
                    dRadiusStart = Math.Abs(Distance2Value(node1.Value));
                }
                else
                {
                    dRadiusStart = 0.0;
                }

                double dRadiusEnd;
                if(node2.Value.ToUpper() != "INF" && node2.Value.ToUpper() != "+INF" && node2.Value.ToUpper() != "-INF")
                {
                    dRadiusEnd = Math.Abs(Distance2Value(node2.Value));
                }
                else
                {
                    dRadiusEnd = 0.0;
                }
                                
                bool bIsRight = true;
                if(node3.Value == "ccw")
                {
                    bIsRight = false;
                }

                // For example, radiusStart "INF" and radiusEnd "250" with rot "ccw" give 0.0 and
                // -250.
                if(dRadiusStart != 0.0 && !bIsRight)
                {
                    dRadiusStart = -dRadiusStart;
                }
                if(dRadiusEnd != 0.0 && !bIsRight)
                {
                    dRadiusEnd = -dRadiusEnd;
                }

                if(dRadiusStart != 0.0 || dRadiusEnd != 0.0)
                {
                    if(dLength > 0.0)
                    {
                        // d, e and f record whether Start, End and PI parsed; g, h, i, j, k, l and
                        // m, n, o receive their coordinates in the order ReadCoords fills them.
                        bool d = false;
                        bool e = false;
                        bool f = false;
                        double g = 0, h = 0, i = 0;
                        double j = 0, k = 0, l = 0;
                        double m = 0, n = 0, o = 0;

                        for(int p = 0; p < clot.ChildNodes.Count; p++)
                        {
                            if(clot.ChildNodes[p].Name == "Start")
                            {
                                d = ReadCoords(clot.ChildNodes[p].InnerText, out g, out h, out i);
                            }
                            else if(clot.ChildNodes[p].Name == "End")
                            {
                                e = ReadCoords(clot.ChildNodes[p].InnerText, out j, out k, out l);
                            }
                            else if(clot.ChildNodes[p].Name == "PI")
                            {
                                f = ReadCoords(clot.ChildNodes[p].InnerText, out m, out n, out o);
                            }
                        }

                        if(d)
                        {
                            if(e)
                            {
                                if(f)
                                {
                                    // starting azimuth (no radius line)
                                    double dX, dY, dZ, dL, dDist;
                                    // The start azimuth is taken from Start towards PI rather than
                                    // from a radius, because the start may be straight.
                                    Maths.Versore(g, h, m, n, out dX, out dY, out dZ, out dL, out dDist);
                                    dAzimuth = Maths.Versore2Azimut(dX, dY);

                                    double dAziIre;
                                    m_pAddHALElement(iAlignment, new XDouble(), g, h, dAzimuth,
                                                    dLength, dRadiusStart, dRadiusEnd, 0.0,
                                                    out dAziIre);
                                    dAzimuth += dAziIre;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads an IrregularLine. The optional staStart goes only to the first PntList2D, because
        /// IsValue is cleared after that list is read.
        /// </summary>
        private void ReadHALIrregularLine(uint iAlignment, XmlNode straight, ref double dAzimuth)
        {
            XDouble dStartStation = new XDouble();
            XmlNode titleStationStart = straight.Attributes.GetNamedItem("staStart");
            if(titleStationStart != null)
            {
                dStartStation.Value = Distance2Value(titleStationStart.Value);
                dStartStation.IsValue = true;
            }

            for(int i = 0; i < straight.ChildNodes.Count; i++)
            {            
                if(straight.ChildNodes[i].Name == "PntList2D")
                {
                    ReadHALIrregularLineList(iAlignment, straight.ChildNodes[i], dStartStation, ref dAzimuth);
                    dStartStation.IsValue = false;
                }
            }
        }

        /// <summary>
        /// Each pair of consecutive vertices becomes one straight element, so 4 vertices give 3
        /// elements; fewer than two vertices add nothing.
        /// </summary>
        private void ReadHALIrregularLineList(uint iAlignment, XmlNode vert, XDouble dStartStation, ref double dAzimuth)
        {
            List<XYPoint> vertex = ReadList2D(vert.InnerText);
            if(vertex.Count > 1)
            {
                double x1 = 0.0, y1 = 0.0;

                double dVX, dVY, dVZ, dVL, dVDist;
                for(int i = 0; i < vertex.Count; i++)
                {
                    if(i > 0)
                    {
                        // ReadList2D stores the first number of each pair in X, so swapping X and
                        // Y here gives Versore the same order as ReadHALStraight, where x is the
                        // second number.
                        Maths.Versore(y1, x1, vertex[i].Y, vertex[i].X, out dVX, out dVY, out dVZ, out dVL, out dVDist);

                        double dAziIre;
                        m_pAddHALElement(iAlignment, dStartStation, y1, x1, Maths.Versore2Azimut(dVX, dVY), dVDist, 
                                        0.0, 0.0, 0.0,
                                        out dAziIre);
                        // The start station goes only with the first segment.
                        dStartStation.IsValue = false;
                        dAzimuth += dAziIre;
                    }

                    x1 = vertex[i].X;
                    y1 = vertex[i].Y;
                }
            }
        }

        /// <summary>
        /// Reads vertical geometry. In a ProfAlign, PVI, ParaCurve and CircCurve become vertices
        /// whose X is the station and Y the elevation, with Z holding the curve length when IsValue
        /// is true. In a ProfSurf, the PntList2D points are added without a length. Each block's
        /// list is sent to m_pAddVALVertexesList.
        /// </summary>
        private void ReadVAL(uint iAlignment, XmlNode val)
        {
            List<XYZPoint> L_PVIs = new List<XYZPoint>();
            XmlNode vprof, vsurf;
            double dLength, dRadius;
            
            XYZPoint oPoint = new XYZPoint();

            for(int i = 0; i < val.ChildNodes.Count; i++)
            {
                if(val.ChildNodes[i].Name == "ProfAlign")
                {                                
                    vprof = val.ChildNodes[i];

                    bool isCurved = false;
                    // The list is cleared only at a ProfAlign, so ProfSurf points are appended to
                    // whatever the list already holds.
                    L_PVIs.Clear();
                    
                    for(int j = 0; j < vprof.ChildNodes.Count; j++)
                    {
                        if(vprof.ChildNodes[j].Name == "PVI")
                        {
                            ReadVALPVI(vprof.ChildNodes[j], out oPoint.X, out oPoint.Y);
                            oPoint.Z.Value = 0.0;
                            oPoint.Z.IsValue = false;
                            L_PVIs.Add(oPoint);
                        }
                        else if(vprof.ChildNodes[j].Name == "ParaCurve")
                        {
                            if(ReadVALParabola(vprof.ChildNodes[j], out dLength, out oPoint.X, out oPoint.Y))
                            {
                                oPoint.Z.Value = dLength;
                                oPoint.Z.IsValue = true;
                                L_PVIs.Add(oPoint);
                                // ParaCurve sets isCurved and CircCurve clears it, so the flag
                                // reflects the kind of the last curve in the ProfAlign.
                                isCurved = true;
                            }
                        }
                        else if(vprof.ChildNodes[j].Name == "CircCurve")
                        {
                            if(ReadVALCurve(vprof.ChildNodes[j], out dLength, out dRadius, out oPoint.X, out oPoint.Y))
                            {
                                oPoint.Z.Value = dLength;
                                oPoint.Z.IsValue = true;
                                L_PVIs.Add(oPoint);
                                isCurved = false;
                            }
                        }
                    }

                    m_pAddVALVertexesList(iAlignment, L_PVIs, isCurved);
                }
                else if(val.ChildNodes[i].Name == "ProfSurf")
                {
                    vsurf = val.ChildNodes[i];
                    for(int j = 0; j < vsurf.ChildNodes.Count; j++)
                    {
                        if(vsurf.ChildNodes[j].Name == "PntList2D")
                        {
                            List<XYPoint> vertex = ReadList2D(vsurf.ChildNodes[j].InnerText);
                            if(vertex.Count > 1)
                            {
                                foreach(XYPoint p in vertex)
                                {
                                    oPoint.X = p.X;
                                    oPoint.Y = p.Y;
                                    oPoint.Z.Value = 0.0;
                                    oPoint.Z.IsValue = false;
                                    L_PVIs.Add(oPoint);
                                }
                            }
                        }
                    }
                    
                    m_pAddVALVertexesList(iAlignment, L_PVIs, false);
                }
            }
        }

        /// <summary>
        /// The argument order sends the first number of the text to dStation and the second to
        /// dElev; a third number, if any, is discarded.
        /// </summary>
        private bool ReadVALPVI(XmlNode pvi, out double dStation, out double dElev)
        {
            double dY;
            return ReadCoords(pvi.InnerText, out dElev, out dStation, out dY);
        }

        /// <summary>
        /// Requires a length attribute, and the text is parsed like a PVI. The ReadCoords result is
        /// not checked, so text with fewer than two numbers still returns true, with station and
        /// elevation 0.0.
        /// </summary>
        private bool ReadVALParabola(XmlNode parab, out double dLength, out double dVertStat, out double dVertElev)
        {
            XmlNode node = parab.Attributes.GetNamedItem("length");
            if(node != null)
            {						
                dLength = Distance2Value(node.Value);

                double dY;                    
                ReadCoords(parab.InnerText, out dVertElev, out dVertStat, out dY);

                return true;
            }
            else
            {
                dLength = 0.0;
                dVertStat = 0.0;
                dVertElev = 0.0;

                return false;
            }
        }

        /// <summary>
        /// Same as the parabola reader but also requires a radius; ReadVAL does not pass the radius
        /// on.
        /// </summary>
        private bool ReadVALCurve(XmlNode curve, out double dLength, out double dRadius, out double dVertStat, out double dVertElev)
        {
            XmlNode node = curve.Attributes.GetNamedItem("length");
            XmlNode node1 = curve.Attributes.GetNamedItem("radius");
            if(node != null && node1 != null)
            {						
                dLength = Distance2Value(node.Value);
                dRadius = Distance2Value(node1.Value);

                double dY;                    
                ReadCoords(curve.InnerText, out dVertElev, out dVertStat, out dY);

                return true;
            }
            else
            {
                dLength = 0.0;
                dRadius = 0.0;
                dVertStat = 0.0;
                dVertElev = 0.0;

                return false;
            }
        }

        /// <summary>
        /// Only CrossSect children are read.
        /// </summary>
        private void ReadXSections(uint iAlignment, XmlNode xsecs)
        {
            for(int i = 0; i < xsecs.ChildNodes.Count; i++)
            {
                if(xsecs.ChildNodes[i].Name == "CrossSect")
                {
                    ReadXSection(iAlignment, xsecs.ChildNodes[i]);
                }
            }
        }

        /// <summary>
        /// A cross section needs a sta attribute; its name is optional. The object returned by
        /// m_pAddXSection is the handle that the section's surfaces are attached to.
        /// </summary>
        private void ReadXSection(uint iAlignment, XmlNode xsec)
        {
            XmlNode node = xsec.Attributes.GetNamedItem("sta");
            if(node != null)
            {
                string sXSecName = "";
                double dStation = Distance2Value(node.Value);
                node = xsec.Attributes.GetNamedItem("name");
                if(node != null)
                {
                    sXSecName = node.Value;
                }
 
                double dElevation;
                object pXSec = m_pAddXSection(iAlignment, dStation, sXSecName, out dElevation);
                // dElevation is set to 0.0 after the call, so DesignCrossSectSurf points reach the
                // delegate with the elevations from the file.
                dElevation = 0.0;

                for(int j = 0; j < xsec.ChildNodes.Count; j++)
                {
                    if(xsec.ChildNodes[j].Name == "DesignCrossSectSurf")
                    {
                        ReadXSectionSurface(pXSec, xsec.ChildNodes[j], dElevation);
                    }
                    else if(xsec.ChildNodes[j].Name == "CrossSectSurf")
                    {
                        ReadXSectionSurface2(pXSec, xsec.ChildNodes[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a named design surface with one vertex per CrossSectPnt and calls m_pCheckSurface
        /// once all vertices are added. A surface without a name is skipped.
        /// </summary>
        private void ReadXSectionSurface(object xsec, XmlNode surf, double dElev)
        {
            XmlNode node = surf.Attributes.GetNamedItem("name");
            if(node != null)
            {
                string sName = node.Value;
                object pSurface = m_pAddXSectionSurface(xsec, sName);

                for(int i = 0; i < surf.ChildNodes.Count; i++)
                {
                    if(surf.ChildNodes[i].Name == "CrossSectPnt")
                    {
                        ReadXSectionSurfaceVertex(pSurface, surf.ChildNodes[i], dElev);
                    }
                }
                m_pCheckSurface(pSurface);
            }
        }

        /// <summary>
        /// Adds a named surface from its PntList2D children; the check call happens in
        /// ReadXSectionSurfaceList for each list with at least two points.
        /// </summary>
        private void ReadXSectionSurface2(object xsec, XmlNode surf)
        {
            XmlNode node = surf.Attributes.GetNamedItem("name");
            if(node != null)
            {
                string sName = node.Value;
                object pSurface = m_pAddXSectionSurface(xsec, sName);

                for(int i = 0; i < surf.ChildNodes.Count; i++)
                {
                    if(surf.ChildNodes[i].Name == "PntList2D")
                    {
                        ReadXSectionSurfaceList(pSurface, surf.ChildNodes[i]);
                    }
                }
            }
        }

        private void ReadXSectionSurfaceVertex(object surf, XmlNode vert, double dElev)
        {
            double x, y, z;
            // The out order sends the first number to x and the second to y, so "-3.5 102.1" gives
            // x -3.5 and y 102.1.
            if(ReadCoords(vert.InnerText, out y, out x, out z))
            {
                string sCode = ""; 
                XmlNode code = vert.Attributes.GetNamedItem("code");
                if(code != null)
                {
                    sCode = code.Value;
                }

                // The code attribute is passed along, and the last argument is always false here.
                m_pAddXSectionSurfaceVertex(surf, x, y + dElev, sCode, false);
            }
        }

        private void ReadXSectionSurfaceList(object surf, XmlNode vert)
        {
            // A list with fewer than two points is ignored entirely, including the check call.
            List<XYPoint> vertex = ReadList2D(vert.InnerText);
            if(vertex.Count > 1)
            {
                for(int i = 0; i < vertex.Count; i++)
                {
                    m_pAddXSectionSurfaceVertex(surf, vertex[i].X, vertex[i].Y, "", false);
                }
                m_pCheckSurface(surf);
            }
        }

        /// <summary>
        /// Reads the first child element of the first Units element, setting m_linearUnit from
        /// linearUnit and m_angleUnit from angularUnit. A missing attribute leaves the current
        /// value; an unrecognised value falls back to meters or to sexagesimal degrees.
        /// </summary>
        private void ReadUnits(XmlDocument doc)
        {
            XmlNodeList xUnits = doc.GetElementsByTagName(LANDXML_UNITS_ELE);
            if(xUnits != null)
            {
                if(xUnits[0].ChildNodes.Count > 0)
                {
                    XmlNode textnode = xUnits[0].ChildNodes[0];
                    XmlNode detailNode;

                    // linear units
                    detailNode = textnode.Attributes.GetNamedItem(LANDXML_METRIC_LINEAR_ATTR);
                    if(detailNode != null)
                    {
                        // Only the exact strings foot and USSurveyFoot select feet; any other
                        // value, such as meter, selects meters.
                        if(detailNode.Value == "foot")
                        {
                            m_linearUnit = DistanceUnits.duFeet;
                        }
                        else if (detailNode.Value == "USSurveyFoot")
                        {
                            m_linearUnit = DistanceUnits.duUSFeet;
                        }
                        else
                        {
                            m_linearUnit = DistanceUnits.duMeters;
                        }
                    }
                    // angular units
                    detailNode = textnode.Attributes.GetNamedItem(LANDXML_METRIC_ANGLE_ATTR);
                    if(detailNode != null)
                    {
                        // radians and decimal degrees are matched exactly; any other value falls
                        // back to sexagesimal degrees.
                        if(detailNode.Value == "radians")
                        {
                            m_angleUnit = AngleType.atRadians;
                        }
                        else if(detailNode.Value == "decimal degrees")
                        {
                            m_angleUnit = AngleType.atDegree;
                        }
                        else
                        {
                            m_angleUnit = AngleType.atDegreeDMS;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses with the file's linear unit. The error flag is dropped, so bad text yields
        /// whatever StringToDistance returns for it.
        /// </summary>
        private double Distance2Value(string sValue)
        {
            bool e;

            return Maths.StringToDistance(sValue, m_linearUnit, out e);
        }

        /// <summary>
        /// Parses an angle with the file's angular unit, measured from north and clockwise.
        /// </summary>
        private double Angle2Value(string sValue)
        {
            bool e;	

            return Maths.StringToAngle(sValue, m_angleUnit, AngleDirection.adNorthClockwise, false, out e);
        }

        /// <summary>
        /// Accepts either plain decimal degrees ("45.5" when no separator is found) or a packed
        /// form D.MMSS where the first separator ends the degrees. For "45.3015" this gives 45 +
        /// 30/60 + 15/3600 = 45.504166... degrees, then radians. The packed form is only used when
        /// the file's angular unit is sexagesimal; otherwise the value is read as decimal degrees.
        /// </summary>
        private double LatLong2Value(string sValue)
        {
            double dDeg = 0.0;
            double dMin = 0.0;
            double dSec = 0.0;

            bool b = false;
            int direction = 1;

            int c2 = 0;
            // Scans every character: any '-' makes the fallback sign negative, and each '.' or ','
            // sets dDeg to the text before it and c2 to the position just after it.
            for(int i = 0; i < sValue.Length; i++)
            {
                if(sValue[i] == '-')
                {
                    direction = -1;
                }
                else if(sValue[i] == '.' || sValue[i] == ',')
                {
                    dDeg = Convert.ToDouble(sValue.Substring(0, i));
                    c2 = i + 1;
                    b = true;
                }
            }

            bool bPacked = b && m_angleUnit == AngleType.atDegreeDMS;
            if(bPacked)
            {
                string s = sValue.Substring(c2, sValue.Length - c2);

                // Minutes are the first two digits after the separator, and seconds the next two
                // if present.
                dMin = Convert.ToDouble(s.Substring(0, 2));
                if(s.Length > 2)
                {
                    dSec = Convert.ToDouble(s.Substring(2, 2));
                }
            }

            if(!bPacked)
            {
                // When the value is not packed, the whole text is read as decimal degrees, with a
                // comma accepted as the decimal point: "12,75" gives 12.75.
                dDeg = Convert.ToDouble(sValue.Replace(',', '.'), CultureInfo.InvariantCulture);
                b = true;
            }

            if(b)
            {
                int sgn = Math.Sign(dDeg);
                // Minutes and seconds take the sign of the degrees; with zero degrees the '-' flag
                // decides. "-0.3015" gives 0 - 30/60 - 15/3600 = -0.504166... degrees before the
                // conversion to radians.
                if(sgn == 0)
                {
                    sgn = direction;
                }

                dDeg = Maths.DegreesToRadians(dDeg + (dMin / 60.0) * sgn + (dSec / 3600.0) * sgn);
            }

            return dDeg;
        }
        
        /// <summary>
        /// Builds a probe with only the id set and binary-searches the sorted list. A miss returns
        /// a negative number, which callers treat as not found.
        /// </summary>
        private int GetPointIndexFromId(int PointID, List<TXYZ> PointList, IComparer<TXYZ> sort)
        {
            int index = -1;
            TXYZ Point = new TXYZ();
            Point.id = PointID;
            index = PointList.BinarySearch(Point, sort);
            return index;
        }

        /// <summary>
        /// Trims, splits on single spaces and converts each number with the linear unit: the first
        /// goes to Y, the second to X and an optional third to Z, so "5000 1000 12.5" gives Y 5000,
        /// X 1000, Z 12.5. Returns false, with all three at 0.0, when there are fewer than two
        /// tokens; an empty token leaves its axis at 0.0.
        /// </summary>
        private bool ReadCoords(string sCoords, out double dX, out double dY, out double dZ)
        {
            sCoords = sCoords.Trim();
            dX = 0.0;
            dY = 0.0;
            dZ = 0.0;

            string[] coords = sCoords.Split(new Char[] {' '});
            if(coords.Length >= 2)
            {
                if(coords[0] != "")
                {
                    dY = Distance2Value(coords[0]);
                }
                if(coords[1] != "")
                {
                    dX = Distance2Value(coords[1]);
                }
                if(coords.Length >= 3)
                {
                    if(coords[2] != "")
                    {
                        dZ = Distance2Value(coords[2]);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pairs consecutive numbers into points, the first of each pair into X and the second into
        /// Y, so "10 20 30 40" gives (10, 20) and (30, 40).
        /// </summary>
        private List<XYPoint> ReadList2D(string sCoords)
        {
            List<XYPoint> coords = new List<XYPoint>();
            sCoords = sCoords.Trim();
            string[] l = sCoords.Split(new Char[] {' '});

            XYPoint pt;
            int i = 0;
            while(i < l.Length)
            {
                pt = new XYPoint();
                pt.X = Distance2Value(l[i]);
                i++;

                pt.Y = Distance2Value(l[i]);
                i++;

                coords.Add(pt);
            }

            return coords;
        }
        #endregion

        #region export
        /// <summary>
        /// Writes a new LandXML document to sFileName with units, application, points and datums
        /// under one CgPoints element, plus PlanFeatures from drawing entities when at least one
        /// was exported. Returns false without writing if any delegate is null, or if building or
        /// saving throws, in which case a long toast shows the message. iExported counts the
        /// CgPoint elements written.
        /// </summary>
        public  bool Export(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_ExportPoint exportDatumProc,
                            TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
					        out int iExported)
        {
			bool bOk = false;
            iExported = 0;

            if(pointCountProc != null && exportPointProc != null && exportDatumProc != null && 
               pSurveyDrawingEntitiesCount != null && pGetSurveyDrawingEntity != null)
			{
			    XmlAttribute node_Attribute;
                XmlDocument doc = new XmlDocument();
                try
                {
                    XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null);
                    doc.AppendChild(xmldecl);
                    XmlElement root = doc.CreateElement(LANDXML_ROOT);
                    doc.AppendChild(root);
                    node_Attribute = doc.CreateAttribute(LANDXML_ROOT_ATTR_DATE);
                    // The date and time attributes come from the device clock at export time.
                    node_Attribute.Value = String.Format("{0:yyyy-MM-dd}", DateTime.Today.Date);
                    root.Attributes.Append(node_Attribute);
                    node_Attribute = doc.CreateAttribute(LANDXML_ROOT_ATTR_TIME);
                    node_Attribute.Value = String.Format("{0:HH:mm:ss}", System.DateTime.Now);
                    root.Attributes.Append(node_Attribute);
                    node_Attribute = doc.CreateAttribute(LANDXML_ROOT_ATTR_VERS);
                    node_Attribute.Value = LANDXML_VERSION;
                    root.Attributes.Append(node_Attribute);
                    node_Attribute = doc.CreateAttribute(LANDXML_ROOT_ATTR_READONLY);
                    node_Attribute.Value = "false";
                    root.Attributes.Append(node_Attribute);
                    node_Attribute = doc.CreateAttribute(LANDXML_ROOT_ATTR_LANG);
                    node_Attribute.Value = "English";
                    root.Attributes.Append(node_Attribute);
                    node_Attribute = doc.CreateAttribute(LANDXML_ROOT_ATTR_XMLNS);
                    node_Attribute.Value = "http://www.landxml.org/schema/LandXML-1.2";
                    root.Attributes.Append(node_Attribute);

                // Units
                XmlElement node_Units = doc.CreateElement(LANDXML_UNITS_ELE);
                    // The header always declares meters, square meters, cubic meters and radians,
                    // whatever units were read on import; coordinates are written as the delegates
                    // return them.
                    root.AppendChild(node_Units);
                    XmlElement node_Metric = doc.CreateElement(LANDXML_METRIC_ELE);
                node_Units.AppendChild(node_Metric);
                node_Attribute = doc.CreateAttribute(LANDXML_METRIC_AREA_ATTR);
                node_Attribute.Value = "squareMeter";
                node_Metric.Attributes.Append(node_Attribute);
                node_Attribute = doc.CreateAttribute(LANDXML_METRIC_LINEAR_ATTR);
                node_Attribute.Value = "meter";
                node_Metric.Attributes.Append(node_Attribute);
                node_Attribute = doc.CreateAttribute(LANDXML_METRIC_VOLUME_ATTR);
                node_Attribute.Value = "cubicMeter";
                node_Metric.Attributes.Append(node_Attribute);
                node_Attribute = doc.CreateAttribute(LANDXML_METRIC_TEMP_ATTR);
                node_Attribute.Value = "celsius";
                node_Metric.Attributes.Append(node_Attribute);
                node_Attribute = doc.CreateAttribute(LANDXML_METRIC_PRESSURE_ATTR);
                node_Attribute.Value = "HPA";
                node_Metric.Attributes.Append(node_Attribute);
                node_Attribute = doc.CreateAttribute(LANDXML_METRIC_ANGLE_ATTR);
                node_Attribute.Value = "radians";
                node_Metric.Attributes.Append(node_Attribute);

                // Application                
                XmlElement node_Application = doc.CreateElement(LANDXML_APPLICATION_ELE);
                // The application name and manufacturer are fixed strings.
                root.AppendChild(node_Application);
                node_Attribute = doc.CreateAttribute(LANDXML_APPLICATION_NAME);
                node_Attribute.Value = "ZalnoLix X-PAD";
                node_Application.Attributes.Append(node_Attribute);
                node_Attribute = doc.CreateAttribute(LANDXML_APPLICATION_MANUFACTURER);
                node_Attribute.Value = "MIRITIA Srl";
                node_Application.Attributes.Append(node_Attribute);

                // CgPoints
                XmlElement node_CgPoints = doc.CreateElement(LANDXML_CGPOINTS_ELE);
                root.AppendChild(node_CgPoints);
                // Ordinary points are written first and control points after them, in the same
                // CgPoints element.
                WriteCgPoint(pointCountProc, exportPointProc, false, ref node_CgPoints, ref doc, ref iExported);
                WriteCgPoint(pointCountProc, exportDatumProc, true, ref node_CgPoints, ref doc, ref iExported);

                // PlanFeature
                bool bExportedLine;
                // The element is built unattached and added to the root only if an entity was
                // exported, so an export without lines has no empty PlanFeatures.
                XmlElement node_PlanFeatures = doc.CreateElement(LANDXML_PLANFEATURES_ELE);
                WriteCgLine(pSurveyDrawingEntitiesCount, pGetSurveyDrawingEntity, 
                            ref node_PlanFeatures, ref doc, out bExportedLine);
                if(bExportedLine)
                {
                    root.AppendChild(node_PlanFeatures);
                }

                // Save overwrites the file at sFileName.
                doc.Save(sFileName);
                bOk = true;
                }
                catch(Exception xcp)
                {
                    bOk = false;
                    MIRITIA.Core.Toast.MakeText(m_context, "ImpExpLandXML - Export" + Common.CRCR + xcp.Message, ToastLength.Long).Show();
                }
                finally
			    {
				    if(OnSetProgressBar != null)
				    {
					    OnSetProgressBar(100);
                    }								  
			    }
            }

            return bOk;
        }

        /// <summary>
        /// Turns each drawing entity that the delegate returns into a PlanFeature named L1, L2 and
        /// so on, with one Line per pair of consecutive vertices and a Feature carrying the
        /// entity's code. An entity for which the delegate returns false is skipped and does not
        /// use up a name number.
        /// </summary>
        private void WriteCgLine(TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
                                    ref XmlElement node_PlanFeatures, ref XmlDocument doc, out bool bExportedLine)
        {
            int iLineNumber = 0;
            uint[] lGUIDs = null;
            bool bIsClosed;
            int iMaxPointCount;
			string code;
            XYZPoint[] PointList;
            double[] Radius;

            XYZPoint lastPt = new XYZPoint();
            StringBuilder builder = new StringBuilder();
            Android.Graphics.Color lineColor;
            int countC = 0;
            List<UInt32> exportedLines = new List<UInt32>();
            uint lGUID;
			int number = 1;

            XmlElement node;
            XmlElement node_Line;
            XmlElement node_Feature;
            XmlElement node_PlanFeature;
            XmlElement node_CoordGeom = null;
            XmlAttribute node_Attribute;

            bExportedLine = false;
            iLineNumber = pSurveyDrawingEntitiesCount();
			if(iLineNumber > 0)
			{
                for(int i = 0; i < iLineNumber; i++)
                {
                    // PlanFeature
                    node_PlanFeature = doc.CreateElement(LANDXML_PLANFEATURE_ELE);
                    // Name
					node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_NAME);
                    // number grows only after an entity is exported, so names have no gaps.
                    node_Attribute.Value = "L" + Convert.ToString(number);
                    node_PlanFeature.Attributes.Append(node_Attribute);

                    // CoordGeom
                    node_CoordGeom = doc.CreateElement(LANDXML_PLANFEATURE_COORDGEOM_ELE);

                    PointList = null;
                    lGUIDs = null;
			        if(pGetSurveyDrawingEntity(i, out PointList, out Radius, 
			                                   out lGUIDs, out lineColor, out bIsClosed, 
			                                   out code, out iMaxPointCount, out lGUID))
                    {
                        bExportedLine = true;

                        // CoordGeom/Line
                        // ricava punti per le linee
                        for(int j = 0; j < PointList.Length; j++)
                        {
                            // The first vertex only sets lastPt, and each later vertex closes a
                            // Line from lastPt, so 4 vertices give 3 Lines and a single vertex
                            // gives none.
                            if(j == 0)
                            {
                                lastPt = PointList[j];
                            }
                            else
                            {
                                node_Line = doc.CreateElement(LANDXML_PLANFEATURE_LINE_ELE);

                                // CoordGeom/Line/Start
                                node = doc.CreateElement(LANDXML_PLANFEATURE_START_ELE);
                                // Coordinates are written Y, X, Z with the shared number format,
                                // the order ReadCoords reads back.
                                node.InnerText = Convert.ToString(lastPt.Y, Common.nfs.nfi) + " " +
                                                    Convert.ToString(lastPt.X, Common.nfs.nfi) + " " +
                                                    Convert.ToString(lastPt.Z.Value, Common.nfs.nfi);
                                node_Line.AppendChild(node);

                                // CoordGeom/Line/End
                                node = doc.CreateElement(LANDXML_PLANFEATURE_END_ELE);
                                node.InnerText = Convert.ToString(PointList[j].Y, Common.nfs.nfi) + " " +
                                                    Convert.ToString(PointList[j].X, Common.nfs.nfi) + " " +
                                                    Convert.ToString(PointList[j].Z.Value, Common.nfs.nfi);
                                node_Line.AppendChild(node);

                                lastPt = PointList[j];

                                // aggiunta finale linee
                                node_CoordGeom.AppendChild(node_Line);
							}

							countC++;
						}

                        // Survey Header Drawing 
                        // attribute association to a code
                        // Feature
                        node_Feature = doc.CreateElement(LANDXML_PLANFEATURE_FEATURE_ELE);
                        // The Feature holds the entity code plus Layer, Color and Linetype
                        // properties, all with empty values.
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_CODE);
                        node_Attribute.Value = code;
                        node_Feature.Attributes.Append(node_Attribute);

                        // Property
                        // Layer
                        node = doc.CreateElement(LANDXML_PLANFEATURE_PROPERTY_ELE);
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_LABEL);
                        node_Attribute.Value = "Layer";
                        node.Attributes.Append(node_Attribute);
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_VALUE);
                        node_Attribute.Value = "";
                        node.Attributes.Append(node_Attribute);
                        node_Feature.AppendChild(node);

                        // Color
                        node = doc.CreateElement(LANDXML_PLANFEATURE_PROPERTY_ELE);
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_LABEL);
                        node_Attribute.Value = "Color";
                        node.Attributes.Append(node_Attribute);
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_VALUE);
                        node_Attribute.Value = "";
                        node.Attributes.Append(node_Attribute);
                        node_Feature.AppendChild(node);

                        // Linetype
                        node = doc.CreateElement(LANDXML_PLANFEATURE_PROPERTY_ELE);
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_LABEL);
                        node_Attribute.Value = "Linetype";
                        node.Attributes.Append(node_Attribute);
                        node_Attribute = doc.CreateAttribute(LANDXML_PLANFEATURE_ATTR_VALUE);
                        node_Attribute.Value = "";
                        node.Attributes.Append(node_Attribute);
                        node_Feature.AppendChild(node);

                        // aggiunta tipologia della feature
                        node_CoordGeom.AppendChild(node_Feature);
                        node_PlanFeature.AppendChild(node_CoordGeom);
                        node_PlanFeatures.AppendChild(node_PlanFeature);

                        number++;

						// Progress
						if(number % 10 == 0)
						{
							// Progress is sent when number is a multiple of 10. With 40 entities,
							// the ninth export makes number 10, which sends 100 * 10 / 40 = 25.
							if(OnSetProgressBar != null)
							{
                                OnSetProgressBar((int)(100.0 * number / (double)iLineNumber));
							}								  
						}
                    }
                }
            }
        }

        /// <summary>
        /// Writes one CgPoint for each index from the last down to 0, so the file lists points in
        /// reverse index order. Points flagged as system data or as having an invalid position are
        /// skipped.
        /// </summary>
        private void WriteCgPoint(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, bool IsDatum, 
                                    ref XmlElement node_CgPoints, ref XmlDocument doc, ref int iExported)
        {
            XmlElement node_n;
            XmlAttribute node_Attribute;

            int pointCount = pointCountProc(IsDatum);

            XYZPoint point = new XYZPoint();
            GPSPosition gpsPoint = new GPSPosition();
            bool bUsed = false;
            bool bDeleted = false;
            bool bSystemData = false;
            bool bInvalidPosition = false;
            string sInstr = "";

		    int count = 0;
            for(int i = pointCount - 1; i >= 0; i--)
            {
			    count++;
                node_n = doc.CreateElement(LANDXML_CGPOINT_ELE);

                TCgPoint cg = new TCgPoint();
                cg.Reset();

                // All point data comes from the delegate's out parameters; only the name, code,
                // description, position and GPS values are written.
                exportPointProc(i, out cg.Name, out cg.Code, out cg.Desc, out point, out gpsPoint,
                                out bUsed, out bDeleted, out sInstr,
                                out bInvalidPosition, out bSystemData);

                cg.X = point.X;
                cg.Y = point.Y;
                cg.Z = point.Z.Value;

                cg.Lat = gpsPoint.Latitude;
                cg.Lon = gpsPoint.Longitude;
                cg.Height = gpsPoint.Height;

                // Skipped points still count towards progress but not towards iExported.
                if(!bSystemData && !bInvalidPosition)
                {
                    // ritorna anche punti non usati!
                    // creazione XML per aggiunta
                    if(cg.Name != "")
                    {
                        // Text attributes are written only when non-empty and GPS attributes only
                        // when non-zero, so a point at latitude exactly 0.0 gets no latitude
                        // attribute.
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_NAME);
                        node_Attribute.Value = cg.Name;
                        node_n.Attributes.Append(node_Attribute);
                    }
                    if(cg.Code != "")
                    {
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_CODE);
                        node_Attribute.Value = cg.Code;
                        node_n.Attributes.Append(node_Attribute);
                    }
                    if(cg.Desc != "")
                    {
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_DESC);
                        node_Attribute.Value = cg.Desc;
                        node_n.Attributes.Append(node_Attribute);
                    }
                    if(cg.Lat != 0.0)
                    {
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_LATITUDE);
                        node_Attribute.Value = Convert.ToString(cg.Lat, Common.nfs.nfi);
                        node_n.Attributes.Append(node_Attribute);
                    }
                    if(cg.Lon != 0.0)
                    {
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_LONGITUDE);
                        node_Attribute.Value = Convert.ToString(cg.Lon, Common.nfs.nfi);
                        node_n.Attributes.Append(node_Attribute);
                    }
                    if(cg.Height != 0.0)
                    {
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_HEIGHT);
                        node_Attribute.Value = Convert.ToString(cg.Height, Common.nfs.nfi);
                        node_n.Attributes.Append(node_Attribute);
                    }
                    if(IsDatum)
                    {
                        node_Attribute = doc.CreateAttribute(LANDXML_CGPOINT_ATTR_TYPE);
                        // Datums are tagged pntSurv="control", which Import reads back as a datum.
                        node_Attribute.Value = "control";
                        node_n.Attributes.Append(node_Attribute);
                    }

                    // The text follows the Y, X, Z order that ReadCoords expects on import.
                    node_n.InnerText = Convert.ToString(cg.Y, Common.nfs.nfi) + " " +
                                        Convert.ToString(cg.X, Common.nfs.nfi) + " " +
                                        Convert.ToString(cg.Z, Common.nfs.nfi);

                    node_CgPoints.AppendChild(node_n);

                    iExported++;
                }

                // barra di progresso
                if(i % 10 == 0)
                {
                    if(OnSetProgressBar != null)
                    {
                        // Progress is sent when the index is a multiple of 10 and uses the number
                        // of points visited: with 50 points, index 40 is the 10th visited and
                        // sends 20.
                        OnSetProgressBar((int)(100.0 * count / (double)pointCount));
                    }
                }
            }
        }
		#endregion
	}
}
