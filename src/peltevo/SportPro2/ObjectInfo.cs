using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using peltevo.SportPro2;

namespace peltevo.SportPro2
{
  #region enumerations

  /// <summary>
  /// Defines the style of the line to be drawn for 1 dimensional graphic objects such as boxes and ellipses
  /// </summary>
  public enum enLineStyle
  {
    Solid = 0,
    Dash = 1,
    Dot = 2,
    DashDot = 3,
    DashDotDot = 4,
    /// <summary>
    /// ConvertLineStyle has no case for None, so it maps to a solid dash style. Rectangles,
    /// ellipses and chords skip their outline for None, but lines and arcs still draw with it.
    /// </summary>
    None = 5
  }

  /// <summary>
  /// Defines the type of graphic object to create when the <see cref="VisionWindow"/> attempts to create an object 
  /// </summary>
  public enum enObjectType
  {
    /// <summary>
    /// Each value is given explicitly, so an integer cast back to this enum keeps its meaning as
    /// long as the numbers stay unchanged.
    /// </summary>
    Rectangle = 0,
    RoundRectangle = 1,
    Ellipse = 2,
    Arc = 3,
    Line = 4,
    Chord = 5,
    Text = 6,
    /// <summary>
    /// Renderers accept this type but draw nothing for it.
    /// </summary>
    NHLCrease = 7
  }

  #endregion

  #region ObjectInfo class

  /// <summary>
  /// Describes one field object by its bounding box, colours, line style and, for text, its font
  /// and string. Which fields matter depends on Type; StartAngle doubles as the corner radius for
  /// RoundRectangle and the rotation for Text.
  /// </summary>
  public class ObjectInfo
  {
    #region variables

    /// <summary>
    /// Name of the object
    /// <remarks>Unused currently</remarks>
    /// </summary>
    private string sName;

    /// <summary>
    /// Type of object currently being drawn
    /// </summary>
    private enObjectType iType;

    /// <summary>
    /// x position of the left edge of the box containing the object on the <see cref="Canvas"/>
    /// </summary>
    private float fBoxLeft;

    /// <summary>
    /// y position of the top edge of the box containing the object on the <see cref="Canvas"/>
    /// </summary>
    private float fBoxTop;

    /// <summary>
    /// x position of the right edge of the box containing the object on the <see cref="Canvas"/>
    /// </summary>
    private float fBoxRight;

    /// <summary>
    /// y position of the bottom edge of the box containing the object on the <see cref="Canvas"/>
    /// </summary>
    private float fBoxBottom;

    /// <summary>
    /// The angle to start drawing the object if the type is <see cref="enObjectType.Chord"/> or <see cref="enObjectType.Arc"/>
    /// </summary>
    private float iStartAngle;

    /// <summary>
    /// The angle to stop drawing the object if the type is <see cref="enObjectType.Chord"/> or <see cref="enObjectType.Arc"/>
    /// </summary>
    private int iEndAngle;

    /// <summary>
    /// RGB colour to fill in the object with
    /// </summary>
    private int iFillColour;

    /// <summary>
    /// RGB colour to draw the line with
    /// </summary>
    private int iLineColour;

    /// <summary>
    /// Transparency of the object
    /// </summary>
    private int iAlpha;

    /// <summary>
    /// Width of the line drawn in real mm's
    /// </summary>
    private int iLineWidth;

    /// <summary>
    /// Style of line drawn
    /// </summary>
    private enLineStyle iLineStyle;

    /// <summary>
    /// Font for the text to add to the field if <see cref="iType"/> is equal to <see cref="enObjectType.Text"/>
    /// </summary>
    private string sFontName;

    /// <summary>
    /// Text added to the field if <see cref="iType"/> is equal to <see cref="enObjectType.Text"/>
    /// </summary>
    private string sText;

    /// <summary>
    /// Boolean to determine if the object is selected or not - used to draw a mask over the object to show it is selected
    /// </summary>
    private bool bIsSelected;

    #endregion

    #region properties

    /// <summary>
    /// Name of the object
    /// <para>Unused currently</para>
    /// </summary>
    public string Name
    {
      get { return sName; }
      set { sName = value; }
    }

    /// <summary>
    /// Type of object currently being drawn
    /// </summary>
    public enObjectType Type
    {
      get { return iType; }
      set { iType = value; }
    }

    /// <summary>
    /// x position of the left edge of the box containing the object
    /// </summary>
    public float BoxLeft
    {
      get { return fBoxLeft; }
      set { fBoxLeft = value; }
    }

    /// <summary>
    /// y position of the top edge of the box containing the object
    /// </summary>
    public float BoxTop
    {
      get { return fBoxTop; }
      set { fBoxTop = value; }
    }

    /// <summary>
    /// x position of the right edge of the box containing the object
    /// </summary>
    public float BoxRight
    {
      get { return fBoxRight; }
      // RenderField passes this as the width of the drawing rectangle, not as an absolute edge.
      set { fBoxRight = value; }
    }

    /// <summary>
    /// y position of the bottom edge of the box containing the object
    /// </summary>
    public float BoxBottom
    {
      get { return fBoxBottom; }
      // RenderField passes this as the height of the drawing rectangle, not as an absolute edge.
      set { fBoxBottom = value; }
    }

    /// <summary>
    /// The angle to start drawing the object if the type is <see cref="enObjectType.Chord"/> or <see cref="enObjectType.Arc"/>
    /// </summary>
    public float StartAngle
    {
      get { return iStartAngle; }
      set { iStartAngle = value; }
    }

    /// <summary>
    /// The angle to stop drawing the object if the type is <see cref="enObjectType.Chord"/> or <see cref="enObjectType.Arc"/>
    /// </summary>
    public int EndAngle
    {
      get { return iEndAngle; }
      set { iEndAngle = value; }
    }

    /// <summary>
    /// RGB colour to fill in the object with
    /// </summary>
    public int FillColour
    {
      get { return iFillColour; }
      set { iFillColour = value; }
    }

    /// <summary>
    /// RGB colour to draw the line with
    /// </summary>
    public int LineColour
    {
      get { return iLineColour; }
      set { iLineColour = value; }
    }

    /// <summary>
    /// The <see cref="Color"/> to fill in the object with
    /// </summary>
    public Color FillColourObj
    {
      // The alpha byte is kept, so a colour stored as 0x00FFFFFF reads back fully transparent.
      get { return Color.FromArgb(this.iFillColour); }
      set { this.iFillColour = value.ToArgb(); }
    }

    /// <summary>
    /// The <see cref="Color"/> to draw the line with
    /// </summary>
    public Color LineColourObj
    {
      get { return Color.FromArgb(this.iLineColour); }
      set { this.iLineColour = value.ToArgb(); }
    }

    /// <summary>
    /// The transparency of the object
    /// </summary>
    public int Alpha
    {
      get { return this.iAlpha; }
      set { this.iAlpha = value; }
    }

    /// <summary>
    /// Width of line drawn in real mm's
    /// </summary>
    public int LineWidth
    {
      get { return iLineWidth; }
      set { iLineWidth = value; }
    }

    /// <summary>
    /// Style of line drawn when rendering
    /// </summary>
    public enLineStyle LineStyle
    {
      get { return iLineStyle; }
      set { iLineStyle = value; }
    }

    /// <summary>
    /// Boolean to determine if the object is selected or not - used to draw a mask over the object to show it is selected
    /// </summary>
    public bool IsSelected
    {
      get { return this.bIsSelected; }
      set { this.bIsSelected = value; }
    }

    /// <summary>
    /// Font name to use when rendering if the <see cref="ObjectInfo.Type"/> is equal to <see cref="enObjectType.Text"/>
    /// <para>This is a string representation of the font, read and write values to it with <see cref="TextFont"/></para>
    /// </summary>
    public string FontName
    {
      get { return sFontName; }
      set { sFontName = value; }
    }

    /// <summary>
    /// Text to add to the field if <see cref="ObjectInfo.Type"/> is equal to <see cref="enObjectType.Text"/>
    /// </summary>
    public string Text
    {
      get { return sText; }
      set { sText = value; }
    }

    /// <summary>
    /// The font to use when rendering if the <see cref="ObjectInfo.Type"/> is equal to <see cref="enObjectType.Text"/>
    /// <para>This is a <see cref="System.Drawing.Font"/> object and can not be stored in a file via serialization 
    /// unless the <see cref="System.Drawing.Font"/> is converted to a string by calling <see cref="FontToString"/></para>
    /// </summary>
    public Font TextFont
    {
      // Builds a new Font on each get, so the caller owns it and should dispose it. A FontName
      // that does not parse throws here.
      get { return StringToFont(sFontName); }
      set { sFontName = FontToString(value); }
    }

    #endregion

    #region constructors

    /// <summary>
    /// Default constructor
    /// <para>initialises all internal variables</para>
    /// </summary>
    public ObjectInfo()
    {
      this.IsSelected = false;
      // Format is name|size|style, so this default is Arial at 16 points with style 0 (Regular).
      // It keeps TextFont readable before any font is set.
      this.FontName = "Arial|16|0";
      // 255 makes new objects opaque.
      this.Alpha = 255;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Creates a copy of the current <see cref="ObjectInfo"/> object
    /// </summary>
    /// <returns>The copy created</returns>
    public ObjectInfo Copy()
    {
      // Field-by-field copy. A field added to the class must also be added here, or copies lose
      // it.
      ObjectInfo oNewInfo = new ObjectInfo();

      oNewInfo.Name       = this.Name;
      oNewInfo.Type       = this.Type;
      oNewInfo.BoxLeft    = this.BoxLeft;
      oNewInfo.BoxTop     = this.BoxTop;
      oNewInfo.BoxRight   = this.BoxRight;
      oNewInfo.BoxBottom  = this.BoxBottom;
      oNewInfo.StartAngle = this.StartAngle;
      oNewInfo.EndAngle   = this.EndAngle;
      oNewInfo.FillColour = this.FillColour;
      oNewInfo.LineColour = this.LineColour;
      oNewInfo.LineWidth  = this.LineWidth;
      oNewInfo.LineStyle  = this.LineStyle;
      oNewInfo.FontName   = this.FontName;
      oNewInfo.Text       = this.Text;
      oNewInfo.Alpha      = this.Alpha;
      oNewInfo.IsSelected = this.IsSelected;

      return oNewInfo;
    }

    /// <summary>
    /// Converts the <see cref="System.Drawing.Font">oFont</see> object to a string representation
    /// </summary>
    /// <returns>A string representation of the <see cref="System.Drawing.Font">oFont</see> object</returns>
    public string FontToString(Font oFont)
    {
      // Builds name|size|style. For example, Arial 12 Bold gives "Arial|12|1". Size uses the
      // current culture, so a decimal size only round-trips when it is read back under the same
      // culture.
      string sFont = "";

      sFont = oFont.Name + "|" + oFont.Size.ToString() + "|" + ((int)oFont.Style).ToString();

      return sFont;
    }

    /// <summary>
    /// Converts the string representation to a <see cref="System.Drawing.Font">Font</see> object
    /// </summary>
    /// <returns>A <see cref="System.Drawing.Font">Font</see> object created from the string <paramref name="sFont"/></returns>
    /// <param name="sFont">The string that represents the font</param>
    public Font StringToFont(String sFont)
    {
      Font oFont;

      // Needs at least three parts, otherwise the indexing below throws. A null string throws on
      // Split.
      String[] sVar = sFont.Split('|');

      // float.Parse and Int32.Parse use the current culture, matching what FontToString writes.
      oFont = new System.Drawing.Font(sVar[0], float.Parse(sVar[1]), (System.Drawing.FontStyle)Int32.Parse(sVar[2]));

      return oFont;
    }

    #endregion
  }
  #endregion

  /// <summary>
  /// Builds outlines of freeform shapes from a list of ShapeInfo items. All items are merged into
  /// one path, so they are stroked or filled as a single figure.
  /// </summary>
  public class RenderShape
  {
    /// <summary>
    /// Null until assigned. The draw methods cast every item to ShapeInfo, so the list must hold
    /// only that type.
    /// </summary>
    private ArrayList alInfo;

    public ArrayList Info
    {
      get { return alInfo; }
      set { alInfo = value; }
    }

    public RenderShape()
    {

    }

    /// <summary>
    /// Renders all the graphic objects of the shape to the <paramref>Graphics</paramref> object
    /// </summary>
    /// <param name="g"><see cref="Graphics"/> object to draw the objects on</param>
    /// <param name="pointPos">x,y position offset of the objects</param>
    /// <param name="colorPen">The <see cref="System.Drawing.Color"/> to use when drawing the objects</param>
    /// <param name="iWidth">Width of the pen used when drawing the objects</param>
    public void DrawAllShapes(Graphics g, Point pointPos, Color colorPen, int iWidth)
    {
      int i = 0;
      ShapeInfo si;
      // A single path for all items lets FillPath treat overlapping shapes as one region under the
      // path's fill mode.
      GraphicsPath path = new GraphicsPath();

      for (i = 0; i < this.Info.Count; i++)
      {
        si = (ShapeInfo)this.Info[i];
        DrawShape(path, si, pointPos);
      }
      // pointPos moves every item, while the stored points stay unchanged.
      g.DrawPath(new Pen(colorPen, iWidth), path);
    }

    /// <summary>
    /// Fills all the graphic objects of the shape on the <paramref>Graphics</paramref> object
    /// </summary>
    /// <param name="g"><see cref="Graphics"/> object to draw the objects on</param>
    /// <param name="pointPos">x,y position offset of the objects</param>
    /// <param name="colorFill">The <see cref="System.Drawing.Color"/> to use when filling the objects</param>
    public void DrawAllShapesFilled(Graphics g, Point pointPos, Color colorFill)
    {
      int i = 0;
      ShapeInfo si;
      GraphicsPath path = new GraphicsPath();

      for (i = 0; i < this.Info.Count; i++)
      {
        si = (ShapeInfo)this.Info[i];
        DrawShape(path, si, pointPos);
      }
      g.FillPath(new SolidBrush(colorFill), path);
    }

    /// <summary>
    /// Adds a graphic object to the <see cref="GraphicsPath"/> object
    /// </summary>
    /// <param name="g"><see cref="GraphicsPath"/> object to add the object to</param>
    /// <param name="oInfo"><see cref="ShapeInfo"/> object to draw</param>
    /// <param name="oPoint">x,y position offset of the object</param>
    public void DrawShape(GraphicsPath g, ShapeInfo oInfo, Point oPoint)
    {
      // Points[0] and Points[1] are opposite corners of the bounding box, and width and height are
      // their difference. Points[1] above or left of Points[0] gives negative sizes.
      switch (oInfo.Type)
      {
        case (enShapeType.Rectangle):
          Rectangle oRect = new Rectangle(
            oPoint.X + ((ShapePoint)oInfo.Points[0]).X,
            oPoint.Y + ((ShapePoint)oInfo.Points[0]).Y,
            ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y);
          g.AddRectangle(oRect);
          break;

        case (enShapeType.Line):
          g.AddLine(
            oPoint.X + ((ShapePoint)oInfo.Points[0]).X,
            oPoint.Y + ((ShapePoint)oInfo.Points[0]).Y,
            oPoint.X + ((ShapePoint)oInfo.Points[1]).X,
            oPoint.Y + ((ShapePoint)oInfo.Points[1]).Y);

          break;

        case (enShapeType.Ellipse):
          g.AddEllipse(
            oPoint.X + ((ShapePoint)oInfo.Points[0]).X,
            oPoint.Y + ((ShapePoint)oInfo.Points[0]).Y,
            ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y);
          break;

        case (enShapeType.Curve):
          // A curve is only added with exactly four points. The order is start 0, controls 2 and
          // 3, end 1. Any other count adds nothing.
          if (oInfo.Points.Count == 4)
          {
            g.AddBezier(
              oPoint.X + ((ShapePoint)oInfo.Points[0]).X,
              oPoint.Y + ((ShapePoint)oInfo.Points[0]).Y,
              oPoint.X + ((ShapePoint)oInfo.Points[2]).X,
              oPoint.Y + ((ShapePoint)oInfo.Points[2]).Y,
              oPoint.X + ((ShapePoint)oInfo.Points[3]).X,
              oPoint.Y + ((ShapePoint)oInfo.Points[3]).Y,
              oPoint.X + ((ShapePoint)oInfo.Points[1]).X,
              oPoint.Y + ((ShapePoint)oInfo.Points[1]).Y);
          }
          break;

        case (enShapeType.Chord):
          try
          {
            // The start and sweep angles come from DX and DY of the first point. Errors are
            // logged, so the remaining items are still added.
            g.AddPie(
              oPoint.X + ((ShapePoint)oInfo.Points[0]).X,
              oPoint.Y + ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[0]).DX,
              ((ShapePoint)oInfo.Points[0]).DY);
          }
          catch (Exception e)
          {
            Logging.ProcessExpetion(e);
          }
          break;

        case (enShapeType.Arc):
          try
          {
            g.AddArc(
              oPoint.X + ((ShapePoint)oInfo.Points[0]).X,
              oPoint.Y + ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[0]).DX,
              ((ShapePoint)oInfo.Points[0]).DY);
          }
          catch (Exception e)
          {
            Logging.ProcessExpetion(e);
          }
          break;

        // Adds nothing to the path.
        case (enShapeType.RoundRectangle):

          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Renders a graphic object to the <paramref>Graphics</paramref> object
    /// </summary>
    /// <param name="g"><see cref="Graphics"/> object to draw the object on</param>
    /// <param name="colorPen">The <see cref="System.Drawing.Color"/> to use when drawing the object</param>
    /// <param name="oInfo"><see cref="ShapeInfo"/> object to draw</param>
    public void DrawShape(Graphics g, Color colorPen, ShapeInfo oInfo)
    {
      // Unlike the path overload, no offset is applied, so the points are drawn at their stored
      // coordinates.
      Pen penLine = new Pen(colorPen,1);

      Pen penDot = new Pen(Color.Gray,1);
      penDot.DashStyle = DashStyle.Dot;
      switch (oInfo.Type)
      {
        case (enShapeType.Rectangle):

          g.DrawRectangle(penLine,
            ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[0]).Y,
            ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y);

          break;

        case (enShapeType.Line):

          g.DrawLine(penLine,
            ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[0]).Y,
            ((ShapePoint)oInfo.Points[1]).X,
            ((ShapePoint)oInfo.Points[1]).Y);

          break;

        case (enShapeType.Ellipse):

          g.DrawEllipse(penLine,
            ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[0]).Y,
            ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
            ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y);

          break;

        case (enShapeType.Curve):
          if (oInfo.Points.Count == 4)
          {
            g.DrawBezier(penLine,
              ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[2]).X,
              ((ShapePoint)oInfo.Points[2]).Y,
              ((ShapePoint)oInfo.Points[3]).X,
              ((ShapePoint)oInfo.Points[3]).Y,
              ((ShapePoint)oInfo.Points[1]).X,
              ((ShapePoint)oInfo.Points[1]).Y);

            // These grey dotted lines join each end point to its control point, showing the curve
            // handles.
            g.DrawLine(penDot,
              ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[2]).X,
              ((ShapePoint)oInfo.Points[2]).Y);

            g.DrawLine(penDot,
              ((ShapePoint)oInfo.Points[1]).X,
              ((ShapePoint)oInfo.Points[1]).Y,
              ((ShapePoint)oInfo.Points[3]).X,
              ((ShapePoint)oInfo.Points[3]).Y);

          }
          break;

        case (enShapeType.Chord):
          try
          {
            // Failures are logged and swallowed, so one bad shape never stops the caller.
            g.DrawPie(penLine,
              ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[0]).DX,
              ((ShapePoint)oInfo.Points[0]).DY);
          }
          catch (Exception e)
          {
            Logging.ProcessExpetion(e);
          }
          break;

        case (enShapeType.Arc):
          try
          {
            g.DrawArc(penLine,
              ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[1]).X - ((ShapePoint)oInfo.Points[0]).X,
              ((ShapePoint)oInfo.Points[1]).Y - ((ShapePoint)oInfo.Points[0]).Y,
              ((ShapePoint)oInfo.Points[0]).DX,
              ((ShapePoint)oInfo.Points[0]).DY);
          }
          catch (Exception e)
          {
            Logging.ProcessExpetion(e);
          }
          break;

        case (enShapeType.RoundRectangle):

          break;

        default:
          break;
      }
    }
  }
}
