using System;
using System.IO;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// A fresh user folder for the program's settings and records, for the time of a test.
	/// </summary>
	class TestHome : IDisposable
	{
		private string sOld;

		public string Folder { get; private set; }

		public TestHome()
		{
			sOld = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Folder = Sport.TempFile("");
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
		}

		public string UserData
		{
			get { return Path.Combine(Path.Combine(Folder, "PelteVo Software"), "Basketball"); }
		}

		/// <summary>
		/// Makes the evaluation records the program has made as many days old as asked.
		/// </summary>
		public void EvaluationStarted(int iDaysAgo)
		{
			foreach (string sRecord in Directory.GetFiles(Path.Combine(Folder, "Infralution"), "*.eval"))
			{
				File.WriteAllText(sRecord, DateTime.UtcNow.AddDays(-iDaysAgo).ToString("o"));
			}
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOld);
		}
	}
}
