/*
 * Docked panel editing the active drill's comments. The caller sets Document and then calls
 * DocumentChanged. Edits write straight into the drill's header and mark it dirty. bLoading keeps
 * that write-back from firing while the text box is being refilled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// The docked Comments panel: the comments of the active drill, kept in its header.
	/// </summary>
	public class CommentsForm : TD.SandDock.UserDockableWindow
	{
		private TextBox textBoxComments;
		private SportDocDrill oDocument;
		private bool bLoading;

		public SportDocDrill Document
		{
			get { return oDocument; }
			set { oDocument = value; }
		}

		public CommentsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the comments of the drill now set.
		/// </summary>
		public void DocumentChanged()
		{
			bLoading = true;
			textBoxComments.Enabled = oDocument != null;
			// A drill without comments shows an empty box.
			textBoxComments.Text = oDocument == null ? "" : oDocument.Data.FieldHeader.Comments ?? "";
			bLoading = false;
		}

		/// <summary>
		/// Inserts the drill's sequence, as text, at the caret.
		/// </summary>
		public void InsertAutoComments()
		{
			if (oDocument != null)
			{
				// Replaces the selection, and the TextChanged that follows stores the result in
				// the drill.
				textBoxComments.SelectedText = oDocument.Data.ToString();
			}
		}

		private void textBoxComments_TextChanged(object sender, EventArgs e)
		{
			if (!bLoading && oDocument != null)
			{
				oDocument.Data.FieldHeader.Comments = textBoxComments.Text;
				oDocument.IsDirty = true;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.textBoxComments = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBoxComments
			// 
			this.textBoxComments.AcceptsReturn = true;
			this.textBoxComments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxComments.Enabled = false;
			this.textBoxComments.Multiline = true;
			this.textBoxComments.Name = "textBoxComments";
			this.textBoxComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxComments.TabIndex = 0;
			this.textBoxComments.TextChanged += new System.EventHandler(this.textBoxComments_TextChanged);
			// 
			// CommentsForm
			// 
			this.Controls.Add(this.textBoxComments);
			this.Name = "CommentsForm";
			this.Size = new System.Drawing.Size(200, 300);
			this.Text = "Comments";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
