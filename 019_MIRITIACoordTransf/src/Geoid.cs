/*
 * Computes the geoid height N for a point using one of four back ends, chosen once in the
 * constructor: an Italian grid set, a Romanian grid, a binary .ggm grid read with bilinear or
 * 16-point Overhauser interpolation, or a closed-form formula for Singapore. The constructor
 * stores the chosen routine in m_procCalcN. CalcN is the public entry: it can first convert
 * latitude/longitude to east/north through the CalcNEforGeoid delegate, then it calls that
 * routine. The .ggm reader keeps one FileStream and BinaryReader open for the object's lifetime
 * and seeks to fixed-size records on each query, so Dispose must be called to release the file.
 * Static helpers report and list the geoid names found under the GEOIDS folder.
 */
using MIRITIA.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace MIRITIA.CoordTransf
{
    public class Geoid : IDisposable
    {
        #region geoide Romania
        /// <summary>
        /// The constructor compares the upper-cased geoid name against this value, and
        /// GetGeoidsList adds it verbatim, so it keeps its extension; the file itself sits inside
        /// the GEOIDS folder.
        /// </summary>
        private const string GEOID_ROMANIA = "EGG97_QGRJ.GRD";
        /// <summary>
        /// Once the .ggm file of this name has been opened, this name switches the object to the
        /// Singapore formula and forces east/north input.
        /// </summary>
        private const string GEOID_SINGAPORE_FORMULA = "SGEOID09-FORMULA";
        #endregion

        #region константы
        // Внутри папки приложения определены папки для разных файлов:
        public const string GEOID_PATH = "GEOIDS" + "/";
        /// <summary>
        /// Appended to a geoid name to build the grid file path; GetGeoidsList strips it again when
        /// listing.
        /// </summary>
        public const string GEOID_FILEEXT = ".ggm";
        #endregion

        private bool disposed = false;

        /// <summary>
        /// Stays open between calls, and each CalcN on a .ggm grid seeks in it; null means no grid
        /// file is open, which is what Active reports for the file-based modes.
        /// </summary>
        private FileStream fs;
        private BinaryReader br;

        /// <summary>
        /// Chosen once in the constructor; every CalcN call ends in this routine, which receives
        /// (lat, lon) or (north, east) depending on EnterEastNorth.
        /// </summary>
        private ProcCalcN m_procCalcN;
        /// <summary>
        /// Optional converter from latitude/longitude to east/north; when it is set and east/north
        /// input is required, CalcN replaces the caller's dNorth and dEast with its output.
        /// </summary>
        public TProcCalculateNE CalcNEforGeoid;

        #region Геоид Румынии
        private RomanianGeoid vRomanianGeoid;
        #endregion

        /// <summary>
        /// Filled by ReadHeader: grid extent, spacing, node counts, row order, and the flags that
        /// select the interpolation and the input kind.
        /// </summary>
        private GeoidHeader rHeader;
        public string GeoidFileName;

        private TGrigliatiITA m_GrigliatiITA;
        /// <summary>
        /// True when the Italian grid set is selected; no .ggm file is then opened, and Active
        /// still reports true.
        /// </summary>
        private bool m_UseGrigliatiITA;

        #region Учёт высоты геоида
        /// <summary>
        /// Cache for CalcNOverhauserSplines holding the record numbers of the 4x4 neighbourhood,
        /// with index 5 as the base node; setting index 5 to -1 forces a reread on the next call.
        /// </summary>
        private int[] record_number = new int[16];
        /// <summary>
        /// Values read for those 16 records, stored as float and reused while the point stays in
        /// the same grid cell.
        /// </summary>
        private float[] record_value = new float[16];
        #endregion

        public Geoid(string sMainPath, string sGeoid)
        {
            // Selection order matters: the Italian grid set wins, then the Romanian file name, and
            // only after both fail is a .ggm file opened.
            m_UseGrigliatiITA = TGrigliatiITA.ChekUseGrigliatiITA(sMainPath, sGeoid);
            if (m_UseGrigliatiITA == true)
            {
                if (m_GrigliatiITA != null)
                {
                    m_GrigliatiITA.Clear();
                }
                else
                {
                    m_GrigliatiITA = new TGrigliatiITA(sMainPath);
                }
                m_procCalcN = CalcNGrigliatiITA;
                return;
            }
            if (vRomanianGeoid != null)
            {
                vRomanianGeoid.Dispose();
                vRomanianGeoid = null;
            }
            if (sGeoid.ToUpper() == GEOID_ROMANIA)
            {
                // Геоид Румынии
                vRomanianGeoid = new RomanianGeoid(sMainPath);
                m_procCalcN = CalcNRomania;
                return;
            }
            rHeader.Description = new char[41];
            rHeader.Dummy = new byte[67];
            
            GeoidFileName = sGeoid;
            // Joins the main path and the GEOIDS folder with Path.Combine, then appends the name
            // and the .ggm extension, giving GEOIDS/NAME.ggm under the main path.
            string sFile = Path.Combine(sMainPath, GEOID_PATH) + sGeoid + GEOID_FILEEXT;
            // If the file is missing or its header cannot be read, fs stays null and Active
            // returns false, although a routine is still chosen below.
            OpenFile(sFile);
            if (rHeader.UseOverhauserSplines == true)
            {
                m_procCalcN = CalcNOverhauserSplines;
            }
            else
            {
                m_procCalcN = CalcNStandard;
            }

            // Must run after OpenFile, because ReadHeader overwrites EnterEastNorth; this forces
            // east/north input and replaces the grid routine with the formula, whatever the header
            // says.
            if (sGeoid.ToUpper() == GEOID_SINGAPORE_FORMULA)
            {
                rHeader.EnterEastNorth = true;
                m_procCalcN = CalcNGeoidSingapore;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// CloseFile also disposes the Romanian geoid; when called from the finalizer (disposing
        /// false), nothing is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    CloseFile();
                }
            }
            this.disposed = true;
        }
        ~Geoid()      // finalizer
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// True for the Romanian and Italian modes without any file; for .ggm grids and the
        /// Singapore formula, true only if the file opened and its header was read.
        /// </summary>
        public bool Active() //geoid file
        {
            if (vRomanianGeoid != null)
            {
                return true;
            }
            if (m_UseGrigliatiITA == true)
            {
                return true;
            }
            return fs != null;
        }

        /// <summary>
        /// Header flag set by ReadHeader from the .ggm file; the Romanian and Italian modes read no
        /// header.
        /// </summary>
        public Boolean NToRefEllipsoid
        {
            get
            {
                return rHeader.DeltaToRefEllipsoid;
            }
        }

        /// <summary>
        /// True when CalcN must pass east/north instead of latitude/longitude to the routine;
        /// always true for the Singapore formula.
        /// </summary>
        public Boolean EnterEastNorth
        {
            get
            {
                return rHeader.EnterEastNorth;
            }
        }

        /// <summary>
        /// Открытие файла географического геоида
        /// </summary>
        /// <param name="sFile">файл</param>
        private void OpenFile(string sFile)
        {
            // A missing file is not treated as an error: the name is cleared and fs stays null,
            // which Active then reports.
            if (File.Exists(sFile))
            {
                try
                {
                    fs = new FileStream(sFile, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    // A header that cannot be read closes the file again, so no half-open reader
                    // is left behind.
                    if (!ReadHeader())
                        CloseFile();
                }
                catch
                {
                    CloseFile();
                }
            }
            else
            {
                GeoidFileName = "";
            }
        }
        /// <summary>
        /// Закрытие файла географического геоида
        /// </summary>
        private void CloseFile()
        {
            // Each member is set to null after closing, so a second call does nothing more.
            if (br != null)
            {
                br.Close();
                br = null;
            }
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
            if (vRomanianGeoid != null)
            {
                vRomanianGeoid.Dispose();
                vRomanianGeoid = null;
            }
        }
        /// <summary>
        /// Считывает с файла географического геоида необходимые параметры
        /// </summary>
        /// <returns>Успешно считаны параметры или нет</returns>
        private bool ReadHeader()
        {
            Boolean bRetVal = false;
            try
            {
                // Reads the fixed header field by field in this exact order, and any read past the
                // end turns into false. The first 40 bytes are skipped, and the grid records start
                // at HeaderSize bytes from the file start.
                br.ReadBytes(40);
                rHeader.HeaderSize = br.ReadInt32();
                rHeader.Version = br.ReadInt16();
                rHeader.GridLonSize = br.ReadDouble();
                rHeader.GridLatSize = br.ReadDouble();
                rHeader.GridLonCount = br.ReadInt32();
                rHeader.GridLatCount = br.ReadInt32();
                rHeader.MinLon = br.ReadDouble();
                rHeader.MinLat = br.ReadDouble();
                rHeader.MaxLon = br.ReadDouble();
                rHeader.MaxLat = br.ReadDouble();
                rHeader.UseOverhauserSplines = br.ReadBoolean();
                rHeader.bMaxLatOnTop = br.ReadBoolean();
                rHeader.Units = br.ReadInt16();
                // Each of these flags is stored as one character and counts as set when it is the
                // digit '1' or the raw value 1.
                Char temp = br.ReadChar();
                rHeader.EnterEastNorth = (temp == '1') || (temp == 1);
                temp = br.ReadChar();
                rHeader.DeltaToRefEllipsoid = (temp == '1') || (temp == 1);
                // Trailing header padding, not used.
                br.ReadBytes(64);
                bRetVal = true;
            }
            catch
            {
                bRetVal = false;
            }

            return bRetVal;
        }
        /// <summary>
        /// Расчет высоты геоида - geoide height -N - для данных координат
        /// </summary>
        /// <param name="dLat">широта</param>
        /// <param name="dLon">долгота</param>
        /// <param name="dN">высота геоида для данных координат</param>
        /// <returns>Успешен ли расчет</returns>
        public Boolean CalcN(double dLat, double dLon, double dNorth, double dEast, out double dN)
        {
            dN = 0;
            // With east/north input and a converter set, the caller's dNorth and dEast are ignored
            // and recomputed from latitude/longitude; a failed conversion returns false with dN 0.
            // Without a converter, the caller's dNorth and dEast are used as given. In every other
            // case, latitude and longitude go to the routine.
            if (rHeader.EnterEastNorth == true)
            {
                if (CalcNEforGeoid != null)
                {
                    Boolean bRetVal = CalcNEforGeoid(dLat, dLon, 0, out dEast, out dNorth, out double dH);
                    if (bRetVal == true)
                    {
                        // North goes into the routine's latitude slot and east into its longitude
                        // slot.
                        return m_procCalcN(dNorth, dEast, out dN);
                    }
                    dN = 0;
                    return false;
                }
                return m_procCalcN(dNorth, dEast, out dN);
            }
            return m_procCalcN(dLat, dLon, out dN);
        }
        /// <summary>
        /// Расчитывает поправку высоты геоида как среднеквадратичную интерполяцию по четырем точкам для определенной широты и долготы
        /// при чем поправки считаются по широте и долготе 0.25 минуты
        /// </summary>
        /// <param name="dLat">Широта</param>
        /// <param name="dLon">Долгота</param>
        /// <param name="dN">посчитаная высота геоида для данной широты и долготы</param>
        /// <returns>истину если  присутствует высота геоида для данной широты долготы</returns>
        private Boolean CalcNGrigliatiITA(double dLat, double dLon, out double dN)
        {
            // Defers entirely to the Italian grid set, which decides both the value and the
            // success flag.
            dN = 0;
            return m_GrigliatiITA.CalcNFindGrigliato(dLat, dLon, out dN);
        }

        /// <summary>
        /// Стандартный для Geographic, расчитывает поправку высоты геоида как среднеквадратичную интерполяцию по четырем точкам для 
        /// определенной широты и долготы
        /// </summary>
        /// <param name="dLat">Широта</param>
        /// <param name="dLon">Долгота</param>
        /// <param name="dN"></param>
        /// <returns>посчитаная высота геоида для данной широты и долготы</returns>
        private Boolean CalcNStandard(double dLat, double dLon, out double dN)
        {
            // Bilinear interpolation between the four nodes around the point. Returns false when
            // no file is open, when the point lies outside the header extent, or when any of the
            // four nodes is flagged missing.
            Boolean bRetVal = false;
            dN = 0;
            // Usage of a romanian geoid
            if (vRomanianGeoid != null)
            {
                bRetVal = vRomanianGeoid.CalculateN(dLat, dLon, out dN);
            }
            else
            {
                if ((br != null) && (dLat >= rHeader.MinLat) && (dLat <= rHeader.MaxLat) && (dLon >= rHeader.MinLon) && (dLon <= rHeader.MaxLon))
                {
                    double latval;
                    int latnum;
                    if (rHeader.bMaxLatOnTop == true)
                    {
                        // Rows are stored from MaxLat downward here, so the row index counts down
                        // from MaxLat and latval is that row's latitude.
                        latnum = (int)(Math.Abs(dLat - rHeader.MaxLat) / rHeader.GridLatSize);
                        latnum = Math.Min(latnum, rHeader.GridLatCount - 2);
                        latval = rHeader.MaxLat - latnum * rHeader.GridLatSize;
                    }
                    else
                    {
                        // Clamping to GridLatCount-2 keeps row latnum+1 inside the grid when the
                        // point lies on the last row. Example: MinLat 40, GridLatSize 0.5,
                        // GridLatCount 10, dLat 41.3 gives latnum 2 and latval 41.0; dLat 44.5
                        // gives 9, which is clamped to 8.
                        latnum = (int)(Math.Abs(dLat - rHeader.MinLat) / rHeader.GridLatSize);
                        latnum = Math.Min(latnum, rHeader.GridLatCount - 2);
                        latval = rHeader.MinLat + latnum * rHeader.GridLatSize;
                    }

                    int lonnum;
                    // The same clamp applies to columns, so the record at lonnum+1 always exists.
                    lonnum = (int)((dLon - rHeader.MinLon) / rHeader.GridLonSize);
                    lonnum = Math.Min(lonnum, rHeader.GridLonCount - 2);
                    double lonval = rHeader.MinLon + lonnum * rHeader.GridLonSize;

                    // Each record is 9 bytes (a validity flag, then a double), laid out row by
                    // row; the two reads take nodes lonnum and lonnum+1 of the same row.
                    fs.Seek(rHeader.HeaderSize + (lonnum + latnum * rHeader.GridLonCount) * 9, SeekOrigin.Begin);
                    XDouble v00;
                    v00.IsValue = br.ReadBoolean();
                    v00.Value = br.ReadDouble();
                    XDouble v10;
                    v10.IsValue = br.ReadBoolean();
                    v10.Value = br.ReadDouble();

                    if ((v00.IsValue == true) && (v10.IsValue == true))
                    {
                        // Row latnum+1 is read only when both nodes of the first row are valid.
                        fs.Seek(rHeader.HeaderSize + (lonnum + (latnum + 1) * rHeader.GridLonCount) * 9, SeekOrigin.Begin); 
                        XDouble v01;
                        v01.IsValue = br.ReadBoolean();
                        v01.Value = br.ReadDouble();
                        XDouble v11;
                        v11.IsValue = br.ReadBoolean();
                        v11.Value = br.ReadDouble();
                        if ((v01.IsValue == true) && (v11.IsValue == true))
                        {
                            // Interpolates along longitude within each row, then along latitude
                            // between the two rows. Example: lonval 10, GridLonSize 0.5, dLon
                            // 10.25, v00 30, v10 32 gives cscV1 31.
                            double cscV1 = (dLon - lonval) * (v10.Value - v00.Value) / rHeader.GridLonSize + v00.Value;
                            double cscV2 = (dLon - lonval) * (v11.Value - v01.Value) / rHeader.GridLonSize + v01.Value;
                            if (rHeader.bMaxLatOnTop == false)
                            {
                                dN = (cscV2 - cscV1) * (dLat - latval) / rHeader.GridLatSize + cscV1;
                            }
                            else
                            {
                                // When rows run from the top, row latnum+1 lies further south, so
                                // the fraction is measured downward from latval.
                                dN = (cscV2 - cscV1) * (latval - dLat) / rHeader.GridLatSize + cscV1;
                            }
                            bRetVal = true;
                        }
                    }
                }
            }
            return bRetVal;
        }
        /// <summary>
        /// Расчет поправок для высоты геоида с помошью bicubic (квадратичной) интерпполяции либо используя 16 точек around a location 
        /// </summary>
        /// <param name="dLat">lat</param>
        /// <param name="dLon">long</param>
        /// <param name="dN">посчитаная высота геоида для данной широты и долготы</param>
        /// <returns>истину если есть высота геоида для данной широты долготы</returns>
        private Boolean CalcNOverhauserSplines(double dLat, double dLon, out double dN)
        {
            // Catmull-Rom (Overhauser) interpolation over the 4x4 nodes around the point. Points
            // within one grid step of any edge return false, because their neighbourhood would
            // leave the grid.
            dN = 0;
            ///////////////////////////////////////////
            // Using 16 points around a location
            ///////////////////////////////////////////
            if ((dLon <= rHeader.MinLon + rHeader.GridLonSize) || (dLon >= rHeader.MaxLon - rHeader.GridLonSize) ||
                (dLat <= rHeader.MinLat + rHeader.GridLatSize) || (dLat >= rHeader.MaxLat - rHeader.GridLatSize))
            {
                return false;
            }


            Boolean bRetVal = true;
            // вычисляем смещение долготы и широты
            double dLon1 = (dLon - rHeader.MinLon) / rHeader.GridLonSize - Math.Floor((dLon - rHeader.MinLon) / rHeader.GridLonSize);
            // Position inside the cell: dLon1 is measured from the west column, and dLat1 from the
            // next row to the north, so dLat1 = 1 means the point is on the base row. The base
            // record is the column index plus the row index (counted from MinLat) times the nodes
            // per row.
            double dLat1 = 1.0 - ((dLat - rHeader.MinLat) / rHeader.GridLatSize - Math.Floor((dLat - rHeader.MinLat) / rHeader.GridLatSize));
            // вычисляем номер 
            int nrec0 = (int)((dLon - rHeader.MinLon) / rHeader.GridLonSize + Math.Floor((dLat - rHeader.MinLat) /
                rHeader.GridLatSize) * rHeader.GridLonCount);

            // The 16 values are reread only when the point has moved to another cell; within the
            // same cell the cached values are reused.
            if (nrec0 != record_number[5])
            {
                record_number[5] = (int)((dLon - rHeader.MinLon) / rHeader.GridLonSize + Math.Floor((dLat - rHeader.MinLat) /
                    rHeader.GridLatSize) * rHeader.GridLonCount);
                // The neighbourhood covers rows base-1 through base+2 and columns -1 through +2,
                // giving indices 0-3, 4-7, 8-11 and 12-15 from south to north.
                record_number[0] = (record_number[5] - rHeader.GridLonCount) - 1;
                record_number[1] = (record_number[5] - rHeader.GridLonCount);
                record_number[2] = (record_number[5] - rHeader.GridLonCount) + 1;
                record_number[3] = (record_number[5] - rHeader.GridLonCount) + 2;

                record_number[4] = (record_number[5]) - 1;
                record_number[6] = (record_number[5]) + 1;
                record_number[7] = (record_number[5]) + 2;

                record_number[8] = (record_number[5] + rHeader.GridLonCount) - 1;
                record_number[9] = (record_number[5] + rHeader.GridLonCount);
                record_number[10] = (record_number[5] + rHeader.GridLonCount) + 1;
                record_number[11] = (record_number[5] + rHeader.GridLonCount) + 2;

                record_number[12] = (record_number[5] + 2 * rHeader.GridLonCount) - 1;
                record_number[13] = (record_number[5] + 2 * rHeader.GridLonCount);
                record_number[14] = (record_number[5] + 2 * rHeader.GridLonCount) + 1;
                record_number[15] = (record_number[5] + 2 * rHeader.GridLonCount) + 2;
                for (int i = 0; i < 16; i++)
                {
                    // Records are 9 bytes (flag, double) after HeaderSize. An invalid node stops
                    // the reading, marks failure and clears the cache key, so a later call
                    // rereads.
                    fs.Seek(rHeader.HeaderSize + record_number[i] * 9, SeekOrigin.Begin);
                    Boolean boolval = br.ReadBoolean();
                    record_value[i] = (float)br.ReadDouble();
                    if (!boolval)
                    {
                        bRetVal = false;
                        record_number[5] = -1;
                        break;
                    }
                }
            }
            if (bRetVal)
            {
                double[] bxCubic = new double[4];
                double[] byCubic = new double[4];
                // Catmull-Rom basis weights, which sum to 1; for example, dLon1 0.5 gives -0.0625,
                // 0.5625, 0.5625, -0.0625, and dLon1 0 gives 0, 1, 0, 0.
                bxCubic[0] = -0.5 * dLon1 + dLon1 * dLon1 - 0.5 * dLon1 * dLon1 * dLon1;
                bxCubic[1] = 1.0 - 2.5 * dLon1 * dLon1 + 1.5 * dLon1 * dLon1 * dLon1;
                bxCubic[2] = 0.5 * dLon1 + 2.0 * dLon1 * dLon1 - 1.5 * dLon1 * dLon1 * dLon1;
                bxCubic[3] = -0.5 * dLon1 * dLon1 + 0.5 * dLon1 * dLon1 * dLon1;

                // Because dLat1 is measured from the north, byCubic[0] weights the northernmost
                // row and byCubic[3] the southern one.
                byCubic[0] = -0.5 * dLat1 + dLat1 * dLat1 - 0.5 * dLat1 * dLat1 * dLat1;
                byCubic[1] = 1.0 - 2.5 * dLat1 * dLat1 + 1.5 * dLat1 * dLat1 * dLat1;
                byCubic[2] = 0.5 * dLat1 + 2.0 * dLat1 * dLat1 - 1.5 * dLat1 * dLat1 * dLat1;
                byCubic[3] = -0.5 * dLat1 * dLat1 + 0.5 * dLat1 * dLat1 * dLat1;

                double[] bxbyCubic = new double[16];
                // Each product is stored at the index of the node it weights (row times 4 plus
                // column), matching record_value.
                bxbyCubic[12] = bxCubic[0] * byCubic[0];
                bxbyCubic[8]  = bxCubic[0] * byCubic[1];
                bxbyCubic[4]  = bxCubic[0] * byCubic[2];
                bxbyCubic[0]  = bxCubic[0] * byCubic[3];
                bxbyCubic[13] = bxCubic[1] * byCubic[0];
                bxbyCubic[9]  = bxCubic[1] * byCubic[1];
                bxbyCubic[5]  = bxCubic[1] * byCubic[2];
                bxbyCubic[1]  = bxCubic[1] * byCubic[3];
                bxbyCubic[14] = bxCubic[2] * byCubic[0];
                bxbyCubic[10] = bxCubic[2] * byCubic[1];
                bxbyCubic[6]  = bxCubic[2] * byCubic[2];
                bxbyCubic[2]  = bxCubic[2] * byCubic[3];
                bxbyCubic[15] = bxCubic[3] * byCubic[0];
                bxbyCubic[11] = bxCubic[3] * byCubic[1];
                bxbyCubic[7]  = bxCubic[3] * byCubic[2];
                bxbyCubic[3]  = bxCubic[3] * byCubic[3];

                dN = 0.0;
                for (int i = 0; i < 16; i++)
                {
                    dN = dN + bxbyCubic[i] * record_value[i];
                }                
            }
            return bRetVal;
        }
        /// <summary>
        /// Расчет поправок для высоты геоида только отдельно для Румынии
        /// </summary>
        /// <param name="dLat">lat</param>
        /// <param name="dLon">long</param>
        /// <param name="dN">посчитаная высота геоида для данной широты и долготы</param>
        /// <returns>истину если есть высота геоида для данной широты долготы</returns>
        private Boolean CalcNRomania(double dLat, double dLon, out double dN)
        {
            // Takes latitude and longitude directly; this routine is chosen only right after
            // vRomanianGeoid has been created.
            return vRomanianGeoid.CalculateN(dLat, dLon, out dN);
        }
        /// <summary>
        /// Рачитает высоту геоида по формуле (first order approximation formula for model types B) по координатам NEZ для Сингапура
        /// </summary>
        /// <param name="dNorth">N</param>
        /// <param name="dEast">E</param>
        /// <param name="dN">высота геоида</param>
        /// <returns>всегда истину</returns>
        private Boolean CalcNGeoidSingapore(double dNorth, double dEast, out double dN)
        {
            // Evaluates a fixed polynomial in scaled northing and easting; no extent is checked,
            // so it succeeds for any input.
            double N = (dNorth - 25542.573) / 24037.684;  // Northing in ln-SVY21
            double E = (dEast - 4813.123) / 43462.405;   // Easting in ln-SVY21
            var pow1 = Math.Pow(N, 2);
            var pow2 = Math.Pow(E, 2);
            var pow3 = Math.Pow(E, 6);
            dN = 8.94184 + 2.08529 * E - 0.16502 * N - 0.661429 * pow2 - 0.139884 * pow1 + 0.232462 * pow3;
            return true;
        }

        /// <summary>
        /// Joins sMainPath and the folder by plain concatenation, so sMainPath must end with a
        /// separator; only .ggm files count here, not the Italian or Romanian sets.
        /// </summary>
        public static bool CheckGeoidsAvailable(string sMainPath)
        {
            string sPath = sMainPath + GEOID_PATH;
            if (Directory.Exists(sPath))
            {
                DirectoryInfo dirinfo = new DirectoryInfo(sPath);
                FileInfo[] info = dirinfo.GetFiles("*" + GEOID_FILEEXT);
                return info.Length > 0;
            }
            return false;
        }

        /// <summary>
        /// Appends entries in this order: GRIGLIATI when the Italian set exists, each .ggm name
        /// upper-cased without its extension, then the Romanian file name with its extension. These
        /// are the forms the constructor recognises. Nothing is added when the GEOIDS folder is
        /// missing, and the list is not cleared first.
        /// </summary>
        public static void GetGeoidsList(string sMainPath, List<string> lst)
        {
            string sPath = Path.Combine(sMainPath, GEOID_PATH);
            if (Directory.Exists(sPath))
            {
                // специальный для Италии
                if (TGrigliatiITA.ExistGrigliatiITA(sMainPath) == true)
                {
                    lst.Add("GRIGLIATI");
                }
                DirectoryInfo dirinfo = new DirectoryInfo(sPath);
                FileInfo[] info = dirinfo.GetFiles("*" + GEOID_FILEEXT);
                foreach (FileInfo finfo in info)
                {
                    lst.Add(Path.GetFileNameWithoutExtension(finfo.FullName).ToUpper());
                }
                // специальный для Румынии
                if (File.Exists(sPath + GEOID_ROMANIA))
                {
                    lst.Add(GEOID_ROMANIA);
                }
            }
        }
    }
}
