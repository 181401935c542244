using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// The program's main window in a fresh user folder, worked as a user works it: its menus,
	/// the mouse on a drill's field, and the dialogs and pop-up menus that come up meanwhile.
	/// </summary>
	class Program : IDisposable
	{
		private static bool bMainRun;
		private static Exception oFailure;
		private Timer oAnswers = new Timer();
		private List<Func<Action>> alAnswers = new List<Func<Action>>();
		private List<Form> alAnswered = new List<Form>();
		private int iUnasked;

		public TestHome Home { get; private set; }
		public StartForm Main { get; private set; }

		public Program()
		{
			RunMainOnce();
			Home = new TestHome();
			Main = new StartForm();
			Main.Show();
			// the pictures lie beside the tests, where they lie beside the program
			foreach (ImageInfo oInfo in Main.SportCtrl.Info.Images)
			{
				Main.SportCtrl.LoadImages(oInfo, Sport.Folder);
			}
			oAnswers.Interval = 50;
			oAnswers.Tick += delegate
			{
				// an answer acts outside the tick, as the timer does not tick again while a dialog
				// it brings up is open
				Action oAnswer = alAnswers.Count > 0 ? alAnswers[0]() : null;
				if (oAnswer != null)
				{
					alAnswers.RemoveAt(0);
					iUnasked = 0;
					Main.BeginInvoke(oAnswer);
				}
				else
				{
					RefuseUnasked();
				}
			};
			oAnswers.Start();
			Pump();
		}

		/// <summary>
		/// The program's views load their pictures from the program the process started with, so
		/// the program's Main is run once, ending as soon as its window is up. A failure inside a
		/// window's event is kept for Pump to throw, instead of the program's crash dialog.
		/// </summary>
		private static void RunMainOnce()
		{
			if (bMainRun)
			{
				return;
			}
			bMainRun = true;
			using (new TestHome())
			{
				EventHandler oEnd = null;
				oEnd = delegate
				{
					Application.Idle -= oEnd;
					foreach (Form oForm in Application.OpenForms.Cast<Form>().ToList())
					{
						oForm.Close();
					}
					Application.ExitThread();
				};
				Application.Idle += oEnd;
				AppDomain.CurrentDomain.ExecuteAssemblyByName(typeof(StartForm).Assembly.GetName());
			}
			typeof(Application).GetField("ThreadException", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { oFailure = e.Exception; };
		}

		public static void Pump()
		{
			Application.DoEvents();
			if (oFailure != null)
			{
				Exception oThrown = oFailure;
				oFailure = null;
				throw new InvalidOperationException("failed in a window's event", oThrown);
			}
		}

		/// <summary>
		/// File > New, choosing the entry given: a field, the plan, or a template.
		/// </summary>
		public void NewDrill(int iChoice)
		{
			AnswerDialog<NewForm>(f =>
			{
				f.Controls.OfType<ListBox>().First().SelectedIndex = iChoice;
				f.AcceptButton.PerformClick();
			});
			Menu("File", "New");
			Settle();
		}

		/// <summary>
		/// Pumps until the condition holds, for at most the seconds given.
		/// </summary>
		public static bool Until(Func<bool> oDone, int iSeconds)
		{
			DateTime dtEnd = DateTime.Now.AddSeconds(iSeconds);
			while (!oDone())
			{
				if (DateTime.Now > dtEnd)
				{
					return false;
				}
				Pump();
				System.Threading.Thread.Sleep(10);
			}
			return true;
		}

		/// <summary>
		/// The keys given pressed in the main window, as the window takes its command keys.
		/// </summary>
		public void Key(Keys iKeys)
		{
			MethodInfo oProcess = typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic);
			oProcess.Invoke(Main, new object[] { Message.Create(Main.Handle, 0x100, (IntPtr)(int)(iKeys & Keys.KeyCode), IntPtr.Zero), iKeys });
			Pump();
		}

		/// <summary>
		/// The main menu entry at the path of texts given.
		/// </summary>
		public ToolStripMenuItem MenuEntry(params string[] asPath)
		{
			ToolStripItemCollection oItems = Main.MainMenuBar.Controls.OfType<ToolStrip>().First().Items;
			ToolStripMenuItem oItem = null;
			foreach (string sText in asPath)
			{
				oItem = Find(oItems, sText);
				oItems = oItem.DropDownItems;
			}
			return oItem;
		}

		/// <summary>
		/// Clicks the toolbar button with the tip given, in the window given.
		/// </summary>
		public static bool Press(Control oWindow, string sToolTip)
		{
			foreach (Control oChild in oWindow.Controls)
			{
				ToolStrip oStrip = oChild as ToolStrip;
				ToolStripItem oButton = oStrip == null ? null : oStrip.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.ToolTipText == sToolTip);
				if (oButton != null)
				{
					oButton.PerformClick();
					Pump();
					return true;
				}
				if (Press(oChild, sToolTip))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The control as it paints itself now.
		/// </summary>
		public static Bitmap Snapshot(Control oControl)
		{
			Bitmap oBmp = new Bitmap(oControl.ClientSize.Width, oControl.ClientSize.Height);
			using (Graphics g = Graphics.FromImage(oBmp))
			{
				typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oControl, new object[] { new PaintEventArgs(g, new Rectangle(Point.Empty, oBmp.Size)) });
			}
			return oBmp;
		}

		/// <summary>
		/// The drill's field as drawn now, in field points.
		/// </summary>
		public Bitmap Field()
		{
			Bitmap oBmp = Snapshot(View.FieldPictureBox);
			Point pointOffset = View.Render.FieldOffset;
			return oBmp.Clone(new Rectangle(pointOffset.X, pointOffset.Y, oBmp.Width - pointOffset.X, oBmp.Height - pointOffset.Y), oBmp.PixelFormat);
		}

		/// <summary>
		/// Waits until the timers that newly opened documents start (to activate their views)
		/// have run out.
		/// </summary>
		public void Settle()
		{
			Xunit.Assert.True(Until(() => Main.DockingPanel.GetDockControls().OfType<DockDocument>().Select(d => d.Document).All(o => !Opening(o)), 60), "the document's view is activated");
		}

		private static bool Opening(object oDocument)
		{
			System.Reflection.FieldInfo oField = oDocument == null ? null : oDocument.GetType().GetField("oTimer", BindingFlags.Instance | BindingFlags.NonPublic);
			return oField != null && ((Timer)oField.GetValue(oDocument)).Enabled;
		}

		public FieldView View
		{
			get { return (FieldView)Main.DockingPanel.ActiveTabbedDocument; }
		}

		public SportDocDrill Drill
		{
			get { return (SportDocDrill)View.Document; }
		}

		/// <summary>
		/// Clicks the main menu entry at the path of texts given.
		/// </summary>
		public void Menu(params string[] asPath)
		{
			MenuEntry(asPath).PerformClick();
			Pump();
		}

		private static ToolStripMenuItem Find(ToolStripItemCollection oItems, string sText)
		{
			ToolStripMenuItem oItem = oItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text.Replace("&", "") == sText && i.Available);
			if (oItem == null)
			{
				throw new InvalidOperationException("no menu entry " + sText + " among " + string.Join(", ", oItems.Cast<ToolStripItem>().Select(i => i.Text)));
			}
			return oItem;
		}

		/// <summary>
		/// When the next dialog of the type comes up, it is answered with the action given.
		/// </summary>
		public void AnswerDialog<T>(Action<T> oAnswer) where T : Form
		{
			alAnswers.Add(delegate
			{
				T oForm = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f != Main);
				if (oForm == null)
				{
					return null;
				}
				return delegate
				{
					alAnswered.Add(oForm);
					oAnswer(oForm);
				};
			});
		}

		/// <summary>
		/// When the next file dialog comes up, the path given is typed in and confirmed.
		/// </summary>
		public void AnswerFileDialog(string sPath)
		{
			AnswerDialog<Form>(f =>
			{
				ComboBox oName = All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				oName.Text = sPath;
				All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
			});
		}

		/// <summary>
		/// The value of the window's own field of the name given.
		/// </summary>
		public static T Field<T>(object oOwner, string sName)
		{
			return (T)oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oOwner);
		}

		/// <summary>
		/// The control of the name given, anywhere in the window.
		/// </summary>
		public static T Named<T>(Control oWindow, string sName) where T : Control
		{
			return All(oWindow).OfType<T>().Single(c => c.Name == sName);
		}

		/// <summary>
		/// The button with the text given, anywhere in the window.
		/// </summary>
		public static Button ButtonOf(Control oWindow, string sText)
		{
			return All(oWindow).OfType<Button>().Single(b => b.Text.Replace("&", "") == sText);
		}

		private static IEnumerable<Control> All(Control oParent)
		{
			foreach (Control oChild in oParent.Controls)
			{
				yield return oChild;
				foreach (Control oInner in All(oChild))
				{
					yield return oInner;
				}
			}
		}

		/// <summary>
		/// When the next pop-up menu comes up, the entry at the path of texts given is chosen;
		/// with no path, the menu is left without a choice. The texts shown are kept.
		/// </summary>
		public void AnswerMenu(List<string> alShown, params string[] asPath)
		{
			alAnswers.Add(delegate
			{
				ContextMenuStrip oMenu = OpenMenu();
				if (oMenu == null)
				{
					return null;
				}
				return delegate
				{
					if (alShown != null)
					{
						alShown.AddRange(oMenu.Items.Cast<ToolStripItem>().Select(i => i.Text));
					}
					if (asPath.Length == 0)
					{
						oMenu.Close();
						return;
					}
					ToolStripItemCollection oItems = oMenu.Items;
					ToolStripMenuItem oItem = null;
					foreach (string sText in asPath)
					{
						oItem = Find(oItems, sText);
						oItems = oItem.DropDownItems;
					}
					oItem.PerformClick();
					if (oMenu.Visible)
					{
						oMenu.Close();
					}
				};
			});
		}

		/// <summary>
		/// A menu or dialog that the test does not answer is closed after a while, as a failure.
		/// While a dialog that was answered is still open, doing the work it was asked for (an
		/// export, a batch), the while lasts until that work could not but have ended.
		/// </summary>
		private void RefuseUnasked()
		{
			ContextMenuStrip oMenu = OpenMenu();
			List<Form> alModal = Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Visible && f.Modal).ToList();
			Form oDialog = alModal.LastOrDefault();
			int iTicks = alModal.Intersect(alAnswered).Any() ? 2400 : 60;
			if (oMenu == null && oDialog == null)
			{
				iUnasked = 0;
			}
			else if (++iUnasked > iTicks)
			{
				oFailure = oFailure ?? new InvalidOperationException("not answered: " + (oMenu != null ? "menu " + oMenu.Items[0].Text : oDialog.Text));
				alAnswers.Clear();
				if (oMenu != null)
				{
					oMenu.Close();
				}
				else
				{
					oDialog.Close();
				}
			}
		}

		private ContextMenuStrip OpenMenu()
		{
			IEnumerable<WeakReference> alStrips = (IEnumerable<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			return alStrips.Select(r => r.Target).OfType<ContextMenuStrip>().FirstOrDefault(m => m.Visible && !m.IsDisposed);
		}

		/// <summary>
		/// The mouse on the drill's field, at field points.
		/// </summary>
		public void Press(PointF pointField, MouseButtons iButton)
		{
			Mouse("OnMouseDown", pointField, iButton);
		}

		public void MoveTo(PointF pointField, MouseButtons iButton)
		{
			Mouse("OnMouseMove", pointField, iButton);
		}

		public void Release(PointF pointField, MouseButtons iButton)
		{
			Mouse("OnMouseUp", pointField, iButton);
		}

		public void Drag(PointF pointFrom, PointF pointTo)
		{
			Press(pointFrom, MouseButtons.Left);
			for (int i = 1; i <= 4; i++)
			{
				MoveTo(new PointF(pointFrom.X + (pointTo.X - pointFrom.X) * i / 4, pointFrom.Y + (pointTo.Y - pointFrom.Y) * i / 4), MouseButtons.Left);
			}
			Release(pointTo, MouseButtons.Left);
		}

		public void Click(PointF pointField, MouseButtons iButton)
		{
			Press(pointField, iButton);
			Release(pointField, iButton);
		}

		private void Mouse(string sEvent, PointF pointField, MouseButtons iButton)
		{
			Point pointOffset = View.Render.FieldOffset;
			Mouse(View.FieldPictureBox, sEvent, new Point((int)Math.Round(pointField.X) + pointOffset.X, (int)Math.Round(pointField.Y) + pointOffset.Y), iButton);
		}

		/// <summary>
		/// The mouse event given (OnMouseDown, OnMouseMove, OnMouseUp, OnMouseClick) on the
		/// control, at its point given.
		/// </summary>
		public static void Mouse(Control oControl, string sEvent, Point point, MouseButtons iButton)
		{
			MouseEventArgs e = new MouseEventArgs(iButton, 1, point.X, point.Y, 0);
			typeof(Control).GetMethod(sEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oControl, new object[] { e });
			Pump();
		}

		/// <summary>
		/// Drops the toolbox entry with the title given on the field point.
		/// </summary>
		public void Drop(string sTitle, PointF pointField)
		{
			ListViewItem oEntry = new ListViewItem(sTitle);
			oEntry.Tag = Main.SportCtrl.Info.Images.Cast<ImageInfo>().First(i => i.Title == sTitle);
			Point pointScreen = View.FieldPictureBox.PointToScreen(new Point((int)pointField.X + View.Render.FieldOffset.X, (int)pointField.Y + View.Render.FieldOffset.Y));
			DragEventArgs e = new DragEventArgs(new DataObject(oEntry), 0, pointScreen.X, pointScreen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(View.FieldPictureBox, new object[] { e });
			Pump();
		}

		public FieldData.Item ItemAt(PointF pointField, enItemType iType)
		{
			return Drill.Data.Items.Cast<FieldData.Item>().Last(i => i.ItemType == iType && Math.Abs(i.ItemPoint.PointX - pointField.X) < 2 && Math.Abs(i.ItemPoint.PointY - pointField.Y) < 2);
		}

		public void Dispose()
		{
			oAnswers.Stop();
			for (ContextMenuStrip oMenu = OpenMenu(); oMenu != null; oMenu = OpenMenu())
			{
				oMenu.Close();
			}
			if (!Main.IsDisposed)
			{
				foreach (DockDocument oDoc in Main.DockingPanel.GetDockControls().OfType<DockDocument>().Where(d => d.Document != null))
				{
					oDoc.Document.IsDirty = false;
				}
				Main.Close();
				Pump();
			}
			Home.Dispose();
		}
	}
}
