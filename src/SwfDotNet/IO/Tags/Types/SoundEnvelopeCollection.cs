/*
 * Keeps an ordered, typed list of sound envelopes on top of CollectionBase. It writes them to XML
 * inside one wrapper element, and each envelope serializes itself in list order.
 */
using System;
using System.Collections;
using System.Xml;

namespace SwfDotNet.IO.Tags.Types {

    public class SoundEnvelopeCollection : CollectionBase, ISwfSerializer {
        public SoundEnvelopeCollection() {
        }

        public void Serialize(XmlWriter writer) {
            writer.WriteStartElement("SoundEnvelopeCollection");
            IEnumerator enumerator = GetEnumerator();
            while (enumerator.MoveNext()) {
                ((SoundEnvelope)enumerator.Current).Serialize(writer);
            }
            writer.WriteEndElement();
        }

        public SoundEnvelope Add(SoundEnvelope value) {
            this.List.Add(value);
            return value;
        }

        public void AddRange(SoundEnvelope[] values) {
            // Items go through Add one by one in array order. A null array throws before anything
            // is added.
            IEnumerator enumerator = values.GetEnumerator();
            while (enumerator.MoveNext()) {
                this.Add((SoundEnvelope)enumerator.Current);
            }
        }

        public void Remove(SoundEnvelope value) {
            // The Contains check turns removal of an absent envelope into a no-op instead of the
            // ArgumentException that CollectionBase raises.
            if (this.List.Contains(value)) {
                this.List.Remove(value);
            }
        }

        public void Insert(int index, SoundEnvelope value) {
            this.List.Insert(index, value);
        }

        public bool Contains(SoundEnvelope value) {
            return this.List.Contains(value);
        }

        public SoundEnvelope this[int index] {
            get {
                // The getter casts the stored item, so it fails if the list holds something other
                // than a SoundEnvelope.
                return ((SoundEnvelope)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }

        public int IndexOf(SoundEnvelope value) {
            return this.List.IndexOf(value);
        }
    }
}
