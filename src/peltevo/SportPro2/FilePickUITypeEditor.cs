using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// PropertyGrid editor of an image file name: picks a file and returns its path. A file
	/// below the program folder is returned relative to it with a leading separator, the form
	/// SportController.LoadImages joins to the program folder.
	/// </summary>
	public class FilePickUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog oDlg = new OpenFileDialog())
			{
				oDlg.Filter = "Image Files (*.png;*.jpg;*.bmp;*.gif)|*.png;*.jpg;*.bmp;*.gif|All Files (*.*)|*.*";
				if (oDlg.ShowDialog() != DialogResult.OK)
				{
					return value;
				}
				string sRoot = Path.GetDirectoryName(Application.ExecutablePath);
				string sFile = oDlg.FileName;
				if (sFile.StartsWith(sRoot + Path.DirectorySeparatorChar))
				{
					sFile = sFile.Substring(sRoot.Length);
				}
				return sFile;
			}
		}
	}
}
