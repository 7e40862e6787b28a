/*
 * Holds the in-memory report model that the export writers walk. A ReportData owns an ordered list
 * of pages and one list of styles shared by all pages. Each page owns rows, and each row owns
 * cells. A cell carries a column Index, a data type, a raw value and an optional reference to a
 * shared ReportStyle, so changing a style object after cells point to it affects every such cell.
 * Border sides are kept as bitwise flags, both on cells and on styles.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MIRITIA.Report
{
    public class ReportData
    {
        public List <ReportPage> Pages;
        /// <summary>
        /// Styles are not tied to a page; the XML writer emits the whole list once, before any
        /// worksheet, and cells refer back to entries by their Index.
        /// </summary>
        public List <ReportStyle> Styles;

        public ReportData ()
        {
            Pages = new List <ReportPage> ();
            Styles = new List <ReportStyle> ();
        }
    }

    public class ReportPage
    {
        #region variables

        /// <summary>
        /// Set once by the constructor and exposed read-only through Name; the XML writer uses it
        /// as the worksheet name.
        /// </summary>
        private string m_Name;

        #endregion

        #region public vars

        public List <ReportRow> Rows;

        #endregion

        public ReportPage (string WorkSheetName)
        {
            m_Name = WorkSheetName;
            Rows = new List <ReportRow> ();
        }

        #region properties

        /// <summary>
        /// Counts every row, including rows that hold no cells.
        /// </summary>
        public int ExpandedRowCount
        {
            get
            {
                return Rows.Count;
            }
        }
        /// <summary>
        /// Takes the widest row, measured as its first cell's Index plus its cell count minus one,
        /// as if that row's cells sat in consecutive columns; for example, a row whose four cells
        /// start at Index 3 gives 3 + 4 - 1 = 6.
        /// </summary>
        public int ExpandedColumnCount
        {
            get
            {
                // Starting at 1 means a page with no rows, or only empty rows, still reports one
                // column.
                int max = 1;
                for (int idx = 0; idx < Rows.Count; idx++)
                {
                    // Rows without cells are skipped here, so Cells[0] is only read when it
                    // exists.
                    if (Rows [idx].Cells.Count > 0 && Rows [idx].Cells [0].Index + Rows [idx].Cells.Count - 1 > max)
                    {
                        max = Rows [idx].Cells [0].Index + Rows [idx].Cells.Count - 1;
                    }
                }
                return max;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        #endregion
    }

    public class ReportRow
    {
        /// <summary>
        /// Both flags are only stored by the row; nothing in this model acts on them.
        /// </summary>
        public bool NewTable;
        public bool NewPage;
        public List <ReportCell> Cells;

        /// <summary>
        /// By default a row starts a new table and does not force a new page.
        /// </summary>
        public ReportRow (bool newTable = true, bool newPage = false)
        {
            Cells = new List <ReportCell> ();
            NewTable = newTable;
            NewPage = newPage;
        }
    }

    /// <summary>
    /// Everything but the border is fixed at construction; only the four Border* setters can change
    /// a cell afterwards.
    /// </summary>
    public class ReportCell
    {
        #region variables

        private int m_Index;
        private ReportCellDataType m_DataType;
        private object m_Value;
        private ReportStyle m_Style;
        private int m_iWidth;
        /// <summary>
        /// Spans and width default to 0 and are stored as given, without any check against the page
        /// size.
        /// </summary>
        private uint m_iRowSpan;
        private uint m_iColSpan;
        /// <summary>
        /// Bit flags: None means no side is drawn, and the sides combine with |.
        /// </summary>
        private ReportCellBorder m_Border;

        #endregion

        public ReportCell (int index, ReportCellDataType dataType, object value, ReportStyle style, int width = 0, uint rowspan = 0, uint colspan = 0, ReportCellBorder border = ReportCellBorder.None)
        {
            m_Index = index;
            m_DataType = dataType;
            m_Value = value;
            m_Style = style;
            m_iWidth = width;
            m_iRowSpan = rowspan;
            m_iColSpan = colspan;
            m_Border = border;
        }

        #region properties

        public int Index
        {
            get
            {
                return m_Index;
            }
        }

        public ReportCellDataType DataType
        {
            get
            {
                return m_DataType;
            }
        }

        public object Value
        {
            get
            {
                return m_Value;
            }
        }

        public ReportStyle Style
        {
            get
            {
                return m_Style;
            }
        }

        public int Width
        {
            get
            {
                return m_iWidth;
            }
        }

        public uint RowSpan
        {
            get
            {
                return m_iRowSpan;
            }
        }

        public uint ColSpan
        {
            get
            {
                return m_iColSpan;
            }
        }

        /// <summary>
        /// True as soon as any side bit is set.
        /// </summary>
        public bool HasBorder
        {
            get
            {
                return m_Border != ReportCellBorder.None;
            }
        }

        /// <summary>
        /// Each Border* property reads or toggles one bit and leaves the others alone; with
        /// Left|Top set, BorderTop = false leaves only Left.
        /// </summary>
        public bool BorderLeft
        {
            get
            {
                return (m_Border & ReportCellBorder.Left) == ReportCellBorder.Left;
            }
            set
            {
                if (value)
                {
                    m_Border |= ReportCellBorder.Left;
                }
                else
                {
                    m_Border &= ~ReportCellBorder.Left;
                }
            }
        }

        public bool BorderTop
        {
            get
            {
                return (m_Border & ReportCellBorder.Top) == ReportCellBorder.Top;
            }
            set
            {
                if (value)
                {
                    m_Border |= ReportCellBorder.Top;
                }
                else
                {
                    m_Border &= ~ReportCellBorder.Top;
                }
            }
        }

        public bool BorderRight
        {
            get
            {
                return (m_Border & ReportCellBorder.Right) == ReportCellBorder.Right;
            }
            set
            {
                if (value)
                {
                    m_Border |= ReportCellBorder.Right;
                }
                else
                {
                    m_Border &= ~ReportCellBorder.Right;
                }
            }
        }

        public bool BorderBottom
        {
            get
            {
                return (m_Border & ReportCellBorder.Bottom) == ReportCellBorder.Bottom;
            }
            set
            {
                if (value)
                {
                    m_Border |= ReportCellBorder.Bottom;
                }
                else
                {
                    m_Border &= ~ReportCellBorder.Bottom;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Font settings for a style, with the colour kept as an HTML colour string rather than a Color
    /// value.
    /// </summary>
    public class ReportStyleFont
    {
        public bool Bold;
        public string FontColor;
        public int Size;

        public ReportStyleFont (int size = 11)
        {
            Size = size;
            Bold = false;
            // Rebuilding the colour through FromArgb gives an unnamed colour, so ToHtml yields the
            // hex form "#000000" instead of a colour name; the alpha channel is not part of that
            // string.
            FontColor = ColorTranslator.ToHtml (System.Drawing.Color.FromArgb (System.Drawing.Color.Black.A, System.Drawing.Color.Black.R, System.Drawing.Color.Black.G, System.Drawing.Color.Black.B));
        }

        public ReportStyleFont (System.Drawing.Color color, bool bold)
        {
            Size = 11;
            Bold = bold;
            FontColor = ColorTranslator.ToHtml (System.Drawing.Color.FromArgb (color.A, color.R, color.G, color.B));
        }

        public ReportStyleFont (int size, System.Drawing.Color color, bool bold)
        {
            Size = size;
            Bold = bold;
            FontColor = ColorTranslator.ToHtml (System.Drawing.Color.FromArgb (color.A, color.R, color.G, color.B));
        }
    }

    /// <summary>
    /// A formatting entry that cells share by reference; Index is its identity in the exported
    /// spreadsheet XML.
    /// </summary>
    public class ReportStyle
    {
        /// <summary>
        /// Written out as the style ID "s" + Index, which cells reference, so it must be unique
        /// within ReportData.Styles.
        /// </summary>
        public int Index;
        public ReportStyle_HorizontalAlignment HorizontalAlignment;
        public ReportStyle_VerticalAlignment VerticalAlignment;
        /// <summary>
        /// Written as a solid interior fill, not as the font colour, which lives in StyleFont.
        /// </summary>
        public string Color;
        public string BackgroundColor;
        public ReportStyleFont StyleFont;
        public string NumberFormat;
        public ReportCellBorder Border;
        /// <summary>
        /// Any non-zero value only switches rotation on; the XML writer always emits a fixed
        /// rotation.
        /// </summary>
        public int Rotation;
        /// <summary>
        /// Only the value 1 turns on wrapping in the XML output; the constructors leave it at 0.
        /// </summary>
        public int WrapText;

        #region properties

        public bool HasBorder
        {
            get
            {
                return Border != ReportCellBorder.None;
            }
        }

        public bool HasBackgroundColor
        {
            get
            {
                return !string.IsNullOrEmpty (BackgroundColor);
            }
        }

        public bool HasRotation
        {
            get
            {
                return Rotation != 0;
            }
        }

        #endregion

        /// <summary>
        /// Starts with no fill, no number format, no border, no rotation and a non-bold black font
        /// of the given size.
        /// </summary>
        public ReportStyle (int id, ReportStyle_HorizontalAlignment horizontalAlignment, ReportStyle_VerticalAlignment verticalAlignment, int size = 11)
        {
            Index = id;
            HorizontalAlignment = horizontalAlignment;
            VerticalAlignment = verticalAlignment;
            Color = "";
            BackgroundColor = "";
            NumberFormat = "";
            StyleFont = new ReportStyleFont (size);
            Border = ReportCellBorder.None;
            Rotation = 0;
        }

        /// <summary>
        /// Same as the other constructor, except that the colour becomes the cell fill (Color) as a
        /// hex HTML string; the font stays black.
        /// </summary>
        public ReportStyle (int id, ReportStyle_HorizontalAlignment horizontalAlignment, ReportStyle_VerticalAlignment verticalAlignment, System.Drawing.Color color, int size = 11)
        {
            Index = id;
            HorizontalAlignment = horizontalAlignment;
            VerticalAlignment = verticalAlignment;
            Color = ColorTranslator.ToHtml (System.Drawing.Color.FromArgb (color.A, color.R, color.G, color.B));
            BackgroundColor = "";
            NumberFormat = "";
            StyleFont = new ReportStyleFont (size);
            Border = ReportCellBorder.None;
            Rotation = 0;
        }
    }
}
