/*
 * Provides a video document tied to a drill document. Open shows a VideoView for one video item
 * and registers it in the drill's VideoDocs list. Activation restores the main window's tool
 * windows and points them at the drill, and Close removes this document's entry from that list by
 * video id. DrillDoc must be set before Open, and activation and deactivation need the view that
 * Open created.
 */
using TD.SandDock;

namespace peltevo.SportPro2
{
	public class SportDocVideo : SportDoc
	{
		private SportDocDrill oDrillDoc;
		private FieldData.VideoItem oVideoItem;
		private VideoView oVideoView;

		public SportDocDrill DrillDoc
		{
			get
			{
				return oDrillDoc;
			}
			set
			{
				oDrillDoc = value;
			}
		}

		public VideoView VideoView
		{
			get
			{
				return oVideoView;
			}
			set
			{
				oVideoView = value;
			}
		}

		public FieldData.VideoItem VideoItem
		{
			get
			{
				return oVideoItem;
			}
			set
			{
				oVideoItem = value;
			}
		}

		public SportDocVideo()
		{

		}

		public bool Open(SandDockManager oManager, FieldData.VideoItem oItem)
		{

			bool bFlag = true;

			MainWindow = oDrillDoc.MainWindow;


			// A view is created only when IsVideoOpen returns true for the item, but the method
			// returns true either way.
			if (oDrillDoc.IsVideoOpen(oItem))
			{

				oVideoView = new VideoView();
				// Registering the view in VideoDocs is what lets Close find it and remove it
				// later.
				oDrillDoc.VideoDocs.Add(oVideoView);

				oVideoItem = oItem;

				oVideoView.Document = this;
				oVideoView.Manager = oManager;
				oVideoView.OpenDocked(ContainerDockLocation.Document);
				oVideoView.Text = oItem.Name;
				oVideoView.Activate();

			}

			return bFlag;
		}

		public override void ActivateDocument()
		{
			// After the base activation, each tool window is restored. One that has a parent but
			// no dock situation is reopened in place. One without a parent is docked again at a
			// fixed edge with Tag set to true, unless it is collapsed.
			base.ActivateDocument();


			// Toolbox ...
			if (((MainWindow)MainWindow).ToolBox.Parent != null)
			{

				if (((MainWindow)MainWindow).ToolBox.DockSituation == DockSituation.None)
				{
					((MainWindow)MainWindow).ToolBox.Open();
				}

			}
			else
			{

				if (!((MainWindow)MainWindow).ToolBox.Collapsed)
				{
					((MainWindow)MainWindow).ToolBox.Tag = true;
					((MainWindow)MainWindow).ToolBox.OpenDocked(ContainerDockLocation.Top);

				}

			}


			// Comments ...
			if (((MainWindow)MainWindow).Comments.Parent != null)
			{

				if (((MainWindow)MainWindow).Comments.DockSituation == DockSituation.None)
				{

					((MainWindow)MainWindow).Comments.Open();
				}

			}
			else
			{

				if (!((MainWindow)MainWindow).Comments.Collapsed)
				{

					((MainWindow)MainWindow).Comments.Tag = true;
					((MainWindow)MainWindow).Comments.OpenDocked(ContainerDockLocation.Right);
				}

			}


			// Layers ...
			if (((MainWindow)MainWindow).LayerOpen)
			{

				// Layers and the video library are restored only when the main window's LayerOpen
				// or VideoOpen flag is set.
				if (((MainWindow)MainWindow).LayersInfo.Parent != null)
				{

					if (!((MainWindow)MainWindow).LayersInfo.IsOpen)
					{
						((MainWindow)MainWindow).LayersInfo.Open();

					}

				}
				else
				{

					if (!((MainWindow)MainWindow).LayersInfo.Collapsed)
					{
						((MainWindow)MainWindow).LayersInfo.Tag = true;
						((MainWindow)MainWindow).LayersInfo.OpenDocked(ContainerDockLocation.Bottom);


					}
				}


			}


			// VideoLibrary ...
			if (((MainWindow)MainWindow).VideoOpen)
			{


				if (((MainWindow)MainWindow).VideoLibrary.Parent != null)
				{

					if (!((MainWindow)MainWindow).VideoLibrary.IsOpen)
					{
						((MainWindow)MainWindow).VideoLibrary.Open();

					}

				}
				else
				{

					if (!((MainWindow)MainWindow).VideoLibrary.Collapsed)
					{
						((MainWindow)MainWindow).VideoLibrary.Tag = true;
						((MainWindow)MainWindow).VideoLibrary.OpenDocked(ContainerDockLocation.Bottom);


					}
				}
			}

			((MainWindow)MainWindow).Comments.Document = oDrillDoc;
			((MainWindow)MainWindow).Comments.DocumentChanged();


			((MainWindow)MainWindow).LayersInfo.Document = oDrillDoc;
			((MainWindow)MainWindow).LayersInfo.ShowLayers();


			((MainWindow)MainWindow).VideoLibrary.Document = oDrillDoc;
			((MainWindow)MainWindow).VideoLibrary.ShowVideos();

			// Before this point the tool windows are pointed at the drill document and refreshed,
			// whether or not they were reopened above.
			oVideoView.ViewActive();

		}

		public override void DeactivateDocument(bool bClose)
		{
			base.DeactivateDocument(bClose);

			if (bClose == true)
			{

				((MainWindow)MainWindow).ToolBox.Close();
				((MainWindow)MainWindow).Comments.Close();
				((MainWindow)MainWindow).LayersInfo.Close();
				((MainWindow)MainWindow).VideoLibrary.Close();


			}

			// This runs on every deactivation, while the tool windows are closed only when bClose
			// is true.
			oVideoView.ViewDeactivate();

		}



		public override bool Close()
		{

			bool bResult = false;

			try
			{

				// The !bResult condition stops the loop after the first entry whose video id
				// matches, so at most one view is removed. Any exception, such as a document that
				// is not a SportDocVideo, makes the result false.
				for (int i = 0; !bResult && i < oDrillDoc.VideoDocs.Count; i++)
				{

					VideoView oVideoView = (VideoView)oDrillDoc.VideoDocs[i];

					if (((SportDocVideo)oVideoView.Document).VideoItem.VideoId == this.VideoItem.VideoId)
					{
						bResult = true;
						oDrillDoc.VideoDocs.RemoveAt(i);
					}
				}

			}
			catch
			{
				bResult = false;
			}

			return bResult;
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
