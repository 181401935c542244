/*
 * Holds a font's kerning records in order and moves them between the binary stream, a byte size
 * and XML. ReadData appends records after a 16-bit count, and WriteTo writes that count followed
 * by each record. GetSizeOf has to agree with what WriteTo produces. The wide-codes flag given to
 * ReadData is passed on to every record it reads.
 */
using System;
using System.Collections;
using System.Xml;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.Tags.Types {

    public class KerningRecordCollection : CollectionBase {
        public KerningRecordCollection() {
        }

        /// <summary>
        /// Records are appended to whatever the collection already holds. A count of zero reads
        /// nothing beyond the two count bytes.
        /// </summary>
        public void ReadData(BufferedBinaryReader binaryReader, bool fontFlagsWideCodes) {
            ushort numKerningRecords = (ushort)binaryReader.ReadUInt16();
            if (numKerningRecords > 0) {
                for (int i = 0; i < numKerningRecords; i++) {
                    KerningRecord kerningRecord = new KerningRecord();
                    kerningRecord.ReadData(binaryReader, fontFlagsWideCodes);
                    this.Add(kerningRecord);
                }
            }
        }

        public int GetSizeOf() {
            // The size starts at 2 for the ushort count, so three records of 4 bytes each give 14.
            int rectSize = 2;
            IEnumerator enumerator = GetEnumerator();
            while (enumerator.MoveNext()) {
                rectSize += ((KerningRecord)enumerator.Current).GetSizeOf();
            }
            return rectSize;
        }

        public void WriteTo(BufferedBinaryWriter writer) {
            // Count is cast to 16 bits, so it has to stay within ushort range for ReadData to read
            // the same number back.
            writer.Write((ushort)Count);
            IEnumerator enumerator = GetEnumerator();
            while (enumerator.MoveNext()) {
                ((KerningRecord)enumerator.Current).WriteTo(writer);
            }
        }

        public void Serialize(XmlWriter writer) {
            writer.WriteStartElement("FontKerningTable");
            IEnumerator enumerator = GetEnumerator();
            while (enumerator.MoveNext()) {
                ((KerningRecord)enumerator.Current).Serialize(writer);
            }
            writer.WriteEndElement();
        }

        public KerningRecord Add(KerningRecord value) {
            this.List.Add(value);
            return value;
        }

        public void AddRange(KerningRecord[] values) {
            foreach (KerningRecord value in values) {
                Add(value);
            }
        }

        public void Remove(KerningRecord value) {
            // CollectionBase's Remove throws for an item it does not hold, so this check makes
            // removing an absent record do nothing.
            if (this.List.Contains(value)) {
                this.List.Remove(value);
            }
        }

        public void Insert(int index, KerningRecord value) {
            this.List.Insert(index, value);
        }

        public bool Contains(KerningRecord value) {
            return this.List.Contains(value);
        }

        public KerningRecord this[int index] {
            get {
                return ((KerningRecord)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }

        public int IndexOf(KerningRecord value) {
            return this.List.IndexOf(value);
        }
    }
}
