/*
 * Holds the movie background colour as one RGB value and moves it between tag bytes, a byte array
 * and XML. ReadData skips the record header and reads the colour. UpdateData writes a header sized
 * by the colour followed by the colour itself into _data, and Serialize wraps the colour's own XML
 * in a SetBackgroundColorTag element.
 */
using System.IO;
using SwfDotNet.IO.Tags.Interfaces;
using SwfDotNet.IO.Tags.Types;
using SwfDotNet.IO.Utils;
using System.Xml;

namespace SwfDotNet.IO.Tags
{
	/// <summary>
	/// Sets the background colour of the movie.
	/// </summary>
	public class SetBackgroundColorTag : BaseTag
	{
		#region Fields
		private RGB rgb;
		#endregion

		#region Constructors
		public SetBackgroundColorTag()
		{
			_tagCode = (int)TagCodeEnum.SetBackgroundColor;
		}

		public SetBackgroundColorTag(RGB rgbColor)
		{
			rgb = rgbColor;
			_tagCode = (int)TagCodeEnum.SetBackgroundColor;
		}

		public SetBackgroundColorTag(byte red, byte green, byte blue)
		{
			rgb = new RGB(red, green, blue);
			_tagCode = (int)TagCodeEnum.SetBackgroundColor;
		}
		#endregion

		#region Properties
		public RGB RGB
		{
			get
			{
				return rgb;
			}
			set
			{
				rgb = value;
			}
		}
		#endregion

		#region Methods
		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			//Read the Header
			RecordHeader rechdr = new RecordHeader();
			rechdr.ReadData(binaryReader);
			// A fresh RGB is created before reading, so any colour set earlier through a
			// constructor or the property is replaced.
			rgb = new RGB();
			rgb.ReadData(binaryReader);
		}

		/// <summary>
		/// Updates associated _data
		/// </summary>
		public override void UpdateData(byte version)
		{
			MemoryStream ms = new MemoryStream();
			BufferedBinaryWriter bw = new BufferedBinaryWriter(ms);
			//Create a new record header
			RecordHeader rechdr = new RecordHeader(TagCode, rgb.GetSizeOf());
			// The header length comes from rgb.GetSizeOf(), so the declared length and the bytes
			// written after it agree.
			rechdr.WriteTo(bw);

			//write colour
			rgb.WriteTo(bw);
			bw.Flush();
			this._data = ms.ToArray();
		}
		#endregion

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("SetBackgroundColorTag");
			rgb.Serialize(writer);
			writer.WriteEndElement();
		}
	}
}
