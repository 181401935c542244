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
