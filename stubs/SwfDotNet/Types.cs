// Stand-in for the SwfDotNet record types that the fragment in src/SwfDotNet and the
// animation export use: colours, pixels, kerning and sound records, the asset entries, the
// rectangle and matrix records and the text records. Written from the SWF file format.
using System;
using System.Collections;
using System.Text;
using System.Xml;

namespace SwfDotNet.IO.Tags.Types
{
	/// <summary>
	/// Colour, pixel, kerning, sound, asset, rectangle, matrix and text records of the SWF format.
	/// Most of them read themselves from a BufferedBinaryReader, give their size in bytes and write
	/// themselves back out. The bit-packed ones (Rect, Matrix, TextRecord) end on a whole byte
	/// after reading or writing. Several also write themselves as XML elements.
	/// </summary>
	public interface ISwfSerializer
	{
		void Serialize(XmlWriter writer);
	}

	/// <summary>
	/// An RGB record: red, green, blue.
	/// </summary>
	public class RGB
	{
		protected byte red;
		protected byte green;
		protected byte blue;

		public RGB()
		{
		}

		public RGB(byte red, byte green, byte blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public byte Red { get { return red; } }
		public byte Green { get { return green; } }
		public byte Blue { get { return blue; } }

		public virtual void ReadData(BufferedBinaryReader reader)
		{
			red = reader.ReadByte();
			green = reader.ReadByte();
			blue = reader.ReadByte();
		}

		public virtual int GetSizeOf()
		{
			return 3;
		}

		public virtual void WriteTo(System.IO.BinaryWriter writer)
		{
			writer.Write(red);
			writer.Write(green);
			writer.Write(blue);
		}

		public virtual void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(GetType().Name);
			writer.WriteAttributeString("Red", red.ToString());
			writer.WriteAttributeString("Green", green.ToString());
			writer.WriteAttributeString("Blue", blue.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// An RGBA record: red, green, blue, alpha.
	/// </summary>
	public class RGBA : RGB
	{
		private byte alpha;

		public RGBA()
		{
		}

		public RGBA(byte red, byte green, byte blue, byte alpha) : base(red, green, blue)
		{
			this.alpha = alpha;
		}

		public byte Alpha { get { return alpha; } }

		public override void ReadData(BufferedBinaryReader reader)
		{
			base.ReadData(reader);
			alpha = reader.ReadByte();
		}

		public override int GetSizeOf()
		{
			return 4;
		}

		public override void WriteTo(System.IO.BinaryWriter writer)
		{
			base.WriteTo(writer);
			writer.Write(alpha);
		}
	}

	/// <summary>
	/// A PIX15 pixel: a reserved bit, then five bits each of red, green and blue.
	/// </summary>
	public class Pix15
	{
		private byte red;
		private byte green;
		private byte blue;

		public Pix15(byte red, byte green, byte blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public static int GetSizeOf()
		{
			return 2;
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			writer.WriteUBits(0, 1);
			writer.WriteUBits((uint)(red >> 3), 5);
			writer.WriteUBits((uint)(green >> 3), 5);
			writer.WriteUBits((uint)(blue >> 3), 5);
		}
	}

	/// <summary>
	/// A PIX24 pixel: a reserved zero byte, then red, green and blue.
	/// </summary>
	public class Pix24
	{
		private byte red;
		private byte green;
		private byte blue;

		public Pix24(byte red, byte green, byte blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public static int GetSizeOf()
		{
			return 4;
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			writer.Write((byte)0);
			writer.Write(red);
			writer.Write(green);
			writer.Write(blue);
		}
	}

	/// <summary>
	/// A KERNINGRECORD: two character codes, wide or not, and the adjustment.
	/// </summary>
	public class KerningRecord : ISwfSerializer
	{
		private ushort code1;
		private ushort code2;
		private short adjustment;
		private bool wideCodes;

		public void ReadData(BufferedBinaryReader reader, bool wideCodes)
		{
			this.wideCodes = wideCodes;
			code1 = wideCodes ? reader.ReadUInt16() : reader.ReadByte();
			code2 = wideCodes ? reader.ReadUInt16() : reader.ReadByte();
			adjustment = reader.ReadInt16();
		}

		public int GetSizeOf()
		{
			return wideCodes ? 6 : 4;
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			if (wideCodes)
			{
				writer.Write(code1);
				writer.Write(code2);
			}
			else
			{
				writer.Write((byte)code1);
				writer.Write((byte)code2);
			}
			writer.Write(adjustment);
		}

		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("KerningRecord");
			writer.WriteAttributeString("Code1", code1.ToString());
			writer.WriteAttributeString("Code2", code2.ToString());
			writer.WriteAttributeString("Adjustment", adjustment.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// A SOUNDENVELOPE point: position and the two channel levels.
	/// </summary>
	public class SoundEnvelope : ISwfSerializer
	{
		private uint pos44;
		private ushort leftLevel;
		private ushort rightLevel;

		public SoundEnvelope(uint pos44, ushort leftLevel, ushort rightLevel)
		{
			this.pos44 = pos44;
			this.leftLevel = leftLevel;
			this.rightLevel = rightLevel;
		}

		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("SoundEnvelope");
			writer.WriteAttributeString("Pos44", pos44.ToString());
			writer.WriteAttributeString("LeftLevel", leftLevel.ToString());
			writer.WriteAttributeString("RightLevel", rightLevel.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// One asset of an ImportAssets tag: the character id and its name.
	/// </summary>
	public class Assert : ISwfSerializer
	{
		private ushort characterId;
		private string name = "";

		public Assert()
		{
		}

		public Assert(ushort characterId, string name)
		{
			this.characterId = characterId;
			this.name = name;
		}

		public ushort CharacterId { get { return characterId; } }
		public string Name { get { return name; } }

		public void ReadData(BufferedBinaryReader reader)
		{
			characterId = reader.ReadUInt16();
			name = reader.ReadString();
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			writer.Write(characterId);
			writer.Write(name);
		}

		public static int GetSizeOf(AssertCollection asserts)
		{
			int size = 0;
			foreach (Assert anAssert in asserts)
			{
				size += 2 + Encoding.UTF8.GetByteCount(anAssert.name) + 1;
			}
			return size;
		}

		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("Assert");
			writer.WriteAttributeString("CharacterId", characterId.ToString());
			writer.WriteAttributeString("Name", name);
			writer.WriteEndElement();
		}
	}

	public class AssertCollection : CollectionBase
	{
		public Assert Add(Assert value)
		{
			List.Add(value);
			return value;
		}

		public void AddRange(Assert[] values)
		{
			foreach (Assert value in values)
			{
				Add(value);
			}
		}

		public Assert this[int index]
		{
			get { return (Assert)List[index]; }
		}
	}

	/// <summary>
	/// A RECT record, in twips: the number of bits, then Xmin, Xmax, Ymin, Ymax as signed bit
	/// fields; it ends on a whole byte.
	/// </summary>
	public class Rect
	{
		private int xMin;
		private int xMax;
		private int yMin;
		private int yMax;

		public Rect()
		{
		}

		public Rect(int xMin, int xMax, int yMin, int yMax)
		{
			this.xMin = xMin;
			this.xMax = xMax;
			this.yMin = yMin;
			this.yMax = yMax;
		}

		public int XMin { get { return xMin; } }
		public int XMax { get { return xMax; } }
		public int YMin { get { return yMin; } }
		public int YMax { get { return yMax; } }

		private int NumBits()
		{
			return Math.Max(Math.Max(BufferedBinaryWriter.GetNumBitsSigned(xMin), BufferedBinaryWriter.GetNumBitsSigned(xMax)),
				Math.Max(BufferedBinaryWriter.GetNumBitsSigned(yMin), BufferedBinaryWriter.GetNumBitsSigned(yMax)));
		}

		public int GetSizeOf()
		{
			return (5 + 4 * NumBits() + 7) / 8;
		}

		public void ReadData(BufferedBinaryReader reader)
		{
			int nBits = (int)reader.ReadUBits(5);
			xMin = reader.ReadSBits(nBits);
			xMax = reader.ReadSBits(nBits);
			yMin = reader.ReadSBits(nBits);
			yMax = reader.ReadSBits(nBits);
			reader.SynchBits();
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			int nBits = NumBits();
			writer.WriteUBits((uint)nBits, 5);
			writer.WriteSBits(xMin, nBits);
			writer.WriteSBits(xMax, nBits);
			writer.WriteSBits(yMin, nBits);
			writer.WriteSBits(yMax, nBits);
			writer.SynchBits();
		}
	}

	/// <summary>
	/// A MATRIX record: an optional scale (16.16 fixed point), no rotation, and the translation
	/// in twips; it ends on a whole byte.
	/// </summary>
	public class Matrix
	{
		private bool hasScale;
		private float scaleX = 1;
		private float scaleY = 1;
		private int translateX;
		private int translateY;

		public Matrix()
		{
		}

		public Matrix(float scaleX, float scaleY, int translateX, int translateY)
		{
			this.hasScale = true;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.translateX = translateX;
			this.translateY = translateY;
		}

		public float ScaleX { get { return scaleX; } }
		public float ScaleY { get { return scaleY; } }
		public int TranslateX { get { return translateX; } }
		public int TranslateY { get { return translateY; } }

		public void ReadData(BufferedBinaryReader reader)
		{
			hasScale = reader.ReadUBits(1) == 1;
			if (hasScale)
			{
				int nScaleBits = (int)reader.ReadUBits(5);
				scaleX = reader.ReadSBits(nScaleBits) / 65536f;
				scaleY = reader.ReadSBits(nScaleBits) / 65536f;
			}
			// The rotate-skew values are read only to move past them and are then dropped, and
			// WriteTo always writes the rotation flag as 0. The MATRIX record of the SWF format
			// keeps these values, so a rotated or skewed matrix comes back with its scale and
			// translation only.
			if (reader.ReadUBits(1) == 1)
			{
				int nRotateBits = (int)reader.ReadUBits(5);
				reader.ReadSBits(nRotateBits);
				reader.ReadSBits(nRotateBits);
			}
			int nTranslateBits = (int)reader.ReadUBits(5);
			translateX = reader.ReadSBits(nTranslateBits);
			translateY = reader.ReadSBits(nTranslateBits);
			reader.SynchBits();
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			writer.WriteUBits(hasScale ? 1u : 0u, 1);
			if (hasScale)
			{
				int fixedX = (int)Math.Round(scaleX * 65536);
				int fixedY = (int)Math.Round(scaleY * 65536);
				int nScaleBits = Math.Max(BufferedBinaryWriter.GetNumBitsSigned(fixedX), BufferedBinaryWriter.GetNumBitsSigned(fixedY));
				writer.WriteUBits((uint)nScaleBits, 5);
				writer.WriteSBits(fixedX, nScaleBits);
				writer.WriteSBits(fixedY, nScaleBits);
			}
			writer.WriteUBits(0, 1);
			int nTranslateBits = translateX == 0 && translateY == 0 ? 0 : Math.Max(BufferedBinaryWriter.GetNumBitsSigned(translateX), BufferedBinaryWriter.GetNumBitsSigned(translateY));
			writer.WriteUBits((uint)nTranslateBits, 5);
			writer.WriteSBits(translateX, nTranslateBits);
			writer.WriteSBits(translateY, nTranslateBits);
			writer.SynchBits();
		}
	}

	/// <summary>
	/// A GLYPHENTRY of a text record: the glyph's index in the font and its advance.
	/// </summary>
	public class GlyphEntry
	{
		private uint glyphIndex;
		private int glyphAdvance;

		public GlyphEntry(uint glyphIndex, int glyphAdvance)
		{
			this.glyphIndex = glyphIndex;
			this.glyphAdvance = glyphAdvance;
		}

		public uint GlyphIndex { get { return glyphIndex; } }
		public int GlyphAdvance { get { return glyphAdvance; } }
	}

	/// <summary>
	/// A TEXTRECORD: the font, colour, offsets and height that change, then the glyphs.
	/// </summary>
	public class TextRecord
	{
		private ushort fontId;
		private RGB textColor;
		private short xOffset;
		private short yOffset;
		private ushort textHeight;
		private bool hasFont;
		private bool hasXOffset;
		private bool hasYOffset;
		private ArrayList glyphEntries = new ArrayList();

		public TextRecord()
		{
		}

		public TextRecord(ushort fontId, ushort textHeight, RGB textColor, short xOffset, short yOffset)
		{
			this.hasFont = true;
			this.fontId = fontId;
			this.textHeight = textHeight;
			this.textColor = textColor;
			this.hasXOffset = true;
			this.xOffset = xOffset;
			this.hasYOffset = true;
			this.yOffset = yOffset;
		}

		public ushort FontId { get { return fontId; } }
		public RGB TextColor { get { return textColor; } }
		public ushort TextHeight { get { return textHeight; } }
		public short XOffset { get { return xOffset; } }
		public short YOffset { get { return yOffset; } }
		public ArrayList GlyphEntries { get { return glyphEntries; } }

		/// <summary>
		/// Reads a record; false at the zero byte that ends the list.
		/// </summary>
		public bool ReadData(BufferedBinaryReader reader, int glyphBits, int advanceBits, bool alphaColour)
		{
			uint type = reader.ReadUBits(1);
			if (type == 0)
			{
				reader.ReadUBits(7);
				return false;
			}
			reader.ReadUBits(3);
			hasFont = reader.ReadUBits(1) == 1;
			bool hasColor = reader.ReadUBits(1) == 1;
			hasYOffset = reader.ReadUBits(1) == 1;
			hasXOffset = reader.ReadUBits(1) == 1;
			if (hasFont)
			{
				fontId = reader.ReadUInt16();
			}
			if (hasColor)
			{
				textColor = alphaColour ? new RGBA() : new RGB();
				textColor.ReadData(reader);
			}
			if (hasXOffset)
			{
				xOffset = reader.ReadInt16();
			}
			if (hasYOffset)
			{
				yOffset = reader.ReadInt16();
			}
			if (hasFont)
			{
				textHeight = reader.ReadUInt16();
			}
			int glyphCount = reader.ReadByte();
			for (int i = 0; i < glyphCount; i++)
			{
				glyphEntries.Add(new GlyphEntry(reader.ReadUBits(glyphBits), reader.ReadSBits(advanceBits)));
			}
			reader.SynchBits();
			return true;
		}

		public void WriteTo(BufferedBinaryWriter writer, int glyphBits, int advanceBits)
		{
			writer.WriteUBits(1, 1);
			writer.WriteUBits(0, 3);
			writer.WriteUBits(hasFont ? 1u : 0u, 1);
			writer.WriteUBits(textColor != null ? 1u : 0u, 1);
			writer.WriteUBits(hasYOffset ? 1u : 0u, 1);
			writer.WriteUBits(hasXOffset ? 1u : 0u, 1);
			if (hasFont)
			{
				writer.Write(fontId);
			}
			if (textColor != null)
			{
				textColor.WriteTo(writer);
			}
			if (hasXOffset)
			{
				writer.Write(xOffset);
			}
			if (hasYOffset)
			{
				writer.Write(yOffset);
			}
			if (hasFont)
			{
				writer.Write(textHeight);
			}
			writer.Write((byte)glyphEntries.Count);
			foreach (GlyphEntry entry in glyphEntries)
			{
				writer.WriteUBits(entry.GlyphIndex, glyphBits);
				writer.WriteSBits(entry.GlyphAdvance, advanceBits);
			}
			writer.SynchBits();
		}
	}
}
