/*
 * Plays one video file inside a dockable document pane with DirectShow, with Play, Pause and Stop
 * offered on both a toolbar and a menu. On load it builds a filter graph for the document's file,
 * makes the renderer's window a child of the panel, and leaves the graph paused at the start.
 * Resizing refits the video to the pane, and closing stops the graph, detaches its window and
 * releases it. ViewActive and ViewDeactivate add the menu and toolbar to the main window's bars
 * and take them off again, so they are meant to be called in pairs. The graph interfaces are all
 * casts of the one graph object and are shared by the button handlers, which do nothing until the
 * graph exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TD.SandBar;
using TD.SandDock;
using System.Runtime.InteropServices;
using DirectShowLib;
using peltevo.SportPro2.Properties;

namespace peltevo.SportPro2
{
    /// <summary>
    /// Document is cast to SportDocVideo without a check in Load and Closing, so this view expects
    /// a video document.
    /// </summary>
    public class VideoView : DockDocument
    {
        private IContainer components;
        private Panel panel1;
        private TD.SandBar.ToolBar toolBarPlay;
        private ButtonItem buttonItemPlay;
        private ButtonItem buttonItemPause;
        private ButtonItem buttonItemStop;
        private MenuBar menuBarVideo;
        private MenuBarItem menuBarItemPlay;
        private MenuButtonItem menuButtonItemPlay;
        private MenuButtonItem menuButtonItemPause;
        private MenuButtonItem menuButtonItemStop;

        // Video playback objects
        private IGraphBuilder graphBuilder = null;
        /// <summary>
        /// Each of these fields refers to the same graph object as graphBuilder. They are set in
        /// PlayMovieInWindow and cleared in VideoView_Closing.
        /// </summary>
        private IMediaControl mediaControl = null;
        private IMediaEventEx mediaEventEx = null;
        private IVideoWindow videoWindow = null;
        private IBasicAudio basicAudio = null;
        private IBasicVideo basicVideo = null;
        private IMediaSeeking mediaSeeking = null;
        private IMediaPosition mediaPosition = null;

        /// <summary>
        /// Only the designer components are disposed here; the DirectShow graph is released in
        /// VideoView_Closing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoView));
            this.panel1 = new System.Windows.Forms.Panel();
            this.menuBarVideo = new TD.SandBar.MenuBar();
            this.menuBarItemPlay = new TD.SandBar.MenuBarItem();
            this.menuButtonItemPlay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPause = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemStop = new TD.SandBar.MenuButtonItem();
            this.toolBarPlay = new TD.SandBar.ToolBar();
            this.buttonItemPlay = new TD.SandBar.ButtonItem();
            this.buttonItemPause = new TD.SandBar.ButtonItem();
            this.buttonItemStop = new TD.SandBar.ButtonItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Controls.Add(this.menuBarVideo);
            this.panel1.Controls.Add(this.toolBarPlay);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(550, 400);
            this.panel1.TabIndex = 0;
            // 
            // menuBarVideo
            // 
            this.menuBarVideo.AllowMerge = true;
            this.menuBarVideo.Guid = new System.Guid("4dab5be3-6723-414a-acaa-cc49932e549e");
            this.menuBarVideo.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                   this.menuBarItemPlay});
            this.menuBarVideo.Location = new System.Drawing.Point(0, 24);
            this.menuBarVideo.Name = "menuBarVideo";
            this.menuBarVideo.OwnerForm = null;
            this.menuBarVideo.Size = new System.Drawing.Size(550, 21);
            this.menuBarVideo.TabIndex = 1;
            this.menuBarVideo.Text = "menuBar1";
            this.menuBarVideo.Visible = false;
            // 
            // menuBarItemPlay
            // 
            this.menuBarItemPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                     this.menuButtonItemPlay,
                                                                                     this.menuButtonItemPause,
                                                                                     this.menuButtonItemStop});
            this.menuBarItemPlay.MergeAction = TD.SandBar.ItemMergeAction.InsertAfter;
            this.menuBarItemPlay.MergeIndex = 2;
            this.menuBarItemPlay.Text = "&Play";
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
            // toolBarPlay
            // 
            this.toolBarPlay.Guid = new System.Guid("3ab44369-bf99-4d9f-a6c0-316a11839383");
            this.toolBarPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                 this.buttonItemPlay,
                                                                                 this.buttonItemPause,
                                                                                 this.buttonItemStop});
            this.toolBarPlay.Location = new System.Drawing.Point(0, 0);
            this.toolBarPlay.Name = "toolBarPlay";
            this.toolBarPlay.Size = new System.Drawing.Size(550, 24);
            this.toolBarPlay.TabIndex = 0;
            this.toolBarPlay.Text = "Video Controls";
            // 
            // buttonItemPlay
            // 
            this.buttonItemPlay.Image = global::peltevo.SportPro2.Properties.Resources.Play;
            this.buttonItemPlay.ToolTipText = "Play";
            this.buttonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
            // 
            // buttonItemPause
            // 
            this.buttonItemPause.Image = global::peltevo.SportPro2.Properties.Resources.Pause;
            this.buttonItemPause.ToolTipText = "Pause";
            this.buttonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
            // 
            // buttonItemStop
            // 
            this.buttonItemStop.Image = global::peltevo.SportPro2.Properties.Resources.Stop;
            this.buttonItemStop.ToolTipText = "Stop";
            this.buttonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
            // 
            // VideoView
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.panel1);
            this.Name = "VideoView";
            this.PersistState = true;
            this.TabImage = global::peltevo.SportPro2.Properties.Resources.movie;
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.VideoView_Closing);
            this.Load += new System.EventHandler(this.VideoView_Load);
            this.Resize += new System.EventHandler(this.VideoView_Resize);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public VideoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view opens in the stopped state: Play and Stop are enabled, Pause is disabled and
        /// Stop is checked.
        /// </summary>
        private void VideoView_Load(object sender, EventArgs e)
        {
            SetPlayMenu(true, false, true);
            SetPlayMenuChecked(false, false, true);
            // Without a document no graph is built, so the control fields stay null and every
            // button handler does nothing.
            if (Document != null)
            {
                SportDocVideo sportDocVideo = (SportDocVideo)Document;
                PlayMovieInWindow(sportDocVideo.VideoItem.Filename);
            }
        }

        /// <summary>
        /// Both bars are suspended before the merge and resumed after it, so their layout is redone
        /// once for the whole change.
        /// </summary>
        public void ViewActive()
        {
            ((MainWindow)Document.MainWindow).MainMenuBar.SuspendLayout();
            ((MainWindow)Document.MainWindow).BarTop.SuspendLayout();
            SandBarManager.Merge(this.menuBarVideo, ((MainWindow)Document.MainWindow).MainMenuBar);
            ((MainWindow)Document.MainWindow).BarTop.Controls.Add(this.toolBarPlay);
            this.toolBarPlay.Visible = true;
            this.toolBarPlay.DockLine = 1;
            this.toolBarPlay.DockOffset = 2;
            ((MainWindow)Document.MainWindow).BarTop.ResumeLayout();
            ((MainWindow)Document.MainWindow).MainMenuBar.ResumeLayout();
        }

        public void ViewDeactivate()
        {
            ((MainWindow)Document.MainWindow).MainMenuBar.SuspendLayout();
            ((MainWindow)Document.MainWindow).BarTop.SuspendLayout();
            // This reverses ViewActive: it undoes the menu merge, and also removes the toolbar
            // from the bar manager as well as from the top bar.
            SandBarManager.UndoMerge(this.menuBarVideo);
            ((MainWindow)Document.MainWindow).BarTop.Controls.Remove(this.toolBarPlay);
            ((MainWindow)Document.MainWindow).BarManager.RemoveToolbar((TD.SandBar.ToolBar) this.toolBarPlay);
            ((MainWindow)Document.MainWindow).BarTop.ResumeLayout();
            ((MainWindow)Document.MainWindow).MainMenuBar.ResumeLayout();
        }

        /// <summary>
        /// SetPlayMenu clears all checks, so SetPlayMenuChecked must follow it to mark Play as
        /// current.
        /// </summary>
        private void buttonItemPlay_Activate(object sender, System.EventArgs e)
        {
            if (mediaControl != null)
            {
                mediaControl.Run();
                SetPlayMenu(true, true, true);
                SetPlayMenuChecked(true, false, false);
            }
        }

        /// <summary>
        /// Pause leaves the enabled states unchanged and only moves the check mark to Pause.
        /// </summary>
        private void buttonItemPause_Activate(object sender, System.EventArgs e)
        {
            if (mediaControl != null)
            {
                mediaControl.Pause();
                SetPlayMenuChecked(false, true, false);
            }
        }

        /// <summary>
        /// Stop needs the seeking interface as well, because it rewinds as well as halting.
        /// </summary>
        private void buttonItemStop_Activate(object sender, System.EventArgs e)
        {
            if (mediaControl != null && mediaSeeking != null)
            {
                DsLong zero = new DsLong(0);

                mediaControl.Stop();
                // The seek goes to absolute position zero and leaves the stop position untouched.
                // The following Pause cues the graph so the first frame stays shown, matching the
                // state set up on load.
                mediaSeeking.SetPositions(zero, AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.NoPositioning);
                mediaControl.Pause();
                SetPlayMenu(true, false, true);
                SetPlayMenuChecked(false, false, true);
            }
        }

        /// <summary>
        /// Sets the enabled state on the toolbar and menu buttons together and resets every check
        /// mark.
        /// </summary>
        private void SetPlayMenu(bool bPlay, bool bPause, bool bStop)
        {
            this.buttonItemPlay.Enabled = bPlay;
            this.buttonItemPause.Enabled = bPause;
            this.buttonItemStop.Enabled = bStop;

            this.menuButtonItemPlay.Enabled = bPlay;
            this.menuButtonItemPause.Enabled = bPause;
            this.menuButtonItemStop.Enabled = bStop;

            this.buttonItemPlay.Checked = false;
            this.buttonItemPause.Checked = false;
            this.buttonItemStop.Checked = false;

            this.menuButtonItemPlay.Checked = false;
            this.menuButtonItemPause.Checked = false;
            this.menuButtonItemStop.Checked = false;
        }

        private void SetPlayMenuChecked(bool bPlay, bool bPause, bool bStop)
        {
            this.buttonItemPlay.Checked = bPlay;
            this.buttonItemPause.Checked = bPause;
            this.buttonItemStop.Checked = bStop;

            this.menuButtonItemPlay.Checked = bPlay;
            this.menuButtonItemPause.Checked = bPause;
            this.menuButtonItemStop.Checked = bStop;
        }

        // Create video playback DirectShow objects and set up the video window
        private void PlayMovieInWindow(string filename)
        {
            int hr = 0;

            // Get the graph builder interface
            graphBuilder = (IGraphBuilder)new FilterGraph();

            // Build the graph for the video file
            hr = graphBuilder.RenderFile(filename, null);
            // A failing HRESULT becomes an exception before any control field is set, so the
            // handlers stay inactive.
            DsError.ThrowExceptionForHR(hr);

            // Get control interfaces
            mediaControl = (IMediaControl)graphBuilder;
            // Direct casts throw if the graph lacks the interface, while the as casts below give
            // null instead.
            mediaEventEx = (IMediaEventEx)graphBuilder;
            mediaSeeking = (IMediaSeeking)graphBuilder;
            mediaPosition = (IMediaPosition)graphBuilder;

            // Get video interfaces
            videoWindow = graphBuilder as IVideoWindow;
            basicVideo = graphBuilder as IBasicVideo;
            basicAudio = graphBuilder as IBasicAudio;

            // Set the video window owner, styles & Position
            hr = videoWindow.put_Owner(panel1.Handle);
            DsError.ThrowExceptionForHR(hr);

            // The Child style keeps the renderer window inside the panel, and the clip styles stop
            // it from drawing over neighbouring windows.
            hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren | WindowStyle.ClipSiblings);
            DsError.ThrowExceptionForHR(hr);

            hr = InitVideoWindow(1, 1);
            DsError.ThrowExceptionForHR(hr);

            this.Focus();
            // Pausing rather than running shows the first frame without starting playback.
            mediaControl.Pause();
        }

        /// <summary>
        /// Returns an HRESULT. The video is only ever scaled down, and its aspect ratio is kept;
        /// fscale stays 1 when the video already fits. For example, a 1280x720 video in a 640x480
        /// client area first gets fscale 480/720, but 1280 times that is about 853, which exceeds
        /// 640, so fscale becomes 0.5. That gives 640x360, placed at left 0 and top 60.
        /// </summary>
        private int InitVideoWindow(int nMultiplier, int nDivider)
        {
            int hr = 0;
            int lWidth; 
            int lHeight;
            int lLeft;
            int lTop;
            int lvWidth; 
            float fscale = 1;

            if(basicVideo == null)
                return 0;

            hr = basicVideo.GetVideoSize(out lWidth, out lHeight);

            // The user may not have selected a valid video codec
            if (hr == unchecked((int)0x80040215))
                return 0; 
                
            // The longer side picks which dimension to try first, and the other dimension is then
            // checked so that both fit.
            if((lWidth > this.ClientSize.Width) || (lHeight > this.ClientSize.Height))
            {
                if(lWidth >= lHeight)
                {
                    fscale = (float)this.ClientSize.Height / (float)lHeight;
                    if(lWidth * fscale > this.ClientSize.Width)
                        fscale = (float)this.ClientSize.Width / (float)lWidth;
                }
                else
                {
                    fscale = (float)this.ClientSize.Width / (float)lWidth;
                    if(lHeight * fscale > this.ClientSize.Height)
                        fscale = (float)this.ClientSize.Height / (float)lHeight;
                }
            }
            lWidth = (int)(Math.Round((double)(lWidth * fscale)));
            lHeight = (int)(Math.Round((double)(lHeight * fscale)));

            // The rectangle is centred in the view's client area, which the panel fills.
            lvWidth = this.ClientSize.Width;

            lLeft = (lvWidth - lWidth) / 2;
            lTop = (this.ClientSize.Height - lHeight) / 2;

            hr = videoWindow.SetWindowPosition(lLeft, lTop, lWidth, lHeight);
            return hr;
        }

        private void VideoView_Resize(object sender, EventArgs e)
        {
            int hr = 0;

            // Runs on every resize, including before a graph exists, when the null basicVideo
            // makes InitVideoWindow return 0.
            hr = InitVideoWindow(1, 1);
            DsError.ThrowExceptionForHR(hr);
        }

        private void VideoView_Closing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
            // Stop the graph, detach its video window from the pane and release it.
            if (mediaControl != null)
                mediaControl.Stop();
            // The renderer window is hidden and given no owner before the graph is released, so it
            // is no longer tied to the panel that is closing.
            if (videoWindow != null)
            {
                videoWindow.put_Visible(OABool.False);
                videoWindow.put_Owner(IntPtr.Zero);
            }
            mediaControl = null;
            mediaEventEx = null;
            videoWindow = null;
            basicAudio = null;
            basicVideo = null;
            mediaSeeking = null;
            mediaPosition = null;
            // The other fields are only casts of this one object, so they are simply nulled and a
            // single release is made here.
            if (graphBuilder != null && Marshal.IsComObject(graphBuilder))
            {
                Marshal.ReleaseComObject(graphBuilder);
                graphBuilder = null;
            }

            // The document is closed after its playback resources are freed.
            if (Document != null)
            {
                SportDocVideo sportDocVideo = (SportDocVideo)Document;
                sportDocVideo.Close();
            }
        }
    }
}
