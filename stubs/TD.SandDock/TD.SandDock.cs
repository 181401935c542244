// Stand-in for the TD.SandDock docking library, which can't be had here: tool windows docked at
// the sides of the form and tabbed documents in the middle, on plain System.Windows.Forms tab
// controls, with only the types and members the program uses. Nothing floats or is dragged.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TD.SandDock.Rendering
{
	public class RendererBase
	{
	}

	public class Office2003Renderer : RendererBase
	{
	}
}

namespace TD.SandDock
{
	public enum ContainerDockLocation { Left, Right, Top, Bottom, Center, Document = Center }

	public enum DockSituation { None, Docked, Document, Floating }

	public class DockControlClosingEventArgs : CancelEventArgs
	{
		private DockControl dockControl;

		public DockControl DockControl { get { return dockControl; } }

		public DockControlClosingEventArgs(DockControl dockControl)
		{
			this.dockControl = dockControl;
		}
	}

	public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

	/// <summary>
	/// The manager under another name; it converts to and from SandDockManager.
	/// </summary>
	public class DockingManager
	{
		private SandDockManager target;

		public static explicit operator DockingManager(SandDockManager manager)
		{
			DockingManager wrapper = new DockingManager();
			wrapper.target = manager;
			return wrapper;
		}

		public static implicit operator SandDockManager(DockingManager wrapper)
		{
			return wrapper == null ? null : wrapper.target;
		}
	}

	/// <summary>
	/// A window the manager places: in a side area or as a document tab.
	/// </summary>
	public class DockControl : UserControl
	{
		private Guid guid = Guid.NewGuid();
		private bool persistState;
		private SandDockManager manager;
		private Image tabImage;
		private bool allowKeyboardFocus;
		internal ContainerDockLocation lastLocation = ContainerDockLocation.Right;
		internal bool everDocked;

		public event DockControlClosingEventHandler Closing;

		public Guid Guid { get { return guid; } set { guid = value; } }
		public bool PersistState { get { return persistState; } set { persistState = value; } }
		public bool Collapsed { get { return false; } }

		public SandDockManager Manager
		{
			get { return manager; }
			set
			{
				manager = value;
				if (value != null)
				{
					value.Register(this);
				}
			}
		}

		public Image TabImage
		{
			get { return tabImage; }
			set
			{
				tabImage = value;
				if (manager != null)
				{
					manager.UpdateTab(this);
				}
			}
		}

		public bool AllowKeyboardFocus
		{
			get { return allowKeyboardFocus; }
			set
			{
				allowKeyboardFocus = value;
				SetStyle(ControlStyles.Selectable, value);
			}
		}

		/// <summary>
		/// A window that takes the keyboard gets the arrow keys too, also while one of its own
		/// controls has the focus; keys typed into a control that takes no tab stop, and has no
		/// key handling of its own, go to the window.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs ke) { OnPreviewKeyDown(ke); };
			if (!e.Control.TabStop && !(e.Control is ScrollBar) && !(e.Control is ToolStrip))
			{
				e.Control.KeyDown += delegate(object sender, KeyEventArgs ke) { OnKeyDown(ke); };
				e.Control.KeyUp += delegate(object sender, KeyEventArgs ke) { OnKeyUp(ke); };
			}
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					e.IsInputKey = e.IsInputKey || allowKeyboardFocus;
					break;
			}
			base.OnPreviewKeyDown(e);
		}

		public DockSituation DockSituation
		{
			get { return manager == null ? DockSituation.None : manager.SituationOf(this); }
		}

		public bool IsOpen
		{
			get { return DockSituation != DockSituation.None; }
		}

		/// <summary>
		/// Docks the window where it was last, then brings it to the front.
		/// </summary>
		public void Open()
		{
			OpenDocked(everDocked ? lastLocation : ContainerDockLocation.Right);
			Activate();
		}

		public void OpenDocked(ContainerDockLocation location)
		{
			manager.Dock(this, location);
		}

		public void Activate()
		{
			if (manager != null)
			{
				manager.Select(this);
			}
		}

		/// <summary>
		/// Asks the Closing handlers, then takes the window out; false when a handler refused.
		/// </summary>
		public bool Close()
		{
			return manager == null || manager.Close(this);
		}

		internal void RaiseClosing(DockControlClosingEventArgs e)
		{
			if (Closing != null)
			{
				Closing(this, e);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (manager != null)
			{
				manager.UpdateTab(this);
			}
		}
	}

	/// <summary>
	/// A tool window; closing hides it for later use.
	/// </summary>
	public class UserDockableWindow : DockControl
	{
	}

	/// <summary>
	/// A document tab; closing disposes it.
	/// </summary>
	public class TabbedDocument : DockControl
	{
	}

	/// <summary>
	/// Places the windows: document tabs fill the middle of the container, tool windows sit in
	/// areas at its sides, each with a caption, a close button and a splitter.
	/// </summary>
	public class SandDockManager : Component
	{
		private Control container;
		private Form ownerForm;
		private TD.SandDock.Rendering.RendererBase renderer;
		private Panel documentArea;
		private TabControl documentTabs;
		private ImageList tabImages = new ImageList();
		private Hashtable imageIndexes = new Hashtable();
		private Hashtable areas = new Hashtable();
		private ArrayList windows = new ArrayList();
		private DockControl lastActive;
		private bool raising;
		private bool raiseAgain;

		public event EventHandler ActiveTabbedDocumentChanged;
		public event EventHandler DockingStarted;
		public event EventHandler DockingFinished;
		public event DockControlClosingEventHandler DockControlClosing;

		public Form OwnerForm { get { return ownerForm; } set { ownerForm = value; } }
		public TD.SandDock.Rendering.RendererBase Renderer { get { return renderer; } set { renderer = value; } }

		public Control DockSystemContainer
		{
			get { return container; }
			set
			{
				container = value;
				documentArea = new Panel();
				documentArea.Dock = DockStyle.Fill;
				documentTabs = new TabControl();
				documentTabs.Dock = DockStyle.Fill;
				documentTabs.ImageList = tabImages;
				documentTabs.SelectedIndexChanged += delegate { RaiseIfActiveChanged(); };
				documentTabs.MouseUp += delegate(object sender, MouseEventArgs e)
				{
					// a middle click closes the tab under the mouse
					for (int i = 0; e.Button == MouseButtons.Middle && i < documentTabs.TabCount; i++)
					{
						if (documentTabs.GetTabRect(i).Contains(e.Location))
						{
							WindowOf(documentTabs.TabPages[i]).Close();
							break;
						}
					}
				};
				Button close = CloseButton();
				close.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				close.Click += delegate
				{
					if (ActiveTabbedDocument != null)
					{
						ActiveTabbedDocument.Close();
					}
				};
				documentArea.Controls.Add(close);
				documentArea.Controls.Add(documentTabs);
				documentArea.Resize += delegate { close.Location = new Point(documentArea.Width - close.Width - 2, 2); };
				container.Controls.Add(documentArea);
			}
		}

		/// <summary>
		/// The document on the selected tab.
		/// </summary>
		public DockControl ActiveTabbedDocument
		{
			get { return documentTabs == null || documentTabs.SelectedTab == null ? null : WindowOf(documentTabs.SelectedTab); }
		}

		internal void Register(DockControl window)
		{
			if (!windows.Contains(window))
			{
				windows.Add(window);
			}
		}

		#region Placing
		internal void Dock(DockControl window, ContainerDockLocation location)
		{
			TabControl tabs;
			if (location == ContainerDockLocation.Document)
			{
				tabs = documentTabs;
			}
			else
			{
				window.lastLocation = location;
				tabs = Area(location, window).Tabs;
			}
			TabPage page = window.Parent as TabPage;
			if (page == null || page.Parent != tabs)
			{
				Remove(window);
				window.everDocked = true;
				page = new TabPage(window.Text);
				page.Controls.Add(window);
				tabs.TabPages.Add(page);
				UpdateTab(window);
			}
			tabs.SelectedTab = page;
			if (tabs != documentTabs)
			{
				Area(location, window).Show();
			}
			else if (container.IsHandleCreated)
			{
				// the document's Load runs before the change of document is raised
				window.CreateControl();
			}
			// as in a docking host, the window takes its place after its Load has run
			window.Dock = DockStyle.Fill;
			RaiseIfActiveChanged();
		}

		internal void Select(DockControl window)
		{
			TabPage page = window.Parent as TabPage;
			if (page != null)
			{
				((TabControl)page.Parent).SelectedTab = page;
				window.Focus();
			}
			RaiseIfActiveChanged();
		}

		internal bool Close(DockControl window)
		{
			if (!(window.Parent is TabPage))
			{
				return true;
			}
			DockControlClosingEventArgs e = new DockControlClosingEventArgs(window);
			window.RaiseClosing(e);
			if (DockControlClosing != null)
			{
				DockControlClosing(this, e);
			}
			if (e.Cancel)
			{
				return false;
			}
			Remove(window);
			RaiseIfActiveChanged();
			if (window is TabbedDocument)
			{
				windows.Remove(window);
				window.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Takes the window out of its tab without asking anyone.
		/// </summary>
		private void Remove(DockControl window)
		{
			TabPage page = window.Parent as TabPage;
			if (page == null)
			{
				return;
			}
			TabControl tabs = (TabControl)page.Parent;
			page.Controls.Remove(window);
			tabs.TabPages.Remove(page);
			page.Dispose();
			foreach (DockArea area in areas.Values)
			{
				if (area.Tabs == tabs && tabs.TabCount == 0)
				{
					area.Hide();
				}
			}
		}

		internal DockSituation SituationOf(DockControl window)
		{
			TabPage page = window.Parent as TabPage;
			if (page == null)
			{
				return DockSituation.None;
			}
			return page.Parent == documentTabs ? DockSituation.Document : DockSituation.Docked;
		}

		internal void UpdateTab(DockControl window)
		{
			TabPage page = window.Parent as TabPage;
			if (page == null)
			{
				return;
			}
			page.Text = window.Text + (window.TabImage == null ? "" : "   ");
			if (window.TabImage != null && page.Parent == documentTabs)
			{
				if (!imageIndexes.Contains(window.TabImage))
				{
					tabImages.Images.Add(window.TabImage);
					imageIndexes[window.TabImage] = tabImages.Images.Count - 1;
				}
				page.ImageIndex = (int)imageIndexes[window.TabImage];
			}
			foreach (DockArea area in areas.Values)
			{
				area.UpdateCaption();
			}
		}

		private static DockControl WindowOf(TabPage page)
		{
			return page.Controls.Count == 0 ? null : page.Controls[0] as DockControl;
		}

		/// <summary>
		/// Raises ActiveTabbedDocumentChanged whenever the document on the selected tab is
		/// another one; the handler may open windows, which doesn't raise it again.
		/// </summary>
		private void RaiseIfActiveChanged()
		{
			if (raising)
			{
				raiseAgain = true;
				return;
			}
			raising = true;
			try
			{
				do
				{
					raiseAgain = false;
					DockControl active = ActiveTabbedDocument;
					if (active != lastActive)
					{
						lastActive = active;
						if (ActiveTabbedDocumentChanged != null)
						{
							ActiveTabbedDocumentChanged(this, EventArgs.Empty);
						}
					}
				}
				while (raiseAgain);
			}
			finally
			{
				raising = false;
			}
		}
		#endregion

		#region Lists and layout
		public DockControl[] GetDockControls()
		{
			ArrayList list = new ArrayList();
			foreach (TabPage page in documentTabs.TabPages)
			{
				list.Add(WindowOf(page));
			}
			foreach (DockControl window in windows)
			{
				if (SituationOf(window) == DockSituation.Docked)
				{
					list.Add(window);
				}
			}
			return (DockControl[])list.ToArray(typeof(DockControl));
		}

		public DockControl[] GetDockControls(DockSituation situation)
		{
			ArrayList list = new ArrayList();
			foreach (DockControl window in GetDockControls())
			{
				if (window.DockSituation == situation)
				{
					list.Add(window);
				}
			}
			return (DockControl[])list.ToArray(typeof(DockControl));
		}

		/// <summary>
		/// The tool windows' arrangement: for each, whether it is open, its side and the size of
		/// that side's area.
		/// </summary>
		public string GetLayout()
		{
			StringBuilder layout = new StringBuilder("SDL1");
			foreach (DockControl window in windows)
			{
				if (window.PersistState && !(window is TabbedDocument))
				{
					DockArea area = (DockArea)areas[window.lastLocation];
					layout.Append('|').Append(window.Guid).Append(':').Append(window.IsOpen ? 'O' : 'C')
						.Append(':').Append((int)window.lastLocation).Append(':').Append(area == null ? 0 : area.Extent);
				}
			}
			return layout.ToString();
		}

		/// <summary>
		/// Opens and closes the known tool windows as the layout says, without asking them.
		/// </summary>
		public void SetLayout(string layout)
		{
			if (layout == null || !layout.StartsWith("SDL1"))
			{
				return;
			}
			foreach (string entry in layout.Split('|'))
			{
				string[] parts = entry.Split(':');
				if (parts.Length != 4)
				{
					continue;
				}
				foreach (DockControl window in windows.ToArray())
				{
					if (window.Guid.ToString() == parts[0] && !(window is TabbedDocument))
					{
						ContainerDockLocation location = (ContainerDockLocation)int.Parse(parts[2]);
						if (parts[1] == "O")
						{
							Dock(window, location);
							int extent = int.Parse(parts[3]);
							if (extent > 0)
							{
								Area(location, window).Extent = extent;
							}
						}
						else
						{
							window.lastLocation = location;
							Remove(window);
						}
					}
				}
			}
		}

		private DockArea Area(ContainerDockLocation location, DockControl first)
		{
			DockArea area = (DockArea)areas[location];
			if (area == null)
			{
				area = new DockArea(this, location, first);
				areas[location] = area;
				container.Controls.Add(area.Splitter);
				container.Controls.Add(area);
				// the sides dock inside the form's toolbar areas, the documents fill the rest
				foreach (ContainerDockLocation side in new ContainerDockLocation[] { ContainerDockLocation.Left, ContainerDockLocation.Right, ContainerDockLocation.Top, ContainerDockLocation.Bottom })
				{
					DockArea a = (DockArea)areas[side];
					if (a != null)
					{
						container.Controls.SetChildIndex(a, 0);
						container.Controls.SetChildIndex(a.Splitter, 0);
					}
				}
				container.Controls.SetChildIndex(documentArea, 0);
			}
			return area;
		}

		internal static Button CloseButton()
		{
			Button close = new Button();
			close.FlatStyle = FlatStyle.Flat;
			close.Paint += delegate(object sender, PaintEventArgs e)
			{
				e.Graphics.DrawLine(SystemPens.ControlText, 5, 5, 12, 12);
				e.Graphics.DrawLine(SystemPens.ControlText, 12, 5, 5, 12);
			};
			close.FlatAppearance.BorderSize = 0;
			close.Size = new Size(18, 18);
			close.BackColor = SystemColors.Control;
			close.TabStop = false;
			return close;
		}
		#endregion

		/// <summary>
		/// The tool windows of one side: a caption with a close button over their tabs.
		/// </summary>
		private class DockArea : Panel
		{
			private TabControl tabs = new TabControl();
			private Label caption = new Label();
			private Splitter splitter = new Splitter();
			private bool vertical;

			public TabControl Tabs { get { return tabs; } }
			public Splitter Splitter { get { return splitter; } }

			public int Extent
			{
				get { return vertical ? Width : Height; }
				set
				{
					if (vertical)
					{
						Width = value;
					}
					else
					{
						Height = value;
					}
				}
			}

			public DockArea(SandDockManager manager, ContainerDockLocation location, DockControl first)
			{
				DockStyle side = location == ContainerDockLocation.Left ? DockStyle.Left : location == ContainerDockLocation.Right ? DockStyle.Right : location == ContainerDockLocation.Top ? DockStyle.Top : DockStyle.Bottom;
				vertical = side == DockStyle.Left || side == DockStyle.Right;
				Dock = side;
				splitter.Dock = side;
				Extent = Math.Max(100, vertical ? first.Width : first.Height);
				tabs.Dock = DockStyle.Fill;
				tabs.Alignment = TabAlignment.Bottom;
				tabs.SelectedIndexChanged += delegate { UpdateCaption(); };
				Panel top = new Panel();
				top.Dock = DockStyle.Top;
				top.Height = 20;
				top.BackColor = SystemColors.ActiveCaption;
				caption.Dock = DockStyle.Fill;
				caption.ForeColor = SystemColors.ActiveCaptionText;
				caption.TextAlign = ContentAlignment.MiddleLeft;
				Button close = CloseButton();
				close.Dock = DockStyle.Right;
				close.Click += delegate
				{
					if (tabs.SelectedTab != null)
					{
						WindowOf(tabs.SelectedTab).Close();
					}
				};
				top.Controls.Add(caption);
				top.Controls.Add(close);
				Controls.Add(tabs);
				Controls.Add(top);
			}

			public void UpdateCaption()
			{
				caption.Text = tabs.SelectedTab == null ? "" : tabs.SelectedTab.Text;
			}

			public new void Show()
			{
				Visible = true;
				splitter.Visible = true;
				UpdateCaption();
			}

			public new void Hide()
			{
				Visible = false;
				splitter.Visible = false;
			}
		}
	}
}
