/*
 * Holds a tag whose only content is a display depth, and moves that depth between tag bytes, a
 * byte array and XML. ReadData skips the record header and reads the 16-bit depth. UpdateData
 * rebuilds _data as a header declaring a length of 2 followed by the depth, and does nothing for
 * versions below 3.
 */
using System.IO;
using SwfDotNet.IO.Tags.Interfaces;
using SwfDotNet.IO.Utils;
using System.Xml;

namespace SwfDotNet.IO.Tags
{
	/// <summary>
	/// Summary description for RemoveObject2Tag.
	/// </summary>
	public class RemoveObject2Tag : BaseTag
	{
		#region Fields
		private ushort depth;
		#endregion

		public  RemoveObject2Tag():base()
		{
		   _tagCode = (int)TagCodeEnum.RemoveObject2;
		}
		public RemoveObject2Tag(ushort depth)
		{
			
			this.depth = depth;
			_tagCode = (int)TagCodeEnum.RemoveObject2;
		}
	
		#region Properties
		public ushort Depth
		{
			get
			{
				return depth;
			}
			set
			{
				depth = value;
			}
		}
	
		#endregion

		#region Methods
		public override void ReadData(byte version,BufferedBinaryReader binaryReader)
		{
			//Read the Header
			RecordHeader rechdr = new RecordHeader();
			rechdr.ReadData(binaryReader);
			depth = binaryReader.ReadUInt16();
		}
		
		
		/// <summary>
		/// Updates associated _data
		/// </summary>
		public override void UpdateData(byte version)
		{
            //check version compat
            if (version < 3)
                return;

            // Below version 3 the method has already returned, so _data keeps whatever it held
            // before.
            MemoryStream ms = new MemoryStream();
            BufferedBinaryWriter bw = new BufferedBinaryWriter(ms);
            //Create a new record header
            RecordHeader rechdr = new RecordHeader(TagCode, 2);
			// The header's length of 2 matches the single ushort depth written after it.
			rechdr.WriteTo(bw);
			
			//write depth
			bw.Write(depth);
			bw.Flush();
			this._data = ms.ToArray();
	
		}

		#endregion

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("RemoveObject2Tag");
            writer.WriteElementString("Depth", depth.ToString());
            writer.WriteEndElement();
        }
	}
}
