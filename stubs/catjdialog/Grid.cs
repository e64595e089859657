// Stand-in for the widget model (com.quavanex.catjdialog): grid constraints and the grid layout of a CATFrame.
using System;
using java.util;

namespace com.quavanex.catjdialog
{
    // Grid constraints of a CATFrame child: cell (_x,_y), span (_w,_h), alignment bits
    // (1 left, 2 right, 4 top, 8 bottom; none = centred) and justification (1 fill width, 2 fill height).
    public class GC
    {
        public int _x;
        public int _y;
        public int _w;
        public int _h;
        public int _align;
        public int _justify;
        public GC(int x, int y, int w, int h, int align, int justify)
        {
            _x = x; _y = y; _w = w; _h = h; _align = align; _justify = justify;
        }
    }

    // The computed grid: column widths and row heights each include one spacing.
    public class CATGrid
    {
        private int _firstColumn, _firstRow;
        private int[] _widths, _heights;
        private CATDialog[] _components;
        private GC[] _constraints;
        private int _hSpacing, _vSpacing;

        internal CATGrid(int iFirstColumn, int iFirstRow, int[] iWidths, int[] iHeights, CATDialog[] iComponents, GC[] iConstraints, int iHSpacing, int iVSpacing)
        {
            _firstColumn = iFirstColumn; _firstRow = iFirstRow;
            _widths = iWidths; _heights = iHeights;
            _components = iComponents; _constraints = iConstraints;
            _hSpacing = iHSpacing; _vSpacing = iVSpacing;
        }

        public virtual int getFirstColumn() { return _firstColumn; }
        public virtual int getLastColumn() { return _firstColumn + _widths.Length - 1; }
        public virtual int getFirstRow() { return _firstRow; }
        public virtual int getLastRow() { return _firstRow + _heights.Length - 1; }

        public virtual int getColumnWidth(int iColumn)
        {
            int i = iColumn - _firstColumn;
            return i >= 0 && i < _widths.Length ? _widths[i] : 0;
        }

        public virtual int getRowHeight(int iRow)
        {
            int i = iRow - _firstRow;
            return i >= 0 && i < _heights.Length ? _heights[i] : 0;
        }

        // The component whose cells cover (x, y), preferring the one that starts there.
        public virtual object getComponent(int x, int y)
        {
            int found = find(x, y);
            return found >= 0 ? _components[found] : null;
        }

        private int find(int x, int y)
        {
            int found = -1;
            for (int i = 0; i < _components.Length; i++)
            {
                GC c = _constraints[i];
                if (c == null || x < c._x || x >= c._x + c._w || y < c._y || y >= c._y + c._h)
                    continue;
                if (c._x == x && c._y == y)
                    return i;
                if (found < 0)
                    found = i;
            }
            return found;
        }

        // The area given to the component starting at (x, y) (its whole span), or to the cell,
        // without the spacing.
        public virtual CATRect getPosition(int x, int y)
        {
            int px = 0, py = 0;
            for (int c = _firstColumn; c < x; c++) px += getColumnWidth(c);
            for (int r = _firstRow; r < y; r++) py += getRowHeight(r);
            int w = 1, h = 1;
            int i = find(x, y);
            if (i >= 0 && _constraints[i]._x == x && _constraints[i]._y == y)
            {
                w = _constraints[i]._w;
                h = _constraints[i]._h;
            }
            int pw = -_hSpacing, ph = -_vSpacing;
            for (int c = x; c < x + w; c++) pw += getColumnWidth(c);
            for (int r = y; r < y + h; r++) ph += getRowHeight(r);
            return new CATRect(px, py, Math.Max(pw, 0), Math.Max(ph, 0));
        }
    }

    public class CATGridLayout
    {
        // Each column is as wide as its widest single-column child plus the spacing (children
        // spanning several columns widen them evenly when needed), likewise for rows. With a size
        // larger than that, the extra goes to the columns/rows in proportion to their weights
        // (java.lang.Integer by java.lang.Integer index); columns without weight keep their minimum.
        public static CATGrid buildGrid(CATSize iSize, CATDialog[] iComponents, GC[] iConstraints, Hashtable iColumnW, Hashtable iRowW, CATIDialogSizer iSizer, int iHSpacing, int iVSpacing, CATSize oPreferredSize)
        {
            int firstColumn = int.MaxValue, lastColumn = int.MinValue, firstRow = int.MaxValue, lastRow = int.MinValue;
            foreach (GC c in iConstraints)
            {
                if (c == null) continue;
                firstColumn = Math.Min(firstColumn, c._x);
                lastColumn = Math.Max(lastColumn, c._x + c._w - 1);
                firstRow = Math.Min(firstRow, c._y);
                lastRow = Math.Max(lastRow, c._y + c._h - 1);
            }
            if (firstColumn > lastColumn || firstRow > lastRow)
            {
                firstColumn = 0; lastColumn = -1; firstRow = 0; lastRow = -1;
            }
            int[] widths = new int[lastColumn - firstColumn + 1];
            int[] heights = new int[lastRow - firstRow + 1];
            CATSize[] sizes = new CATSize[iComponents.Length];
            for (int i = 0; i < iComponents.Length; i++)
                if (iConstraints[i] != null)
                    sizes[i] = iSizer.getSize(iComponents[i]);
            // single cells first, then the spans
            for (int pass = 0; pass < 2; pass++)
                for (int i = 0; i < iComponents.Length; i++)
                {
                    GC c = iConstraints[i];
                    if (c == null) continue;
                    if ((c._w > 1) == (pass == 1))
                        widen(widths, c._x - firstColumn, c._w, sizes[i].w + iHSpacing);
                    if ((c._h > 1) == (pass == 1))
                        widen(heights, c._y - firstRow, c._h, sizes[i].h + iVSpacing);
                }
            int prefW = sum(widths), prefH = sum(heights);
            if (oPreferredSize != null)
            {
                oPreferredSize.w = prefW;
                oPreferredSize.h = prefH;
            }
            if (iSize != null)
            {
                spread(widths, firstColumn, iSize.w - prefW, iColumnW);
                spread(heights, firstRow, iSize.h - prefH, iRowW);
            }
            return new CATGrid(firstColumn, firstRow, widths, heights, iComponents, iConstraints, iHSpacing, iVSpacing);
        }

        public static CATSize getMinimumSize(CATDialog[] iComponents, GC[] iConstraints, Hashtable iColumnW, Hashtable iRowW, CATIDialogSizer iSizer, int iHSpacing, int iVSpacing)
        {
            CATSize size = new CATSize(0, 0);
            buildGrid(null, iComponents, iConstraints, iColumnW, iRowW, iSizer, iHSpacing, iVSpacing, size);
            return size;
        }

        private static void widen(int[] ioSizes, int iFirst, int iSpan, int iNeed)
        {
            int have = 0;
            for (int i = iFirst; i < iFirst + iSpan; i++) have += ioSizes[i];
            if (iNeed <= have) return;
            int extra = iNeed - have;
            for (int i = 0; i < iSpan; i++)
                ioSizes[iFirst + i] += extra / iSpan + (i < extra % iSpan ? 1 : 0);
        }

        private static void spread(int[] ioSizes, int iFirst, int iExtra, Hashtable iWeights)
        {
            if (iExtra <= 0 || iWeights == null) return;
            int[] weights = new int[ioSizes.Length];
            int total = 0;
            for (int i = 0; i < ioSizes.Length; i++)
            {
                java.lang.Integer w = (java.lang.Integer)iWeights.get(new java.lang.Integer(iFirst + i));
                weights[i] = w != null ? Math.Max(w.intValue(), 0) : 0;
                total += weights[i];
            }
            if (total == 0) return;
            int given = 0, last = -1;
            for (int i = 0; i < ioSizes.Length; i++)
                if (weights[i] > 0)
                {
                    int part = iExtra * weights[i] / total;
                    ioSizes[i] += part;
                    given += part;
                    last = i;
                }
            ioSizes[last] += iExtra - given;
        }

        private static int sum(int[] iSizes)
        {
            int s = 0;
            foreach (int v in iSizes) s += v;
            return s;
        }
    }
}
