namespace peltevo.SportPro2
{
	/// <summary>
	/// A document tab of the main window, showing one SportDoc. The views derive from it
	/// directly: MainWindow tells documents from tool windows by that.
	/// </summary>
	public class DockDocument : TD.SandDock.TabbedDocument
	{
		private SportDoc oDocument;

		public SportDoc Document
		{
			get { return oDocument; }
			set { oDocument = value; }
		}
	}
}
