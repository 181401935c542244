// Stand-in for the Divelements.Navisight navigation library, which can't be had here: an
// Outlook-style bar of categories and a bar of picture buttons, on plain System.Windows.Forms,
// with only the types and members the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.Navisight
{
	/// <summary>
	/// A category of a navigation bar: a header with its text over its content.
	/// </summary>
	public class NavigationCategory : Panel
	{
		internal const int HeaderHeight = 22;

		public NavigationCategory()
		{
			Padding = new Padding(0, HeaderHeight, 0, 0);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle header = new Rectangle(0, 0, Width, HeaderHeight);
			e.Graphics.FillRectangle(SystemBrushes.ControlDark, header);
			TextRenderer.DrawText(e.Graphics, Text, Font, header, SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Y < HeaderHeight && Parent is NavigationBar)
			{
				((NavigationBar)Parent).SelectedCategory = this;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}
	}

	/// <summary>
	/// The categories stacked: the selected one shows its content, the others only their
	/// headers, above and below it.
	/// </summary>
	public class NavigationBar : Control
	{
		private NavigationCategory selected;

		public NavigationCategory SelectedCategory
		{
			get { return selected; }
			set
			{
				selected = value;
				PerformLayout();
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (selected == null || !Controls.Contains(selected))
			{
				foreach (Control c in Controls)
				{
					if (c is NavigationCategory)
					{
						selected = (NavigationCategory)c;
						break;
					}
				}
			}
			int headers = 0;
			foreach (Control c in Controls)
			{
				headers += NavigationCategory.HeaderHeight;
			}
			int y = 0;
			foreach (Control c in Controls)
			{
				int height = c == selected ? Math.Max(NavigationCategory.HeaderHeight, Height - headers + NavigationCategory.HeaderHeight) : NavigationCategory.HeaderHeight;
				c.Bounds = new Rectangle(0, y, Width, height);
				y += height;
			}
		}
	}

	/// <summary>
	/// A picture button of a button bar.
	/// </summary>
	public class NavigationButton : Component
	{
		private Image image;
		private object tag;
		private string text = "";
		private bool isChecked;
		internal ButtonBar bar;

		public event EventHandler Activate;

		public object Tag { get { return tag; } set { tag = value; } }
		public string Text { get { return text; } set { text = value; Redraw(); } }
		public Image Image { get { return image; } set { image = value; Redraw(); } }
		public bool Checked { get { return isChecked; } set { isChecked = value; Redraw(); } }

		private void Redraw()
		{
			if (bar != null)
			{
				bar.Invalidate();
			}
		}

		internal void RaiseActivate()
		{
			if (Activate != null)
			{
				Activate(this, EventArgs.Empty);
			}
		}
	}

	public class NavigationButtonCollection : CollectionBase
	{
		private ButtonBar bar;

		internal NavigationButtonCollection(ButtonBar bar)
		{
			this.bar = bar;
		}

		public NavigationButton this[int i] { get { return (NavigationButton)List[i]; } }

		public void AddRange(NavigationButton[] buttons)
		{
			foreach (NavigationButton button in buttons)
			{
				button.bar = bar;
				List.Add(button);
			}
			bar.Invalidate();
		}
	}

	/// <summary>
	/// Picture buttons stacked as tiles, the checked one highlighted; it scrolls.
	/// </summary>
	public class ButtonBar : ScrollableControl
	{
		private NavigationButtonCollection buttons;

		public ButtonBar()
		{
			buttons = new NavigationButtonCollection(this);
			AutoScroll = true;
			DoubleBuffered = true;
		}

		public NavigationButtonCollection Buttons { get { return buttons; } }

		private Rectangle TileOf(int index)
		{
			int size = ClientSize.Width - 8;
			// the tiles share the bar's height where square ones would not all fit
			int height = Math.Min(size, (ClientSize.Height - 4) / buttons.Count - 4);
			int y = 4 + index * (height + 4);
			return new Rectangle(4 + AutoScrollPosition.X, y + AutoScrollPosition.Y, size, height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < buttons.Count; i++)
			{
				NavigationButton button = buttons[i];
				Rectangle tile = TileOf(i);
				if (button.Checked)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, tile);
				}
				if (button.Image != null)
				{
					Rectangle picture = new Rectangle(tile.X + (tile.Width - button.Image.Width) / 2, tile.Y + (tile.Height - button.Image.Height) / 2, button.Image.Width, button.Image.Height);
					e.Graphics.DrawImage(button.Image, picture);
				}
				if (button.Text.Length > 0)
				{
					TextRenderer.DrawText(e.Graphics, button.Text, Font, new Rectangle(tile.X, tile.Bottom - Font.Height, tile.Width, Font.Height), ForeColor);
				}
				e.Graphics.DrawRectangle(button.Checked ? SystemPens.HotTrack : SystemPens.ControlDark, tile);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			for (int i = 0; i < buttons.Count; i++)
			{
				if (TileOf(i).Contains(e.Location))
				{
					buttons[i].RaiseActivate();
				}
			}
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
		}
	}
}
