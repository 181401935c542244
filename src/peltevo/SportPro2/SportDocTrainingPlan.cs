/*
 * Holds one training plan and shows it in a docked view inside the main window. New takes the plan
 * from an edit dialog and Open loads it from a file; each then builds the view, docks it in the
 * centre and starts a 100 ms timer whose first tick activates the view. Activation loads the plan
 * layout and points the main window's plan tree at this document and its data. Closing saves that
 * layout and closes the tree. Save writes through the plan data, asking for a path first for
 * SaveAs.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Drawing.Printing;
using spro2.Code;
using spro2.Session;
using TD.SandBar;
using TD.SandDock;

namespace peltevo.SportPro2 
{
  /// <summary>
  /// Summary description for SportDocTrainingPlan.
  /// </summary>
  public class SportDocTrainingPlan:SportDoc
  {
    /// <summary>
    /// Set only after New is confirmed or Open loads the file; Print, PageSetup, activation, the
    /// timer tick and UpdateDocView all use it, so one of those must have succeeded first.
    /// </summary>
    private TrainingPlanView oTrainingView;
    private PlanData oPlanData;
    private Timer oTimer;

    public PlanData Data {
      get{
        return(oPlanData);
      }
    }

    /// <summary>The Main Window of the application which holds the document</summary>
    public MainWindow MainWindow {
      get { return (MainWindow)this.oMainWindow; }
      set { this.oMainWindow = value; }
    }

    public SportDocTrainingPlan()
    {
      // The tick handler is attached once here; New and Open only set the interval and start the
      // timer.
      oTimer = new Timer();
      oTimer.Tick += new EventHandler(oTimer_Tick);
    }

    public override bool New(object wnd)
    {
      bool bSuccess = true;

      bSuccess = base.New(wnd);

      PlanEditForm oForm = new PlanEditForm();
      // MainWindow owns the dialog; any result but OK returns false and leaves the plan and view
      // unset.
      if (oForm.ShowDialog(MainWindow) == DialogResult.OK)
      {
        oPlanData = oForm.Data;

        // A new plan has no file yet, so it is marked dirty to count as unsaved.
        this.FilePath = "Untitled";
        IsDirty = true;

        oTrainingView = new TrainingPlanView(this);
        oTrainingView.Manager = (TD.SandDock.DockingManager)MainWindow.DockingPanel;
        oTrainingView.OpenDocked(ContainerDockLocation.Center);

        // Activation waits 100 ms after docking, and the tick stops the timer so it runs once per
        // start.
        oTimer.Interval = 100;
        oTimer.Start();
      }
      else
      {
        bSuccess = false;
      }

      return bSuccess;
    }

    public override bool Open(object wnd, string sFilename) 
    {
      bool bSuccess = true;

      base.Open(wnd, sFilename);

      if (bSuccess)
      {
        this.FilePath = sFilename;

        //Open Document
        oPlanData = new PlanData();
        bSuccess = oPlanData.Open(sFilename);

        // The view is built only if the plan data loaded from the file.
        if (bSuccess)
        {
          oTrainingView = new TrainingPlanView(this);
          oTrainingView.Manager = (TD.SandDock.DockingManager) MainWindow.DockingPanel;
          oTrainingView.OpenDocked(ContainerDockLocation.Center);

          oTimer.Interval = 100;
          oTimer.Start();
        }

      }

      return bSuccess;
    }

    public override bool Save(SportDoc.enSaveType iType)
    {
      bool bSuccess = false;

      switch (iType) 
      {
        case enSaveType.Save:
          bSuccess = oPlanData.Save(this.FilePath);
          if (bSuccess) this.IsDirty = false;
          break;
        case enSaveType.SaveAs:
          SaveFileDialog oSave = new SaveFileDialog();
          // The filter is built from the sport's info; a Name of "Run" and a PlanExtension of
          // "rpl" give "Run Plan (*.rpl)|*.rpl".
          oSave.Filter = MainWindow.SportCtrl.Info.Name + " Plan (*." + MainWindow.SportCtrl.Info.PlanExtension + ")|*." + MainWindow.SportCtrl.Info.PlanExtension;
          oSave.DefaultExt = ".fld";
          oSave.FileName = this.FileName + "." + MainWindow.SportCtrl.Info.PlanExtension;

          DialogResult iRes = oSave.ShowDialog();

          if (iRes == DialogResult.OK)
          {
            // FilePath and IsDirty change only after a successful write, so a failed or cancelled
            // SaveAs keeps the old path.
            bSuccess = oPlanData.Save(oSave.FileName);
            if (bSuccess)
            {
              this.FilePath = oSave.FileName;
              IsDirty = false;
            }
          }


          break;
      }

      // A plan saved under a name is no longer new, so a later Save keeps that name.
      if (bSuccess)
      {
        this.IsNew = false;
      }
      return bSuccess;
    }

    public override bool Close()
    {
      bool bSuccess = true;

      return bSuccess;
    }

    private void oTimer_Tick(object sender, EventArgs e)
    {
      oTrainingView.Activate();
      if (sender is Timer)
      {
        ((Timer)sender).Stop();
      }
    }

    #region Document View and Print Functions

    public override bool Print()
    {
      oTrainingView.Print();
      return (true);
    }

    public override bool PrintPreview()
    {
      return (true);
    }

    public override bool PageSetup()
    {
      oTrainingView.PageSetup();
      return (true);
    }

    public override void Document_PrintPage(object sender, PrintPageEventArgs e)
    {

    }


    public override bool Undo()
    {
      return (false);
    }

    public override bool Redo()
    {
      return (false);
    }
    #endregion

    #region Documentation Activation
    /// <summary>
    /// Called when document is activated each time
    /// </summary>
    public override void ActivateDocument()
    {
      base.ActivateDocument();

      MainWindow.LoadLayout(enLayoutType.Plan);

      // A tree that already has a parent is reopened only when it is not docked anywhere;
      // otherwise a tree that is not collapsed is docked on the left.
      if (MainWindow.PlanTree.Parent != null)
      {
        if (MainWindow.PlanTree.DockSituation == DockSituation.None)
          MainWindow.PlanTree.Open();
      }
      else if (MainWindow.PlanTree.Collapsed == false)
      {
        MainWindow.PlanTree.Tag = true;
        MainWindow.PlanTree.OpenDocked(ContainerDockLocation.Left);
      }
      // The plan tree is shared by documents, so each activation rebinds it to this plan and
      // rebuilds it with LoadTree.
      MainWindow.PlanTree.Document = this;
      MainWindow.PlanTree.Data = oPlanData;
      MainWindow.PlanTree.LoadTree();

      oTrainingView.ViewActive();
    }

    /// <summary>
    /// Called when document is de-activated each time, and when it is closed
    /// </summary>
    public override void DeactivateDocument(bool bClose)
    {
      base.DeactivateDocument(bClose);

      // The layout is saved and the tree closed only when the document closes, not on a plain
      // switch to another document.
      if (bClose)
      {
        MainWindow.SaveLayout(enLayoutType.Plan);

        MainWindow.PlanTree.Close();
      }
      oTrainingView.ViewDeactivate();
    }
    #endregion

    /// <summary>
    /// Called from the tree control when a change is made that requires a repaint of the training plan form
    /// </summary>
    public void UpdateDocView()
    {
      oTrainingView.UpdateView();
    }

    #region Can Functions

    public override bool CanPrint()
    {
      // Printing is offered only when at least one printer is installed.
      return (PrinterSettings.InstalledPrinters.Count > 0);
    }

    public override bool CanPrintPreview()
    {
      return (false);
    }

    public override bool CanSave()
    {
      return (true);
    }

    #endregion Can Functions
  }
}
