/*
 * Holds a playing field's layout, which is a list of ObjectInfo shapes, lines and text plus the
 * field's line types, and changes that layout in place. ScaleField moves every object's box, font
 * size and corner value from the current Scale to a new zoom and then records that zoom. Rotate
 * turns the whole layout a quarter turn between horizontal and vertical and flips Rotation.
 * FieldSize is read from the first object, so Objects[0] acts as the field outline and its extents
 * drive every rotation. Copy makes a deep copy through each item's own Copy.
 */
using System;
using System.Collections;
using System.Drawing;

namespace peltevo.SportPro2
{
	/// <summary>
	/// field of play download when user uses a sport
	/// </summary>
	public class FieldInfo
	{
		#region Class members
		private string sName;
		private bool bCanExtendHitLine;
		private int iPixelScale;
		private enFieldRotation iRotation;
		
		/// <summary>
		/// This is the factor that the current box coordinates are expressed at. ScaleField divides
		/// by it before applying a new zoom, so it has to match the coordinates at all times.
		/// </summary>
		private float fScale;
		private ArrayList alObjects; 
		private LineTypeList alLineTypes;

		#endregion

		#region Accessors
		public string Name 
		{
			get {return sName;}
			set {sName = value;}
		}
		public bool CanExtendHitLine 
		{
			get {return bCanExtendHitLine;}
			set {bCanExtendHitLine = value;}
		}
		public int PixelScale 
		{
			get {return iPixelScale;}
			set {iPixelScale = value;}
		}
		public enFieldRotation Rotation 
		{
			get {return iRotation;}
			set {iRotation = value;}
		}
		public float Scale 
		{
			get {return fScale;}
			set {fScale = value;}
		}
		public ArrayList Objects
		{
			get {return alObjects;}
			set {alObjects = value;}
		}
		public LineTypeList LineTypes
		{
			get {return alLineTypes;}
			set {alLineTypes = value;}
		}
		/// <summary>
		/// Width and height come from the first object's BoxRight and BoxBottom, rounded, so 99.6
		/// by 60.2 gives 100 by 60. With no objects the size is 0 by 0.
		/// </summary>
		public Size FieldSize
		{
			get
			{
				Size oRet = new Size(0,0);
				if(Objects.Count > 0)
				{
					ObjectInfo oInfo = (ObjectInfo)Objects[0];
					oRet = new Size((int)Math.Round(oInfo.BoxRight),(int)Math.Round(oInfo.BoxBottom));
				}
				return oRet;
			}
		}
		#endregion

		public FieldInfo()
		{
			alObjects = new ArrayList();
			alLineTypes = new LineTypeList();
			fScale = 1.0f;
		}
		
		/// <summary>
		/// If the list rejects the item, this logs the exception and returns false instead of
		/// throwing.
		/// </summary>
		public bool AddObject(ObjectInfo oInfo)
		{
			bool bCorrect = true;
			try
			{
				this.Objects.Add(oInfo);
			}
			catch(Exception oEx)
			{
				bCorrect = false;
				Logging.ProcessExpetion(oEx);
			}
			return bCorrect;
		}

		public void ScaleField(float fNewZoom)
		{
			float fX;
			float fY;
			float fCX;
			float fCY;
			foreach(ObjectInfo oInfo in this.alObjects)
			{
				fX = 0f;
				fY= 0f;
				fCX = 0f;
				fCY = 0f;

				// Each value is converted back to unit scale and then to the new zoom, so BoxLeft
				// 50 at Scale 2 with zoom 3 gives 75. A value of zero stays zero.
				if(oInfo.BoxLeft != 0)
				{
					fX = oInfo.BoxLeft/this.Scale * fNewZoom;
				}
				if(oInfo.BoxTop != 0)
				{
					fY = oInfo.BoxTop/this.Scale * fNewZoom;
				}
				if(oInfo.BoxRight != 0)
				{
					fCX = oInfo.BoxRight/this.Scale * fNewZoom;
				}
				if(oInfo.BoxBottom != 0)
				{
					fCY = oInfo.BoxBottom/this.Scale * fNewZoom;
				}

				oInfo.BoxLeft = fX;
				oInfo.BoxTop = fY;
				oInfo.BoxRight = fCX;
				oInfo.BoxBottom = fCY;
				
				
				//Fut Name kind of ugly
				if(oInfo.Type == enObjectType.Text)
				{
					// FontName holds three '|'-separated parts with the size second. Only the size
					// is rescaled and the other parts are put back unchanged, so the string needs
					// at least three parts and a size that float.Parse accepts in the current
					// culture.
					string[] sFontValues = oInfo.FontName.Split('|');
					float fSize = float.Parse(sFontValues[1]);
					fSize = fSize/this.Scale*fNewZoom;
					oInfo.FontName = sFontValues[0] + "|" + fSize.ToString() + "|" + sFontValues[2];
				}

				if(oInfo.Type == enObjectType.RoundRectangle)
				{
					// For round rectangles StartAngle is rescaled like a length, not turned like
					// an angle.
					oInfo.StartAngle = oInfo.StartAngle/this.Scale*fNewZoom;
				}
				

			}
			// Recording the new zoom lets the next call undo it before it applies another.
			this.Scale = fNewZoom;
		}

		/// <summary>
		/// Rotate field. Must be after scaling
		/// </summary>
		public void Rotate()
		{
			// Any other Rotation value leaves the field unchanged.
			if(Rotation == enFieldRotation.Horizontal)
			{
				RotateDataVert();
			}
			else if(Rotation == enFieldRotation.Vertical)
			{
				RotateDataHoriz();
			}
		}
		
		/// <summary>
		/// Turns every object a quarter turn, mapping a point (x, y) to (W - y, x), where W is
		/// FieldSize.Width. FieldSize is read inside the loop and Objects[0] is handled first, so
		/// later objects see the first object's extents already swapped. For example, an 'Out
		/// Field' outline of 100 by 60 becomes 60 by 100. A box at left 10, top 5, size 20 by 8
		/// then gets left 60 - 5 - 8 = 47, top 10, size 8 by 20.
		/// </summary>
		private void RotateDataVert()
		{
			this.Rotation = enFieldRotation.Vertical;
			float fX;
			float fY;
			float fCX;
			float fCY;
			int iAngle;
			foreach(ObjectInfo oInfo in this.alObjects)
			{
				fX = 0f;
				fY= 0f;
				fCX = 0f;
				fCY = 0f;
				iAngle = 0;
				fCX = oInfo.BoxRight;
				fCY = oInfo.BoxBottom;

				if(oInfo.Name != "Out Field")
				{
					if((oInfo.Type != enObjectType.Line) && (oInfo.Type != enObjectType.Text))
					{
						Size oW = this.FieldSize;
						fX = oW.Width - oInfo.BoxTop;
						fY = oInfo.BoxLeft;
						
						oInfo.BoxLeft = fX-fCY;
						oInfo.BoxTop = fY;
						oInfo.BoxRight = fCY;
						oInfo.BoxBottom = fCX;
					}
					else
					{
						// Lines and text keep a start point in BoxLeft/BoxTop and a signed offset
						// to the end point in BoxRight/BoxBottom. Both ends are mapped and the
						// offset is worked out again, so it can become negative. With W 60, start
						// (10, 5) and offset (20, 0) become start (55, 10) and offset (0, 20).
						float fX1 = 0f;
						float fY1= 0f;
						float fX2 = 0f;
						float fY2 = 0f;
						
						Size oW = this.FieldSize;
						fX1 = oW.Width - oInfo.BoxTop;
						fY1 = oInfo.BoxLeft;
						fX2 = this.FieldSize.Width - (oInfo.BoxTop+oInfo.BoxBottom);
						fY2 = oInfo.BoxLeft+ oInfo.BoxRight;
						
						oInfo.BoxLeft = fX1;
						oInfo.BoxTop = fY1;
						oInfo.BoxRight = fX2-fX1;
						oInfo.BoxBottom = fY2-fY1;
					}
				}
				else
				{
					// The object named 'Out Field' stays at the origin with its width and height
					// swapped.
					oInfo.BoxLeft =0;
					oInfo.BoxTop =0;
					oInfo.BoxRight = fCY;
					oInfo.BoxBottom = fCX;
				}

				if((oInfo.Type == enObjectType.Arc)|| 
					(oInfo.Type == enObjectType.Chord) ||
					(oInfo.Type == enObjectType.Text))
				{
					// Arcs, chords and text turn their start angle by +90 degrees, truncated to a
					// whole number. Values above 360 wrap, so 300 gives 30, while exactly 360
					// stays 360.
					iAngle = (int)oInfo.StartAngle + 90;
					if(iAngle>360)
					{
						iAngle = iAngle -360;
					}
					oInfo.StartAngle = iAngle;
				}
				
			}

		}
		
		/// <summary>
		/// This is the inverse quarter turn: (x, y) becomes (y, H - x), where H is
		/// FieldSize.Height, again read after Objects[0] has been swapped. In the field turned back
		/// to 100 by 60, the box at left 47, top 10, size 8 by 20 returns to left 10, top 60 - 47 -
		/// 8 = 5, size 20 by 8.
		/// </summary>
		private void RotateDataHoriz()
		{
			this.Rotation = enFieldRotation.Horizontal;
			
			float fX, fY, fCX, fCY;
			int iAngle;
			foreach(ObjectInfo oInfo in this.alObjects)
			{
				fX = 0f;
				fY= 0f;
				fCX = 0f;
				fCY = 0f;
				iAngle = 0;
				fCX = oInfo.BoxRight;
				fCY = oInfo.BoxBottom;

				if(oInfo.Name != "Out Field")
				{
					if((oInfo.Type != enObjectType.Line) && (oInfo.Type != enObjectType.Text))
					{
						fX = oInfo.BoxTop;
						Size oW = this.FieldSize;
						fY = oW.Height -  oInfo.BoxLeft;
					
						
						oInfo.BoxLeft = fX;
						oInfo.BoxTop = fY-fCX;
						oInfo.BoxRight = fCY;
						oInfo.BoxBottom = fCX;
					}
					else
					{
						float fX1 = 0f;
						float fY1= 0f;
						float fX2 = 0f;
						float fY2 = 0f;
						
						fX1 = oInfo.BoxTop;
						Size oW = this.FieldSize;
						fY1 = oW.Height -  oInfo.BoxLeft;
						
						fX2 = oInfo.BoxTop + oInfo.BoxBottom;
						fY2 = this.FieldSize.Height - (oInfo.BoxLeft+oInfo.BoxRight);
						
						
						oInfo.BoxLeft = fX1;
						oInfo.BoxTop = fY1;
						oInfo.BoxRight = fX2-fX1;
						oInfo.BoxBottom = fY2 - fY1;
					}
				}
				else
				{
					oInfo.BoxLeft =0;
					oInfo.BoxTop =0;
					oInfo.BoxRight = fCY;;
					oInfo.BoxBottom = fCX;
				}
				
				if((oInfo.Type == enObjectType.Arc)|| 
					(oInfo.Type == enObjectType.Chord) ||
					(oInfo.Type == enObjectType.Text))
				{
					// Start angles turn by -90 degrees and negative values wrap, so 30 gives 300,
					// which undoes RotateDataVert.
					iAngle = (int)oInfo.StartAngle - 90;
					if(iAngle<0)
					{
						iAngle = iAngle +360;
					}
					oInfo.StartAngle = iAngle;
					
				}
				
			}
		}

		/// <summary>
		/// Objects and line types are copied one by one through their own Copy, so the copy can be
		/// scaled or rotated without changing this field.
		/// </summary>
		public FieldInfo Copy()
		{
			FieldInfo newInfo = new FieldInfo();
			newInfo.Name = this.Name;
			newInfo.CanExtendHitLine = this.CanExtendHitLine;
			newInfo.PixelScale= this.PixelScale;
			newInfo.Rotation = this.Rotation;
			newInfo.Scale = this.Scale;
			
			foreach(ObjectInfo oInfo in this.Objects)
			{
				newInfo.Objects.Add(oInfo.Copy());
			}
			foreach(LineTypeInfo oInfo in this.LineTypes)
			{
				newInfo.LineTypes.Add(oInfo.Copy());
			}


			return newInfo;
		}



	}
}
