using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using peltevo.Configuration;

// Classes whose jobs later issues finish: their members only, so the program compiles.
namespace peltevo.SportPro2
{
	public class NewForm : Form
	{
		public SportInfo Info { get; set; }
		public MainWindow MainWnd { get; set; }

		public NewForm()
		{
			throw new NotImplementedException("NewForm: issue 8 (drill documents and field editing)");
		}
	}

	public class SaveTemplateForm : Form
	{
		public SportDocDrill Document { get; set; }
		public SportController SportCtrl { get; set; }

		public SaveTemplateForm()
		{
			throw new NotImplementedException("SaveTemplateForm: issue 8 (drill documents and field editing)");
		}
	}

	public class FieldViewControllerWin : FieldViewController
	{
		public FieldView View { get; set; }

		public FieldViewControllerWin()
		{
			throw new NotImplementedException("FieldViewControllerWin: issue 8 (drill documents and field editing)");
		}

		public override string ShowFieldItemMenu(Point pointScreen, Hashtable htMenuList) { throw new NotImplementedException("issue 8"); }
		public override bool ShowPropertyForm(FieldData.Item oItem) { throw new NotImplementedException("issue 8"); }
		public override LineTypeInfo ShowLineTypeSelectionForm(Point pointScreen, enBaseLineType iType) { throw new NotImplementedException("issue 8"); }
		public override LineTypeInfo ShowLineTypeSelectionForm(Point pointScreen, ArrayList alTypes, bool bShow) { throw new NotImplementedException("issue 8"); }
		public override bool ShowZonePropertiesForm(FieldData.Item oItem, enFieldRotation iRotation) { throw new NotImplementedException("issue 8"); }
		public override bool ShowLabelPropertiesForm(FieldData.Item oItem) { throw new NotImplementedException("issue 8"); }
		public override void SetZoneCursor(enZoneGrabHandle iHandle) { throw new NotImplementedException("issue 8"); }
		public override Point GetScrollBarValues() { throw new NotImplementedException("issue 8"); }
		public override void UpdateViewScrollBar(int iX, int iY) { throw new NotImplementedException("issue 8"); }
		public override void ScaleField(float fZoom) { throw new NotImplementedException("issue 8"); }
		public override Point PointToScreen(Point p) { throw new NotImplementedException("issue 8"); }
		public override void PlayStop() { throw new NotImplementedException("issue 8"); }
		public override void DocumentDirty() { throw new NotImplementedException("issue 8"); }
	}

	public class PrintPreviewForm : Form
	{
		public string FieldTitle { get; set; }
		public ApplicationSettings AppSettings { get; set; }
		public PrintDocument Document { get; set; }
		public FieldData Data { get; set; }
		public FieldInfo Info { get; set; }
		public Color SelectColour { get; set; }
		public string FontFace { get; set; }
		public int FontSize { get; set; }

		public PrintPreviewForm()
		{
			throw new NotImplementedException("PrintPreviewForm: issue 10 (printing and drill exports)");
		}

		public ArrayList Print() { throw new NotImplementedException("issue 10"); }
		public void Export(string sPath) { throw new NotImplementedException("issue 10"); }
	}

	public class ExportProgressForm : Form
	{
		public enExport ExportType { get; set; }
		public string Filename { get; set; }
		public int Speed { get; set; }
		public FieldData Data { get; set; }
		public FieldInfo Info { get; set; }
		public PrintDrill PrintDrill { get { return null; } }
		public bool Compression { get; set; }
		public Color SelectColour { get; set; }
		public bool HTML { get; set; }

		public ExportProgressForm(ApplicationSettings oSettings)
		{
			throw new NotImplementedException("ExportProgressForm: issue 11 (animation export)");
		}
	}

	public class PlanEditForm : Form
	{
		public PlanData Data { get; set; }

		public PlanEditForm()
		{
			throw new NotImplementedException("PlanEditForm: issue 12 (training plans)");
		}
	}

	public class SectionEditForm : Form
	{
		public PlanData.Section Section { get; set; }

		public SectionEditForm()
		{
			throw new NotImplementedException("SectionEditForm: issue 12 (training plans)");
		}
	}

	public class ReportViewerHelper
	{
		public ReportViewerHelper(string sReport)
		{
			throw new NotImplementedException("ReportViewerHelper: issue 12 (training plans)");
		}

		public void SetPageSize(PageSettings oSettings) { throw new NotImplementedException("issue 12"); }
		public void SetAllFieldWidth(bool bAll) { throw new NotImplementedException("issue 12"); }
		public TextReader GetReport() { throw new NotImplementedException("issue 12"); }
	}

	public class ToolboxImageForm : Form
	{
		public SportController SportCtrl { get; set; }
		public enItemType ItemType { get; set; }
		public enImageType ImageType { get; set; }

		public ToolboxImageForm()
		{
			throw new NotImplementedException("ToolboxImageForm: issue 13 (toolbox customisation)");
		}
	}

	public class FieldImportForm : Form
	{
		public SportController SportCtrl { get; set; }

		public FieldImportForm()
		{
			throw new NotImplementedException("FieldImportForm: issue 13 (toolbox customisation)");
		}
	}
}
