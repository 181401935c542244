// Stand-in for the SwfDotNet tag classes that the fragment in src/SwfDotNet builds on
// (the tag base, the tag codes, the DefineText base) and for the tags the animation export writes
// besides the fragment's: End, the lossless bitmaps, a bitmap-filled rectangle shape and
// PlaceObject2. Written from the SWF file format, with only what is used.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using SwfDotNet.IO.Tags.Types;

namespace SwfDotNet.IO.Tags
{
	public enum TagCodeEnum
	{
		End = 0,
		ShowFrame = 1,
		DefineShape = 2,
		SetBackgroundColor = 9,
		DefineText = 11,
		SoundStreamHead = 18,
		DefineBitsLossless = 20,
		PlaceObject2 = 26,
		RemoveObject2 = 28,
		DefineText2 = 33,
		DefineBitsLossless2 = 36,
		ImportAssets = 57
	}

	public static class TagCodeTable
	{
		public const int ShowFrame = (int)TagCodeEnum.ShowFrame;
	}

	/// <summary>
	/// A tag: its code and, after UpdateData, its whole record (header and body).
	/// </summary>
	public abstract class BaseTag
	{
		protected int _tagCode;
		protected byte[] _data;

		public int TagCode
		{
			get { return _tagCode; }
		}

		public byte[] Data
		{
			get { return _data; }
		}

		public abstract void ReadData(byte version, BufferedBinaryReader binaryReader);

		public abstract void UpdateData(byte version);

		public abstract void Serialize(XmlWriter writer);
	}

	public class EndTag : BaseTag
	{
		public EndTag()
		{
			_tagCode = (int)TagCodeEnum.End;
		}

		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			new RecordHeader().ReadData(binaryReader);
		}

		public override void UpdateData(byte version)
		{
			MemoryStream stream = new MemoryStream();
			BufferedBinaryWriter writer = new BufferedBinaryWriter(stream);
			new RecordHeader(TagCode, 0).WriteTo(writer);
			writer.Flush();
			_data = stream.ToArray();
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("EndTag");
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// DefineBitsLossless in format 5: a bitmap of 32-bit pixels (PIX24: 0, red, green, blue),
	/// zlib-compressed in the record.
	/// </summary>
	public class DefineBitsLosslessTag : BaseTag
	{
		private ushort characterId;
		private ushort width;
		private ushort height;
		private byte[] pixels;

		public DefineBitsLosslessTag()
		{
			_tagCode = (int)TagCodeEnum.DefineBitsLossless;
		}

		public DefineBitsLosslessTag(ushort characterId, ushort width, ushort height, byte[] pixels) : this()
		{
			this.characterId = characterId;
			this.width = width;
			this.height = height;
			this.pixels = pixels;
		}

		public ushort CharacterId { get { return characterId; } }
		public ushort Width { get { return width; } }
		public ushort Height { get { return height; } }

		/// <summary>
		/// Four bytes a pixel, row after row.
		/// </summary>
		public byte[] Pixels { get { return pixels; } }

		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			RecordHeader header = new RecordHeader();
			header.ReadData(binaryReader);
			characterId = binaryReader.ReadUInt16();
			binaryReader.ReadByte();
			width = binaryReader.ReadUInt16();
			height = binaryReader.ReadUInt16();
			byte[] compressed = binaryReader.ReadBytes(header.TagLength - 7);
			pixels = new byte[width * height * 4];
			using (InflaterInputStream zlib = new InflaterInputStream(new MemoryStream(compressed)))
			{
				int read = 0;
				while (read < pixels.Length)
				{
					int count = zlib.Read(pixels, read, pixels.Length - read);
					if (count <= 0)
					{
						break;
					}
					read += count;
				}
			}
		}

		public override void UpdateData(byte version)
		{
			MemoryStream compressed = new MemoryStream();
			DeflaterOutputStream zlib = new DeflaterOutputStream(compressed);
			zlib.IsStreamOwner = false;
			zlib.Write(pixels, 0, pixels.Length);
			zlib.Finish();

			MemoryStream stream = new MemoryStream();
			BufferedBinaryWriter writer = new BufferedBinaryWriter(stream);
			// bitmap tags are written with the long header
			new RecordHeader(TagCode, 7 + (int)compressed.Length, true).WriteTo(writer);
			writer.Write(characterId);
			writer.Write((byte)5);
			writer.Write(width);
			writer.Write(height);
			writer.Write(compressed.ToArray());
			writer.Flush();
			_data = stream.ToArray();
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(GetType().Name);
			writer.WriteAttributeString("CharacterId", characterId.ToString());
			writer.WriteAttributeString("Width", width.ToString());
			writer.WriteAttributeString("Height", height.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// DefineBitsLossless2: the same with an alpha channel, each pixel alpha, then red, green and
	/// blue multiplied by the alpha.
	/// </summary>
	public class DefineBitsLossless2Tag : DefineBitsLosslessTag
	{
		public DefineBitsLossless2Tag()
		{
			_tagCode = (int)TagCodeEnum.DefineBitsLossless2;
		}

		public DefineBitsLossless2Tag(ushort characterId, ushort width, ushort height, byte[] pixels) : base(characterId, width, height, pixels)
		{
			_tagCode = (int)TagCodeEnum.DefineBitsLossless2;
		}
	}

	/// <summary>
	/// DefineShape: a rectangle filled with a clipped bitmap, drawn at the bitmap's size.
	/// </summary>
	public class DefineShapeTag : BaseTag
	{
		private ushort characterId;
		private ushort bitmapId;
		private Rect bounds = new Rect();
		private Matrix bitmapMatrix = new Matrix(20, 20, 0, 0);

		public DefineShapeTag()
		{
			_tagCode = (int)TagCodeEnum.DefineShape;
		}

		/// <summary>
		/// The shape of the bitmap given, its size in pixels.
		/// </summary>
		public DefineShapeTag(ushort characterId, ushort bitmapId, int width, int height) : this()
		{
			this.characterId = characterId;
			this.bitmapId = bitmapId;
			this.bounds = new Rect(0, width * 20, 0, height * 20);
		}

		public ushort CharacterId { get { return characterId; } }
		public ushort BitmapId { get { return bitmapId; } }
		public Rect Bounds { get { return bounds; } }

		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			new RecordHeader().ReadData(binaryReader);
			characterId = binaryReader.ReadUInt16();
			bounds.ReadData(binaryReader);
			binaryReader.ReadByte();
			binaryReader.ReadByte();
			bitmapId = binaryReader.ReadUInt16();
			bitmapMatrix.ReadData(binaryReader);
			// no line styles, the bit counts, then the shape records that draw the bounds
			binaryReader.ReadByte();
			int nFillBits = (int)binaryReader.ReadUBits(4);
			int nLineBits = (int)binaryReader.ReadUBits(4);
			while (true)
			{
				if (binaryReader.ReadUBits(1) == 1)
				{
					bool straight = binaryReader.ReadUBits(1) == 1;
					int nBits = (int)binaryReader.ReadUBits(4) + 2;
					int nDeltas = 4;
					if (straight)
					{
						// a general line has both deltas, else a flag says which one follows
						nDeltas = binaryReader.ReadUBits(1) == 1 ? 2 : 1;
						if (nDeltas == 1)
						{
							binaryReader.ReadUBits(1);
						}
					}
					for (int i = 0; i < nDeltas; i++)
					{
						binaryReader.ReadSBits(nBits);
					}
					continue;
				}
				uint flags = binaryReader.ReadUBits(5);
				if (flags == 0)
				{
					break;
				}
				if ((flags & 0x01) != 0)
				{
					int nMoveBits = (int)binaryReader.ReadUBits(5);
					binaryReader.ReadSBits(nMoveBits);
					binaryReader.ReadSBits(nMoveBits);
				}
				binaryReader.ReadUBits(((flags & 0x02) != 0 ? nFillBits : 0) + ((flags & 0x04) != 0 ? nFillBits : 0) + ((flags & 0x08) != 0 ? nLineBits : 0));
			}
			binaryReader.SynchBits();
		}

		public override void UpdateData(byte version)
		{
			MemoryStream body = new MemoryStream();
			BufferedBinaryWriter writer = new BufferedBinaryWriter(body);
			writer.Write(characterId);
			bounds.WriteTo(writer);
			// one fill style: the clipped bitmap, scaled from twips to pixels
			writer.Write((byte)1);
			writer.Write((byte)0x41);
			writer.Write(bitmapId);
			bitmapMatrix.WriteTo(writer);
			// no line styles; one bit for the fill style index, none for line styles
			writer.Write((byte)0);
			writer.WriteUBits(1, 4);
			writer.WriteUBits(0, 4);
			// move to the origin with fill style 1, the fill on the right of the edges
			writer.WriteUBits(0, 1);
			writer.WriteUBits(0x05, 5);
			writer.WriteUBits(1, 5);
			writer.WriteSBits(0, 1);
			writer.WriteSBits(0, 1);
			writer.WriteUBits(1, 1);
			// round the rectangle: right, down, left, up
			int[][] edges = new int[][] { new int[] { bounds.XMax, 0 }, new int[] { 0, bounds.YMax }, new int[] { -bounds.XMax, 0 }, new int[] { 0, -bounds.YMax } };
			foreach (int[] edge in edges)
			{
				bool vertical = edge[0] == 0;
				int delta = vertical ? edge[1] : edge[0];
				int nBits = Math.Max(2, BufferedBinaryWriter.GetNumBitsSigned(delta));
				writer.WriteUBits(1, 1);
				writer.WriteUBits(1, 1);
				writer.WriteUBits((uint)(nBits - 2), 4);
				writer.WriteUBits(0, 1);
				writer.WriteUBits(vertical ? 1u : 0u, 1);
				writer.WriteSBits(delta, nBits);
			}
			// end of the shape
			writer.WriteUBits(0, 6);
			writer.Flush();

			MemoryStream stream = new MemoryStream();
			BufferedBinaryWriter record = new BufferedBinaryWriter(stream);
			new RecordHeader(TagCode, (int)body.Length).WriteTo(record);
			record.Write(body.ToArray());
			record.Flush();
			_data = stream.ToArray();
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("DefineShapeTag");
			writer.WriteAttributeString("CharacterId", characterId.ToString());
			writer.WriteAttributeString("BitmapId", bitmapId.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// PlaceObject2: puts a character at a depth, or replaces the one there, with an identity
	/// matrix.
	/// </summary>
	public class PlaceObject2Tag : BaseTag
	{
		private ushort depth;
		private ushort characterId;
		private bool move;

		public PlaceObject2Tag()
		{
			_tagCode = (int)TagCodeEnum.PlaceObject2;
		}

		public PlaceObject2Tag(ushort depth, ushort characterId, bool move) : this()
		{
			this.depth = depth;
			this.characterId = characterId;
			this.move = move;
		}

		public ushort Depth { get { return depth; } }
		public ushort CharacterId { get { return characterId; } }
		public bool Move { get { return move; } }

		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			new RecordHeader().ReadData(binaryReader);
			byte flags = binaryReader.ReadByte();
			move = (flags & 0x01) != 0;
			depth = binaryReader.ReadUInt16();
			if ((flags & 0x02) != 0)
			{
				characterId = binaryReader.ReadUInt16();
			}
			if ((flags & 0x04) != 0)
			{
				new Matrix().ReadData(binaryReader);
			}
		}

		public override void UpdateData(byte version)
		{
			MemoryStream body = new MemoryStream();
			BufferedBinaryWriter writer = new BufferedBinaryWriter(body);
			// HasMatrix, HasCharacter and, to replace, Move
			writer.Write((byte)(0x06 | (move ? 0x01 : 0)));
			writer.Write(depth);
			writer.Write(characterId);
			new Matrix().WriteTo(writer);
			writer.Flush();

			MemoryStream stream = new MemoryStream();
			BufferedBinaryWriter record = new BufferedBinaryWriter(stream);
			new RecordHeader(TagCode, (int)body.Length).WriteTo(record);
			record.Write(body.ToArray());
			record.Flush();
			_data = stream.ToArray();
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("PlaceObject2Tag");
			writer.WriteAttributeString("Depth", depth.ToString());
			writer.WriteAttributeString("CharacterId", characterId.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// DefineText, the base of DefineText2: a text of glyph records in a box with a matrix. The
	/// text colours are RGB for DefineText and RGBA for DefineText2.
	/// </summary>
	public class DefineText : BaseTag
	{
		private ushort characterId;
		private Rect textBounds;
		private Matrix textMatrix;
		private byte glyphBits;
		private byte advanceBits;
		private ArrayList textRecords;

		public DefineText()
		{
			Init();
		}

		protected void Init()
		{
			_tagCode = (int)TagCodeEnum.DefineText;
			textBounds = new Rect();
			textMatrix = new Matrix();
			textRecords = new ArrayList();
		}

		protected virtual string TagName
		{
			get { return "DefineTextTag"; }
		}

		protected virtual int VersionCompatibility
		{
			get { return 1; }
		}

		public ushort CharacterId { get { return characterId; } set { characterId = value; } }
		public Rect TextBounds { get { return textBounds; } set { textBounds = value; } }
		public byte GlyphBits { get { return glyphBits; } set { glyphBits = value; } }
		public byte AdvanceBits { get { return advanceBits; } set { advanceBits = value; } }
		public ArrayList TextRecords { get { return textRecords; } }

		private bool AlphaColours
		{
			get { return _tagCode == (int)TagCodeEnum.DefineText2; }
		}

		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			new RecordHeader().ReadData(binaryReader);
			characterId = binaryReader.ReadUInt16();
			textBounds.ReadData(binaryReader);
			textMatrix.ReadData(binaryReader);
			glyphBits = binaryReader.ReadByte();
			advanceBits = binaryReader.ReadByte();
			textRecords.Clear();
			TextRecord record = new TextRecord();
			while (record.ReadData(binaryReader, glyphBits, advanceBits, AlphaColours))
			{
				textRecords.Add(record);
				record = new TextRecord();
			}
		}

		public override void UpdateData(byte version)
		{
			if (version < VersionCompatibility)
			{
				return;
			}
			MemoryStream body = new MemoryStream();
			BufferedBinaryWriter writer = new BufferedBinaryWriter(body);
			writer.Write(characterId);
			textBounds.WriteTo(writer);
			textMatrix.WriteTo(writer);
			writer.Write(glyphBits);
			writer.Write(advanceBits);
			foreach (TextRecord record in textRecords)
			{
				record.WriteTo(writer, glyphBits, advanceBits);
			}
			writer.Write((byte)0);
			writer.Flush();

			MemoryStream stream = new MemoryStream();
			BufferedBinaryWriter tag = new BufferedBinaryWriter(stream);
			new RecordHeader(TagCode, (int)body.Length).WriteTo(tag);
			tag.Write(body.ToArray());
			tag.Flush();
			_data = stream.ToArray();
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(TagName);
			writer.WriteAttributeString("CharacterId", characterId.ToString());
			writer.WriteAttributeString("TextRecords", textRecords.Count.ToString());
			writer.WriteEndElement();
		}
	}
}
