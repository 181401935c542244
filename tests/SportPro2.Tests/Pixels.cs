/*
 * Finds a colour on a bitmap by averaging the coordinates of every matching pixel, and asserts
 * that a centre found this way lies near an expected point.
 */
using System;
using System.Drawing;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// Where a colour is drawn on a bitmap.
	/// </summary>
	static class Pixels
	{
		/// <summary>
		/// The centre of the pixels of that colour, or null when there are none.
		/// </summary>
		public static PointF? Find(Bitmap oBmp, Color colour, int iTolerance = 0)
		{
			return Find(oBmp, colour, new Rectangle(0, 0, oBmp.Width, oBmp.Height), iTolerance);
		}

		public static PointF? Find(Bitmap oBmp, Color colour, Rectangle rect, int iTolerance = 0)
		{
			double dX = 0, dY = 0;
			int iCount = 0;
			// The search rectangle is clipped to the bitmap so that GetPixel is never called out
			// of range.
			rect.Intersect(new Rectangle(0, 0, oBmp.Width, oBmp.Height));
			for (int y = rect.Top; y < rect.Bottom; y++)
			{
				for (int x = rect.Left; x < rect.Right; x++)
				{
					Color c = oBmp.GetPixel(x, y);
					// Each channel may differ by up to iTolerance, and a pixel with alpha of 200
					// or less never matches. For example, with tolerance 0 and matches at (2,3)
					// and (4,5), the centre is (3,4).
					if (Math.Abs(c.R - colour.R) <= iTolerance && Math.Abs(c.G - colour.G) <= iTolerance && Math.Abs(c.B - colour.B) <= iTolerance && c.A > 200)
					{
						dX += x;
						dY += y;
						iCount++;
					}
				}
			}
			if (iCount == 0)
			{
				return null;
			}
			return new PointF((float)(dX / iCount), (float)(dY / iCount));
		}

		/// <summary>
		/// Each axis is checked on its own, so the found point may be fTolerance away on both X and
		/// Y at once.
		/// </summary>
		public static void Near(PointF pointExpected, PointF? pointFound, float fTolerance = 2)
		{
			Xunit.Assert.True(pointFound.HasValue, "colour not found");
			Xunit.Assert.InRange(pointFound.Value.X, pointExpected.X - fTolerance, pointExpected.X + fTolerance);
			Xunit.Assert.InRange(pointFound.Value.Y, pointExpected.Y - fTolerance, pointExpected.Y + fTolerance);
		}
	}
}
