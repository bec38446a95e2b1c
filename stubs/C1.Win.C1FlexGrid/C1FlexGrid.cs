// Stand-in for the outside FlexGrid grid control, which no package registry here serves: only the
// members that Telvinex.UtilsManaged calls, and the column count a caller sets to make columns.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public enum GlyphEnum
    {
        Checked,
        Unchecked
    }

    public class C1FlexGrid : Control
    {
        private readonly Dictionary<GlyphEnum, Image> _glyphs = new Dictionary<GlyphEnum, Image>();
        private readonly ColumnCollection _cols = new ColumnCollection();

        public C1FlexGrid()
        {
            _glyphs[GlyphEnum.Checked] = DrawCheckboxGlyph(true);
            _glyphs[GlyphEnum.Unchecked] = DrawCheckboxGlyph(false);
        }

        public Dictionary<GlyphEnum, Image> Glyphs
        {
            get { return _glyphs; }
        }

        public ColumnCollection Cols
        {
            get { return _cols; }
        }

        private static Image DrawCheckboxGlyph(bool isChecked)
        {
            Bitmap bmp = new Bitmap(13, 13);
            // 96 dpi, as an image loaded from a file has; a new bitmap under Mono has 0.
            bmp.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Black, 0, 0, 12, 12);
                if (isChecked)
                {
                    g.DrawLines(Pens.Black, new[] { new Point(3, 6), new Point(5, 9), new Point(9, 3) });
                }
            }
            return bmp;
        }
    }

    public class ColumnCollection : IEnumerable<Column>
    {
        private readonly List<Column> _columns = new List<Column>();

        public int Count
        {
            get { return _columns.Count; }
            set
            {
                while (_columns.Count < value)
                {
                    _columns.Add(new Column());
                }
                if (_columns.Count > value)
                {
                    _columns.RemoveRange(value, _columns.Count - value);
                }
            }
        }

        public Column this[int index]
        {
            get { return _columns[index]; }
        }

        public IEnumerator<Column> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Column
    {
        // The grid's default column width, shown while Width is -1.
        private const int DefaultWidth = 75;

        private int _width = -1;

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// WidthDisplay falls back to a fixed 75 in this stub, while in C1FlexGrid a column whose
        /// Width is -1 shows the grid's Cols.DefaultSize, which a caller can change.
        /// </summary>
        public int WidthDisplay
        {
            get { return _width == -1 ? DefaultWidth : _width; }
            set { _width = value; }
        }
    }
}
