/*
 * Describes one line type: its name, label, base kind, speed, colour, curve flag and a marker
 * size. It reuses the ImageInfo base so that line types can be copied and scaled through the same
 * methods as images. The colour is stored as an ARGB integer with a Color view over it, and
 * instances sort by Name.
 */
using System;
using System.Drawing;


namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for LineTypeInfo.
	/// </summary>
	public class LineTypeInfo: ImageInfo,IComparable
	{
		#region Class Members
		private string sName;
		private string sLabel;
		private enBaseLineType iBaseType;
		private int iSpeed;
		private int iLineColor;
		private Size oLineSize;
		private bool bCanCurve;

		#endregion 

		#region Accessors
		public string Name
		{
			get {return sName;}
			set {sName = value;}
		}
		public string Label
		{
			get {return sLabel;}
			set {sLabel = value;}
		}
		public enBaseLineType BaseType
		{
			get {return iBaseType;}
			set {iBaseType = value;}
		}
		public int Speed
		{
			get {return iSpeed;}
			set {iSpeed = value;}
		}
		/// <summary>
		/// Colour as integer
		/// </summary>
		public int LineColour
		{
			get {return iLineColor;}
			set {iLineColor = value;}
		}
		/// <summary>
		/// Converts to and from the stored ARGB integer, so this property and LineColour always
		/// agree.
		/// </summary>
		public Color LineColourObj
		{
			get {return Color.FromArgb(iLineColor);}
			set {iLineColor = value.ToArgb();}
		}
		public Size LineSize
		{
			get {return oLineSize;}
			set {oLineSize = value;}
		}
		
		public bool CanCurve
		{
			get {return bCanCurve;}
			set {bCanCurve = value;}
		}

		#endregion
		
		public LineTypeInfo()
		{
			oLineSize = new Size(12,12);
		}

		/// <summary>
		/// Builds a new LineTypeInfo field by field. ImageInfo members not set here keep their
		/// defaults.
		/// </summary>
		public override ImageInfo Copy()
		{
			LineTypeInfo info = new LineTypeInfo();
			info.Id = this.Id;
			info.ItemType = this.ItemType;
			info.Title = this.Title;
			info.Name = this.Name;
			info.Label = this.Label;
			info.BaseType = this.BaseType;
			info.Speed = this.Speed;
			info.LineColour = this.LineColour;
			info.LineSize = new Size(this.LineSize.Width,this.LineSize.Height);
			info.CanCurve = this.CanCurve;
			return info;
		}

		/// <summary>
		/// Starts again from 12 by 12 on every call, so calls do not compound. Each side becomes 12
		/// / fScale * 0.3, rounded: fScale 1 gives 4 and fScale 0.5 gives 7. fPixelSize is not
		/// used.
		/// </summary>
		public override void Scale(float fScale,float fPixelSize)
		{
			oLineSize = new Size(12,12);
			oLineSize.Width = (int)Math.Round(oLineSize.Width/fScale*0.3f);
			oLineSize.Height = (int)Math.Round(oLineSize.Height/fScale*0.3f);
		}

		public override Size GetMainSize()
		{
			return oLineSize;
		}
		/// <summary>
		/// Orders by Name using string.CompareTo. Any other type throws ArgumentException, so a
		/// list being sorted must hold only line types.
		/// </summary>
		public int CompareTo(Object obj)
		{
			if(obj is LineTypeInfo)
			{
				LineTypeInfo oLine = (LineTypeInfo)obj;
				return this.Name.CompareTo(oLine.Name);
			}
			else
			{
				throw new ArgumentException("object is not a Item");
			}
		}
		
		/// <summary>
		/// Builds the yellow, curvable label line with id -1 and an empty name and label.
		/// </summary>
		public static LineTypeInfo CreateLabelLine()
		{
			LineTypeInfo oLineInfo = new LineTypeInfo();
			oLineInfo.Id = -1;
			oLineInfo.BaseType = enBaseLineType.LabelLine;

			oLineInfo.CanCurve = true;
			oLineInfo.ItemType = enItemType.Line;
			oLineInfo.Name = "";
			oLineInfo.Label = "";
			oLineInfo.Speed = 0;
			oLineInfo.LineColour = Color.Yellow.ToArgb();
			return oLineInfo;
		}

		
	}
}
