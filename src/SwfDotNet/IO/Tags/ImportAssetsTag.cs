using System;
using System.IO;
using System.Xml;
using System.Collections;

using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.ByteCode.Actions;
using SwfDotNet.IO.ByteCode.Strings;
using SwfDotNet.IO.Tags;
using SwfDotNet.IO.Tags.Types;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.Tags {

	/// <summary>
	/// Represents the SWF ImportAssertsTag and i's based on code actionscript 2.0.
	/// </summary>
	/// <remarks>
	/// <code>
	/// Layout of the ImportAssertsTag
    /// Record  Header                          Header              Variable Bytes
    /// URL                                     STRING              Variable Bytes
	/// Import Count                            UI16                16 Bits
	/// Tag[s]							        IMPORTNAME          Variable Bytes
	/// </code>
    /// </remarks>
	//
	// Layout of the ImportAssetsTag
	// Record Header          Header           Variable Bytes
	// URL                          STRING           Variable Bytes
	// Import Count              UI16             16 Bits
	// Tag[s]						IMPORTNAME       Variable Bytes
	//
	public class ImportAssetsTag : BaseTag {
		/// <summary>
		/// Tag code 57 is set here, and the other constructor chains to this one so both share it.
		/// </summary>
		public ImportAssetsTag() {
			_tagCode = 57;
			exportedCharacters = new AssertCollection();
		}
		public ImportAssetsTag(string url, Assert[] exportedCharacters) :this() {
			this.url = url;
			// Replaces the empty collection made by this() with one holding the given assets.
			this.exportedCharacters = new AssertCollection();
			this.exportedCharacters.AddRange(exportedCharacters);
		}
		
		/// <summary>
		///  get and set url.
		/// </summary>
		public string Url
		{
			get {
				return url;
			}
			set {
				url = value;
			}
		}
		
		public AssertCollection ExportedCharacters
		{
			get {
				return exportedCharacters;
			}
		}
		
		/// <summary>
		/// Reads the given Data,starting with the characterId.
		/// </summary>
		public override void ReadData(byte version, BufferedBinaryReader binaryReader) {
			// The record header is read here, so the reader must sit at the very start of the tag
			// record.
			RecordHeader aRecordHeader = new RecordHeader();

			aRecordHeader.ReadData(binaryReader);

			url = binaryReader.ReadString();
			ushort aCount = binaryReader.ReadUInt16();

			// Clearing first means reading into an existing tag replaces its asset list instead of
			// appending to it.
			exportedCharacters.Clear();
			if(aCount > 0) {
				for(int i=0;i<aCount;i++) {
					Assert anAssert = new Assert();
					anAssert.ReadData(binaryReader);
					exportedCharacters.Add(anAssert);
					
				}
			}
		}

		/// <summary>
		/// updates the data for the tag.
		/// </summary>
		public override void UpdateData(byte version) {

			// Export assets required Flash 5
			if(version < 5)
			{
				// Returning early leaves _data as it was, so below version 5 any earlier bytes
				// stay in place.
				return ;
			}

			MemoryStream stream = new MemoryStream();
			
			BufferedBinaryWriter writer =  new BufferedBinaryWriter(stream);
			// Two bytes for the UI16 count plus the URL's UTF-8 bytes and its terminating zero. A
			// 10-character ASCII URL with no assets gives 13.
			int size = 2 + System.Text.Encoding.UTF8.GetByteCount(url) + 1;

			if(exportedCharacters != null) {
				size += Assert.GetSizeOf(exportedCharacters);
			}
			
			// The header size must equal the bytes written after it, or readers will misplace the
			// next tag.
			RecordHeader rh = new RecordHeader(TagCode, size);
			rh.WriteTo(writer);
			writer.Write(url);
			writer.Write ((ushort) exportedCharacters.Count);

			// Assets are written in collection order, directly after the count that describes
			// them.
			IEnumerator enumerator = exportedCharacters.GetEnumerator();
			while(enumerator.MoveNext())
			{	
				Assert anAssert = (Assert) enumerator.Current;
				anAssert.WriteTo(writer);
			}
			
			writer.Flush();
			_data = stream.ToArray();
		}
		
		public override void Serialize(XmlWriter writer) {
			writer.WriteStartElement ("ImportAssetsTag");
			writer.WriteElementString ("Url", url);

			foreach(Assert anAssert in exportedCharacters)
			{
				anAssert.Serialize(writer);
			}
			
			writer.WriteEndElement ();
		}
		
		string url;
		AssertCollection exportedCharacters;
	}
}
