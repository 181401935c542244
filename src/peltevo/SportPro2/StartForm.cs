/*
 * Provides the application entry point and a concrete main window that supplies product-specific
 * pieces to the base window: icon, embedded sport data, help file, about and splash dialogs,
 * license-key checks and an update check. Main starts the form, and its Load event calls Init, so
 * setup runs after construction. CheckLicense closes the application when no license is held and
 * the evaluation count passes 30 days. CheckCDKey accepts only keys whose product info matches
 * this edition. CheckForUpdates compares the running version with version text fetched over HTTP
 * and reports by dialog or, in quiet mode, by returned text.
 */
namespace peltevo.SportPro2
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    public class StartForm : MainWindow
    {
        /// <summary>
        /// One provider per window, and CheckCDKey validates every key through it.
        /// </summary>
        private Infralution.Licensing.EncryptedLicenseProvider oLicenseProvider = new Infralution.Licensing.EncryptedLicenseProvider();

        // Fields
        private Infralution.Licensing.EncryptedLicense oLicense;
        private const string sHelpFile = "BasketballPro2006.chm";
        private const string sUpdateFile = "basketballpro2006";
        private const string _licenseParameters = "<LicenseParameters><RSAKeyValue><Modulus>YOUR_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>YOUR_DESIGN_SIGNATURE</DesignSignature><RuntimeSignature>YOUR_RUNTIME_SIGNATURE</RuntimeSignature></LicenseParameters>";
        // Methods
        public StartForm()
        {
            // The resource name must match the manifest name exactly, or a null stream reaches the
            // Icon constructor and it throws.
            this.Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.bp2006.ico"));
            // Init is deferred to Load so it runs as the form is first shown rather than inside
            // the constructor.
            this.Load += new EventHandler(this.StartForm_Load);
            sBuyNow = "bp2k6";
        }

        public override void CheckLicense()
        {
            string s = AppSettings.GetValue("CD-Key");
            if (s == null)
                s = "";

            if (oLicense == null)
            {
                int i = GetDemoDays();
                // Check if eval period has expired
                if (i > 30)
                {
                    EvalExpiredForm form = new EvalExpiredForm();
                    form.MainWnd = this;
                    // The dialog is modal, so the user sees it before Exit shuts down the message
                    // loop.
                    form.ShowDialog(this);
                    Application.Exit();
                }
            }
        }

        public override Infralution.Licensing.EncryptedLicense CheckCDKey(string sCDKey)
        {
            Infralution.Licensing.EncryptedLicense bRet = oLicenseProvider.ValidateLicenseKey(sCDKey);
            // A key that validates but carries another product string is treated like an invalid
            // key, so callers need only test for null.
            if (bRet != null && bRet.ProductInfo != "Bp06C")
                bRet = null;
            return bRet;
        }

        [STAThread]
        private static void Main()
        {
            // Called before the form is created, so whatever it installs is already in place
            // during startup.
            MainWindow.SetUnhandledExceptionDlg();
            Application.EnableVisualStyles();
            Application.DoEvents();
            Application.Run(new StartForm());
        }

        public override Stream GetSportDataStream()
        {
            // Returns null if the embedded resource name does not match.
            return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Data.Basketball Pro 2006.spdb");
        }

        void StartForm_Load(object sender, EventArgs e)
        {
            Init();
        }
        public override void ShowAbout()
        {
            base.ShowAbout();
            AboutForm form = new AboutForm();
            form.Text = "About " + SportCtrl.Info.Name;
            form.MainWnd = this;
            // Modal and owned by this window, so the main window is blocked until it closes.
            form.ShowDialog(this);
        }

        public override void ShowSplash()
        {
            base.ShowSplash();
            SplashForm form = new SplashForm();
            form.MainWnd = this;
            // Shown modeless, so startup continues while the splash is visible.
            form.Show();
        }

        public override string CheckForUpdates(bool bQuiet)
        {
            string sRet = "";
            // Get the WebRequest from URI.
            System.Net.WebRequest req = System.Net.WebRequest.Create(new System.Uri("http://updates.peltevo.example/" + sUpdateFile + "_demo.txt"));

            try
            {
                System.Net.WebResponse resp = req.GetResponse();
                System.IO.Stream strm = resp.GetResponseStream();
                System.IO.StreamReader sr = new System.IO.StreamReader(strm, System.Text.Encoding.ASCII);

                System.Version latestVer = new System.Version(sr.ReadToEnd().Trim());
                System.Version currVer = new System.Version(Application.ProductVersion);
                int comp = currVer.CompareTo(latestVer);
                if (comp < 0)
                {
                    // In quiet mode no dialog appears, and the message is returned for the caller
                    // to show instead.
                    if (!bQuiet)
                    {
                        DialogResult bRet = System.Windows.Forms.MessageBox.Show(this, "A new version of " + SportCtrl.Info.Name + " is available from the PelteVo Software website www.peltevo.example." + "\n\nDo want to go the PelteVo Software website now?", SportCtrl.Info.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (bRet == DialogResult.Yes)
                        {
                            System.Diagnostics.Process po = new System.Diagnostics.Process();
                            po.StartInfo.FileName = "http://www.peltevo.example";
                            po.StartInfo.Verb = "Open";
                            po.Start();
                        }
                    }
                    else
                        sRet = "A new version of " + SportCtrl.Info.Name + " is available. Click Here";
                }
                else if (!bQuiet)
                {
                    System.Windows.Forms.MessageBox.Show(this, "Your version of " + SportCtrl.Info.Name + " is up to date.", SportCtrl.Info.Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                    sRet = SportCtrl.Info.Name + " is up to date.";
                sr.Close();
                strm.Close();
                resp.Close();
            }
            catch (System.Net.WebException ex)
            {
                // The full exception text goes to trace output, while the user sees only a short
                // message.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                if (!bQuiet)
                    System.Windows.Forms.MessageBox.Show(this, "The update server could not be contacted. Please check your Internet connection and try again.", SportCtrl.Info.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                    sRet = "Could not contact server.";
            }
            catch (System.FormatException ex)
            {
                // Format, argument and overflow errors all come from parsing the version text, so
                // they share one handler.
                sRet = UpdateDataUnreadable(ex, bQuiet);
            }
            catch (System.ArgumentException ex)
            {
                sRet = UpdateDataUnreadable(ex, bQuiet);
            }
            catch (System.OverflowException ex)
            {
                sRet = UpdateDataUnreadable(ex, bQuiet);
            }
            // Non-quiet calls return an empty string unless UpdateDataUnreadable returns text.
            return sRet;
        }

        public override void ShowHelp()
        {
            // The help file is named without a directory, and it opens at its table of contents.
            System.Windows.Forms.Help.ShowHelp(this, sHelpFile, HelpNavigator.TableOfContents);
        }
    }
}
