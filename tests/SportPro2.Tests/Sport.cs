using System;
using System.IO;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// The embedded sport as the program loads it. The test host is not the program's
	/// executable, so the images are loaded again from the test folder, where the build puts
	/// them as it puts them next to the program.
	/// </summary>
	static class Sport
	{
		public static string Folder { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }

		public static Stream DataStream()
		{
			return typeof(SportController).Assembly.GetManifestResourceStream("peltevo.SportPro2.Data.Basketball Pro 2006.spdb");
		}

		public static SportController Load()
		{
			SportController oCtrl = new SportController();
			if (!oCtrl.OpenFormStream(DataStream()))
			{
				throw new InvalidOperationException("sport data did not load");
			}
			foreach (ImageInfo oInfo in oCtrl.Info.Images)
			{
				oCtrl.LoadImages(oInfo, Folder);
			}
			return oCtrl;
		}

		public static string TempFile(string sExtension)
		{
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + sExtension);
		}
	}
}
