/*
 * Represents one row of a table as a cell range that covers all of its columns, from 0 to the
 * table's column count minus one. The indexer passes this row's index and the column to the
 * table's Cell lookup.
 */
using System;

namespace Norvera.Word
{
    public class WordRow : WordCellRange
    {
        internal int height;

        internal int index;

        public int Index {
            get { return index; }
        }

        public void SetRowHeight(int Height)
        {
            height = Height;
        }

        internal WordRow(WordTable WordTable, int index)
        {
            this.WordTable = WordTable;
            this.index = index;
            startColumn = 0;
            endColumn = this.WordTable.columns - 1;
            startRow = index;
            endRow = index;
        }

        public WordCell this[int column] {
            get { return this.WordTable.Cell(index, column); }
        }

    }
}
