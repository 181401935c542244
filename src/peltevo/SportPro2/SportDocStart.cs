/*
 * Provides the start-page document. New builds a StartPageForm, ties it to this document and to
 * the main window's docking panel, and shows it in the document area. Printing, preview and saving
 * are turned off.
 */
using peltevo.SportPro2;


namespace peltevo.SportPro2
{
	public class SportDocStart : SportDoc
	{
		StartPageForm oStartPage;

		public StartPageForm StartForm
		{
			get
			{
				return oStartPage;
			}
		}

		public SportDocStart()
		{

		}


		public override bool New(object wnd)
		{

			bool bResult = true;

			// Pfad
			this.FilePath = "Start Page";


			// Dokument anlegen
			bResult = base.New(wnd);

			// Startseite
			oStartPage = new StartPageForm();
			oStartPage.Document = this;
			oStartPage.Document.MainWindow = this.MainWindow;
			// MainWindow has to be of the MainWindow type here, because its DockingPanel becomes
			// the form's manager.
			oStartPage.Manager = ((MainWindow)MainWindow).DockingPanel;
			oStartPage.OpenDocked(TD.SandDock.ContainerDockLocation.Document);


			return bResult;
		}

		public override void ActivateDocument()
		{

		}

		public override void DeactivateDocument(bool bClose)
		{

		}


		public override bool CanPrint()
		{
			return false;
		}

		public override bool CanPrintPreview()
		{
			return false;
		}

		public override bool CanSave()
		{
			return false;
		}
	}
}
