using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using peltevo.SportPro2;

namespace peltevo.SportPro2
{
  /// <summary>
  /// Renders a <see cref="FieldInfo"/> object to a bitmap image
  /// </summary>
  public class RenderField : IDisposable
  {
    #region variables

     /// <summary>
    /// The <see cref="FieldInfo"/> object to be rendered
    /// </summary>
    private FieldInfo oFieldInfo;

    /// <summary>
    /// The graphics object used in the <see cref="Render()"/> method
    /// </summary>
    private Graphics m_FieldDC;

    /// <summary>
    /// The bitmap object created for the <see cref="FieldInfo"/> to be rendered on
    /// </summary>
    private Bitmap m_FieldBmp;

    /// <summary>
    /// The <see cref="Rectangle"/> area that bounds the area of the field to be rendered
    /// </summary>
    private Rectangle m_rFieldRect;

    /// <summary>
    /// Offset applied to every object drawn on the field
    /// </summary>
    private Point m_pFieldOffset;

    /// <summary>
    /// The point on the <see cref="Bitmap"/> that the field will be rendered onto
    /// </summary>
    private Point m_pDisplayOffset;

    /// <summary>
    /// The size of the image the rendering will happen on
    /// </summary>
    private Size m_sizeDisplay;

    /// <summary>
    /// Boolean to determine if the graphics should be rendered in grayscale or colour.
    /// </summary>
    private bool m_bColoured;

    #endregion

    #region public properties

    /// <summary>
    /// <see cref="Graphics"/> object that is rendering the graphics to the bitmap object created
    /// </summary>
    public Graphics FieldDC
    {
      get { return m_FieldDC; }
    }

    /// <summary>
    /// <see cref="Bitmap"/> object created during the <see cref="Render()"/> method
    /// </summary>
    public Bitmap FieldBMP
    {
      get { return m_FieldBmp; }
    }

    /// <summary>
    /// <see cref="Rectangle"/> object that represents the bounds of the rendering area
    /// </summary>
    public Rectangle FieldRect
    {
      get { return m_rFieldRect; }
    }

    /// <summary>
    /// <see cref="Size"/> object that stores the width and height of the rendering area
    /// </summary>
    public Size DisplaySize
    {
      get { return m_sizeDisplay; }
      set { m_sizeDisplay = value; }
    }

    /// <summary>
    /// <see cref="Point"/> object that stores the offset applied to every object drawn on the field
    /// </summary>
    public Point FieldOffset
    {
      get { return m_pFieldOffset; }
      set { m_pFieldOffset = value; }
    }

    /// <summary>
    /// <see cref="Point"/> object that stores the position of the <see cref="Bitmap"/> object rendering to the image file
    /// </summary>
    public Point DisplayOffset
    {
      get { return m_pDisplayOffset; }
      set { m_pDisplayOffset = value; }
    }

    /// <summary>
    /// Boolean to determine if the rendering should be in colour or greyscale. 
    /// </summary>
    public bool Coloured
    {
      get { return m_bColoured; }
      set { m_bColoured = value; }
    }

    #endregion

    #region constructors

    /// <summary>
    /// Constructor that takes a <see cref="FieldInfo"/> object and sets up the rendered for display
    /// </summary>
    /// <param name="oInfo"><see cref="FieldInfo"/> containing the field that needs to be redered</param>
    public RenderField(FieldInfo oInfo)
    {
      m_bColoured = true;
      oFieldInfo = oInfo;

      if (oFieldInfo.Objects.Count > 0)
      {
        ObjectInfo oInfoFirst = (ObjectInfo)oFieldInfo.Objects[0];
        // Uses only the first object, which serves as the field's bounds. Its BoxRight and
        // BoxBottom plus 1 become width and height. A null Objects list throws here.
        m_rFieldRect = Rectangle.Round(new RectangleF(oInfoFirst.BoxLeft, oInfoFirst.BoxTop, oInfoFirst.BoxRight + 1, oInfoFirst.BoxBottom + 1));
      }
    }

    /// <summary>
    /// Constructor that takes a <see cref="FieldInfo"/> object and a <see cref="Point"/> object and sets up the rendered for display
    /// </summary>
    /// <param name="oInfo"><see cref="FieldInfo"/> containing the field that needs to be redered</param>
    /// <param name="pointOffset"><see cref="Point"/> used to offset the field drawing on the rendered image</param>
    public RenderField(FieldInfo oInfo, Point pointOffset)
    {
      m_bColoured = true;
      oFieldInfo = oInfo;

      if (oFieldInfo.Objects.Count > 0)
      {
        ObjectInfo oInfoFirst = (ObjectInfo)oFieldInfo.Objects[0];
        m_rFieldRect = Rectangle.Round(new RectangleF(oInfoFirst.BoxLeft, oInfoFirst.BoxTop, oInfoFirst.BoxRight + 1, oInfoFirst.BoxBottom + 1));
      }

      m_pFieldOffset = pointOffset;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Disposes of the bitmap and graphics objects created in the <see cref="Render()"/> method
    /// </summary>
    public void Dispose()
    {
      // The bitmap and its graphics object are created together, so they are disposed together.
      if (m_FieldBmp != null)
      {
        m_FieldBmp.Dispose();
        m_FieldDC.Dispose();
      }
    }

    #endregion

    #region private methods

    /// <summary>
    /// Internal method used to create the bitmap and graphics objects used in the rendering process
    /// </summary>
    private void CreateDC()
    {
      // Recomputed on every render, so the bounds follow edits to the first object.
      if (oFieldInfo.Objects.Count > 0)
      {
        ObjectInfo oInfoFirst = (ObjectInfo)oFieldInfo.Objects[0];
        m_rFieldRect = Rectangle.Round(new RectangleF(oInfoFirst.BoxLeft, oInfoFirst.BoxTop, oInfoFirst.BoxRight + 1, oInfoFirst.BoxBottom + 1));
      }

      // An existing bitmap of the same size is reused without clearing, so a new render draws over
      // the previous image.
      if (m_FieldBmp == null)
      {
        // A zero or negative DisplaySize makes Bitmap throw. Render catches this and returns
        // false.
        m_FieldBmp = new Bitmap(m_sizeDisplay.Width, m_sizeDisplay.Height);
        m_FieldDC = Graphics.FromImage(m_FieldBmp);
        m_FieldDC.SmoothingMode = SmoothingMode.HighQuality;
        SolidBrush oBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        m_FieldDC.FillRectangle(oBrush, 0, 0, m_sizeDisplay.Width, m_sizeDisplay.Height);
        oBrush.Dispose();
      }
      else
      {
        // A size change replaces the bitmap and graphics objects, and the new image starts cleared
        // to white.
        if (m_FieldBmp.Width != m_sizeDisplay.Width || m_FieldBmp.Height != m_sizeDisplay.Height)
        {
          m_FieldBmp = new Bitmap(m_sizeDisplay.Width, m_sizeDisplay.Height);
          m_FieldDC = Graphics.FromImage(m_FieldBmp);
          m_FieldDC.SmoothingMode = SmoothingMode.HighQuality;
          SolidBrush oBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
          m_FieldDC.FillRectangle(oBrush, 0, 0, m_sizeDisplay.Width, m_sizeDisplay.Height);
          oBrush.Dispose();
        }
      }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Overloaded <see cref="Render()"/> method that takes the size of the image to create and the point of the drawing area start
    /// </summary>
    /// <param name="sizeDisplay"><see cref="Size"/> of the bitmap image to create</param>
    /// <returns>Boolean set to true if the render was successful, if false see <see cref="Logging"/> for more information</returns>
    public bool Render(Size sizeDisplay)
    {
      // The size is stored before rendering because CreateDC reads it.
      m_sizeDisplay = sizeDisplay;
      return Render();
    }

    /// <summary>
    /// Renders the <see cref="FieldInfo"/> to an internal bitmap object to be painted manually or saved into a file to be embedded
    /// </summary>
    /// <returns>Boolean set to true if the render was successful, if false see <see cref="Logging"/> for more information</returns>
    public bool Render()
    {
      bool bReturn = true;

      try
      {
        CreateDC();

        // Objects draw in list order, so later objects paint over earlier ones.
        for (int i = 0; i < oFieldInfo.Objects.Count; i++)
        {
          ObjectInfo oInfo = (ObjectInfo)oFieldInfo.Objects[i];

          SolidBrush oFillBrush;
          if (m_bColoured)
            oFillBrush = new SolidBrush(Color.FromArgb(oInfo.Alpha,Color.FromArgb(oInfo.FillColour)));
          else
            oFillBrush = new SolidBrush(Color.White);

          // Half of Scale times LineWidth, at least 1. For example, Scale 3 and LineWidth 1 give
          // 1.5, which Math.Round turns into 2.
          int iTempWidth = (int)Math.Round(oFieldInfo.Scale * oInfo.LineWidth / 2.0F);
          if (iTempWidth < 1)
            iTempWidth = 1;

          Pen oLinePen;
          if (m_bColoured)
            oLinePen = new Pen(Color.FromArgb(oInfo.Alpha,Color.FromArgb(oInfo.LineColour)), iTempWidth);
          else
          {
            // In greyscale every outline is grey, except a white outline on the first object,
            // which stays white.
            if (Color.FromArgb(oInfo.LineColour) == Color.White && i == 0)
              oLinePen = new Pen(Color.White, iTempWidth);
            else
              oLinePen = new Pen(Color.Gray, iTempWidth);
          }

          oLinePen.DashStyle = ConvertLineStyle(oInfo.LineStyle);

          RectangleF rFieldRect = new RectangleF(oInfo.BoxLeft, oInfo.BoxTop, oInfo.BoxRight, oInfo.BoxBottom);
          rFieldRect.Offset(m_pFieldOffset);

          switch (oInfo.Type)
          {
            case enObjectType.Rectangle:
              m_FieldDC.FillRectangle(oFillBrush, Rectangle.Round(rFieldRect));
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawRectangle(oLinePen, Rectangle.Round(rFieldRect));
            break;

            case enObjectType.RoundRectangle:
              // StartAngle holds the corner radius here. A radius of 0 or less becomes 2, so the
              // corner arcs never have zero size.
              int iRadius = (int)oInfo.StartAngle;
              if (iRadius <= 0)
                iRadius = 2;

              GraphicsPath roundPath = CreateRoundedRectanglePath(Rectangle.Round(rFieldRect), iRadius);

              m_FieldDC.FillPath(oFillBrush, roundPath);
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawPath(oLinePen, roundPath);
            break;

            case enObjectType.Line:
              m_FieldDC.DrawLine(oLinePen, rFieldRect.Left, rFieldRect.Top, rFieldRect.Right, rFieldRect.Bottom);
            break;

            case enObjectType.Ellipse:
              m_FieldDC.FillEllipse(oFillBrush, rFieldRect);
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawEllipse(oLinePen, rFieldRect);
            break;

            case enObjectType.Arc:
              m_FieldDC.DrawArc(oLinePen, rFieldRect, oInfo.StartAngle, oInfo.EndAngle);
            break;

            case enObjectType.Chord:
              m_FieldDC.FillPie(oFillBrush, Rectangle.Round(rFieldRect), oInfo.StartAngle, oInfo.EndAngle);
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawPie(oLinePen, rFieldRect, oInfo.StartAngle, oInfo.EndAngle);
            break;

            case enObjectType.Text:
              float fX, fY;
              SizeF sTextSize = m_FieldDC.MeasureString(oInfo.Text, oInfo.TextFont);
              fX = m_pFieldOffset.X + oInfo.BoxLeft - (sTextSize.Width / 2);
              fY = m_pFieldOffset.Y + oInfo.BoxTop - (sTextSize.Height / 2);

              // A non-zero angle rotates the text about its centre point. The transform moves the
              // origin there, so the text is drawn offset by half its size.
              if (oInfo.StartAngle != 0)
              {
                fX = m_pFieldOffset.X + oInfo.BoxLeft;
                fY = m_pFieldOffset.Y + oInfo.BoxTop;
                m_FieldDC.TranslateTransform(fX,
                  fY);
                m_FieldDC.RotateTransform(oInfo.StartAngle);
                fX = 0-(sTextSize.Width / 2);
                fY = 0-(sTextSize.Height / 2);
              }

              m_FieldDC.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
              m_FieldDC.DrawString(oInfo.Text,
                oInfo.TextFont,
                oFillBrush,
                fX,
                fY);

              // Runs for every Text object, so a rotation never carries over to the objects drawn
              // after it.
              m_FieldDC.ResetTransform();
            break;

            case enObjectType.NHLCrease:
            break;
          }

          oFillBrush.Dispose();
          oLinePen.Dispose();
        }
      }
      catch (Exception e)
      {
        Logging.ProcessExpetion(e);
        bReturn = false;
      }

      return bReturn;
    }

    /// <summary>
    /// Renders the <see cref="FieldInfo"/> onto the metafile at the location specificed by <paramref name="sPath"/>
    /// </summary>
    /// <returns>Boolean set to true if the render was successful, if false see <see cref="Logging"/> for more information</returns>
    public bool RenderMetafile(string sPath)
    {
      bool bReturn = true;

      try
      {
        if (oFieldInfo.Objects.Count > 0)
        {
          ObjectInfo oInfoFirst = (ObjectInfo)oFieldInfo.Objects[0];
          m_rFieldRect = Rectangle.Round(new RectangleF(oInfoFirst.BoxLeft, oInfoFirst.BoxTop, oInfoFirst.BoxRight + 1, oInfoFirst.BoxBottom + 1));
        }

        // The metafile graphics replaces m_FieldDC, so RenderSelected below draws onto the
        // metafile.
        Bitmap oRefBmp = new Bitmap(1, 1);
        Graphics oRefDC = Graphics.FromImage(oRefBmp);
        IntPtr hRefDC = oRefDC.GetHdc();
        Metafile oMetafile = new Metafile(sPath, hRefDC);
        oRefDC.ReleaseHdc(hRefDC);
        oRefDC.Dispose();
        oRefBmp.Dispose();
        m_FieldDC = Graphics.FromImage(oMetafile);

        m_FieldDC.SmoothingMode = SmoothingMode.HighQuality;
        // The metafile background is light grey, unlike the white bitmap.
        SolidBrush oBrush = new SolidBrush(Color.FromArgb(255, 191, 191, 191));
        m_FieldDC.FillRectangle(oBrush, 0, 0, m_sizeDisplay.Width, m_sizeDisplay.Height);
        oBrush.Dispose();

        for (int i = 0; i < oFieldInfo.Objects.Count; i++)
        {
          ObjectInfo oInfo = (ObjectInfo)oFieldInfo.Objects[i];

          oBrush = new SolidBrush(Color.FromArgb(oInfo.FillColour));
          
          // Divides by 3 instead of 2. For example, Scale 3 and LineWidth 1 give 1. Colours here
          // keep their stored alpha, not Alpha.
          int iTempWidth = (int)Math.Round(oFieldInfo.Scale * oInfo.LineWidth / 3.0F);
          if (iTempWidth < 1)
            iTempWidth = 1;

          Pen oLinePen = new Pen(Color.FromArgb(oInfo.LineColour), iTempWidth);
          oLinePen.DashStyle = ConvertLineStyle(oInfo.LineStyle);

          RectangleF rFieldRect = new RectangleF(oInfo.BoxLeft, oInfo.BoxTop, oInfo.BoxRight, oInfo.BoxBottom);
          rFieldRect.Offset(m_pFieldOffset);

          switch (oInfo.Type)
          {
            case enObjectType.Rectangle:
              m_FieldDC.FillRectangle(oBrush, Rectangle.Round(rFieldRect));
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawRectangle(oLinePen, Rectangle.Round(rFieldRect));
            break;

            case enObjectType.Line:
              m_FieldDC.DrawLine(oLinePen, rFieldRect.Left, rFieldRect.Top, rFieldRect.Right, rFieldRect.Bottom);
            break;

            case enObjectType.Ellipse:
              m_FieldDC.FillEllipse(oBrush, rFieldRect);
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawEllipse(oLinePen, rFieldRect);
            break;

            case enObjectType.Arc:
              m_FieldDC.DrawArc(oLinePen, rFieldRect, oInfo.StartAngle, oInfo.EndAngle);
            break;

            case enObjectType.Chord:
              m_FieldDC.FillPie(oBrush, Rectangle.Round(rFieldRect), oInfo.StartAngle, oInfo.EndAngle);
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawPie(oLinePen, rFieldRect, oInfo.StartAngle, oInfo.EndAngle);
            break;

            case enObjectType.RoundRectangle:
              // As in Render: StartAngle holds the corner radius, at least 2.
              int iRadius = (int)oInfo.StartAngle;
              if (iRadius <= 0)
                iRadius = 2;

              GraphicsPath roundPath = CreateRoundedRectanglePath(Rectangle.Round(rFieldRect), iRadius);

              m_FieldDC.FillPath(oBrush, roundPath);
              if (oInfo.LineStyle != enLineStyle.None)
                m_FieldDC.DrawPath(oLinePen, roundPath);
            break;

            case enObjectType.Text:
              // As in Render: centred on its point, a non-zero angle rotates it about that point.
              float fX, fY;
              SizeF sTextSize = m_FieldDC.MeasureString(oInfo.Text, oInfo.TextFont);
              fX = m_pFieldOffset.X + oInfo.BoxLeft - (sTextSize.Width / 2);
              fY = m_pFieldOffset.Y + oInfo.BoxTop - (sTextSize.Height / 2);
              if (oInfo.StartAngle != 0)
              {
                m_FieldDC.TranslateTransform(m_pFieldOffset.X + oInfo.BoxLeft, m_pFieldOffset.Y + oInfo.BoxTop);
                m_FieldDC.RotateTransform(oInfo.StartAngle);
                fX = 0-(sTextSize.Width / 2);
                fY = 0-(sTextSize.Height / 2);
              }
              m_FieldDC.DrawString(oInfo.Text, oInfo.TextFont, oBrush, fX, fY);
              m_FieldDC.ResetTransform();
            break;
          }

          oBrush.Dispose();
          oLinePen.Dispose();
        }

        // Selection marks are only added for metafiles. Bitmap callers must call RenderSelected
        // themselves after Render.
        RenderSelected();
      }
      catch (Exception e)
      {
        Logging.ProcessExpetion(e);
        bReturn = false;
      }

      return bReturn;
    }

    /// <summary>
    /// Renders the <see cref="FieldInfo"/> objects that are selected to the internal bitmap image
    /// </summary>
    /// <returns>Boolean set to true if the render was successful, if false see <see cref="Logging"/> for more information</returns>
    public bool RenderSelected()
    {
      // Draws onto the current m_FieldDC, so Render or RenderMetafile must run first to create it.
      bool bReturn = true;

      try
      {
        for (int i = 0; i < oFieldInfo.Objects.Count; i++)
        {
          ObjectInfo oInfo = (ObjectInfo)oFieldInfo.Objects[i];
          if (oInfo.IsSelected)
          {
            // A white wash at alpha 25 of 255 lightens the object without hiding it.
            SolidBrush oFillBrush = new SolidBrush(Color.FromArgb(25, 255, 255, 255));

            Pen oLinePen = new Pen(Color.FromArgb(255, 0, 0, 0), 1);
            oLinePen.DashStyle = DashStyle.DashDot;

            RectangleF rFieldRect = new RectangleF(oInfo.BoxLeft, oInfo.BoxTop, oInfo.BoxRight, oInfo.BoxBottom);
            rFieldRect.Offset(m_pFieldOffset);

            switch (oInfo.Type)
            {
              case enObjectType.Rectangle:
                m_FieldDC.FillRectangle(oFillBrush, Rectangle.Round(rFieldRect));
              break;

              case enObjectType.Line:
                m_FieldDC.DrawLine(oLinePen, rFieldRect.Left, rFieldRect.Top, rFieldRect.Right, rFieldRect.Bottom);
              break;

              case enObjectType.Ellipse:
                m_FieldDC.FillEllipse(oFillBrush, rFieldRect);
                m_FieldDC.DrawEllipse(oLinePen, rFieldRect);
              break;

              case enObjectType.Arc:
                // An arc is marked by its whole bounding box, since the arc itself may be thin.
                m_FieldDC.FillRectangle(oFillBrush, Rectangle.Round(rFieldRect));
                m_FieldDC.DrawRectangle(oLinePen, Rectangle.Round(rFieldRect));
              break;

              case enObjectType.Chord:
                m_FieldDC.DrawRectangle(oLinePen, Rectangle.Round(rFieldRect));
              break;

              case enObjectType.Text:
                float fX, fY;
                SizeF sTextSize = m_FieldDC.MeasureString(oInfo.Text, oInfo.TextFont);
                fX = m_pFieldOffset.X + oInfo.BoxLeft - (sTextSize.Width / 2);
                fY = m_pFieldOffset.Y + oInfo.BoxTop - (sTextSize.Height / 2);

                m_FieldDC.DrawRectangle(oLinePen, fX, fY, sTextSize.Width, sTextSize.Height);

              break;

              case enObjectType.NHLCrease:
              break;
            }
            oFillBrush.Dispose();
            oLinePen.Dispose();
          }
        }
      }
      catch (Exception e)
      {
        bReturn = false;
        Logging.ProcessExpetion(e);
      }

      return bReturn;
    }

    #endregion

    #region private helper methods

    /// <summary>
    /// Converts an integer representation of an RGB colour to a <see cref="Color"/> object
    /// </summary>
    /// <param name="iColor">Integer representation of a color value</param>
    /// <returns><see cref="Color"/> object of the converted integer</returns>
    private Color ConvertColour(int iColor)
    {
      // Reads the integer as blue-green-red, low byte first. For example, 0x000000FF gives pure
      // red. The top byte is ignored.
      int iRed, iGreen, iBlue;

      iRed = (int)((iColor >> 16) & 255);
      iGreen = (int)((iColor >> 8) & 255);
      iBlue = (int)((iColor & 255));

      return Color.FromArgb(255,iBlue, iGreen, iRed);
    }

    private Color ConvertColour(int iColor, int iA)
    {
      int iRed, iGreen, iBlue;

      iRed = (int)((iColor >> 16) & 255);
      iGreen = (int)((iColor >> 8) & 255);
      iBlue = (int)((iColor & 255));

      return Color.FromArgb(iA, iBlue, iGreen, iRed);
    }

    /// <summary>
    /// Converts a <see cref="enLineStyle"/> to a <see cref="System.Drawing.Drawing2D.DashStyle"/> object
    /// </summary>
    /// <param name="iStyle"><see cref="enLineStyle"/> to convert</param>
    /// <returns><see cref="System.Drawing.Drawing2D.DashStyle"/> representation of the <see cref="enLineStyle"/> style</returns>
    private DashStyle ConvertLineStyle(enLineStyle iStyle)
    {
      DashStyle DashReturn = DashStyle.Solid;
      switch (iStyle)
      {
        case enLineStyle.Solid:
          DashReturn = DashStyle.Solid;
          break;
        case enLineStyle.Dash:
          DashReturn = DashStyle.Dash;
          break;
        case enLineStyle.Dot:
          DashReturn = DashStyle.Dot;
          break;
        case enLineStyle.DashDot:
          DashReturn = DashStyle.DashDot;
          break;
        case enLineStyle.DashDotDot:
          DashReturn = DashStyle.DashDotDot;
          break;
      }
      return DashReturn;
    }

    /// <summary>
    /// Returns a <see cref="GraphicsPath"/> object that is rounded
    /// </summary>
    /// <param name="rect"><see cref="Rectangle"/> object specifying the bounds</param>
    /// <param name="cornerRadius">Radius of the corners on the rounded rectangle</param>
    /// <returns><see cref="GraphicsPath"/> object that is rounded</returns>
    internal static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
    {
      GraphicsPath roundedRect = new GraphicsPath();
      // Four quarter arcs, clockwise from the top-left corner. CloseFigure adds the last edge. A
      // radius larger than half of either side makes the corner arcs overlap.
      roundedRect.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
      roundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
      roundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y + rect.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
      roundedRect.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
      roundedRect.CloseFigure();
      return roundedRect;
    }

    /// <summary>
    /// Creates an empty <see cref="GraphicsPath"/> object for the NHL crease area specified by <paramref name="rect"/>
    /// </summary>
    /// <param name="rect"><see cref="Rectangle"/> representing the area of the NHL crease to draw</param>
    /// <returns>An empty <see cref="GraphicsPath"/> object</returns>
    internal static GraphicsPath CreateNHLPath(Rectangle rect)
    {
      GraphicsPath oPath = new GraphicsPath();

      return oPath;
    }

    #endregion
  }
}
