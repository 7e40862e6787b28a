using System;
using System.Collections.Generic;
using MIRITIA.CoordTransf;
using System.IO;
using MIRITIA.Core;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Holds one loaded geoid grid file: a main matrix and, for the GKx sheet layout, an ETRF2000
    /// matrix, each with the origin, step and size needed to build an interpolation header.
    /// TGrigliatiITA writes these public fields while parsing, then calls SetHeadr (and
    /// ETRF2000_SetHeadr) before any lookup.
    /// </summary>
    public class TGrigliatoITA
    {
        public String FileName;
        public TFileType FileType;
        public TFileGrigliatoType FileGridType;
        /// <summary>
        /// 1-based line number in the file where the first matrix value sits; the loaders compare
        /// it with their running line counter, which starts at 1, so the 0 left by Reset never
        /// matches.
        /// </summary>
        public int GeoidRowIdx;
        public int MatrixRows;
        public int MatrixCols;
        /// <summary>
        /// 1-based line numbers of the origin latitude and longitude, which are read in degrees.
        /// </summary>
        public int OriginLatRowIdx;
        public int OriginLongRowIdx;
        /// <summary>
        /// Row-major values, MatrixCols per row; SetHeadr marks row 0 as the northern edge.
        /// </summary>
        public Double[] GeoidMatrix;
        public Double OriginLat;
        public Double OriginLong;
        public Double StepLatitude;
        public Double StepLongitude;
        public int ETRF2000_GeoidRowIdx;
        public int ETRF2000_MatrixRows;
        public int ETRF2000_MatrixCols;
        public int ETRF2000_OriginLatRowIdx;
        public int ETRF2000_OriginLongRowIdx;
        /// <summary>
        /// Same row-major layout, but ETRF2000_SetHeadr marks row 0 as the southern edge.
        /// </summary>
        public Double[] ETRF2000_GeoidMatrix;
        public Double ETRF2000_OriginLat;
        public Double ETRF2000_OriginLong;
        public Double ETRF2000_StepLatitude;
        public Double ETRF2000_StepLongitude;
        public bool IsLoaded;
        /// <summary>
        /// Bounds in radians built by SetHeadr; CalcNGrigliato_2005 reads only this header, so it
        /// must be rebuilt after each file's origin is parsed.
        /// </summary>
        private GeoidHeader rHeader;
        private GeoidHeader ETRF2000_rHeader;

        /// <summary>
        /// Defaults to the GR IGM95 layout and not loaded; the matrices stay null until Reset or
        /// SetGridRowsParameter allocates them.
        /// </summary>
        public TGrigliatoITA()
        {
            FileType = TFileType.GRx;
            FileGridType = TFileGrigliatoType.GRxIGM95;
            IsLoaded = false;
        }

        /// <summary>
        /// Empties both matrices and zeroes all sizes, line numbers and origins, but restores the
        /// main grid step to its fixed default instead of zero. The ETRF2000 steps become zero, and
        /// only the GKx sheet layout sets them again. FileType, FileGridType, FileName, IsLoaded
        /// and the built headers are left untouched.
        /// </summary>
        public void Reset()
        {
            GeoidMatrix = new Double[0];
            GeoidRowIdx = 0;
            MatrixRows = 0;
            MatrixCols = 0;
            OriginLatRowIdx = 0;
            OriginLongRowIdx = 0;
            OriginLat = 0.0;
            OriginLong = 0.0;
            // The main step is the same in both directions and is never read from the file.
            StepLatitude = 0.0005817764173314432;
            StepLongitude = StepLatitude;

            ETRF2000_GeoidMatrix = new Double[0];
            ETRF2000_GeoidRowIdx = 0;
            ETRF2000_MatrixRows = 0;
            ETRF2000_MatrixCols = 0;
            ETRF2000_OriginLatRowIdx = 0;
            ETRF2000_OriginLongRowIdx = 0;
            ETRF2000_OriginLat = 0.0;
            ETRF2000_OriginLong = 0.0;
            ETRF2000_StepLatitude = 0.0;
            ETRF2000_StepLongitude = 0.0;
        }

        /// <summary>
        /// Returns the main-grid value at the point; for GKx files, when the main grid covers it,
        /// the ETRF2000 value is added if that grid covers it too. The result is true whenever the
        /// main grid covers the point, even when the ETRF2000 lookup fails and nothing is added.
        /// Coordinates must be in radians, since the headers are.
        /// </summary>
        public bool CalcNGrigliato(Double dLat, Double dLon, out Double dN)
        {
            dN = 0.0;
            bool bFind = CalcNGrigliato_2005(dLat, dLon, out dN);
            if (this.FileType == TFileType.GKx)
            {
                if (bFind == true)
                {
                    Double z = 0.0;
                    if (InterpolateETRF2000(dLat, dLon, out z))
                        dN += z;
                }
            }
            return bFind;
        }

        /// <summary>
        /// Builds the main header from the parsed fields: origin degrees go to radians, while the
        /// steps are added as they are, so they count as radians. With 8 rows, MaxLat = MinLat + 7
        /// × StepLatitude. Must run after the origin and MatrixRows/MatrixCols are set.
        /// </summary>
        public void SetHeadr()
        {
            Double dStartLat = this.OriginLat * Math.PI / 180.0;
            Double dStopLat = 0.0;
            Double dStartLon = this.OriginLong * Math.PI / 180.0;
            Double dStopLon = 0.0;

            dStopLat = dStartLat + this.StepLatitude * (this.MatrixRows - 1);
            dStopLon = dStartLon + this.StepLongitude * (this.MatrixCols - 1);

            // Normalize
            if (dStartLon > Math.PI) dStartLon -= 2 * Math.PI;
            // Each longitude bound past π is shifted by 2π into the −π..π range; for example an
            // origin of 350° becomes −10°.
            if (dStopLon > Math.PI) dStopLon -= 2 * Math.PI;


            rHeader.GridLonSize = this.StepLongitude;
            rHeader.GridLatSize = this.StepLatitude;
            rHeader.GridLonCount = this.MatrixCols;
            rHeader.GridLatCount = this.MatrixRows;
            rHeader.MinLat = dStartLat;
            rHeader.MinLon = dStartLon;
            rHeader.MaxLat = dStopLat;
            rHeader.MaxLon = dStopLon;
            // True tells CalcNGrigliato_2005 that matrix row 0 lies at MaxLat and rows run
            // southward.
            rHeader.bMaxLatOnTop = true;
        }

        /// <summary>
        /// Same as SetHeadr for the ETRF2000 fields, but row 0 lies at MinLat and rows run
        /// northward. Only the GKx sheet layout gives these fields nonzero sizes and steps.
        /// </summary>
        public void ETRF2000_SetHeadr()
        {
            Double dStartLat = this.ETRF2000_OriginLat * Math.PI / 180.0;
            Double dStopLat = 0.0;
            Double dStartLon = this.ETRF2000_OriginLong * Math.PI / 180.0;
            Double dStopLon = 0.0;

            dStopLat = dStartLat + this.ETRF2000_StepLatitude * (this.ETRF2000_MatrixRows - 1);
            dStopLon = dStartLon + this.ETRF2000_StepLongitude * (this.ETRF2000_MatrixCols - 1);

            //// Normalize
            if (dStartLon > Math.PI) dStartLon -= 2 * Math.PI;
            if (dStopLon > Math.PI) dStopLon -= 2 * Math.PI;

            ETRF2000_rHeader.GridLonSize = this.ETRF2000_StepLongitude;
            ETRF2000_rHeader.GridLatSize = this.ETRF2000_StepLatitude;
            ETRF2000_rHeader.GridLonCount = this.ETRF2000_MatrixCols;
            ETRF2000_rHeader.GridLatCount = this.ETRF2000_MatrixRows;
            ETRF2000_rHeader.MinLat = dStartLat;
            ETRF2000_rHeader.MinLon = dStartLon;
            ETRF2000_rHeader.MaxLat = dStopLat;
            ETRF2000_rHeader.MaxLon = dStopLon;
            ETRF2000_rHeader.bMaxLatOnTop = false;
        }

        /// <summary>
        /// Bilinear interpolation in the main matrix around the point; returns false with dN 0 when
        /// the point is outside the header bounds.
        /// </summary>
        private Boolean CalcNGrigliato_2005(Double dLat, Double dLon, out Double dN)
        {
            Boolean bDataFound = false;
            dN = 0.0;
            if (dLat >= rHeader.MinLat && dLat <= rHeader.MaxLat &&
                    dLon >= rHeader.MinLon && dLon <= rHeader.MaxLon)
            {
                int index, index_lat;
                Double dLatGrid;
                if (rHeader.bMaxLatOnTop)
                {
                    // Row counted down from MaxLat: with MaxLat M, step s and dLat = M − 2.25 s,
                    // index_lat is 2 and dLatGrid, that row's latitude, is M − 2 s.
                    index_lat = (int)(Math.Abs(dLat - rHeader.MaxLat) / rHeader.GridLatSize);
                    dLatGrid = rHeader.MaxLat - (index_lat * rHeader.GridLatSize);
                }
                else
                {
                    index_lat = (int)(Math.Abs(dLat - rHeader.MinLat) / rHeader.GridLatSize);
                    dLatGrid = rHeader.MinLat + (index_lat * rHeader.GridLatSize);
                }
                // Truncation picks the grid column at or west of the point; dLonGrid is that
                // column's longitude.
                int index_lon = (int)((dLon - rHeader.MinLon) / rHeader.GridLonSize);
                Double dLonGrid = rHeader.MinLon + (index_lon * rHeader.GridLonSize);
                // Row-major index of the first corner: with 10 columns, row 2 and column 3 give
                // 23; its east neighbour is 24 and the next row's corners are 33 and 34.
                index = index_lon + (index_lat * rHeader.GridLonCount);
                XDouble corr_N;
                corr_N.IsValue = true;
                corr_N.Value = this.GeoidMatrix[index];
                XDouble corr_N_pdlon;
                corr_N_pdlon.IsValue = true;
                corr_N_pdlon.Value = this.GeoidMatrix[index + 1];
                if (corr_N.IsValue &&
                    corr_N_pdlon.IsValue)
                {
                    // Corners of the next matrix row, one step farther from the edge where row 0
                    // lies.
                    index = index_lon + ((index_lat + 1) * rHeader.GridLonCount);
                    XDouble corr_N_pd;
                    corr_N_pd.IsValue = true;
                    corr_N_pd.Value = this.GeoidMatrix[index];
                    XDouble corr_N_pd_pdlon;
                    corr_N_pd_pdlon.IsValue = true;
                    corr_N_pd_pdlon.Value = this.GeoidMatrix[index + 1];
                    if (corr_N_pd.IsValue &&
                        corr_N_pd_pdlon.IsValue)
                    {
                        Double O1, O2;
                        // O1 and O2 interpolate along longitude within each of the two rows, by
                        // the fraction (dLon − dLonGrid) / step.
                        O1 = ((dLon - dLonGrid) * (corr_N_pdlon.Value - corr_N.Value) / rHeader.GridLonSize) + corr_N.Value;
                        O2 = ((dLon - dLonGrid) * (corr_N_pd_pdlon.Value - corr_N_pd.Value) / rHeader.GridLonSize) + corr_N_pd.Value;
                        // Blends O1 and O2 by the latitude fraction measured away from row
                        // index_lat; in the example above that fraction is 0.25, so dN = O1 + 0.25
                        // × (O2 − O1).
                        if (rHeader.bMaxLatOnTop == false)
                            dN = ((O2 - O1) * (dLat - dLatGrid) / rHeader.GridLatSize) + O1;
                        else
                            dN = ((O2 - O1) * (dLatGrid - dLat) / rHeader.GridLatSize) + O1;
                        bDataFound = true;
                    }
                }
            }
            return bDataFound;
        }
        /// <summary>
        /// Same bilinear scheme over the ETRF2000 matrix and header; the header's bMaxLatOnTop is
        /// false, so rows count up from MinLat and the fraction is (dLat − dLatGrid) / step.
        /// </summary>
        private Boolean InterpolateETRF2000(Double dLat, Double dLon, out Double dN)
        {
            Boolean bDataFound = false;
            dN = 0.0;
            if (dLat >= ETRF2000_rHeader.MinLat && dLat <= ETRF2000_rHeader.MaxLat &&
                    dLon >= ETRF2000_rHeader.MinLon && dLon <= ETRF2000_rHeader.MaxLon)
            {
                int index, index_lat;
                Double dLatGrid;
                if (ETRF2000_rHeader.bMaxLatOnTop)
                {
                    index_lat = (int)(Math.Abs(dLat - ETRF2000_rHeader.MaxLat) / ETRF2000_rHeader.GridLatSize);
                    dLatGrid = ETRF2000_rHeader.MaxLat - (index_lat * ETRF2000_rHeader.GridLatSize);
                }
                else
                {
                    index_lat = (int)(Math.Abs(dLat - ETRF2000_rHeader.MinLat) / ETRF2000_rHeader.GridLatSize);
                    dLatGrid = ETRF2000_rHeader.MinLat + (index_lat * ETRF2000_rHeader.GridLatSize);
                }
                int index_lon = (int)((dLon - ETRF2000_rHeader.MinLon) / ETRF2000_rHeader.GridLonSize);
                Double dLonGrid = ETRF2000_rHeader.MinLon + (index_lon * ETRF2000_rHeader.GridLonSize);
                // Same row-major indexing, using the ETRF2000 column count.
                index = index_lon + (index_lat * ETRF2000_rHeader.GridLonCount);
                XDouble corr_N;
                corr_N.IsValue = true;
                corr_N.Value = this.ETRF2000_GeoidMatrix[index];
                XDouble corr_N_pdlon;
                corr_N_pdlon.IsValue = true;
                corr_N_pdlon.Value = this.ETRF2000_GeoidMatrix[index + 1];
                if (corr_N.IsValue &&
                    corr_N_pdlon.IsValue)
                {
                    index = index_lon + ((index_lat + 1) * ETRF2000_rHeader.GridLonCount);
                    XDouble corr_N_pd;
                    corr_N_pd.IsValue = true;
                    corr_N_pd.Value = this.ETRF2000_GeoidMatrix[index];
                    XDouble corr_N_pd_pdlon;
                    corr_N_pd_pdlon.IsValue = true;
                    corr_N_pd_pdlon.Value = this.ETRF2000_GeoidMatrix[index + 1];
                    if (corr_N_pd.IsValue &&
                        corr_N_pd_pdlon.IsValue)
                    {
                        Double O1, O2;
                        O1 = ((dLon - dLonGrid) * (corr_N_pdlon.Value - corr_N.Value) / ETRF2000_rHeader.GridLonSize) + corr_N.Value;
                        O2 = ((dLon - dLonGrid) * (corr_N_pd_pdlon.Value - corr_N_pd.Value) / ETRF2000_rHeader.GridLonSize) + corr_N_pd.Value;
                        if (ETRF2000_rHeader.bMaxLatOnTop == false)
                            dN = ((O2 - O1) * (dLat - dLatGrid) / ETRF2000_rHeader.GridLatSize) + O1;
                        else
                            dN = ((O2 - O1) * (dLatGrid - dLat) / ETRF2000_rHeader.GridLatSize) + O1;
                        bDataFound = true;
                    }
                }
            }
            return bDataFound;
        }
    }

    /// <summary>
    /// Finds geoid grid files in the GEOIDS folder under the main path, loads them one at a time
    /// into a single reused TGrigliatoITA, and answers queries from it.
    /// </summary>
    public class TGrigliatiITA
    {

        /// <summary>
        /// ChekUseGrigliatiITA compares tags against this text ignoring case.
        /// </summary>
        public const String GRIGLIATI_TAGNAME = "GRIGLIATI";
        private String m_MainPath;
        private TGrigliatoITA m_GrigliatoTA;
        /// <summary>
        /// Bare file names from GEOIDS; while empty, the next query rescans the folder.
        /// </summary>
        private List<String> m_lstGrigliati;
        /// <summary>
        /// Loader chosen by SetLoadProc for the current file type and called with the full path.
        /// </summary>
        private TLoadDataFile m_ProcLoadData;

        /// <summary>
        /// Touches no disk until the first query.
        /// </summary>
        public TGrigliatiITA(String sMainPath)
        {
            m_MainPath = sMainPath;
            m_lstGrigliati = new List<string>();
            m_GrigliatoTA= new TGrigliatoITA();
        }

        /// <summary>
        /// Forgets the file list so the next CalcNFindGrigliato rescans the folder, and resets the
        /// shared grid's matrices and sizes.
        /// </summary>
        public void Clear()
        {
            m_lstGrigliati.Clear();
            m_GrigliatoTA.Reset();
        }

        /// <summary>
        /// Returns the geoid value for a point in radians. It tries the grid already loaded first;
        /// otherwise it reloads each listed file in list order and stops at the first whose grid
        /// covers the point, marking it loaded. If none covers it, it returns false with dN 0,
        /// leaving the last file's data in place with IsLoaded false. With no grid files the list
        /// stays empty, so every call rescans the folder.
        /// </summary>
        public Boolean CalcNFindGrigliato(Double dLat, Double dLon, out Double dN)
        {
            dN = 0.0;
            bool bFind = false;
            if (m_lstGrigliati.Count == 0)
                LoadGrigliatiITA();
            if (m_GrigliatoTA.IsLoaded)
                bFind = m_GrigliatoTA.CalcNGrigliato(dLat, dLon, out dN);
            if (bFind == false)
            {
                // basePath ends with a separator, so plain concatenation with the file name gives
                // the full path.
                String basePath = Path.Combine(m_MainPath, "GEOIDS/");
                foreach (String sGrigliato in m_lstGrigliati)
                {
                    // Reset before each attempt so no values from the previous file remain in the
                    // matrices.
                    m_GrigliatoTA.Reset();
                    m_GrigliatoTA.IsLoaded = false;
                    String sFullName = basePath + sGrigliato;
                    TFileType pFileType;
                    if (IsGrigliatiExtension(Path.GetExtension(sFullName), out pFileType))
                    {
                        // FileType must be set before loading, since GetFileGridType reads it to
                        // decode the first line.
                        m_GrigliatoTA.FileType = pFileType;
                        m_GrigliatoTA.FileName = sFullName;
                        SetLoadProc(pFileType);
                        // The loader fills m_GrigliatoTA directly and returns true only once the
                        // origin longitude line is reached and the headers are built.
                        if (m_ProcLoadData(sFullName) == true)
                        {
                            bFind = m_GrigliatoTA.CalcNGrigliato(dLat, dLon, out dN);
                            if (bFind == true)
                            {
                                m_GrigliatoTA.IsLoaded = true;
                                break;
                            }

                        }
                    }
                }
            }
            return bFind;
        }

        /// <summary>
        /// Matches the first three characters of the upper-cased extension, dot included, so .gr1,
        /// .GR2 and .gk2 all match. Null or shorter input returns false. When the result is false,
        /// the value in pFileType carries no meaning.
        /// </summary>
        public static bool IsGrigliatiExtension(String sExtension, out TFileType pFileType)
        {
            if (sExtension != null && sExtension.Length >= 3)
            {
                String sFileExt = sExtension.ToUpper().Substring(0, 3);
                switch (sFileExt)
                {
                    case ".GR":
                        {
                            pFileType = TFileType.GRx;
                            return true;
                        }
                    case ".GK":
                        {
                            pFileType = TFileType.GKx;
                            return true;
                        }
                }
                pFileType = TFileType.GRx;
                return false;
            }
            pFileType = TFileType.GKx;
            return false;
        }

        /// <summary>
        /// Any TFileType other than GRx or GKx leaves the delegate as it was.
        /// </summary>
        private void SetLoadProc(TFileType pFileType)
        {
            switch (pFileType)
            {
                case TFileType.GRx:
                    {
                        m_ProcLoadData = LoadDataFileGR_1_2;
                        break;
                    }

                case TFileType.GKx:
                    {
                        m_ProcLoadData = LoadDataFileGK_2;
                        break;
                    }
            }
        }

        private Boolean LoadDataFileGR_1_2(String sFullName)
        {
            bool bReturn = false;
            string sLine;
            int iRowCount;
            FileInfo pFileInfo;
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(sFullName);
                pFileInfo = new FileInfo(sFullName);
                sLine = sr.ReadLine();
                iRowCount = 0;
                while (sLine != null)
                {
                    iRowCount++;
                    if (iRowCount == 1)
                    {
                        m_GrigliatoTA.FileGridType = GetFileGridType(sLine);
                        SetGridRowsParameter();
                    }
                    else if (iRowCount == m_GrigliatoTA.GeoidRowIdx)
                    {
                        LoadGeoidMatrix(sr, sLine);
                        iRowCount = iRowCount + (m_GrigliatoTA.MatrixRows * m_GrigliatoTA.MatrixCols) - 1;
                    }
                    else if (iRowCount == m_GrigliatoTA.OriginLatRowIdx)
                    {
                        m_GrigliatoTA.OriginLat = Common.StringToDouble(sLine);
                    }
                    else if (iRowCount == m_GrigliatoTA.OriginLongRowIdx)
                    {
                        m_GrigliatoTA.OriginLong = Common.StringToDouble(sLine);
                        m_GrigliatoTA.SetHeadr();
                        bReturn = true;
                        break;
                    }
                    sLine = sr.ReadLine();
                }
                if (sr != null)
                    sr.Close();
            }
            catch { }
            return bReturn;
        }

        private Boolean LoadDataFileGK_2(String sFullName)
        {
            bool bReturn = false;
            string sLine;
            int iRowCount;
            FileInfo pFileInfo;
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(sFullName);
                pFileInfo = new FileInfo(sFullName);
                sLine = sr.ReadLine();
                iRowCount = 0;
                while (sLine != null)
                {
                    iRowCount++;
                    if (iRowCount == 1)
                    {
                        m_GrigliatoTA.FileGridType = GetFileGridType(sLine);
                        SetGridRowsParameter();
                    }
                    else if (iRowCount == m_GrigliatoTA.ETRF2000_GeoidRowIdx)
                    {
                        // Reached only in the sheet layout; elsewhere ETRF2000_GeoidRowIdx stays
                        // 0, which the counter never equals.
                        LoadGeoidMatrixETRF2000(sr, sLine);
                        iRowCount = iRowCount + (m_GrigliatoTA.ETRF2000_MatrixRows * m_GrigliatoTA.ETRF2000_MatrixCols) - 1;
                    }
                    else if (iRowCount == m_GrigliatoTA.ETRF2000_OriginLatRowIdx)
                    {
                        m_GrigliatoTA.ETRF2000_OriginLat = Common.StringToDouble(sLine);
                    }
                    else if (iRowCount == m_GrigliatoTA.ETRF2000_OriginLongRowIdx)
                    {
                        m_GrigliatoTA.ETRF2000_OriginLong = Common.StringToDouble(sLine);
                    }
                    else if (iRowCount == m_GrigliatoTA.GeoidRowIdx)
                    {
                        LoadGeoidMatrix(sr, sLine);
                        iRowCount = iRowCount + (m_GrigliatoTA.MatrixRows * m_GrigliatoTA.MatrixCols) - 1;
                    }
                    else if (iRowCount == m_GrigliatoTA.OriginLatRowIdx)
                    {
                        m_GrigliatoTA.OriginLat = Common.StringToDouble(sLine);
                    }
                    else if (iRowCount == m_GrigliatoTA.OriginLongRowIdx)
                    {
                        m_GrigliatoTA.OriginLong = Common.StringToDouble(sLine);
                        m_GrigliatoTA.SetHeadr();
                        // The ETRF2000 header is built for the point layout too, where its sizes
                        // and steps are zero.
                        m_GrigliatoTA.ETRF2000_SetHeadr();
                        bReturn = true;
                        break;
                    }
                    sLine = sr.ReadLine();
                }
                if (sr != null)
                    sr.Close();
            }
            catch { }
            return bReturn;
        }

        /// <summary>
        /// Fills GeoidMatrix row by row, starting with the line already read and reading one more
        /// line after each value except the last, so exactly rows × cols lines are consumed: 80
        /// values take 79 further ReadLine calls. The matrix must already be sized by
        /// SetGridRowsParameter.
        /// </summary>
        private void LoadGeoidMatrix(StreamReader sr, String sLine)
        {
            int iRowCount = 0;
            for (int x = 0; x < m_GrigliatoTA.MatrixRows; x++)
            {
                for (int y = 0; y < m_GrigliatoTA.MatrixCols; y++)
                {
                    m_GrigliatoTA.GeoidMatrix[iRowCount] = Common.StringToDouble(sLine);
                    if (iRowCount < m_GrigliatoTA.GeoidMatrix.Length - 1)
                        sLine = sr.ReadLine();
                    iRowCount++;
                }
            }
        }

        /// <summary>
        /// Same as LoadGeoidMatrix for the ETRF2000 block: 36 values in the sheet layout, taking 35
        /// further reads.
        /// </summary>
        private void LoadGeoidMatrixETRF2000(StreamReader sr, String sLine)
        {
            int iRowCount = 0;
            for (int x = 0; x < m_GrigliatoTA.ETRF2000_MatrixRows; x++)
            {
                for (int y = 0; y < m_GrigliatoTA.ETRF2000_MatrixCols; y++)
                {
                    m_GrigliatoTA.ETRF2000_GeoidMatrix[iRowCount] = Common.StringToDouble(sLine);
                    if (iRowCount < m_GrigliatoTA.ETRF2000_GeoidMatrix.Length - 1)
                        sLine = sr.ReadLine();
                    iRowCount++;
                }
            }
        }

        private void SetGridRowsParameter()
        {
            m_GrigliatoTA.Reset();
            switch (m_GrigliatoTA.FileGridType)
            {
                case TFileGrigliatoType.GRxIGM95:
                    {
                        m_GrigliatoTA.GeoidRowIdx = 70;
                        m_GrigliatoTA.MatrixRows = 8;
                        m_GrigliatoTA.MatrixCols = 10;
                        m_GrigliatoTA.OriginLatRowIdx = 151;
                        m_GrigliatoTA.OriginLongRowIdx = 152;
                        break;
                    }
                case TFileGrigliatoType.GRxFOGLIO:
                    {
                        m_GrigliatoTA.GeoidRowIdx = 151;
                        m_GrigliatoTA.MatrixRows = 10;
                        m_GrigliatoTA.MatrixCols = 14;
                        m_GrigliatoTA.OriginLatRowIdx = 291;
                        m_GrigliatoTA.OriginLongRowIdx = 292;
                        break;
                    }

                case TFileGrigliatoType.GKxPUNTO:
                    {
                        m_GrigliatoTA.GeoidRowIdx = 126;
                        m_GrigliatoTA.MatrixRows = 8;
                        m_GrigliatoTA.MatrixCols = 10;
                        m_GrigliatoTA.OriginLatRowIdx = 207;
                        m_GrigliatoTA.OriginLongRowIdx = 208;
                        break;
                    }

                case TFileGrigliatoType.GKxFOGLIO:
                    {
                        m_GrigliatoTA.GeoidRowIdx = 267;
                        m_GrigliatoTA.MatrixRows = 10;
                        m_GrigliatoTA.MatrixCols = 14;
                        m_GrigliatoTA.OriginLatRowIdx = 407;
                        m_GrigliatoTA.OriginLongRowIdx = 408;
                        // ETRF2000
                        m_GrigliatoTA.ETRF2000_GeoidRowIdx = 227;
                        m_GrigliatoTA.ETRF2000_MatrixRows = 6;
                        m_GrigliatoTA.ETRF2000_MatrixCols = 6;
                        m_GrigliatoTA.ETRF2000_OriginLatRowIdx = 263;
                        m_GrigliatoTA.ETRF2000_OriginLongRowIdx = 264;
                        // These ETRF2000 steps are fixed here, not read from the file, and
                        // ETRF2000_SetHeadr uses them as radians.
                        m_GrigliatoTA.ETRF2000_StepLatitude = 0.0014544410433286077;
                        m_GrigliatoTA.ETRF2000_StepLongitude = 0.002181661564992912;
                        break;
                    }
            }
            m_GrigliatoTA.GeoidMatrix = new Double[m_GrigliatoTA.MatrixRows * m_GrigliatoTA.MatrixCols];
            // ETRF2000
            m_GrigliatoTA.ETRF2000_GeoidMatrix = new Double[m_GrigliatoTA.ETRF2000_MatrixRows * m_GrigliatoTA.ETRF2000_MatrixCols];
        }

        private TFileGrigliatoType GetFileGridType(String sLine)
        {
            TFileGrigliatoType pGridType = TFileGrigliatoType.None;
            sLine = sLine.Trim(new char[] { '"' });
            if (m_GrigliatoTA.FileType == TFileType.GRx)
            {
                switch (sLine)
                {
                    case "IGM95":
                        {
                            pGridType = TFileGrigliatoType.GRxIGM95;
                            break;
                        }
                    case "FOGLIO":
                        {
                            pGridType = TFileGrigliatoType.GRxFOGLIO;
                            break;
                        }
                }
            }
            else if (m_GrigliatoTA.FileType == TFileType.GKx)
            {
                switch (sLine)
                {
                    case "PUNTO":
                        {
                            pGridType = TFileGrigliatoType.GKxPUNTO;
                            break;
                        }
                    case "FOGLIO":
                        {
                            pGridType = TFileGrigliatoType.GKxFOGLIO;
                            break;
                        }
                }
            }
            return pGridType;
        }

        /// <summary>
        /// Rebuilds the list from files in GEOIDS whose extension passes IsGrigliatiExtension. If
        /// the folder does not exist, DirectoryInfo.GetFiles throws DirectoryNotFoundException to
        /// the caller.
        /// </summary>
        private void LoadGrigliatiITA()
        {
            m_lstGrigliati.Clear();
            String sDir = Path.Combine(m_MainPath, "GEOIDS/");
            var pDirInfo = new DirectoryInfo(sDir);
            var pFileInfo = pDirInfo.GetFiles("*.*");
            TFileType pFileType;
            foreach (var pFileInf in pFileInfo)
            {
                if (IsGrigliatiExtension(pFileInf.Extension, out pFileType))
                    m_lstGrigliati.Add(pFileInf.Name);
            }
        }

        /// <summary>
        /// True only when the tag equals GRIGLIATI ignoring case and the folder holds at least one
        /// grid file; sTag must not be null, or ToUpper throws.
        /// </summary>
        public static bool ChekUseGrigliatiITA(String sMainPath, String sTag)
        {
            Boolean bReturn = sTag.ToUpper() == GRIGLIATI_TAGNAME.ToUpper();
            if (bReturn)
                bReturn = ExistGrigliatiITA(sMainPath);
            return bReturn;
        }

        /// <summary>
        /// Checks that the folder exists first, so it returns false instead of throwing when it is
        /// absent; stops at the first matching file.
        /// </summary>
        public static bool ExistGrigliatiITA(String sMainPath)
        {
            Boolean bExist = false;
            String sDir = Path.Combine(sMainPath, "GEOIDS/");

            if (Directory.Exists(sDir))
            {
                var pDirInfo = new DirectoryInfo(sDir);
                var pFileInfo = pDirInfo.GetFiles("*.*");
                TFileType pFileType;
                foreach (var pFileInf in pFileInfo)
                {
                    if (IsGrigliatiExtension(pFileInf.Extension, out pFileType))
                    {
                        bExist = true;
                        break;
                    }
                }
            }

            return bExist;
        }
    }

    /// <summary>
    /// Reads easting/northing corrections from a binary grid file held open for the object's
    /// lifetime; Dispose closes it.
    /// </summary>
    public class GridCorrections : IDisposable
    {
        private const string PATH_COORDSYS = "CoordSystems/";
        private const string COORDCORR_FILEEXT = ".gcc";
        private bool disposed = false;
        /// <summary>
        /// Null whenever no file is open; Active and GetENCorrections test this.
        /// </summary>
        protected FileStream fs;
        protected BinaryReader br;
        protected GeoidHeader rHeader;
        /// <summary>
        /// When set, lookups use absolute coordinates and the returned deltas are negated.
        /// </summary>
        private Boolean m_bNegativeCoords;
        /// <summary>
        /// Guards the shared stream position across concurrent GetENCorrections calls.
        /// </summary>
        private Object m_lckResource = new Object();

        public GridCorrections(String sMainPath, String sGridFile)
        {
            m_bNegativeCoords = false;
            Initialize(sMainPath, sGridFile);
        }

        public GridCorrections(String sMainPath, String sGridFile, Boolean bNegativeCoords)
        {
            m_bNegativeCoords = bNegativeCoords;
            Initialize(sMainPath, sGridFile);
        }

        /// <summary>
        /// Builds the path by plain concatenation, so sMainPath must end with a separator. If the
        /// file is absent, cannot be opened or its header cannot be read, the streams end up null
        /// and Active returns false.
        /// </summary>
        private void Initialize(String sMainPath, String sGridFile)
        {
            rHeader.Description = new Char[41];
            rHeader.Dummy = new Byte[67];
            String sFileName = sMainPath + PATH_COORDSYS + sGridFile + COORDCORR_FILEEXT;
            if (File.Exists(sFileName))
            {
                try
                {
                    fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    if (!ReadHeader())
                        CloseFile();
                }
                catch (Exception ex)
                {
                    CloseFile();
                }
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            // Call the private Dispose(bool) helper and indicate 
            // that we are explicitly disposing
            this.Dispose(true);

            // Tell the garbage collector that the object doesn't require any
            // cleanup when collected since Dispose was called explicitly.
            GC.SuppressFinalize(this);
        }

        public Boolean Active()
        {
            return (fs != null);
        }
        #endregion

        /// <summary>
        /// Closes the file only on explicit Dispose; from the finalizer the streams are left alone.
        /// The disposed flag makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    CloseFile();
                }
            }
            disposed = true;
        }

        ~GridCorrections()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Closes the reader, then the stream, and nulls both; a second call finds them null and
        /// does nothing.
        /// </summary>
        private void CloseFile()
        {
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
        }

        /// <summary>
        /// Skips 40 bytes, then reads the fields in fixed order in BinaryReader's little-endian
        /// layout. Data records are located from HeaderSize, not from where this read stops. Any
        /// exception, such as a file shorter than the header, returns false.
        /// </summary>
        private Boolean ReadHeader()
        {
            Boolean bReturn = false;
            try
            {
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
                // ReadChar decodes with the reader's encoding, UTF-8 by default; only the
                // character '1' sets EnterEastNorth.
                Char c = br.ReadChar();
                rHeader.EnterEastNorth = (c == '1') ? true : false;
                br.ReadBytes(65);
                Boolean bCorrENMap = br.ReadBoolean(); //gridded correction map
                Double LL_ENMap_Version = br.ReadDouble(); //gridded correction map version
                bReturn = true;
            }
            catch (Exception ex)
            {
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Bilinear interpolation of two correction values at (dE07, dN07), comparing northing with
        /// the Lat bounds and easting with the Lon bounds. Each grid node is a 17-byte record: a
        /// validity flag, then two doubles. Returns false with both deltas 0 when no file is open,
        /// the point is outside the bounds or any of the four corner flags is false.
        /// </summary>
        public virtual Boolean GetENCorrections(Double dE07, Double dN07, out Double dDeltaE, out Double dDeltaN)
        {
            Boolean bReturn = false;
            dDeltaE = 0.0;
            dDeltaN = 0.0;
            if (br != null)
            {
                // Seek and the reads after it share one stream position, so they must not
                // interleave with another call.
                lock (m_lckResource)
                {
                    if (m_bNegativeCoords)
                    {
                        dE07 = Math.Abs(dE07);
                        dN07 = Math.Abs(dN07);
                    }
                    if (dN07 >= rHeader.MinLat && dN07 <= rHeader.MaxLat &&
                        dE07 >= rHeader.MinLon && dE07 <= rHeader.MaxLon)
                    {
                        int INDICE, INDICE_1;
                        double LatGrid;
                        if (rHeader.bMaxLatOnTop)
                        {
                            INDICE = (int)(Math.Abs(dN07 - rHeader.MaxLat) / rHeader.GridLatSize);
                            LatGrid = rHeader.MaxLat - (INDICE * rHeader.GridLatSize);
                        }
                        else
                        {
                            // No Math.Abs is needed here: the bounds check already put dN07 at or
                            // above MinLat.
                            INDICE = (int)((dN07 - rHeader.MinLat) / rHeader.GridLatSize);
                            LatGrid = rHeader.MinLat + (INDICE * rHeader.GridLatSize);
                        }
                        int INDICE_2 = (int)((dE07 - rHeader.MinLon) / rHeader.GridLonSize);
                        double LonGrid = rHeader.MinLon + (INDICE_2 * rHeader.GridLonSize);
                        INDICE_1 = INDICE_2 + (INDICE * rHeader.GridLonCount);
                        Int64 SEGNALEbLat;
                        double ErrorFileLat;
                        double ErrorLon;
                        Boolean SEGNALEbLat_1;
                        double ErrorFileLat_1;
                        double ErrorLon_1;
                        // Example: HeaderSize 256, 100 columns, row 4 and column 7 give record 407
                        // at byte 256 + 407 × 17 = 7175; the next row's record 507 is at 8875.
                        fs.Seek(rHeader.HeaderSize + INDICE_1 * 17, SeekOrigin.Begin);
                        // Reads this node, then straight after it the next record, the east
                        // neighbour.
                        SEGNALEbLat = Convert.ToInt64(br.ReadBoolean());
                        ErrorFileLat = br.ReadDouble();
                        ErrorLon = br.ReadDouble();
                        SEGNALEbLat_1 = br.ReadBoolean();
                        ErrorFileLat_1 = br.ReadDouble();
                        ErrorLon_1 = br.ReadDouble();

                        if (SEGNALEbLat != 0/*TRUE*/)
                        {
                            if (SEGNALEbLat_1 != false /*FALSE*/)
                            {
                                // Second pair: same column, next grid row.
                                INDICE_1 = INDICE_2 + ((INDICE + 1) * rHeader.GridLonCount);
                                Boolean SEGNALEbLat_2;
                                double ErrorFileLat_2;
                                double ErrorLon_2;
                                fs.Seek(rHeader.HeaderSize + INDICE_1 * 17, SeekOrigin.Begin);
                                SEGNALEbLat_2 = br.ReadBoolean();
                                ErrorFileLat_2 = br.ReadDouble();
                                ErrorLon_2 = br.ReadDouble();

                                Boolean SEGNALEbLat_3;
                                double ErrorFileLat_3;
                                double ErrorLon_3;
                                SEGNALEbLat_3 = br.ReadBoolean();
                                ErrorFileLat_3 = br.ReadDouble();
                                ErrorLon_3 = br.ReadDouble();

                                if (SEGNALEbLat_2 != false/*FALSE*/)
                                {
                                    if (SEGNALEbLat_3 != false /*FALSE*/)
                                    {
                                        Double P13, P14, P24, P23;
                                        // P13/P14 interpolate the first double of each record
                                        // along easting in the two rows, and P23/P24 the second;
                                        // dDeltaE comes from the first double and dDeltaN from the
                                        // second.
                                        P13 = ((dE07 - LonGrid) * (ErrorFileLat_1 - ErrorFileLat) / rHeader.GridLonSize) + ErrorFileLat;
                                        P14 = ((dE07 - LonGrid) * (ErrorFileLat_3 - ErrorFileLat_2) / rHeader.GridLonSize) + ErrorFileLat_2;
                                        P23 = ((dE07 - LonGrid) * (ErrorLon_1 - ErrorLon) / rHeader.GridLonSize) + ErrorLon;
                                        P24 = ((dE07 - LonGrid) * (ErrorLon_3 - ErrorLon_2) / rHeader.GridLonSize) + ErrorLon_2;
                                        // The latitude fraction is measured from LatGrid toward
                                        // the second row, whose direction depends on which edge
                                        // row 0 lies at.
                                        if (rHeader.bMaxLatOnTop == false)
                                        {
                                            dDeltaE = ((P14 - P13) * (dN07 - LatGrid) / rHeader.GridLatSize) + P13;
                                            dDeltaN = ((P24 - P23) * (dN07 - LatGrid) / rHeader.GridLatSize) + P23;
                                        }
                                        else
                                        {
                                            dDeltaE = ((P14 - P13) * (LatGrid - dN07) / rHeader.GridLatSize) + P13;
                                            dDeltaN = ((P24 - P23) * (LatGrid - dN07) / rHeader.GridLatSize) + P23;
                                        }
                                        if (m_bNegativeCoords)
                                        {
                                            dDeltaE = -dDeltaE;
                                            dDeltaN = -dDeltaN;
                                        }
                                        bReturn = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return bReturn;
        }
    }

    /// <summary>
    /// Uses the two-argument base constructor, so coordinates are never made absolute; the override
    /// only forwards to the base.
    /// </summary>
    public class HungarianCorrections : GridCorrections
    {
        public HungarianCorrections(String sMainPath, String sGridFile)
            : base(sMainPath, sGridFile)
        {
        }

        public override Boolean GetENCorrections(Double dE07, Double dN07, out Double dDeltaE, out Double dDeltaN)
        {
            return base.GetENCorrections(dE07, dN07, out dDeltaE, out dDeltaN);
        }
    }

    /// <summary>
    /// Disposable base whose virtual members report no conversion: Active returns false and both
    /// calculations return false. Dispose(bool) releases nothing here.
    /// </summary>
    public class ExternalCoordSystem : IDisposable
    {
        protected bool disposed = false;

        public ExternalCoordSystem()
        {
        }

        #region IDisposable Members
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
            }
            disposed = true;
        }

        ~ExternalCoordSystem()
        {
            this.Dispose(false);
        }

        public virtual Boolean Active()
        {
            return false;
        }

        /// <summary>
        /// Default: returns false with all outputs 0.
        /// </summary>
        public virtual Boolean CalculateNE(Double dLat, Double dLong, Double dHeight, out Double dE, out Double dN, out Double dZ)
        {
            Boolean bReturn = false;
            dE = 0.0;
            dN = 0.0;
            dZ = 0.0;
            return bReturn;
        }

        /// <summary>
        /// Default: returns false with all outputs 0.
        /// </summary>
        public virtual Boolean CalculateLL(Double dE, Double dN, Double dZ, out Double dLat, out Double dLong, out Double dHeight)
        {
            Boolean bReturn = false;
            dLat = 0.0;
            dLong = 0.0;
            dHeight = 0.0;
            return bReturn;
        }
    }
}
