/*
 * Holds a bitmap as an array of RGBA pixels and writes it as four bytes per pixel, so GetSizeOf
 * (pixel count times 4, or 0 when the array is null) matches what WriteTo emits; Serialize writes
 * only an empty element.
 */
namespace SwfDotNet.IO.Tags.Types
{
	using System.IO;
	using System.Xml;


	public class AlphaBitmapData : ISwfSerializer
	{
		private RGBA[] bitmapPixelData;

		public AlphaBitmapData()
		{
		}

		public  AlphaBitmapData(RGBA[] bitmapPixelData)
		{
			this.bitmapPixelData = bitmapPixelData;
		}




		public RGBA[] BitmapPixelData {
			get { 
				return bitmapPixelData;
			}
			set { 
				bitmapPixelData = value;
			}
		}

		public int GetSizeOf(){
			int length = 0;		
			if(bitmapPixelData != null) {
				length += bitmapPixelData.Length * 4;	
			}
		
			return length;
		}


		public void WriteTo(BinaryWriter writer) {

			if(bitmapPixelData != null) {
				System.Collections.IEnumerator Enum1 = bitmapPixelData.GetEnumerator();
				while (Enum1.MoveNext()) {
					// ALPHABITMAPDATA pixels are alpha first, the colour multiplied by the alpha
					RGBA pixel = (RGBA)Enum1.Current;
					writer.Write(pixel.Alpha);
					// Integer division truncates: Red 200 with Alpha 128 gives 200*128/255 = 100.
					writer.Write((byte)(pixel.Red * pixel.Alpha / 255));
					writer.Write((byte)(pixel.Green * pixel.Alpha / 255));
					writer.Write((byte)(pixel.Blue * pixel.Alpha / 255));
				}
			}
		}

		public void Serialize(XmlWriter writer) {
			writer.WriteStartElement("AlphaBitmapData");

			writer.WriteEndElement();
		}


	}
}
