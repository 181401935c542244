// Stand-in for the Microsoft Report Viewer control (Microsoft.Reporting.WinForms), a report
// renderer that can't be had here. It keeps the report definitions, data sources and parameters
// it is given, with only the types and members the program uses, and lays the report out plainly:
// its text boxes, pictures, lists over their data sets and subreports (raising
// SubreportProcessing for each) one under the other on pages of the definition's size. The pages
// are shown, printed, and rendered as a PDF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Microsoft.Reporting.WinForms
{
	/// <summary>
	/// Keeps a report's definitions, data sources and subreport handler, and lays the report out as
	/// bitmap pages. ReportLayout reads the page size and margins, then stacks text boxes,
	/// pictures, one pass of a list for each data row, and subreports whose data comes from
	/// SubreportProcessing, one under the other. It ignores the positions the definition gives,
	/// unlike Report Viewer. ReportViewer shows or prints these pages, and Render wraps them in a
	/// PDF, so the text there is part of a picture.
	/// </summary>
	public enum DisplayMode { Normal, PrintLayout }

	/// <summary>
	/// Has no members here, and Render always returns an empty array of them.
	/// </summary>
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

		/// <summary>
		/// This flag is only stored: pictures come only from byte arrays, whereas Report Viewer
		/// also fetches external images when it is true.
		/// </summary>
		public bool EnableExternalImages { get { return enableExternalImages; } set { enableExternalImages = value; } }
		/// <summary>
		/// This is only stored: the definition comes from LoadReportDefinition alone, whereas
		/// Report Viewer loads the embedded resource named here.
		/// </summary>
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

		/// <summary>
		/// format and deviceInfo are ignored: every call gives a PDF with one picture per page,
		/// unlike Report Viewer, which renders the format named.
		/// </summary>
		public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
		{
			mimeType = "application/pdf";
			encoding = null;
			fileNameExtension = "pdf";
			streams = new string[0];
			warnings = new Warning[0];
			ReportLayout layout = Layout();
			using (PdfDocument pdf = new PdfDocument())
			{
				foreach (Bitmap page in layout.Pages)
				{
					PdfPage pdfPage = pdf.AddPage();
					pdfPage.Width = XUnit.FromPoint(page.Width * 72.0 / ReportLayout.Dpi);
					pdfPage.Height = XUnit.FromPoint(page.Height * 72.0 / ReportLayout.Dpi);
					MemoryStream picture = new MemoryStream();
					page.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
					picture.Position = 0;
					using (XGraphics g = XGraphics.FromPdfPage(pdfPage))
					using (XImage image = XImage.FromStream(picture))
					{
						g.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
					}
				}
				MemoryStream result = new MemoryStream();
				pdf.Save(result, false);
				return result.ToArray();
			}
		}

		/// <summary>
		/// The report laid out on pages.
		/// </summary>
		internal ReportLayout Layout()
		{
			ReportLayout layout = new ReportLayout(definition);
			layout.Fill(definition, dataSources, this);
			return layout;
		}

		internal string SubreportDefinition(string reportName)
		{
			return subreports.ContainsKey(reportName) ? subreports[reportName] : null;
		}

		internal ReportDataSourceCollection ProcessSubreport(string reportName, Dictionary<string, string> parameters)
		{
			SubreportProcessingEventArgs e = new SubreportProcessingEventArgs(reportName);
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				e.Parameters[parameter.Key].Values.Add(parameter.Value);
			}
			if (SubreportProcessing != null)
			{
				SubreportProcessing(this, e);
			}
			return e.DataSources;
		}
	}

	/// <summary>
	/// Lays a report definition out: each report item under the one before, a list once for
	/// each row of its data set, a subreport with the data its SubreportProcessing gives, on
	/// pages of the definition's size and margins.
	/// </summary>
	internal class ReportLayout
	{
		public const float Dpi = 100;
		private List<Bitmap> pages = new List<Bitmap>();
		private Size pageSize;
		private Rectangle content;
		private Graphics graphics;
		private float y;

		public List<Bitmap> Pages { get { return pages; } }

		public ReportLayout(string definition)
		{
			XmlDocument report = Parse(definition);
			pageSize = new Size((int)(Inches(report, "PageWidth", 8.5f) * Dpi), (int)(Inches(report, "PageHeight", 11f) * Dpi));
			int left = (int)(Inches(report, "LeftMargin", 1) * Dpi);
			int top = (int)(Inches(report, "TopMargin", 1) * Dpi);
			content = new Rectangle(left, top, pageSize.Width - left - (int)(Inches(report, "RightMargin", 1) * Dpi), pageSize.Height - top - (int)(Inches(report, "BottomMargin", 1) * Dpi));
			NewPage();
		}

		private static XmlDocument Parse(string definition)
		{
			XmlDocument report = new XmlDocument();
			report.LoadXml(definition);
			return report;
		}

		private static XmlNode Child(XmlNode node, string name)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.LocalName == name)
				{
					return child;
				}
			}
			return null;
		}

		private static float Inches(XmlNode node, string name, float fallback)
		{
			XmlNode value = Child(node.Name == "#document" ? ((XmlDocument)node).DocumentElement : node, name);
			if (value == null)
			{
				return fallback;
			}
			string text = value.InnerText.Trim();
			float number = float.Parse(Regex.Match(text, @"[0-9.]+").Value, CultureInfo.InvariantCulture);
			return text.EndsWith("cm") ? number / 2.54f : text.EndsWith("mm") ? number / 25.4f : text.EndsWith("pt") ? number / 72 : number;
		}

		private void NewPage()
		{
			Bitmap page = new Bitmap(pageSize.Width, pageSize.Height);
			graphics = Graphics.FromImage(page);
			graphics.Clear(Color.White);
			pages.Add(page);
			y = content.Top;
		}

		/// <summary>
		/// Room for an item of the height given, on a new page when this one is full.
		/// </summary>
		private void Room(float height)
		{
			if (y + height > content.Bottom && y > content.Top)
			{
				NewPage();
			}
		}

		public void Fill(string definition, ReportDataSourceCollection dataSources, LocalReport report)
		{
			XmlNode body = Child(Parse(definition).DocumentElement, "Body");
			XmlNode items = body == null ? null : Child(body, "ReportItems");
			if (items != null)
			{
				Items(items, null, dataSources, report);
			}
		}

		private void Items(XmlNode items, object row, ReportDataSourceCollection dataSources, LocalReport report)
		{
			foreach (XmlNode item in items.ChildNodes)
			{
				XmlNode visibility = Child(item, "Visibility");
				XmlNode hidden = visibility == null ? null : Child(visibility, "Hidden");
				if (hidden != null && Convert.ToBoolean(Evaluate(hidden.InnerText, row, dataSources)))
				{
					continue;
				}
				XmlNode value = Child(item, "Value");
				switch (item.LocalName)
				{
					case "Textbox":
						Text(Convert.ToString(Evaluate(value.InnerText, row, dataSources)), Child(item, "Style"));
						break;
					case "Image":
						Picture(Evaluate(value.InnerText, row, dataSources) as byte[]);
						break;
					case "List":
					case "Table":
						XmlNode inner = Child(item, "ReportItems");
						foreach (object listRow in Rows(dataSources, Child(item, "DataSetName").InnerText))
						{
							if (inner != null)
							{
								Items(inner, listRow, dataSources, report);
							}
						}
						break;
					case "Subreport":
						string name = Child(item, "ReportName").InnerText;
						string subreport = report.SubreportDefinition(name);
						if (subreport == null)
						{
							break;
						}
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						XmlNode parameterList = Child(item, "Parameters");
						if (parameterList != null)
						{
							foreach (XmlNode parameter in parameterList.ChildNodes)
							{
								parameters[parameter.Attributes["Name"].Value] = Convert.ToString(Evaluate(Child(parameter, "Value").InnerText, row, dataSources), CultureInfo.InvariantCulture);
							}
						}
						Fill(subreport, report.ProcessSubreport(name, parameters), report);
						break;
				}
			}
		}

		private void Text(string text, XmlNode style)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			float size = 10;
			bool bold = false;
			if (style != null)
			{
				XmlNode fontSize = Child(style, "FontSize");
				XmlNode fontWeight = Child(style, "FontWeight");
				size = fontSize == null ? size : Inches(style, "FontSize", 10 / 72f) * 72;
				bold = fontWeight != null && (fontWeight.InnerText == "700" || fontWeight.InnerText == "Bold");
			}
			using (Font font = new Font("Arial", size, bold ? FontStyle.Bold : FontStyle.Regular))
			{
				SizeF measured = graphics.MeasureString(text, font, content.Width);
				Room(measured.Height);
				graphics.DrawString(text, font, Brushes.Black, new RectangleF(content.Left, y, content.Width, measured.Height));
				y += measured.Height + 4;
			}
		}

		private void Picture(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return;
			}
			using (Image image = Image.FromStream(new MemoryStream(data)))
			{
				// as wide as the page allows, at most half the page high
				float scale = Math.Min(1, Math.Min((float)content.Width / image.Width, content.Height / 2f / image.Height));
				float height = image.Height * scale;
				Room(height);
				graphics.DrawImage(image, content.Left, y, image.Width * scale, height);
				y += height + 4;
			}
		}

		private static IEnumerable Rows(ReportDataSourceCollection dataSources, string dataSet)
		{
			ReportDataSource source = dataSources.Find(d => d.Name == dataSet);
			object value = source == null ? null : source.Value;
			BindingSource binding = value as BindingSource;
			if (binding != null)
			{
				value = binding.DataSource is IEnumerable ? binding.DataSource : new object[] { binding.DataSource };
			}
			return value as IEnumerable ?? new object[] { value };
		}

		/// <summary>
		/// An expression: =Fields!Name.Value of the row, =First(Fields!Name.Value, "DataSet"),
		/// =Not of either, or plain text.
		/// </summary>
		private static object Evaluate(string expression, object row, ReportDataSourceCollection dataSources)
		{
			// Only the forms named above are understood. Any other expression that starts with =
			// gives its text with the = and the outer quotes removed, unlike Report Viewer, which
			// evaluates full Visual Basic expressions.
			expression = expression.Trim();
			if (!expression.StartsWith("="))
			{
				return expression;
			}
			Match not = Regex.Match(expression, @"^=\s*Not\s+(.*)$");
			if (not.Success)
			{
				return !Convert.ToBoolean(Evaluate("=" + not.Groups[1].Value, row, dataSources));
			}
			Match first = Regex.Match(expression, @"^=\s*First\(\s*Fields!(\w+)\.Value\s*,\s*""(\w+)""\s*\)$");
			if (first.Success)
			{
				foreach (object firstRow in Rows(dataSources, first.Groups[2].Value))
				{
					return Field(firstRow, first.Groups[1].Value);
				}
				return null;
			}
			Match field = Regex.Match(expression, @"^=\s*Fields!(\w+)\.Value$");
			if (field.Success)
			{
				return Field(row, field.Groups[1].Value);
			}
			return expression.Substring(1).Trim('"');
		}

		private static object Field(object row, string name)
		{
			PropertyDescriptor property = row == null ? null : TypeDescriptor.GetProperties(row).Find(name, true);
			return property == null ? null : property.GetValue(row);
		}
	}

	public class ReportViewer : Control
	{
		private LocalReport localReport = new LocalReport();
		private Panel pagesPanel = new Panel();
		private List<Bitmap> pages = new List<Bitmap>();

		public LocalReport LocalReport { get { return localReport; } }
		/// <summary>
		/// These flags are only stored: no toolbar is drawn, unlike Report Viewer, whose buttons
		/// they show or hide.
		/// </summary>
		public bool ShowBackButton { get; set; }
		public bool ShowDocumentMapButton { get; set; }
		public bool ShowExportButton { get; set; }
		public bool ShowFindControls { get; set; }
		public bool ShowPrintButton { get; set; }
		public bool ShowPromptAreaButton { get; set; }

		public ReportViewer()
		{
			pagesPanel.Dock = DockStyle.Fill;
			pagesPanel.AutoScroll = true;
			pagesPanel.BackColor = SystemColors.ControlDark;
			Controls.Add(pagesPanel);
		}

		/// <summary>
		/// The pages as last refreshed.
		/// </summary>
		public IList<Bitmap> Pages { get { return pages; } }

		public void Reset()
		{
			localReport = new LocalReport();
		}

		/// <summary>
		/// The body is empty here: the view stays a column of page pictures, whereas Report Viewer
		/// switches between the normal and print layouts.
		/// </summary>
		public void SetDisplayMode(DisplayMode mode)
		{
		}

		/// <summary>
		/// Lays the report out again and shows its pages one under the other.
		/// </summary>
		public void RefreshReport()
		{
			pages = localReport.Layout().Pages;
			pagesPanel.Controls.Clear();
			int top = 8;
			foreach (Bitmap page in pages)
			{
				PictureBox box = new PictureBox();
				box.Image = page;
				box.SizeMode = PictureBoxSizeMode.AutoSize;
				box.Location = new Point(8, top);
				pagesPanel.Controls.Add(box);
				top += page.Height + 8;
			}
		}

		/// <summary>
		/// The printer dialog; on OK the pages are printed, each stretched to the paper.
		/// </summary>
		public DialogResult PrintDialog()
		{
			List<Bitmap> printed = localReport.Layout().Pages;
			PrintDocument document = new PrintDocument();
			int next = 0;
			document.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				e.Graphics.DrawImage(printed[next], e.PageBounds);
				next++;
				e.HasMorePages = next < printed.Count;
			};
			using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
			{
				dialog.Document = document;
				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					document.Print();
				}
				return result;
			}
		}
	}
}
