/*
 * Builds an RTF file in memory. Each WordContent, whether the document or a table cell, appends
 * its own body text to its rtf builder, and asks the owning WordDocument for font and colour
 * indices. The font and colour tables grow as text and tables are added. SaveToFile writes them
 * out with the page setup, ahead of the body. A table's cells only reach the document body when
 * WordTable.SaveToDocument calls Append, so the order of output follows the order of those calls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Norvera.Word
{
	/// <summary>
	/// Paper size and margins, in twips (1/1440 inch).
	/// </summary>
	public class WordDocumentFormat
	{
		/// <summary>
		/// The private constructor means A4 is the only format. Its printable width is 11906 - 2 *
		/// 1134 = 9638 twips, and the same margin is used on all four sides.
		/// </summary>
		public static readonly WordDocumentFormat A4 = new WordDocumentFormat(11906, 16838, 1134);

		internal int paperWidth;
		internal int paperHeight;
		internal int margin;

		/// <summary>
		/// Printable width in twips.
		/// </summary>
		public int Width
		{
			get { return paperWidth - 2 * margin; }
		}

		private WordDocumentFormat(int iPaperWidth, int iPaperHeight, int iMargin)
		{
			paperWidth = iPaperWidth;
			paperHeight = iPaperHeight;
			margin = iMargin;
		}
	}

	/// <summary>
	/// Formatted text and pictures written as RTF: the base of the document and of the table
	/// cells.
	/// </summary>
	public abstract class WordContent
	{
		/// <summary>
		/// Holds the body only; the document's header is prepended by SaveToFile, and a cell's
		/// builder is copied into the table by RenderToStream.
		/// </summary>
		internal StringBuilder rtf = new StringBuilder();
		internal WordDocument document;
		private Font font = new Font("Arial", 12);
		private WordTextAlign align = WordTextAlign.Left;
		/// <summary>
		/// Set by StartParagraph and cleared by WriteLine, so the paragraph start and alignment are
		/// written once per paragraph and not before every run.
		/// </summary>
		private bool inParagraph;

		/// <summary>
		/// The widest a picture may be here, in twips.
		/// </summary>
		internal abstract int MaxWidth { get; }

		/// <summary>
		/// Control words that open a paragraph here.
		/// </summary>
		internal abstract string ParagraphStart { get; }

		/// <summary>
		/// Each run carries its own font group, so this changes only later Write calls.
		/// </summary>
		public void SetFont(Font Font)
		{
			font = Font;
		}

		/// <summary>
		/// The alignment is read only when a paragraph opens, so it applies from the next paragraph
		/// and not to the one already open.
		/// </summary>
		public void SetTextAlign(WordTextAlign Align)
		{
			align = Align;
		}

		public void Write(string Text)
		{
			StartParagraph();
			// OriginalFontName is used when set, else Name. The name is added to the font table on
			// first use. \fs counts half-points, so 12 pt gives 24 and 10.5 pt gives 21.
			rtf.Append("{\\f").Append(document.FontIndex(font.OriginalFontName ?? font.Name)).Append("\\fs").Append((int)Math.Round(font.SizeInPoints * 2));
			if (font.Bold)
			{
				rtf.Append("\\b");
			}
			if (font.Italic)
			{
				rtf.Append("\\i");
			}
			if (font.Underline)
			{
				rtf.Append("\\ul");
			}
			// The braces close the run, so its font, bold, italic and underline end with it.
			rtf.Append(' ').Append(Escape(Text)).Append('}');
		}

		public void WriteLine(string Text)
		{
			Write(Text);
			WriteLine();
		}

		public void WriteLine()
		{
			// An empty line still gets a paragraph start, with its alignment.
			StartParagraph();
			rtf.Append("\\par\n");
			inParagraph = false;
		}

		/// <summary>
		/// Puts a picture at Dpi dots per inch, no wider than the page or the cell.
		/// </summary>
		public void PutImage(string File, int Dpi)
		{
			byte[] abData = System.IO.File.ReadAllBytes(File);
			using (Image oImage = Image.FromStream(new MemoryStream(abData)))
			{
				// Only \pngblip is written, so other formats are re-encoded as PNG; PNG files are
				// embedded byte for byte.
				if (!oImage.RawFormat.Equals(ImageFormat.Png))
				{
					MemoryStream ms = new MemoryStream();
					oImage.Save(ms, ImageFormat.Png);
					abData = ms.ToArray();
				}
				// The display size in twips is pixels * 1440 / Dpi. For example, 600 px at 150 dpi
				// gives 5760 twips, 4 inches. A Dpi of zero or less is treated as 1.
				int iWidth = oImage.Width * 1440 / Math.Max(1, Dpi);
				int iHeight = oImage.Height * 1440 / Math.Max(1, Dpi);
				// Shrinks keeping the aspect ratio: 12000 x 6000 with MaxWidth 9638 gives a height
				// of 6000 * 9638 / 12000 = 4819.
				if (iWidth > MaxWidth)
				{
					iHeight = iHeight * MaxWidth / iWidth;
					iWidth = MaxWidth;
				}
				StartParagraph();
				rtf.Append("{\\pict\\pngblip\\picw").Append(oImage.Width).Append("\\pich").Append(oImage.Height)
					.Append("\\picwgoal").Append(iWidth).Append("\\pichgoal").Append(iHeight).Append('\n');
				// The picture data is hex, with a line break after each 64 bytes, which is 128
				// characters.
				for (int i = 0; i < abData.Length; i++)
				{
					rtf.Append(abData[i].ToString("x2"));
					if (i % 64 == 63)
					{
						rtf.Append('\n');
					}
				}
				rtf.Append("}");
			}
		}

		internal void StartParagraph()
		{
			if (!inParagraph)
			{
				// ParagraphStart resets the paragraph formatting first. Any alignment other than
				// Center, Right or Justified writes \ql, and the trailing space ends the control
				// word.
				rtf.Append(ParagraphStart).Append(align == WordTextAlign.Center ? "\\qc" : align == WordTextAlign.Right ? "\\qr" : align == WordTextAlign.Justified ? "\\qj" : "\\ql").Append(' ');
				inParagraph = true;
			}
		}

		private static string Escape(string Text)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in Text ?? "")
			{
				if (c == '\\' || c == '{' || c == '}')
				{
					sb.Append('\\').Append(c);
				}
				else if (c == '\n')
				{
					// A newline becomes a line break inside the paragraph; \r is dropped, so CRLF
					// yields one break.
					sb.Append("\\line ");
				}
				else if (c == '\r')
				{
				}
				else if (c > 127)
				{
					sb.Append("\\u").Append((int)(short)c).Append('?');
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// A document written as an RTF file, which word processors open.
	/// </summary>
	public class WordDocument : WordContent
	{
		private WordDocumentFormat format;
		/// <summary>
		/// Font names in order of first use; the position is the \f number.
		/// </summary>
		private ArrayList fonts = new ArrayList();
		private ArrayList colours = new ArrayList();

		internal WordDocumentFormat Format
		{
			get { return format; }
		}

		internal override int MaxWidth
		{
			get { return format.Width; }
		}

		internal override string ParagraphStart
		{
			get { return "\\pard"; }
		}

		public WordDocument(WordDocumentFormat Format)
		{
			format = Format;
			// Lets Write on the document register fonts in its own table.
			document = this;
		}

		public WordTable NewTable(Font Font, Color BorderColour, int Rows, int Columns, int CellPadding)
		{
			return new WordTable(this, Font, BorderColour, Rows, Columns, CellPadding);
		}

		public void SaveToFile(string File)
		{
			// \deff0 makes the first font used the default.
			StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0\n{\\fonttbl");
			for (int i = 0; i < fonts.Count; i++)
			{
				sb.Append("{\\f").Append(i).Append(' ').Append(fonts[i]).Append(";}");
			}
			// The leading ';' is the empty auto entry, which is why ColourIndex adds 1.
			sb.Append("}\n{\\colortbl;");
			foreach (Color c in colours)
			{
				sb.Append("\\red").Append(c.R).Append("\\green").Append(c.G).Append("\\blue").Append(c.B).Append(';');
			}
			sb.Append("}\n\\paperw").Append(format.paperWidth).Append("\\paperh").Append(format.paperHeight)
				.Append("\\margl").Append(format.margin).Append("\\margr").Append(format.margin)
				.Append("\\margt").Append(format.margin).Append("\\margb").Append(format.margin).Append('\n');
			// Tables not yet passed to SaveToDocument are not in the body.
			sb.Append(rtf).Append("}\n");
			System.IO.File.WriteAllText(File, sb.ToString(), Encoding.ASCII);
		}

		internal int FontIndex(string Name)
		{
			if (!fonts.Contains(Name))
			{
				fonts.Add(Name);
			}
			return fonts.IndexOf(Name);
		}

		/// <summary>
		/// Colour table index; 0 is the automatic colour.
		/// </summary>
		internal int ColourIndex(Color Colour)
		{
			// Rebuilding from RGB drops alpha and any named-colour identity, so Color.Red and
			// (255,0,0) share one entry.
			Color c = Color.FromArgb(Colour.R, Colour.G, Colour.B);
			if (!colours.Contains(c))
			{
				colours.Add(c);
			}
			return colours.IndexOf(c) + 1;
		}

		/// <summary>
		/// Ends the open paragraph and appends a part that renders itself.
		/// </summary>
		internal void Append(IWordStreamer Part)
		{
			// A body that does not end in a newline has text or a picture in an open paragraph,
			// and it is ended before the part.
			if (rtf.Length > 0 && rtf[rtf.Length - 1] != '\n')
			{
				WriteLine();
			}
			MemoryStream ms = new MemoryStream();
			Part.RenderToStream(ms);
			rtf.Append(Encoding.ASCII.GetString(ms.ToArray()));
		}
	}
}
