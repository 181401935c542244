/*
 * Formats and renders RTF tables. A WordTable is itself a WordCellRange covering every cell, so
 * range formatting applies to the whole table. Each cell is a WordContent written like the
 * document. SaveToDocument fixes the table's width and indent and has the document call
 * RenderToStream, which copies the cells' current RTF into the body. Cell text must therefore be
 * written before that call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Norvera.Word
{
	/// <summary>
	/// A block of cells of a table; formatting applies to every cell in it.
	/// </summary>
	public class WordCellRange
	{
		internal WordTable WordTable;
		/// <summary>
		/// The row and column bounds are inclusive.
		/// </summary>
		internal int startRow;
		internal int endRow;
		internal int startColumn;
		internal int endColumn;

		internal WordCellRange()
		{
		}

		public void SetFont(Font Font)
		{
			// Indices outside the table make Cell throw from the array access.
			for (int r = startRow; r <= endRow; r++)
			{
				for (int c = startColumn; c <= endColumn; c++)
				{
					WordTable.Cell(r, c).SetFont(Font);
				}
			}
		}

		public void SetContentAlignment(ContentAlignment Alignment)
		{
			for (int r = startRow; r <= endRow; r++)
			{
				for (int c = startColumn; c <= endColumn; c++)
				{
					WordTable.Cell(r, c).SetContentAlignment(Alignment);
				}
			}
		}
	}

	/// <summary>
	/// A table of the document, written into it by SaveToDocument.
	/// </summary>
	public class WordTable : WordCellRange, IWordStreamer
	{
		internal int columns;
		internal WordDocument document;
		private WordCell[,] cells;
		private WordRow[] rows;
		private int[] columnPercents;
		private int borderColour;
		private int padding;
		private int width;
		private int left;

		public WordRow[] Rows
		{
			get { return rows; }
		}

		internal WordTable(WordDocument Document, Font Font, Color BorderColour, int RowCount, int ColumnCount, int CellPadding)
		{
			document = Document;
			// Points the inherited range at this table, so SetFont and SetContentAlignment cover
			// every cell.
			WordTable = this;
			columns = ColumnCount;
			startRow = 0;
			endRow = RowCount - 1;
			startColumn = 0;
			endColumn = ColumnCount - 1;
			// Registered now so that the colour is in the document's table when it is saved.
			borderColour = Document.ColourIndex(BorderColour);
			padding = CellPadding;
			columnPercents = new int[ColumnCount];
			for (int c = 0; c < ColumnCount; c++)
			{
				// Integer division: 3 columns get 33 each, 99 in all, so the last column ends 1%
				// short of Width.
				columnPercents[c] = 100 / ColumnCount;
			}
			cells = new WordCell[RowCount, ColumnCount];
			rows = new WordRow[RowCount];
			for (int r = 0; r < RowCount; r++)
			{
				rows[r] = new WordRow(this, r);
				for (int c = 0; c < ColumnCount; c++)
				{
					cells[r, c] = new WordCell(this, c);
					cells[r, c].SetFont(Font);
				}
			}
		}

		public WordCell Cell(int Row, int Column)
		{
			return cells[Row, Column];
		}

		/// <summary>
		/// Column widths in percent of the table's width.
		/// </summary>
		public void SetColumnsWidth(int[] Percents)
		{
			// The array is stored by reference, and one entry is read for each column.
			columnPercents = Percents;
		}

		/// <summary>
		/// Appends the table to its document, Width twips wide and Left twips indented.
		/// </summary>
		public void SaveToDocument(int Width, int Left)
		{
			width = Width;
			left = Left;
			// The cells are rendered at this point; a second call appends the table again.
			document.Append(this);
		}

		internal int ColumnWidth(int Column)
		{
			// Based on the page's printable width, not the Width given to SaveToDocument, and used
			// to limit pictures. For example, 9638 * 50 / 100 = 4819.
			return document.Format.Width * columnPercents[Column] / 100;
		}

		void IWordStreamer.RenderToStream(Stream ms)
		{
			StringBuilder sb = new StringBuilder();
			string sBorder = "\\brdrs\\brdrw10\\brdrcf" + borderColour;
			for (int r = 0; r < rows.Length; r++)
			{
				// For example, CellPadding 5 gives \trgaph100.
				sb.Append("\\trowd\\trgaph").Append(padding * 20).Append("\\trleft").Append(left).Append('\n');
				int iRight = left;
				for (int c = 0; c < columns; c++)
				{
					// \cellx is a running right edge: Width 9000, Left 0 and 25/75 percent give
					// 2250 and then 9000.
					iRight += width * columnPercents[c] / 100;
					// A cell's alignment and borders must come before its \cellx.
					sb.Append(cells[r, c].VerticalAlign)
						.Append("\\clbrdrt").Append(sBorder).Append("\\clbrdrl").Append(sBorder)
						.Append("\\clbrdrb").Append(sBorder).Append("\\clbrdrr").Append(sBorder)
						.Append("\\cellx").Append(iRight).Append('\n');
				}
				for (int c = 0; c < columns; c++)
				{
					// Gives an empty cell its \pard\intbl too, so every cell paragraph lies inside
					// the table.
					cells[r, c].StartParagraph();
					sb.Append(cells[r, c].rtf).Append("\\cell\n");
				}
				sb.Append("\\row\n");
			}
			// Paragraphs after the table start outside it.
			sb.Append("\\pard\n");
			byte[] ab = Encoding.ASCII.GetBytes(sb.ToString());
			ms.Write(ab, 0, ab.Length);
		}
	}

	/// <summary>
	/// A cell of a table.
	/// </summary>
	public class WordCell : WordContent
	{
		private WordTable table;
		private int column;
		internal string VerticalAlign = "\\clvertalt";

		internal override int MaxWidth
		{
			get { return table.ColumnWidth(column); }
		}

		internal override string ParagraphStart
		{
			get { return "\\pard\\intbl"; }
		}

		internal WordCell(WordTable Table, int Column)
		{
			table = Table;
			column = Column;
			// Shares the document so cell fonts land in the same font table.
			document = Table.document;
		}

		public void SetContentAlignment(ContentAlignment Alignment)
		{
			string sName = Alignment.ToString();
			// Goes by the enum name. MiddleCenter gives \clvertalc and Center. Any name not
			// starting with Top or Middle gives bottom, and any not ending in Left or Center gives
			// right.
			VerticalAlign = sName.StartsWith("Top") ? "\\clvertalt" : sName.StartsWith("Middle") ? "\\clvertalc" : "\\clvertalb";
			SetTextAlign(sName.EndsWith("Left") ? WordTextAlign.Left : sName.EndsWith("Center") ? WordTextAlign.Center : WordTextAlign.Right);
		}
	}
}
