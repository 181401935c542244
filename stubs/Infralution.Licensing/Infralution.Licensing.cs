// Stand-in for the Infralution.Licensing library, which can't be had here. The licence provider
// stands in for a licence server and refuses every key; the evaluation monitor keeps a real
// first-use record and counts the days since.
using System;
using System.Globalization;
using System.IO;

namespace Infralution.Licensing
{
	/// <summary>
	/// A validated licence; the stand-in never makes one.
	/// </summary>
	public class EncryptedLicense
	{
		private string productInfo;

		public string ProductInfo { get { return productInfo; } }
	}

	/// <summary>
	/// Checks licence keys: the stand-in refuses them all.
	/// </summary>
	public class EncryptedLicenseProvider
	{
		public EncryptedLicense ValidateLicenseKey(string key)
		{
			return null;
		}
	}

	/// <summary>
	/// The evaluation period of a product: the first use is recorded under the product's name
	/// in the user's application data folder, and DaysInUse counts the days since. A record that
	/// can't be read makes the evaluation Invalid.
	/// </summary>
	public class EvaluationMonitor
	{
		private int daysInUse;
		private bool invalid;

		public int DaysInUse { get { return daysInUse; } }
		public bool Invalid { get { return invalid; } }

		public EvaluationMonitor(string productName)
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Infralution");
			string record = Path.Combine(folder, productName + ".eval");
			try
			{
				if (!File.Exists(record))
				{
					Directory.CreateDirectory(folder);
					File.WriteAllText(record, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
				}
				DateTime firstUse = DateTime.Parse(File.ReadAllText(record).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				daysInUse = Math.Max(0, (int)(DateTime.UtcNow - firstUse.ToUniversalTime()).TotalDays);
			}
			catch (Exception)
			{
				invalid = true;
			}
		}
	}
}
