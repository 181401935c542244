/*
 * Stores bitmap pixel colours as a 15-bit or 24-bit pixel array and supports measuring and writing
 * them. The size and the writer both check the Pix15 array first, so if both public arrays are
 * set, only the Pix15 data is counted and written.
 */
using SwfDotNet.IO.Utils;
using SwfDotNet.IO.Tags;

namespace SwfDotNet.IO.Tags.Types {
	// defines a bitmap 15 or 24 bit depth RGB color data 
	public class BitmapColorData {
		public BitmapColorData(Pix15[] bitmapPixelData) {
			this.bitmapPixelDataPix15 = bitmapPixelData;	
		}
		
		public BitmapColorData(Pix24[] bitmapPixelData) {
			this.bitmapPixelDataPix24 = bitmapPixelData;
		}

		/// <summary>
		/// Byte count is the pixel count times one pixel's size: for example, 100 Pix24 entries
		/// give 100 * Pix24.GetSizeOf(). Returns 0 when neither array is set.
		/// </summary>
		public int GetSizeOf() {
			if(bitmapPixelDataPix15 != null) {
				return bitmapPixelDataPix15.Length * Pix15.GetSizeOf();
			} else if(bitmapPixelDataPix24 != null) {
				return bitmapPixelDataPix24.Length * Pix24.GetSizeOf();
			}
			return 0;
		}
		
		/// write to the given Writer
		public void WriteTo(BufferedBinaryWriter writer) {
			// Write RGB colors
			if(bitmapPixelDataPix15 != null) {
				for(int i = 0; i < bitmapPixelDataPix15.Length ; i ++) {
					bitmapPixelDataPix15[i].WriteTo(writer);
				}
			} else if(bitmapPixelDataPix24 != null) {
				for(int i = 0; i < bitmapPixelDataPix24.Length ; i ++) {
					bitmapPixelDataPix24[i].WriteTo(writer);
				}
			}
		}
		
		public Pix15[] bitmapPixelDataPix15;
		public Pix24[] bitmapPixelDataPix24;
	}
}
