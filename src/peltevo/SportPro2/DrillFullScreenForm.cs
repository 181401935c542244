/*
 * Shows a drill field in a borderless, topmost, maximized window and can animate the drill on it.
 * The constructor builds a RenderField aimed at a given field point. ResetRender rebuilds that
 * RenderField on every resize, then centres or clips the field control and sets up the scrollbars,
 * whose Scroll events shift the field offset and redraw the background. Painting draws the
 * background bitmap, then either the static objects from RenderObj or the current play frame,
 * depending on bPlaying. Data, RenderObj and AppSettings are used by Load, Paint and Play without
 * null checks, so callers assign them before the form is shown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using TD.SandBar;

namespace peltevo.SportPro2
{
	public class DrillFullScreenForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private FieldControl fieldArea;
		private System.Windows.Forms.Timer timerPlay;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;
		private MenuButtonItem menuButtonItemPlay;
		private MenuButtonItem menuButtonItemPause;
		private MenuButtonItem menuButtonItemStop;
		private MenuBarItem menuBarItemPlayMode;
		private MenuBar menuBar1;

		private FieldInfo			oFieldInfo;
		private RenderField			oRenderField;
		private RenderObjects		oRenderObj;
		private FieldData			oFieldData;
		private FieldLogicBase		oFieldLogic;

		private peltevo.Configuration.ApplicationSettings		oAppSettings;

		/// <summary>
		/// Selects the paint path: true after Play, false only after Stop. Pause leaves it true, so
		/// the paused frame stays on screen.
		/// </summary>
		private bool		bPlaying;
		/// <summary>
		/// Set by KeyDown and cleared by every KeyUp. A key released without its KeyDown having
		/// reached this form does not close it.
		/// </summary>
		private bool		bKeyDown;

		#region "Window Code"
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrillFullScreenForm));
			this.timerPlay = new System.Windows.Forms.Timer(this.components);
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.menuBar1 = new TD.SandBar.MenuBar();
			this.menuBarItemPlayMode = new TD.SandBar.MenuBarItem();
			this.menuButtonItemPlay = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPause = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemStop = new TD.SandBar.MenuButtonItem();
			this.fieldArea = new peltevo.SportPro2.FieldControl();
			this.SuspendLayout();
			// 
			// timerPlay
			// 
			this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
			// 
			// hScrollBar
			// 
			this.hScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScrollBar.Location = new System.Drawing.Point(0, 432);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(545, 16);
			this.hScrollBar.TabIndex = 6;
			this.hScrollBar.Visible = false;
			this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScrollBar.Location = new System.Drawing.Point(545, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(16, 448);
			this.vScrollBar.SmallChange = 5;
			this.vScrollBar.TabIndex = 5;
			this.vScrollBar.Visible = false;
			this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
			// 
			// menuBar1
			// 
			this.menuBar1.Guid = new System.Guid("1944cb5e-932c-40aa-b423-ee0a214bf4b8");
			this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																			  this.menuBarItemPlayMode});
			this.menuBar1.Location = new System.Drawing.Point(0, 0);
			this.menuBar1.Name = "menuBar1";
			this.menuBar1.OwnerForm = this;
			this.menuBar1.ShowMdiSystemMenu = false;
			this.menuBar1.Size = new System.Drawing.Size(545, 21);
			this.menuBar1.TabIndex = 7;
			this.menuBar1.Text = "menuBar1";
			this.menuBar1.Visible = false;
			// 
			// menuBarItemPlayMode
			// 
			this.menuBarItemPlayMode.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																						 this.menuButtonItemPlay,
																						 this.menuButtonItemPause,
																						 this.menuButtonItemStop});
			this.menuBarItemPlayMode.MergeAction = TD.SandBar.ItemMergeAction.Insert;
			this.menuBarItemPlayMode.MergeIndex = 2;
			this.menuBarItemPlayMode.Text = "&Play";
			// 
			// menuButtonItemPlay
			// 
			this.menuButtonItemPlay.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPlay.Image")));
			this.menuButtonItemPlay.Text = "Play";
			this.menuButtonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
			// 
			// menuButtonItemPause
			// 
			this.menuButtonItemPause.Enabled = false;
			this.menuButtonItemPause.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPause.Image")));
			this.menuButtonItemPause.Text = "Pause";
			this.menuButtonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
			// 
			// menuButtonItemStop
			// 
			this.menuButtonItemStop.Checked = true;
			this.menuButtonItemStop.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemStop.Image")));
			this.menuButtonItemStop.Text = "Stop";
			this.menuButtonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
			// 
			// fieldArea
			// 
			this.fieldArea.AllowDrop = true;
			this.fieldArea.BackColor = System.Drawing.Color.Green;
			this.fieldArea.Location = new System.Drawing.Point(78, 43);
			this.fieldArea.Name = "fieldArea";
			this.menuBar1.SetSandBarMenu(this.fieldArea, this.menuBarItemPlayMode);
			this.fieldArea.Size = new System.Drawing.Size(382, 354);
			this.fieldArea.TabIndex = 1;
			this.fieldArea.TabStop = false;
			this.fieldArea.Paint += new System.Windows.Forms.PaintEventHandler(this.fieldArea_Paint);
			// 
			// DrillFullScreenForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(561, 448);
			this.ControlBox = false;
			this.Controls.Add(this.menuBar1);
			this.Controls.Add(this.hScrollBar);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.fieldArea);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DrillFullScreenForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.DrillFullScreenForm_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DrillFullScreenForm_KeyUp);
			this.Resize += new System.EventHandler(this.DrillFullScreenForm_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FieldView_KeyDown);
			this.ResumeLayout(false);

		}

		#endregion

		#region "Public Accessors"
		public FieldInfo Field 
		{
			get
			{
				return oFieldInfo;
			}
			set
			{
				oFieldInfo = value;
			}
		}

		public RenderField RenderField
		{
			get
			{
				return oRenderField;
			}
			set
			{
				oRenderField = value;
			}
		}
		public RenderObjects RenderObj
		{
			get
			{
				return oRenderObj;
			}
			set
			{
				oRenderObj = value;
			}
		}
		public FieldData Data
		{
			get
			{
				return oFieldData;
			}
			set
			{
				oFieldData = value;
			}
		}
		public peltevo.Configuration.ApplicationSettings AppSettings
		{
			get
			{
				return oAppSettings;
			}
			set
			{
				oAppSettings = value;
			}
		}
		#endregion

		#region "Constructor"
		public DrillFullScreenForm(FieldInfo oInfo, Point oOffset) 
		{
			InitializeComponent();

			oFieldInfo = oInfo;
			oRenderField = new RenderField(oFieldInfo);

			// set the top left of the window to focus on the "oOffset" field point
			Point pointNewLocation = new Point((int)(ClientSize.Width/2) - oOffset.X, (int)(ClientSize.Height/2) - oOffset.Y);
			// The offset centres the field point in the client area. Positive results are clamped
			// to 0, so the field is never shifted right or down. For example, with a 561x448
			// client and the point (100,100), the offset is (180,124), which is clamped to (0,0).
			if(pointNewLocation.X > 0)
				pointNewLocation.X = 0;
			if(pointNewLocation.Y > 0)
				pointNewLocation.Y = 0;
			oRenderField.FieldOffset = pointNewLocation;
			// Rebuilds the RenderField at this offset and clamps the offset to the scrollbar
			// ranges.
			ResetRender();

			bPlaying = false;
			bKeyDown = false;
		}
		#endregion
		#region Form Events

		private void DrillFullScreenForm_Load(object sender, System.EventArgs e)
		{
			// The play logic captures Data, Field and the current RenderField when the form loads.
			// Stop replaces it with a fresh instance.
			oFieldLogic = new FieldLogicPlay(Data, Field, RenderField, null);
		}
		#endregion

		private void DrillFullScreenForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(bKeyDown)
			{
				if(e.KeyCode == System.Windows.Forms.Keys.F11 ||
					e.KeyCode == System.Windows.Forms.Keys.Escape)
					Close();
			}
			bKeyDown = false;
			e.Handled = true;
		}

		private void fieldArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.DrawImageUnscaled(oRenderField.FieldBMP, 0, 0);
			oRenderObj.CurrentLayerId = -1;		// don't need this hidden layer functionsality
			if(!bPlaying)
			{
				oRenderObj.Render(g, oRenderField.FieldOffset, oFieldData);
			}
			else
			{
				oFieldLogic.OnPaint(g, oRenderField.FieldOffset);
			}
		}

		private System.Drawing.Size GetClientSize()
		{
			Size sizeRet = new Size();
			sizeRet = ClientSize;
			return sizeRet;
		}
		/// <summary>
		/// Recreates the RenderField for the new client size but keeps the scroll offset. It then
		/// sizes the field control, adjusts the scrollbars (which may clamp the offset), and
		/// renders only when the client area is non-empty, as it is when minimized.
		/// </summary>
		public void ResetRender()
		{
			if(oFieldInfo == null || oRenderField == null)
				return;
			//	update render field with new display size (client area)
			Point ptNewPosition = oRenderField.FieldOffset;
			oRenderField.Dispose();
			oRenderField = new RenderField(oFieldInfo, ptNewPosition);
			Size sizeClient = GetClientSize();
			Rectangle rectDisplay = oRenderField.FieldRect;
			Rectangle rectNewField = CalFieldAreaRect(sizeClient, rectDisplay.Size);
			fieldArea.Size = rectNewField.Size;
			fieldArea.Left = rectNewField.Left;
			fieldArea.Top = rectNewField.Top;
			ResetScrollBars(rectNewField.Size);
			if(sizeClient.Width > 0 && sizeClient.Height > 0)
				oRenderField.Render(rectNewField.Size);
			fieldArea.Invalidate();
			fieldArea.Update();

		}
		/// <summary>
		/// Fits the field into the client area and centres each axis that fits. A scrollbar's
		/// thickness is reserved only for an axis that overflows. For example, with a 561x448
		/// client and an 800x300 field, the width overflows, so 16 px is reserved for the
		/// horizontal bar. The result is Width 561 at X 0, and Height 300 at Y (448-16-300)/2 = 66.
		/// </summary>
		private Rectangle CalFieldAreaRect(Size sizeClient, Size sizeField)
		{
			Rectangle rect = new Rectangle();
			Point pt = new Point();
			int iVSBWidth = 0;
			int iHSBHeight = 0;

			//	Determine the visable vertical and horizontal scrollbar sizes (if any)
			if(sizeField.Height > sizeClient.Height)
			{
				Size scrollBarSize = vScrollBar.Size;
				iVSBWidth = scrollBarSize.Width;
			}
			if(sizeField.Width > sizeClient.Width)
				iHSBHeight = hScrollBar.Size.Height;

			//	Determine the width of the field display
			if(sizeField.Width <= sizeClient.Width)
			{
				rect.Width = sizeField.Width;
				pt.X = (sizeClient.Width - iVSBWidth - sizeField.Width) / 2;
			}
			else
			{
				rect.Width = sizeClient.Width - iVSBWidth;
				pt.X = 0;
			}
			//	Determine the height of the field display
			if(sizeField.Height <= sizeClient.Height)
			{
				rect.Height = sizeField.Height;
				pt.Y = (sizeClient.Height - iHSBHeight - sizeField.Height) / 2;
			}
			else
			{
				rect.Height = sizeClient.Height - iHSBHeight;
				pt.Y = 0;
			}
			rect.Location = pt;
			return rect;
		}
		/// <summary>
		/// The offsets are zero or negative, and each scrollbar Value is their absolute value.
		/// Maximum is the field size minus 1 and LargeChange is the visible size, so the largest
		/// Value equals the hidden part. For example, with an 800 px field, a 561 px display and
		/// offset -300, the hidden part is 239 &lt; 300, so the offset becomes -239 and Value
		/// becomes 239.
		/// </summary>
		private void ResetScrollBars(Size sizeDisplay)
		{
			Point ptFieldOffset;
			Size sizeClient = this.ClientSize;
			// Zero height, as when minimized, leaves the offset and scrollbars untouched.
			if(sizeClient.Height > 0)
			{
				ptFieldOffset = oRenderField.FieldOffset;

				//	Reset horizontal position and scrollbar maximum after our client has been resized
				if(sizeDisplay.Width != oRenderField.FieldRect.Size.Width)
				{
					hScrollBar.Visible = true;
					hScrollBar.Minimum = 0;
					hScrollBar.Maximum = oRenderField.FieldRect.Size.Width-1;
					hScrollBar.LargeChange = sizeDisplay.Width;
					if((oRenderField.FieldRect.Size.Width - sizeDisplay.Width) < Math.Abs(ptFieldOffset.X))
						ptFieldOffset.X = sizeDisplay.Width - oRenderField.FieldRect.Size.Width;
				}
				else
				{
					hScrollBar.Visible = false;
					ptFieldOffset.X = 0;
					hScrollBar.Value = 0;
				}
				//	Reset vertical position and scrollbar maximum after our client has been resized
				if(sizeDisplay.Height != oRenderField.FieldRect.Size.Height)
				{
					vScrollBar.Visible = true;
					vScrollBar.Minimum = 0;
					vScrollBar.Maximum = oRenderField.FieldRect.Size.Height-1;
					vScrollBar.LargeChange = sizeDisplay.Height;
					if((oRenderField.FieldRect.Size.Height - sizeDisplay.Height) < Math.Abs(ptFieldOffset.Y))
						ptFieldOffset.Y = sizeDisplay.Height - oRenderField.FieldRect.Size.Height;
				}
				else
				{
					vScrollBar.Visible = false;
					ptFieldOffset.Y = 0;
					vScrollBar.Value = 0;
				}
				hScrollBar.Value = Math.Abs(ptFieldOffset.X);
				vScrollBar.Value = Math.Abs(ptFieldOffset.Y);

				oRenderField.FieldOffset = ptFieldOffset;
			}
		}
		/// <summary>
		/// Converts the scroll position to a negative offset on Y and keeps X.
		/// </summary>
		private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			Point pt = oRenderField.FieldOffset;
			pt.Y = -e.NewValue;
			UpdateFieldBackGround(pt);	
		}

		/// <summary>
		/// Same as the vertical handler, but for X.
		/// </summary>
		private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			Point pt = oRenderField.FieldOffset;
			pt.X = -e.NewValue;
			UpdateFieldBackGround(pt);	
		}
		
		/// <summary>
		/// Redraws the background bitmap at the new offset, then repaints at once, since Update
		/// forces the invalidated area to paint now.
		/// </summary>
		public void UpdateFieldBackGround(Point point)
		{
			oRenderField.FieldOffset = point;
			oRenderField.Render();
			fieldArea.Invalidate();
			fieldArea.Update();
		}
		public void UpdateField()
		{
			fieldArea.Invalidate();
			fieldArea.Update();
		}

		private void DrillFullScreenForm_Resize(object sender, System.EventArgs e)
		{
			ResetRender();
		}
		private void buttonItemPlay_Activate(object sender, System.EventArgs e)
		{
			Play();
		}

		/// <summary>
		/// Stops the timer but keeps bPlaying and the play logic, so Play resumes from the current
		/// frame.
		/// </summary>
		private void buttonItemPause_Activate(object sender, System.EventArgs e)
		{
			timerPlay.Enabled = false;
			menuButtonItemPlay.Checked = false;
			menuButtonItemStop.Checked = false;
			menuButtonItemPause.Checked = true;
			UpdateField();
		}

		/// <summary>
		/// A new FieldLogicPlay resets playback, so the next Play starts from the beginning.
		/// </summary>
		private void buttonItemStop_Activate(object sender, System.EventArgs e)
		{
			timerPlay.Enabled = false;
			menuButtonItemPlay.Checked = false;
			menuButtonItemStop.Checked = true;
			menuButtonItemPause.Checked = false;
			menuButtonItemPause.Enabled = false;
			oFieldLogic = new FieldLogicPlay(Data, Field, RenderField, null);
			bPlaying = false;
			UpdateField();
		}
		/// <summary>
		/// The label and line options are reread from the settings on each Play. Boolean.Parse
		/// throws on any text other than true/false, ignoring case.
		/// </summary>
		private void Play()
		{

			bPlaying = true;
			menuButtonItemPlay.Checked = true;
			menuButtonItemStop.Checked = false;
			menuButtonItemPause.Checked = false;
			menuButtonItemPause.Enabled = true;
			((FieldLogicPlay)oFieldLogic).ShowLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelPlayers"));
			((FieldLogicPlay)oFieldLogic).ShowLineLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelLines"));
			((FieldLogicPlay)oFieldLogic).ShowMakerLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelMakers"));
			((FieldLogicPlay)oFieldLogic).ShowLines = Boolean.Parse(oAppSettings.GetValue("ShowLinesPlay"));


			// The tick interval in milliseconds is PlaySpeed*10 divided by the field scale. For
			// example, PlaySpeed 5 and Scale 2 give 25 ms. A result below 1 makes the
			// Timer.Interval setter throw.
			int iScreenTime = (int)Math.Round((double)(Int32.Parse(oAppSettings.GetValue("PlaySpeed")) * 10/oFieldData.FieldHeader.Scale));
			timerPlay.Interval = iScreenTime;
			timerPlay.Enabled = true;
		}

		/// <summary>
		/// NextScreen returns true when playback has finished, which stops the timer. Exceptions
		/// are logged and the timer keeps running. The field is repainted on every tick either way.
		/// </summary>
		private void timerPlay_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if(((FieldLogicPlay)oFieldLogic).NextScreen())
				{
					// Done with play so stop playing
					timerPlay.Enabled = false;
				}
			}
			catch (Exception exp)
			{
				Logging.ProcessExpetion(exp);
			}
			UpdateField();
		}

		/// <summary>
		/// Records that a key went down in this form so that its KeyUp can close the window.
		/// </summary>
		private void FieldView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.bKeyDown = true;
			e.Handled = true;
		}
	}
}
