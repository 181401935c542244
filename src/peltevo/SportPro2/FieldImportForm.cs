using System;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// File > Import. Its menu item is hidden when the main window starts, so nothing reaches
	/// it; it keeps only the sport the main window hands it.
	/// </summary>
	public class FieldImportForm : System.Windows.Forms.Form
	{
		public SportController SportCtrl { get; set; }

		public FieldImportForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FieldImportForm
			// 
			this.ClientSize = new System.Drawing.Size(384, 211);
			this.Name = "FieldImportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
