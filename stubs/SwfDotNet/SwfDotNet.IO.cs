// Stand-in for the parts of the SwfDotNet library that the fragment in src/SwfDotNet
// and the animation export use and that did not arrive: the bit-level reader and writer, the tag
// record header and the file writer. Written from the SWF file format, with only what is used.
using System;
using System.Collections;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using SwfDotNet.IO.Tags;
using SwfDotNet.IO.Tags.Types;

namespace SwfDotNet.IO.Utils
{
}

namespace SwfDotNet.IO.Tags.Interfaces
{
}

namespace SwfDotNet.IO.ByteCode.Strings
{
}

namespace SwfDotNet.IO
{
	/// <summary>
	/// Reads SWF data: little-endian numbers, bit fields read from the most significant bit on,
	/// and null-terminated strings. The byte-aligned types start at the next whole byte.
	/// </summary>
	public class BufferedBinaryReader : BinaryReader
	{
		private byte bitBuffer;
		private int bitsLeft;

		public BufferedBinaryReader(Stream stream) : base(stream)
		{
		}

		public uint ReadUBits(int nBits)
		{
			uint value = 0;
			for (int i = 0; i < nBits; i++)
			{
				if (bitsLeft == 0)
				{
					bitBuffer = base.ReadByte();
					bitsLeft = 8;
				}
				bitsLeft--;
				value = (value << 1) | (uint)((bitBuffer >> bitsLeft) & 1);
			}
			return value;
		}

		public int ReadSBits(int nBits)
		{
			uint value = ReadUBits(nBits);
			if (nBits > 0 && nBits < 32 && (value & (1u << (nBits - 1))) != 0)
			{
				value |= uint.MaxValue << nBits;
			}
			return (int)value;
		}

		public void SynchBits()
		{
			bitsLeft = 0;
		}

		public override byte ReadByte()
		{
			SynchBits();
			return base.ReadByte();
		}

		public override byte[] ReadBytes(int count)
		{
			SynchBits();
			return base.ReadBytes(count);
		}

		public override ushort ReadUInt16()
		{
			SynchBits();
			return base.ReadUInt16();
		}

		public override short ReadInt16()
		{
			SynchBits();
			return base.ReadInt16();
		}

		public override uint ReadUInt32()
		{
			SynchBits();
			return base.ReadUInt32();
		}

		public override int ReadInt32()
		{
			SynchBits();
			return base.ReadInt32();
		}

		/// <summary>
		/// A STRING: UTF-8 bytes up to a zero byte.
		/// </summary>
		public override string ReadString()
		{
			SynchBits();
			MemoryStream bytes = new MemoryStream();
			for (byte b = base.ReadByte(); b != 0; b = base.ReadByte())
			{
				bytes.WriteByte(b);
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}

	/// <summary>
	/// Writes SWF data, the counterpart of BufferedBinaryReader: bit fields are packed from the
	/// most significant bit on, and a byte-aligned write first writes out the bits pending,
	/// padded with zeros.
	/// </summary>
	public class BufferedBinaryWriter : BinaryWriter
	{
		private byte bitBuffer;
		private int bitCount;

		public BufferedBinaryWriter(Stream stream) : base(stream)
		{
		}

		public void WriteUBits(uint value, int nBits)
		{
			for (int i = nBits - 1; i >= 0; i--)
			{
				bitBuffer |= (byte)(((value >> i) & 1) << (7 - bitCount));
				bitCount++;
				if (bitCount == 8)
				{
					base.Write(bitBuffer);
					bitBuffer = 0;
					bitCount = 0;
				}
			}
		}

		public void WriteSBits(int value, int nBits)
		{
			WriteUBits((uint)value & (nBits >= 32 ? uint.MaxValue : (1u << nBits) - 1), nBits);
		}

		public void SynchBits()
		{
			if (bitCount > 0)
			{
				base.Write(bitBuffer);
				bitBuffer = 0;
				bitCount = 0;
			}
		}

		/// <summary>
		/// The bits a signed bit field needs for the value, its sign included.
		/// </summary>
		public static int GetNumBitsSigned(int value)
		{
			int magnitude = value < 0 ? ~value : value;
			int bits = 1;
			while (magnitude != 0)
			{
				magnitude >>= 1;
				bits++;
			}
			return bits;
		}

		public override void Write(byte value)
		{
			SynchBits();
			base.Write(value);
		}

		public override void Write(byte[] buffer)
		{
			SynchBits();
			base.Write(buffer);
		}

		public override void Write(ushort value)
		{
			SynchBits();
			base.Write(value);
		}

		public override void Write(short value)
		{
			SynchBits();
			base.Write(value);
		}

		public override void Write(uint value)
		{
			SynchBits();
			base.Write(value);
		}

		public override void Write(int value)
		{
			SynchBits();
			base.Write(value);
		}

		/// <summary>
		/// A STRING: UTF-8 bytes and a zero byte.
		/// </summary>
		public override void Write(string value)
		{
			SynchBits();
			base.Write(Encoding.UTF8.GetBytes(value));
			base.Write((byte)0);
		}

		public override void Flush()
		{
			SynchBits();
			base.Flush();
		}
	}

	/// <summary>
	/// A tag's record header: the tag code and the length of the body that follows, in the short
	/// form below 63 bytes, else in the long form.
	/// </summary>
	public class RecordHeader
	{
		private int tagCode;
		private int tagLength;
		private bool longTag;

		public RecordHeader()
		{
		}

		public RecordHeader(int tagCode, int length) : this(tagCode, length, false)
		{
		}

		public RecordHeader(int tagCode, int length, bool longTag)
		{
			this.tagCode = tagCode;
			this.tagLength = length;
			this.longTag = longTag;
		}

		public int TagCode
		{
			get { return tagCode; }
		}

		public int TagLength
		{
			get { return tagLength; }
		}

		public void ReadData(BufferedBinaryReader reader)
		{
			ushort codeAndLength = reader.ReadUInt16();
			tagCode = codeAndLength >> 6;
			tagLength = codeAndLength & 0x3F;
			longTag = tagLength == 0x3F;
			if (longTag)
			{
				tagLength = reader.ReadInt32();
			}
		}

		public void WriteTo(BufferedBinaryWriter writer)
		{
			if (tagLength < 0x3F && !longTag)
			{
				writer.Write((ushort)((tagCode << 6) | tagLength));
			}
			else
			{
				writer.Write((ushort)((tagCode << 6) | 0x3F));
				writer.Write(tagLength);
			}
		}
	}

	/// <summary>
	/// Writes a SWF file: the header (FWS, or CWS with everything after the first eight bytes
	/// zlib-compressed), the tags as their UpdateData makes them, and End. The frame count is
	/// the number of ShowFrame tags written.
	/// </summary>
	public class SwfWriter
	{
		private Stream stream;
		private byte version;
		private bool compressed;
		private ushort frameCount;
		private MemoryStream body = new MemoryStream();
		private BufferedBinaryWriter writer;

		public SwfWriter(Stream stream, byte version, bool compressed, Rect frameSize, float frameRate)
		{
			this.stream = stream;
			this.version = version;
			this.compressed = compressed;
			writer = new BufferedBinaryWriter(body);
			frameSize.WriteTo(writer);
			// 8.8 fixed point; the frame count follows when it is known
			writer.Write((ushort)Math.Round(frameRate * 256));
			writer.Write((ushort)0);
		}

		public void Write(BaseTag tag)
		{
			tag.UpdateData(version);
			if (tag.Data != null)
			{
				writer.Write(tag.Data);
			}
			if (tag.TagCode == (int)TagCodeEnum.ShowFrame)
			{
				frameCount++;
			}
		}

		public void Close()
		{
			Write(new EndTag());
			writer.Flush();
			byte[] content = body.ToArray();
			int countAt = FrameCountOffset(content);
			content[countAt] = (byte)frameCount;
			content[countAt + 1] = (byte)(frameCount >> 8);

			BinaryWriter header = new BinaryWriter(stream);
			header.Write(System.Text.Encoding.ASCII.GetBytes(compressed ? "CWS" : "FWS"));
			header.Write(version);
			header.Write((uint)(8 + content.Length));
			header.Flush();
			if (compressed)
			{
				DeflaterOutputStream zlib = new DeflaterOutputStream(stream);
				zlib.IsStreamOwner = false;
				zlib.Write(content, 0, content.Length);
				zlib.Finish();
			}
			else
			{
				stream.Write(content, 0, content.Length);
			}
			stream.Flush();
		}

		/// <summary>
		/// The frame count sits after the frame rectangle and the frame rate.
		/// </summary>
		private static int FrameCountOffset(byte[] content)
		{
			int nBits = content[0] >> 3;
			return (5 + 4 * nBits + 7) / 8 + 2;
		}
	}
}
