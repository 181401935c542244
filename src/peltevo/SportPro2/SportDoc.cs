/*
 * Base document model: it tracks the dirty and new flags, the file path and an owning window, and
 * offers virtual document operations that succeed or do nothing here and report no print or save
 * support, for subclasses to override. Setting IsDirty raises OnIsDirtyChanged on every
 * assignment, even when the value is unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace peltevo.SportPro2 {
	/// <summary>
	/// Summary description for SportDoc.
	/// </summary>
    public class SportDoc {

        public enum enSaveType {
            Save = 0,
            SaveAs
        }

        protected bool bIsDirty;
        protected bool bIsNew;
        protected string sFilePath = "";

        protected object oMainWindow;

        /// <summary>
        /// A fresh document is new, clean and has an empty path.
        /// </summary>
        public SportDoc() {
            this.bIsDirty = false;
            this.sFilePath = "";
            this.bIsNew = true;
        }

        public bool IsDirty {
            get { return this.bIsDirty; }
            set {
                this.bIsDirty = value;
                // Subscribers are notified after the flag is stored, so reading IsDirty in a
                // handler gives the new value.
                if (OnIsDirtyChanged != null) {
                    OnIsDirtyChanged(this, new EventArgs());
                }
            }
        }

        public bool IsNew {
            get { return this.bIsNew; }
            set { this.bIsNew = value; }
        }

        public string FilePath {
            get { return this.sFilePath; }
            set { this.sFilePath = value; }
        }

        public string FileName {
            get {
                // Needs a non-empty FilePath, since FileInfo rejects an empty string with an
                // ArgumentException. The extension is stripped and * appended when dirty: a path
                // ending in game.xml gives game, or game* while dirty.
                FileInfo oInfo = new FileInfo(this.sFilePath);
                string sRet = oInfo.Name.Substring(0, oInfo.Name.Length - oInfo.Extension.Length);
                if (this.IsDirty)
                    sRet += "*";
                return sRet;
            }
        }

        public string FilePathNoExt {
            get {
                FileInfo oInfo = new FileInfo(this.sFilePath);
                // Joins the directory and the base name with a backslash, dropping only the last
                // extension.
                string sRet = oInfo.DirectoryName + "\\" + oInfo.Name.Substring(0, oInfo.Name.Length - oInfo.Extension.Length);

                return sRet;
            }
        }

        public virtual object MainWindow {
            get { return this.oMainWindow; }
            set { this.oMainWindow = value; }
        }
        /// <summary>
        /// Records only the window and the new flag; path and dirty flag keep their values.
        /// </summary>
        public virtual bool New(Object wnd) {
            this.oMainWindow = wnd;
            this.IsNew = true;

            return true;
        }

        /// <summary>
        /// Records the path and marks the document as not new; no file is read here.
        /// </summary>
        public virtual bool Open(Object wnd, string sFilename) {
            this.oMainWindow = wnd;
            this.IsNew = false;
            this.FilePath = sFilename;

            return true;
        }

        public virtual bool Save(enSaveType iType) {
            return true;
        }

        public virtual bool Close() {
            return true;
        }

        public virtual bool Print() {
            return true;
        }

        public virtual bool PrintPreview() {
            return true;
        }

        public virtual bool PageSetup() {
            return true;
        }

        public virtual void Document_PrintPage(object sender, PrintPageEventArgs e) {
        }

        public virtual bool Undo() {
            return true;
        }

        public virtual bool Redo() {
            return true;
        }

        public virtual void ActivateDocument() {
        }

        public virtual void DeactivateDocument(bool bClose) {
        }

        public virtual void UpdateView() {
        }

        /// <summary>
        /// The Can methods report false here, so a plain SportDoc advertises no print, preview or
        /// save.
        /// </summary>
        public virtual bool CanPrint() {
            return false;
        }

        public virtual bool CanPrintPreview() {
            return false;
        }

        public virtual bool CanSave() {
            return false;
        }

        public virtual void SetTabbedViewMenu(bool bActive) {
        }

        public virtual void UpdateIconSize(float fSize) {
        }

        public event EventHandler OnIsDirtyChanged;

    }
}
