using System.Windows.Forms;
using System.Xml.XPath;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using TD.SandBar;
using TD.SandDock;

namespace peltevo.SportPro2 
{
  /// <summary>
  /// A double-buffered control that paints itself.
  /// </summary>
  public class FieldControl : System.Windows.Forms.Control
  {
    private System.ComponentModel.Container components = null;

    public FieldControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // UserPaint with AllPaintingInWmPaint skips the separate background erase, and DoubleBuffer
      // paints off screen; together they stop flicker on redraw.
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
      // Applies the new style bits at once rather than waiting for the next handle change.
      UpdateStyles();

    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }

  }//class
}//namespace
