/*
 * Handles a tag that has no body. Reading consumes only its record header, UpdateData rebuilds the
 * stored bytes as that header alone, and the XML form is an empty element.
 */
using System.IO;
using System.Xml;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.Tags {
    public class ShowFrameTag : BaseTag {
        public ShowFrameTag() {
            _tagCode = TagCodeTable.ShowFrame;
        }

        /// <summary>
        /// Only the header is consumed, because there are no fields after it.
        /// </summary>
        public override void ReadData(byte version, BufferedBinaryReader binaryReader) {
            RecordHeader recordHeader = new RecordHeader();
            recordHeader.ReadData(binaryReader);
        }

        public override void UpdateData(byte version) {
            MemoryStream memoryStream = new MemoryStream();
            BufferedBinaryWriter writer = new BufferedBinaryWriter(memoryStream);

            // The length is 0 because nothing follows the header.
            RecordHeader recordHeader = new RecordHeader(this.TagCode, 0);
            recordHeader.WriteTo(writer);

            writer.Flush();
            _data = memoryStream.ToArray();
        }

        public override void Serialize(XmlWriter writer) {
            writer.WriteStartElement("ShowFrameTag");
            writer.WriteEndElement();
        }
    }
}
