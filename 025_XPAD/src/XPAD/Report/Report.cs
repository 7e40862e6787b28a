/*
 * Holds a worksheet report in memory: a ReportPage keeps a name and a list of rows, ReportCell
 * records one cell's column index, data type, value, style, width, spans and border sides, and
 * ReportStyleFont stores size, boldness and colour as an HTML colour string. The page works out
 * its column extent from its rows' cells, and nothing here renders or exports the data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace XPAD.Report
{
    public class ReportPage
    {
        string _name;

        /// <summary>
        /// Public, mutable field; the constructor gives it an empty list, so it is only null if a
        /// caller assigns null.
        /// </summary>
        public List<ReportRow> Rows;

        public ReportPage(string WorkSheetName)
        {
            _name = WorkSheetName;
            Rows = new List<ReportRow>();
        }

        public int ExpandedRowCount { get { return Rows.Count; } }

        /// <summary>
        /// Treats each row's cells as filling consecutive columns from the first cell's Index, so a
        /// row whose first Index is 2 with 3 cells reaches column 4. Returns the largest such
        /// value, or 0 when there are no rows or every row is empty.
        /// </summary>
        public int ExpandedColumnCount
        {
            get
            {
                var maxColumns = 0;
                for (var a = 0; a < Rows.Count; a += 1)
                {
                    if (Rows[a].Cells.Count > 0)
                    {
                        if (Rows[a].Cells[0].Index + Rows[a].Cells.Count - 1 > maxColumns)
                        {
                            maxColumns = Rows[a].Cells[0].Index + Rows[a].Cells.Count - 1;
                        }
                    }
                }
                return maxColumns;
            }
        }

        public string Name { get { return _name; } }
    }

    public class ReportCell
    {
        int _index;
        ReportCellDataType _datatype;
        object _value;
        ReportStyle _style;
        int _width;
        uint _rowSpan, _colSpan;
        ReportCellBorder _border;
        /// <summary>
        /// Width and both spans default to 0 and the border to None, so a cell built without them
        /// has no borders set.
        /// </summary>
        public ReportCell(int index, ReportCellDataType dataType, object value, ReportStyle style, int width = 0, uint rowspan = 0, uint colspan = 0, ReportCellBorder border = ReportCellBorder.None)
        {
            _index = index;
            _datatype = dataType;
            _value = value;
            _style = style;
            _width = width;
            _rowSpan = rowspan;
            _colSpan = colspan;
            _border = border;
        }

        public int Index { get { return _index; } }
        public ReportCellDataType DataType { get { return _datatype; } }
        public object Value { get { return _value; } }
        public ReportStyle Style { get { return _style; } }
        public int Width { get { return _width; } }
        public uint RowSpan { get { return _rowSpan; } }
        public uint ColSpan { get { return _colSpan; } }
        /// <summary>
        /// True only when the flags equal ReportCellBorder.All exactly, so a cell with only some
        /// sides set returns false.
        /// </summary>
        public bool HasBorder { get { return _border == ReportCellBorder.All; } }
        /// <summary>
        /// Each side setter ORs in or masks out its own flag and leaves the other sides unchanged.
        /// </summary>
        public bool BorderLeft { get { return (_border & ReportCellBorder.Left) == ReportCellBorder.Left; } set { if (value) { _border = _border | ReportCellBorder.Left; } else { _border = _border & ~ReportCellBorder.Left; } } }
        public bool BorderTop { get { return (_border & ReportCellBorder.Top) == ReportCellBorder.Top; } set { if (value) { _border = _border | ReportCellBorder.Top; } else { _border = _border & ~ReportCellBorder.Top; } } }
        public bool BorderRight { get { return (_border & ReportCellBorder.Right) == ReportCellBorder.Right; } set { if (value) { _border = _border | ReportCellBorder.Right; } else { _border = _border & ~ReportCellBorder.Right; } } }
        public bool BorderBottom { get { return (_border & ReportCellBorder.Bottom) == ReportCellBorder.Bottom; } set { if (value) { _border = _border | ReportCellBorder.Bottom; } else { _border = _border & ~ReportCellBorder.Bottom; } } }
    }

    public class ReportStyleFont
    {
        public bool Bold;
        public string FontColor;
        public int Size;


        public ReportStyleFont(int size=11)
        {
            Size = size;
            Bold = false;
            // Rebuilding the colour with FromArgb drops its named-colour identity, so ToHtml gives
            // a "#RRGGBB" hex string rather than a colour name; the alpha is not part of that
            // string.
            FontColor = ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(System.Drawing.Color.Black.A, System.Drawing.Color.Black.R, System.Drawing.Color.Black.G, System.Drawing.Color.Black.B));
        }

        public ReportStyleFont(System.Drawing.Color color, bool bold)
        {
            Size = 11;
            Bold = bold;
            FontColor = ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        public ReportStyleFont(int size, System.Drawing.Color color, bool bold)
        {
            Size = size;
            Bold = bold;
            FontColor = ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
        }
    }
}
