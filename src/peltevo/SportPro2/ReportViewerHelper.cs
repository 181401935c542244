using System;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Fits a report definition to the page: the page size and margins from the page settings
	/// (landscape swaps width and height), and, when asked, the widths of the report items to
	/// the width between the margins.
	/// </summary>
	public class ReportViewerHelper
	{
		private XmlDocument oReport = new XmlDocument();

		public ReportViewerHelper(string sReport)
		{
			oReport.LoadXml(sReport);
		}

		/// <summary>
		/// Page settings are in hundredths of an inch; without a printer the definition's own
		/// page stays.
		/// </summary>
		public void SetPageSize(PageSettings oSettings)
		{
			try
			{
				bool bLandscape = oSettings.Landscape;
				int iWidth = bLandscape ? oSettings.PaperSize.Height : oSettings.PaperSize.Width;
				int iHeight = bLandscape ? oSettings.PaperSize.Width : oSettings.PaperSize.Height;
				SetValue("PageWidth", iWidth);
				SetValue("PageHeight", iHeight);
				SetValue("LeftMargin", oSettings.Margins.Left);
				SetValue("RightMargin", oSettings.Margins.Right);
				SetValue("TopMargin", oSettings.Margins.Top);
				SetValue("BottomMargin", oSettings.Margins.Bottom);
			}
			catch (InvalidPrinterException ex)
			{
				Logging.ProcessExpetion(ex);
			}
		}

		/// <summary>
		/// With bAll, every report item's width becomes the width between the margins.
		/// </summary>
		public void SetAllFieldWidth(bool bAll)
		{
			if (!bAll)
			{
				return;
			}
			float fWidth = Inches("PageWidth") - Inches("LeftMargin") - Inches("RightMargin");
			foreach (XmlNode oWidth in oReport.SelectNodes("//*[local-name()='ReportItems']/*/*[local-name()='Width']"))
			{
				oWidth.InnerText = fWidth.ToString("0.##", CultureInfo.InvariantCulture) + "in";
			}
		}

		public TextReader GetReport()
		{
			return new StringReader(oReport.OuterXml);
		}

		private void SetValue(string sElement, int iHundredths)
		{
			XmlNode oNode = oReport.SelectSingleNode("/*/*[local-name()='" + sElement + "']");
			if (oNode != null)
			{
				oNode.InnerText = (iHundredths / 100f).ToString("0.##", CultureInfo.InvariantCulture) + "in";
			}
		}

		private float Inches(string sElement)
		{
			XmlNode oNode = oReport.SelectSingleNode("/*/*[local-name()='" + sElement + "']");
			return oNode == null ? 0 : float.Parse(oNode.InnerText.Replace("in", ""), CultureInfo.InvariantCulture);
		}
	}
}
