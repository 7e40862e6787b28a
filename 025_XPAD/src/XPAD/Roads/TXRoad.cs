/*
 * Imports a road alignment from a fixed-column text file and hands the result to callbacks
 * supplied by the caller. ImportAlignments stores the three callbacks and runs ReadVgpFormat,
 * which reads line by line and dispatches on a title cut from each line. Start and end lines set
 * the current element's stations and coordinates, one line kind sets the clothoid flag, and vertex
 * lines collect profile points. Each header line emits the element collected so far, and the
 * vertex list is passed on after the whole file is read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Roads
{
  public class TXRoad
  {
    /// <summary>
    /// Filtri di importazione XRoad.
    /// </summary>
    public const string XROAD_FORMAT =
      "XRoad file (*.vgp)|*.vgp" +
      "|VAL file (*.vgp)|*.Vgp" +
      "|VAL file (*.vgp)|*.VGP";

    /// <summary>
    /// Path of the text file; it is read as plain lines, not parsed as XML.
    /// </summary>
    private String                            mXmlFile;
    private MIRITIA.ImportExport.TAddAlignment    mAddAlignment;
    private MIRITIA.ImportExport.TAddHALElement   mAddHALElement;
    private MIRITIA.ImportExport.TAddVALVertexesList mAddVALVertList;

    public TXRoad(String sXmlFile)
    {
      mXmlFile        = sXmlFile;
      mAddAlignment   = null;
      mAddHALElement  = null;
      mAddVALVertList = null;
    }
    public void ImportAlignments(
      MIRITIA.ImportExport.TAddAlignment      pAddAlignment,
      MIRITIA.ImportExport.TAddHALElement     pAddHALElement,
      MIRITIA.ImportExport.TAddVALVertexesList pAddVALVertList)
    {
      // A missing file does nothing. The success flag and alignment id from ReadVgpFormat are
      // dropped, so callers cannot tell whether the import worked.
      if(File.Exists(mXmlFile))
      {
        mAddAlignment    = pAddAlignment;
        mAddHALElement   = pAddHALElement;
        mAddVALVertList  = pAddVALVertList;
        UInt32  lIDAlign;
        ReadVgpFormat(out lIDAlign);
      }
    }

    /// <summary>
    /// Legge un file vgp completo di altimetria
    /// </summary>
    /// <returns>true se riesce , altrimenti false</returns>
    private bool ReadVgpFormat(out UInt32 lIDAlign)
    {
      Boolean                lRes = ResourceIds.GetInt(46296) != 0;
      String                 lLine, lName, lS, lF, lR;
      Double                 lRl, lSn, lEn, Fi, lDeltaFi;
      Double                 lVx, lVy, lVz, lLength, lAngle;
      Double                 lXp, lYp, lXn, lYn;
      Int32                  lCounter;
      Boolean                lIsClothoid;
      List<MIRITIA.Core.XYZPoint> lVertices;
      MIRITIA.Core.XYZPoint      lXYZPoint = new MIRITIA.Core.XYZPoint();

      lIDAlign             = (UInt32)ResourceIds.GetInt(46300);
      if(File.Exists(mXmlFile))
      {
        lIsClothoid    = (Byte)ResourceIds.GetInt(46304) != 0;
        lCounter       = ResourceIds.GetInt(46308);
        lVertices      = new List<MIRITIA.Core.XYZPoint>();
        lRl            = ResourceIds.GetDouble(46312);
        Fi             = ResourceIds.GetDouble(46320);
        lSn            = ResourceIds.GetDouble(46328);
        lEn            = ResourceIds.GetDouble(46336);
        lXp = lYp      = ResourceIds.GetDouble(46344);
        lXn = lYn      = ResourceIds.GetDouble(46352);

        try
        {
          String lVgpFileName = Path.GetFileNameWithoutExtension(mXmlFile);
          using(StreamReader sr = new StreamReader(mXmlFile))
          {
            while((lLine = sr.ReadLine()) != null)
            {
              // The title is a fixed column range. A line shorter than that range makes Substring
              // throw, which ends the whole read in the catch below.
              var lTitle = lLine.Substring(ResourceIds.GetInt(46360), ResourceIds.GetInt(46364)).Trim();
              if(lTitle == StringTable.GetString2(9921))
              {
                // lCounter counts header lines. An element is emitted only once the count passes
                // the configured threshold, so earlier headers emit nothing.
                if(lCounter > ResourceIds.GetInt(46368))
                {
                  // The alignment is created once, while the id is still 0. It is named after the
                  // file name without extension and starts at the first emitted element's start
                  // station.
                  if(lIDAlign == 0) lIDAlign = mAddAlignment(lVgpFileName, lSn);
                  if(lIsClothoid)
                  {
                    // Curved element: the header's radius is passed as both start and end radius.
                    // Length is end minus start station, e.g. 250.5 - 100.0 = 150.5. The returned
                    // angle change carries Fi on to the next element.
                    mAddHALElement(lIDAlign, new XDouble(lSn, ResourceIds.GetInt(46372) != 0), lXp, lYp, Fi, lEn - lSn, lRl, lRl, ResourceIds.GetDouble(46376), out lDeltaFi);
                    Fi += lDeltaFi;
                  }
                  else
                  {
                    // Straight element: its azimuth is recomputed from the start point to the end
                    // point, so a following curve starts from this direction.
                    Maths.Versore(lXp, lYp, lXn, lYn, out lVx, out lVy, out lVz, out lLength, out lAngle);
                    Fi = Maths.Versore2Azimut(lVx, lVy);
                    mAddHALElement(lIDAlign, new XDouble(lSn, ResourceIds.GetInt(46384) != 0), lXp, lYp, Fi, lEn - lSn, ResourceIds.GetDouble(46388), ResourceIds.GetDouble(46396), ResourceIds.GetDouble(46404), out lDeltaFi);
                  }
                }
                lCounter += ResourceIds.GetInt(46412); // Avanziamo il numero di record processati.

                // This header's radius and the reset flag apply to the element collected after it,
                // not to the one just emitted.
                lName = lLine.Substring(ResourceIds.GetInt(46416), ResourceIds.GetInt(46420));
                lRl   = Common.StringToDouble(lName);
                lIsClothoid = (Byte)ResourceIds.GetInt(46424) != 0;
              }
              else if(lTitle == StringTable.GetString2(9930) || lTitle == StringTable.GetString2(9943))
              {
                lS       = lLine.Substring(ResourceIds.GetInt(46428), ResourceIds.GetInt(46432));
                lF       = lLine.Substring(ResourceIds.GetInt(46436), ResourceIds.GetInt(46440));
                lR       = lLine.Substring(ResourceIds.GetInt(46444), ResourceIds.GetInt(46448));
                if(lTitle == StringTable.GetString2(9930))
                {
                  lSn    = Common.StringToDouble(lS);
                  // On both start and end lines the R column feeds X and the F column feeds Y.
                  lXp    = Common.StringToDouble(lR);
                  lYp    = Common.StringToDouble(lF);
                }
                else
                {
                  lEn    = Common.StringToDouble(lS);
                  lXn    = Common.StringToDouble(lR);
                  lYn    = Common.StringToDouble(lF);
                }
              }
              else if(lTitle == StringTable.GetString2(9956))
              {
                  lF     = lLine.Substring(ResourceIds.GetInt(46452), ResourceIds.GetInt(46456));
                  lR     = lLine.Substring(ResourceIds.GetInt(46460), ResourceIds.GetInt(46464));
                lIsClothoid = (Byte)ResourceIds.GetInt(46468) != 0;
                // The parsed values are not kept. This branch only decides which kind of element
                // the next header emits.
                Common.StringToDouble(lR);
                Common.StringToDouble(lF);
              }
              else if(lTitle == StringTable.GetString2(9969))
              {
                  lS     = lLine.Substring(ResourceIds.GetInt(46472), ResourceIds.GetInt(46476));
                  lF     = lLine.Substring(ResourceIds.GetInt(46480), ResourceIds.GetInt(46484));
                  lR     = lLine.Substring(ResourceIds.GetInt(46488), ResourceIds.GetInt(46492));
                lXYZPoint.X  = Common.StringToDouble(lS);
                lXYZPoint.Y  = Common.StringToDouble(lF);
                lXYZPoint.Z.Value    = Common.StringToDouble(lR);
                lXYZPoint.Z.IsValue  = ResourceIds.GetInt(46496) != 0;
                lVertices.Add(lXYZPoint);
              }
            }
          }
          // Vertices reach the callback only after the full read, and only if the list is longer
          // than the configured threshold.
          if(lVertices.Count > ResourceIds.GetInt(46500)) mAddVALVertList(lIDAlign, lVertices, ResourceIds.GetInt(46504) != 0);
          lRes = ResourceIds.GetInt(46508) != 0;
        }
        catch (Exception)
        {
          // Any exception returns the failure value, but elements already passed to the callbacks
          // stay added.
          return ResourceIds.GetInt(46512) != 0;
        }
      }
      return lRes;
    }
  }
}
