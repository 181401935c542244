// Stand-in for the Microsoft Report Viewer control (Microsoft.Reporting.WinForms), a report
// renderer that can't be had here. It keeps the report definitions, data sources and parameters
// it is given, with only the types and members the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
	public enum DisplayMode { Normal, PrintLayout }

	public class Warning
	{
	}

	public class ReportDataSource
	{
		private string name;
		private object value;

		public string Name { get { return name; } }
		public object Value { get { return value; } }

		public ReportDataSource(string name, object value)
		{
			this.name = name;
			this.value = value;
		}
	}

	public class ReportDataSourceCollection : List<ReportDataSource>
	{
	}

	public class ReportParameterInfo
	{
		private List<string> values = new List<string>();

		public IList<string> Values { get { return values; } }
	}

	public class ReportParameterInfoCollection
	{
		private Dictionary<string, ReportParameterInfo> parameters = new Dictionary<string, ReportParameterInfo>();

		public ReportParameterInfo this[string name]
		{
			get
			{
				if (!parameters.ContainsKey(name))
				{
					parameters[name] = new ReportParameterInfo();
				}
				return parameters[name];
			}
		}
	}

	public class SubreportProcessingEventArgs : EventArgs
	{
		private string reportPath;
		private ReportParameterInfoCollection parameters = new ReportParameterInfoCollection();
		private ReportDataSourceCollection dataSources = new ReportDataSourceCollection();

		public SubreportProcessingEventArgs(string reportPath)
		{
			this.reportPath = reportPath;
		}

		public string ReportPath { get { return reportPath; } }
		public ReportParameterInfoCollection Parameters { get { return parameters; } }
		public ReportDataSourceCollection DataSources { get { return dataSources; } }
	}

	public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

	public class LocalReport
	{
		private bool enableExternalImages;
		private string reportEmbeddedResource;
		private string definition;
		private Dictionary<string, string> subreports = new Dictionary<string, string>();
		private ReportDataSourceCollection dataSources = new ReportDataSourceCollection();

		public event SubreportProcessingEventHandler SubreportProcessing;

		public bool EnableExternalImages { get { return enableExternalImages; } set { enableExternalImages = value; } }
		public string ReportEmbeddedResource { get { return reportEmbeddedResource; } set { reportEmbeddedResource = value; } }
		public ReportDataSourceCollection DataSources { get { return dataSources; } }

		public void LoadReportDefinition(TextReader report)
		{
			definition = report.ReadToEnd();
		}

		public void LoadSubreportDefinition(string reportName, TextReader report)
		{
			subreports[reportName] = report.ReadToEnd();
		}

		public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
		{
			mimeType = "application/pdf";
			encoding = null;
			fileNameExtension = "pdf";
			streams = new string[0];
			warnings = new Warning[0];
			return new byte[0];
		}
	}

	public class ReportViewer : Control
	{
		private LocalReport localReport = new LocalReport();

		public LocalReport LocalReport { get { return localReport; } }
		public bool ShowBackButton { get; set; }
		public bool ShowDocumentMapButton { get; set; }
		public bool ShowExportButton { get; set; }
		public bool ShowFindControls { get; set; }
		public bool ShowPrintButton { get; set; }
		public bool ShowPromptAreaButton { get; set; }

		public void Reset()
		{
			localReport = new LocalReport();
		}

		public void SetDisplayMode(DisplayMode mode)
		{
		}

		public void RefreshReport()
		{
			Invalidate();
		}

		public DialogResult PrintDialog()
		{
			return DialogResult.Cancel;
		}
	}
}
