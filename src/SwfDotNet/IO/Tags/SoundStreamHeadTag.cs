/*
 * Reads, rewrites and exports to XML a stream-sound header tag holding two sets of format fields,
 * a sample count and an optional latency seek. ReadData fills the fields from a bit-packed record.
 * UpdateData packs the same fields, in the same order, into _data behind a header sized by
 * GetSizeOf, and Serialize writes them as XML elements. All three include the latency seek only
 * when StreamSoundCompression is 2, so that test must stay the same in each.
 */
namespace SwfDotNet.IO.Tags
{
	using System.IO;
	using System.Xml;
	using SwfDotNet.IO.Utils;

	/// <summary>
	/// Summary description for SoundStreamHead.
	/// </summary>
	public class SoundStreamHeadTag : BaseTag
	{
		//0 = 5.5 kHz, 1 = 11 kHz, 2 = 22 kHz, 3 = 44.1 kHz
		private uint playbackSoundRate;
		//(always 1: 16 bit)
		private uint playbackSoundSize;
		//(always 1: stereo)
		private uint playbackSoundType;
		//For information on Streaming sound format, (1 = ADPCM).
		private uint streamSoundCompression;	
		//Streaming sound sample rate.
		private uint streamSoundRate;	
		//Streaming sound size.
		private uint streamSoundSize;	
		//Streaming sound type.
		private uint streamSoundType;	
		//Streaming sound sample count.
		private ushort streamSoundSampleCount;	
		//Latency seek, only present when StreamSoundCompression = 2.
		private short latencySeek;
		

		/// <summary>
		/// Leaves every field at 0, so compression is not 2 and the encoded body is 4 bytes until
		/// fields are set.
		/// </summary>
		public SoundStreamHeadTag() {
			_tagCode = 18;
		}

		/// <summary>
		/// Values are stored unchecked; UpdateData packs each into 1, 2 or 4 bits, so they must fit
		/// those widths.
		/// </summary>
		public SoundStreamHeadTag(uint playbackSoundRate, uint playbackSoundSize, uint playbackSoundType, uint streamSoundCompression, uint streamSoundRate, uint streamSoundSize, uint streamSoundType, ushort streamSoundSampleCount, short latencySeek) {
			this.playbackSoundRate = playbackSoundRate;
			this.playbackSoundSize = playbackSoundSize;
			this.playbackSoundType = playbackSoundType;
			this.streamSoundCompression = streamSoundCompression;
			this.streamSoundRate = streamSoundRate;
			this.streamSoundSize = streamSoundSize;
			this.streamSoundType = streamSoundType;
			this.streamSoundSampleCount = streamSoundSampleCount;
			this.latencySeek = latencySeek;
			_tagCode = 18;
		}

		//0 = 5.5 kHz, 1 = 11 kHz, 2 = 22 kHz, 3 = 44.1 kHz
		public uint PlaybackSoundRate  {
			get { 
				return playbackSoundRate;
			}
			set { 
				playbackSoundRate = value;
			}
		}
		

		//(always 1: 16 bit)
		public uint PlaybackSoundSize  {
			get { 
				return playbackSoundSize;
			}
			set { 
				playbackSoundSize = value;
			}
		}
		
		//(always 1: stereo)
		public uint PlaybackSoundType  {
			get { 
				return playbackSoundType;
			}
			set { 
				playbackSoundType = value;
			}
		}

	
		//For information on Streaming sound format, (1 = ADPCM).
		public uint StreamSoundCompression {
			get { 
				return streamSoundCompression;
			}
			set { 
				streamSoundCompression = value;
			}
		}

		//Streaming sound sample rate.
		public uint StreamSoundRate {
			get { 
				return streamSoundRate;
			}
			set { 
				streamSoundRate = value;
			}
		}

		//Streaming sound size.
		public uint StreamSoundSize {
			get { 
				return streamSoundSize;
			}
			set { 
				streamSoundSize = value;
			}
		}
		
		//Streaming sound type.
		public uint StreamSoundType {
			get { 
				return streamSoundType;
			}
			set { 
				streamSoundType = value;
			}
		}

	
		//Streaming sound sample count.
		public ushort StreamSoundSampleCount  {
			get { 
				return streamSoundSampleCount;
			}
			set { 
				streamSoundSampleCount = value;
			}
		}

	
		//Latency seek, only present when StreamSoundCompression = 2.
		public short LatencySeek  {
			get { 
				return latencySeek;
			}
			set { 
				latencySeek = value;
			}
		}


		public override void ReadData(byte version, BufferedBinaryReader binaryReader)
		{
			RecordHeader recordHeader = new RecordHeader();
			// Consumes the tag's record header so the reader sits at the first field byte.
			recordHeader.ReadData(binaryReader);

			// Four leading bits are skipped; UpdateData writes them as zeros.
			binaryReader.ReadUBits(4);

			// The first two bytes split as 4 skipped bits plus 2+1+1 for playback, then 4+2+1+1
			// for the stream; this order must match UpdateData.
			playbackSoundRate = binaryReader.ReadUBits(2);
			playbackSoundSize = binaryReader.ReadUBits(1);
			playbackSoundType = binaryReader.ReadUBits(1);
			
			streamSoundCompression = binaryReader.ReadUBits(4);
			streamSoundRate = binaryReader.ReadUBits(2);
			streamSoundSize = binaryReader.ReadUBits(1);
			streamSoundType = binaryReader.ReadUBits(1);

			// The sample count follows as a whole 16-bit value once the 16 packed bits are used.
			streamSoundSampleCount = binaryReader.ReadUInt16();
			// Reset so a reused instance does not keep an earlier latency when the field is
			// absent.
			latencySeek = 0;
			if(streamSoundCompression == 2){
				latencySeek = binaryReader.ReadInt16();
			}

		}

		/// <summary>
		/// Body length without the record header: 2 packed bytes plus 2 for the sample count give
		/// 4, and compression 2 adds the 2-byte latency seek for 6.
		/// </summary>
		public int GetSizeOf() {
			int length = 4; 
			if(streamSoundCompression == 2) {
				length += 2; 
			}
			return length;
		}

		public override void UpdateData(byte version){
			
			MemoryStream memoryStream = new MemoryStream();
			BufferedBinaryWriter binaryWriter = new BufferedBinaryWriter(memoryStream);
			// The header gets the body size from GetSizeOf, so it must agree with the bytes
			// written below.
			RecordHeader recordHeader = new RecordHeader(TagCode, GetSizeOf());
			recordHeader.WriteTo(binaryWriter);

			binaryWriter.WriteUBits((ushort)0, 4);

			binaryWriter.WriteUBits(playbackSoundRate, 2);
			binaryWriter.WriteUBits(playbackSoundSize, 1);
			binaryWriter.WriteUBits(playbackSoundType, 1);

			binaryWriter.WriteUBits(streamSoundCompression, 4);
			binaryWriter.WriteUBits(streamSoundRate, 2);
			binaryWriter.WriteUBits(streamSoundSize, 1);
			binaryWriter.WriteUBits(streamSoundType, 1);

			binaryWriter.Write(streamSoundSampleCount);
			if(streamSoundCompression == 2){
				binaryWriter.Write(latencySeek);
			}

			// Flush pushes pending writer output into memoryStream before ToArray copies it into
			// _data.
			binaryWriter.Flush();

			_data = memoryStream.ToArray();
		}


		/// <summary>
		/// Values are written as decimal numbers, not decoded into rates or formats; LatencySeek
		/// appears only when compression is 2, matching the binary layout.
		/// </summary>
		public override void Serialize(XmlWriter writer) {
			writer.WriteStartElement("SoundStreamHeadTag");

			writer.WriteElementString("PlaybackSoundRate", playbackSoundRate.ToString());

			writer.WriteElementString("PlaybackSoundSize", playbackSoundSize.ToString());//1 bit (always 1: 16 bit or always 0 in SWF 1)						
		
			writer.WriteElementString("PlaybackSoundType", playbackSoundType.ToString());//1 bit (always 1: stereo)

			writer.WriteElementString("StreamSoundCompression", streamSoundCompression.ToString());//4 bits

			writer.WriteElementString("StreamSoundRate", streamSoundRate.ToString());//2 bits					

			writer.WriteElementString("StreamSoundSize", streamSoundSize.ToString());//1 bit (always 1: 16 bit or always 0 in SWF 1)

			writer.WriteElementString("StreamSoundType", streamSoundType.ToString());//1 bit (always 1: stereo)		
			
			writer.WriteElementString("StreamSoundSampleCount", streamSoundSampleCount.ToString());//16 bits

			if(streamSoundCompression == 2) {
				writer.WriteElementString("LatencySeek", latencySeek.ToString());//16 bits
			}

			writer.WriteEndElement();
		}
	}
}
