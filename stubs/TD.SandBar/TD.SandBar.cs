// Stand-in for the TD.SandBar menu and toolbar library, which can't be had here: menu bars,
// toolbars, menu items, menu merging and context menus on plain System.Windows.Forms tool strips,
// with only the types and members the program uses. Each item wraps one tool strip item; a
// container (bar or menu) lays out its items' tool strip items from its own list plus what other
// bars have merged into it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
	/// <summary>
	/// How an item of a merged bar joins the target. Default: the item's children join the
	/// target's item of the same text, and an item without one is not shown.
	/// </summary>
	public enum ItemMergeAction { Default, Append, Insert, InsertAfter, Remove }

	public enum ToolBarTextAlign { Right, Underneath }

	public class RendererBase
	{
	}

	public class Office2007Renderer : RendererBase
	{
	}

	public class MenuPopupEventArgs : EventArgs
	{
	}

	public class ToolBarItemEventArgs : EventArgs
	{
		private ToolbarItemBase item;

		public ToolbarItemBase Item { get { return item; } }

		public ToolBarItemEventArgs(ToolbarItemBase item)
		{
			this.item = item;
		}
	}

	/// <summary>
	/// An item of a bar or menu, shown by one tool strip item.
	/// </summary>
	public abstract class ToolbarItemBase : Component
	{
		private ToolStripItem physical;
		private ToolStripSeparator separator;
		private string text = "";
		private bool enabled = true;
		private bool visible = true;
		private bool beginGroup;
		private object tag;
		private string toolTipText;
		private ItemMergeAction mergeAction = ItemMergeAction.Default;
		private int mergeIndex = -1;
		// the container this item is merged into, while it is
		internal IItemContainer insertedInto;

		protected ToolbarItemBase()
		{
			physical = CreatePhysical();
			physical.Tag = this;
			separator = new ToolStripSeparator();
		}

		protected abstract ToolStripItem CreatePhysical();

		internal ToolStripItem Physical { get { return physical; } }
		internal ToolStripSeparator Separator { get { return separator; } }

		public string Text { get { return text; } set { text = value; physical.Text = value; } }
		public bool Enabled { get { return enabled; } set { enabled = value; physical.Enabled = value; } }
		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				physical.Visible = value;
				separator.Visible = value;
				// a bar takes the width its shown items need
				if (ToolBar != null && ToolBar.Parent != null)
				{
					ToolBar.Parent.PerformLayout();
				}
			}
		}
		public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; } }
		public object Tag { get { return tag; } set { tag = value; } }
		public string ToolTipText { get { return toolTipText; } set { toolTipText = value; physical.ToolTipText = value; } }
		public ItemMergeAction MergeAction { get { return mergeAction; } set { mergeAction = value; } }
		public int MergeIndex { get { return mergeIndex; } set { mergeIndex = value; } }

		/// <summary>
		/// The bar the item is shown on.
		/// </summary>
		public ToolBar ToolBar
		{
			get { return physical.Owner == null ? null : physical.Owner.Parent as ToolBar; }
		}

		internal virtual void Rebuild()
		{
		}
	}

	/// <summary>
	/// A bar or a menu: it shows its own items and those merged into it.
	/// </summary>
	internal interface IItemContainer
	{
		IList Items { get; }
		ArrayList Insertions { get; }
		ToolStripItemCollection PhysicalItems { get; }
		void Rebuild();
	}

	/// <summary>
	/// The items of a bar or a menu, in order.
	/// </summary>
	public class ToolbarItemCollection : CollectionBase
	{
		private IItemContainer owner;
		private bool adding;

		internal ToolbarItemCollection(IItemContainer owner)
		{
			this.owner = owner;
		}

		public ToolbarItemBase this[int i] { get { return (ToolbarItemBase)List[i]; } }

		public int Add(ToolbarItemBase item)
		{
			return List.Add(item);
		}

		public void AddRange(ToolbarItemBase[] items)
		{
			adding = true;
			foreach (ToolbarItemBase item in items)
			{
				List.Add(item);
			}
			adding = false;
			owner.Rebuild();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (!adding)
			{
				owner.Rebuild();
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			owner.Rebuild();
		}

		protected override void OnClearComplete()
		{
			owner.Rebuild();
		}
	}

	/// <summary>
	/// A menu item with sub-items.
	/// </summary>
	public abstract class MenuItemBase : ToolbarItemBase, IItemContainer
	{
		public delegate void BeforePopupEventHandler(object sender, MenuPopupEventArgs e);

		public class MenuItemCollection : ToolbarItemCollection
		{
			internal MenuItemCollection(IItemContainer owner) : base(owner)
			{
			}
		}

		private MenuItemCollection items;
		private ArrayList insertions = new ArrayList();
		private ContextMenuStrip contextStrip;
		// the item of another bar whose menu shows this item's children, while merged
		internal MenuItemBase matchedTo;

		public event BeforePopupEventHandler BeforePopup;

		protected MenuItemBase()
		{
			items = new MenuItemCollection(this);
			((ToolStripMenuItem)Physical).DropDownOpening += delegate { RaiseBeforePopup(); };
		}

		protected override ToolStripItem CreatePhysical()
		{
			ToolStripMenuItem item = new ToolStripMenuItem();
			item.Click += delegate { OnClick(); };
			return item;
		}

		protected virtual void OnClick()
		{
		}

		public MenuItemCollection Items { get { return items; } }
		IList IItemContainer.Items { get { return items; } }
		ArrayList IItemContainer.Insertions { get { return insertions; } }

		ToolStripItemCollection IItemContainer.PhysicalItems
		{
			get { return ((ToolStripMenuItem)Physical).DropDownItems; }
		}

		void IItemContainer.Rebuild()
		{
			Rebuild();
		}

		internal override void Rebuild()
		{
			// while merged, the children are shown in the other bar's menu
			if (matchedTo == null)
			{
				SandBarManager.Layout(this, ((IItemContainer)this).PhysicalItems);
			}
		}

		internal void RaiseBeforePopup()
		{
			if (BeforePopup != null)
			{
				BeforePopup(this, new MenuPopupEventArgs());
			}
		}

		/// <summary>
		/// The children as a context menu; they go back into the menu when it closes.
		/// </summary>
		internal ContextMenuStrip ContextStrip
		{
			get
			{
				if (contextStrip == null)
				{
					contextStrip = new ContextMenuStrip();
					contextStrip.Opening += delegate
					{
						RaiseBeforePopup();
						SandBarManager.Layout(this, contextStrip.Items);
					};
					// after the click on the chosen item has been handled
					contextStrip.Closed += delegate { contextStrip.BeginInvoke((MethodInvoker)Rebuild); };
				}
				return contextStrip;
			}
		}
	}

	public class MenuBarItem : MenuItemBase
	{
		private bool mdiWindowList;

		public bool MdiWindowList { get { return mdiWindowList; } set { mdiWindowList = value; } }
	}

	public class MenuButtonItem : MenuItemBase
	{
		private Shortcut shortcut = Shortcut.None;
		private Icon icon;

		public event EventHandler Activate;

		public Shortcut Shortcut
		{
			get { return shortcut; }
			set
			{
				shortcut = value;
				SandBarManager.SetShortcut(Physical, SandBarManager.OnMainMenu(Physical));
			}
		}
		public Image Image { get { return Physical.Image; } set { Physical.Image = value; } }
		public bool Checked { get { return ((ToolStripMenuItem)Physical).Checked; } set { ((ToolStripMenuItem)Physical).Checked = value; } }

		public Icon Icon
		{
			get { return icon; }
			set
			{
				icon = value;
				Physical.Image = value == null ? null : value.ToBitmap();
			}
		}

		protected override void OnClick()
		{
			// a choice from a context menu is handled once the menu has closed and taken its
			// items back, as a dialog it brings up outlasts the click
			ContextMenuStrip strip = Physical.Owner as ContextMenuStrip;
			if (strip != null)
			{
				strip.BeginInvoke((MethodInvoker)delegate { OnClickNow(); });
			}
			else
			{
				OnClickNow();
			}
		}

		private void OnClickNow()
		{
			if (Activate != null)
			{
				Activate(this, EventArgs.Empty);
			}
		}
	}

	public class ButtonItem : ToolbarItemBase
	{
		public event EventHandler Activate;

		protected override ToolStripItem CreatePhysical()
		{
			ToolStripButton button = new ToolStripButton();
			button.AutoToolTip = false;
			button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			button.TextImageRelation = TextImageRelation.ImageBeforeText;
			button.Click += delegate
			{
				if (Activate != null)
				{
					Activate(this, EventArgs.Empty);
				}
			};
			return button;
		}

		public Image Image { get { return Physical.Image; } set { Physical.Image = value; } }
		public bool Checked { get { return ((ToolStripButton)Physical).Checked; } set { ((ToolStripButton)Physical).Checked = value; } }
	}

	/// <summary>
	/// A button with a menu beside it.
	/// </summary>
	public class DropDownMenuItem : ToolbarItemBase, IItemContainer
	{
		private MenuItemBase.MenuItemCollection items;
		private ArrayList insertions = new ArrayList();
		private bool isChecked;

		public event EventHandler Activate;

		public DropDownMenuItem()
		{
			items = new MenuItemBase.MenuItemCollection(this);
		}

		protected override ToolStripItem CreatePhysical()
		{
			ToolStripSplitButton button = new ToolStripSplitButton();
			button.ButtonClick += delegate
			{
				if (Activate != null)
				{
					Activate(this, EventArgs.Empty);
				}
			};
			return button;
		}

		public MenuItemBase.MenuItemCollection Items { get { return items; } }
		public Image Image { get { return Physical.Image; } set { Physical.Image = value; } }

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
				Physical.BackColor = value ? SystemColors.GradientActiveCaption : SystemColors.Control;
			}
		}

		IList IItemContainer.Items { get { return items; } }
		ArrayList IItemContainer.Insertions { get { return insertions; } }
		ToolStripItemCollection IItemContainer.PhysicalItems { get { return ((ToolStripSplitButton)Physical).DropDownItems; } }

		void IItemContainer.Rebuild()
		{
			Rebuild();
		}

		internal override void Rebuild()
		{
			SandBarManager.Layout(this, ((IItemContainer)this).PhysicalItems);
		}
	}

	public class ComboBoxItem : ToolbarItemBase
	{
		private int controlHeight;

		protected override ToolStripItem CreatePhysical()
		{
			return new ToolStripComboBox();
		}

		public ComboBox ComboBox { get { return ((ToolStripComboBox)Physical).ComboBox; } }
		public ComboBox.ObjectCollection Items { get { return ComboBox.Items; } }
		public int ControlHeight { get { return controlHeight; } set { controlHeight = value; } }
		public int MinimumControlWidth { get { return Physical.Width; } set { Physical.Width = value; } }
	}

	/// <summary>
	/// A toolbar: a tool strip with the bar's items.
	/// </summary>
	public class ToolBar : Control, IItemContainer
	{
		public delegate void ButtonClickEventHandler(object sender, ToolBarItemEventArgs e);

		private ToolStrip strip;
		private ToolbarItemCollection items;
		private ArrayList insertions = new ArrayList();
		private bool allowMerge;
		private int dockLine;
		private int dockOffset;
		private Guid guid = Guid.NewGuid();
		private RendererBase renderer;
		private ToolBarTextAlign textAlign;

		public event ButtonClickEventHandler ButtonClick;

		public ToolBar()
		{
			strip = CreateStrip();
			strip.Dock = DockStyle.Fill;
			strip.GripStyle = ToolStripGripStyle.Hidden;
			strip.ItemClicked += delegate(object sender, ToolStripItemClickedEventArgs e)
			{
				if (ButtonClick != null && e.ClickedItem.Tag is ToolbarItemBase)
				{
					ButtonClick(this, new ToolBarItemEventArgs((ToolbarItemBase)e.ClickedItem.Tag));
				}
			};
			Controls.Add(strip);
			items = new ToolbarItemCollection(this);
		}

		protected virtual ToolStrip CreateStrip()
		{
			return new ToolStrip();
		}

		internal ToolStrip Strip { get { return strip; } }

		public ToolbarItemCollection Items { get { return items; } }
		public bool AllowMerge { get { return allowMerge; } set { allowMerge = value; } }
		public Guid Guid { get { return guid; } set { guid = value; } }
		public RendererBase Renderer { get { return renderer; } set { renderer = value; } }
		public ToolBarTextAlign TextAlign { get { return textAlign; } set { textAlign = value; } }

		public int DockLine
		{
			get { return dockLine; }
			set
			{
				dockLine = value;
				if (Parent != null)
				{
					Parent.PerformLayout();
				}
			}
		}

		public int DockOffset
		{
			get { return dockOffset; }
			set
			{
				dockOffset = value;
				if (Parent != null)
				{
					Parent.PerformLayout();
				}
			}
		}

		IList IItemContainer.Items { get { return items; } }
		ArrayList IItemContainer.Insertions { get { return insertions; } }
		ToolStripItemCollection IItemContainer.PhysicalItems { get { return strip.Items; } }

		void IItemContainer.Rebuild()
		{
			SandBarManager.Layout(this, strip.Items);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return strip.GetPreferredSize(proposedSize);
		}
	}

	/// <summary>
	/// A menu bar. Only a bar with an owner form, the main menu, takes its items' shortcuts.
	/// </summary>
	public class MenuBar : ToolBar
	{
		private Form ownerForm;
		private bool showMdiSystemMenu;

		protected override ToolStrip CreateStrip()
		{
			return new MenuStrip();
		}

		public Form OwnerForm
		{
			get { return ownerForm; }
			set
			{
				ownerForm = value;
				SandBarManager.SetShortcuts(Strip.Items, value != null);
			}
		}

		public bool ShowMdiSystemMenu { get { return showMdiSystemMenu; } set { showMdiSystemMenu = value; } }

		/// <summary>
		/// Gives the control the menu's items as its right-click menu.
		/// </summary>
		public void SetSandBarMenu(Control control, MenuBarItem menu)
		{
			control.ContextMenuStrip = menu.ContextStrip;
		}
	}

	/// <summary>
	/// A docking row area for toolbars at one side of the form: the bars are laid out in rows
	/// by DockLine, in DockOffset order, and the area takes the height (or width) they need.
	/// </summary>
	public class ToolBarContainer : Control
	{
		private Guid guid;
		private SandBarManager manager;

		public ToolBarContainer()
		{
			BackColor = SystemColors.Control;
		}

		public Guid Guid { get { return guid; } set { guid = value; } }

		public SandBarManager Manager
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

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			PerformLayout();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			ArrayList bars = new ArrayList();
			foreach (Control c in Controls)
			{
				if (c is ToolBar && c.Visible)
				{
					bars.Add(c);
				}
			}
			bars.Sort(new BarOrder(Controls));
			bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
			int along = 0;
			int across = 0;
			int line = int.MinValue;
			int rowSize = 0;
			foreach (ToolBar bar in bars)
			{
				if (bar.DockLine != line)
				{
					across += rowSize;
					rowSize = 0;
					along = 0;
					line = bar.DockLine;
				}
				Size size = bar.GetPreferredSize(Size.Empty);
				if (vertical)
				{
					bar.Bounds = new Rectangle(across, along, size.Height, size.Width);
					along += size.Width;
				}
				else
				{
					int width = bar is MenuBar ? Math.Max(size.Width, Width) : size.Width;
					bar.Bounds = new Rectangle(along, across, width, size.Height);
					along += width;
				}
				rowSize = Math.Max(rowSize, size.Height);
			}
			across += rowSize;
			if (vertical)
			{
				Width = across;
			}
			else
			{
				Height = across;
			}
		}

		private class BarOrder : IComparer
		{
			private ControlCollection controls;

			public BarOrder(ControlCollection controls)
			{
				this.controls = controls;
			}

			public int Compare(object x, object y)
			{
				ToolBar a = (ToolBar)x;
				ToolBar b = (ToolBar)y;
				if (a.DockLine != b.DockLine)
				{
					return a.DockLine.CompareTo(b.DockLine);
				}
				if (a.DockOffset != b.DockOffset)
				{
					return a.DockOffset.CompareTo(b.DockOffset);
				}
				return controls.GetChildIndex(a).CompareTo(controls.GetChildIndex(b));
			}
		}
	}

	/// <summary>
	/// Keeps the form's toolbar areas and merges menu bars into one another.
	/// </summary>
	public class SandBarManager : Component
	{
		private Form ownerForm;
		private ArrayList containers = new ArrayList();
		// source menu bar -> what its merge added: containers with insertions, matched items
		private static Hashtable merges = new Hashtable();

		public SandBarManager()
		{
		}

		public SandBarManager(IContainer container)
		{
			container.Add(this);
		}

		public Form OwnerForm { get { return ownerForm; } set { ownerForm = value; } }

		/// <summary>
		/// The main menu bar.
		/// </summary>
		public MenuBar MenuBar
		{
			get
			{
				foreach (ToolBarContainer c in containers)
				{
					foreach (Control bar in c.Controls)
					{
						if (bar is MenuBar)
						{
							return (MenuBar)bar;
						}
					}
				}
				return null;
			}
		}

		internal void Register(ToolBarContainer container)
		{
			if (!containers.Contains(container))
			{
				containers.Add(container);
			}
		}

		public void RemoveToolbar(ToolBar toolbar)
		{
			if (toolbar.Parent != null && containers.Contains(toolbar.Parent))
			{
				toolbar.Parent.Controls.Remove(toolbar);
			}
		}

		/// <summary>
		/// Shows the source bar's items in the target bar, by their MergeAction and MergeIndex.
		/// </summary>
		public static void Merge(MenuBar source, MenuBar target)
		{
			UndoMerge(source);
			ArrayList record = new ArrayList();
			merges[source] = record;
			MergeLevel(target, source.Items, record);
			((IItemContainer)target).Rebuild();
			((IItemContainer)source).Rebuild();
		}

		/// <summary>
		/// Takes the source bar's items out of the bar they were merged into.
		/// </summary>
		public static void UndoMerge(MenuBar source)
		{
			ArrayList record = (ArrayList)merges[source];
			if (record == null)
			{
				return;
			}
			merges.Remove(source);
			ArrayList targets = new ArrayList();
			foreach (object[] entry in record)
			{
				IItemContainer target = (IItemContainer)entry[0];
				ToolbarItemBase item = (ToolbarItemBase)entry[1];
				if (item is MenuItemBase && ((MenuItemBase)item).matchedTo == target)
				{
					((MenuItemBase)item).matchedTo = null;
				}
				else
				{
					target.Insertions.Remove(item);
					item.insertedInto = null;
				}
				if (!targets.Contains(target))
				{
					targets.Add(target);
				}
			}
			foreach (IItemContainer target in targets)
			{
				target.Rebuild();
			}
			if (!source.IsDisposed)
			{
				RebuildAll(source);
			}
		}

		private static void MergeLevel(IItemContainer target, IList sourceItems, ArrayList record)
		{
			foreach (ToolbarItemBase item in sourceItems)
			{
				if (item.MergeAction == ItemMergeAction.Default)
				{
					MenuItemBase match = FindByText(target.Items, item.Text);
					if (match != null && item is MenuItemBase)
					{
						((MenuItemBase)item).matchedTo = match;
						record.Add(new object[] { match, item });
						MergeLevel(match, ((MenuItemBase)item).Items, record);
					}
				}
				else
				{
					target.Insertions.Add(item);
					item.insertedInto = target;
					record.Add(new object[] { target, item });
				}
			}
		}

		private static MenuItemBase FindByText(IList items, string text)
		{
			string key = Plain(text);
			foreach (ToolbarItemBase item in items)
			{
				if (item is MenuItemBase && Plain(item.Text) == key)
				{
					return (MenuItemBase)item;
				}
			}
			return null;
		}

		private static string Plain(string text)
		{
			return (text ?? "").Replace("&", "").ToLowerInvariant();
		}

		private static void RebuildAll(IItemContainer container)
		{
			container.Rebuild();
			foreach (ToolbarItemBase item in container.Items)
			{
				if (item is IItemContainer)
				{
					RebuildAll((IItemContainer)item);
				}
			}
		}

		/// <summary>
		/// Puts a container's items, its own and those merged in, into the tool strip items.
		/// Merged items go before the target's item number MergeIndex (after it for
		/// InsertAfter), or at the end.
		/// </summary>
		internal static void Layout(IItemContainer container, ToolStripItemCollection physical)
		{
			IList own = container.Items;
			ArrayList order = new ArrayList();
			for (int k = 0; k <= own.Count; k++)
			{
				foreach (ToolbarItemBase inserted in container.Insertions)
				{
					int at = inserted.MergeAction == ItemMergeAction.InsertAfter ? inserted.MergeIndex + 1 : inserted.MergeIndex;
					bool atEnd = at < 0 || at >= own.Count;
					if (atEnd ? k == own.Count : k == at)
					{
						order.Add(inserted);
					}
				}
				if (k < own.Count)
				{
					ToolbarItemBase item = (ToolbarItemBase)own[k];
					// an item merged into another bar is shown there
					if (item.insertedInto == null)
					{
						order.Add(item);
					}
				}
			}

			bool on = container is ToolBar ? OnMainMenu(((ToolBar)container).Strip) : OnMainMenu(((ToolbarItemBase)container).Physical);
			physical.Clear();
			foreach (ToolbarItemBase item in order)
			{
				if (item.BeginGroup && physical.Count > 0)
				{
					Place(physical, item.Separator);
				}
				// the tool strip takes up an item's shortcut when the item is added to it
				SetShortcut(item.Physical, on);
				Place(physical, item.Physical);
				item.Rebuild();
			}
			SetShortcuts(physical, on);
		}

		/// <summary>
		/// Whether the item is shown in a menu bar that has an owner form.
		/// </summary>
		internal static bool OnMainMenu(ToolStripItem item)
		{
			while (item.OwnerItem != null)
			{
				item = item.OwnerItem;
			}
			return OnMainMenu(item.Owner);
		}

		private static bool OnMainMenu(ToolStrip strip)
		{
			MenuBar bar = strip == null ? null : strip.Parent as MenuBar;
			return bar != null && bar.OwnerForm != null;
		}

		private static void Place(ToolStripItemCollection physical, ToolStripItem item)
		{
			if (item.Owner != null && item.Owner.Items != physical)
			{
				item.Owner.Items.Remove(item);
			}
			physical.Add(item);
		}

		/// <summary>
		/// Shortcuts only for the items shown in the main menu; a hidden bar's would fire too.
		/// </summary>
		internal static void SetShortcuts(ToolStripItemCollection physical, bool on)
		{
			ToolStripItem[] items = new ToolStripItem[physical.Count];
			physical.CopyTo(items, 0);
			foreach (ToolStripItem item in items)
			{
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem == null)
				{
					continue;
				}
				SetShortcut(menuItem, on);
				SetShortcuts(menuItem.DropDownItems, on);
			}
		}

		internal static void SetShortcut(ToolStripItem item, bool on)
		{
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			MenuButtonItem button = menuItem == null ? null : menuItem.Tag as MenuButtonItem;
			if (button != null && button.Shortcut != Shortcut.None)
			{
				Keys keys = on ? (Keys)button.Shortcut : Keys.None;
				bool changed = menuItem.ShortcutKeys != keys;
				menuItem.ShortcutKeys = keys;
				// Mono's tool strips take up a shortcut as the item is added to them
				if (on && changed && menuItem.Owner != null)
				{
					menuItem.Owner.Items.Insert(menuItem.Owner.Items.IndexOf(menuItem), menuItem);
				}
			}
		}
	}
}
