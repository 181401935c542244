/*
 * Turns an exception into a text report and records it. ProcessExpetion passes the report from
 * ProcessExpetionStr to WriteToLog, which prints it to standard error and hands it to
 * WriteToLogFile. WriteToLogFile appends it with a timestamp to spro.log under the user's
 * application data folder.
 */
using System;
using System.IO;

namespace peltevo.SportPro2
{
	public class Logging
	{	
		#region Static Functions
		public static void ProcessExpetion(Exception ex) 
		{
			WriteToLog(ProcessExpetionStr(ex));
		}

		public static string ProcessExpetionStr(Exception ex) 
		{
			// Lines inside the report end in CRLF, while WriteToLogFile ends each whole entry with
			// Environment.NewLine.
			string strNewLine = "\r" + "\n";
			string strLog = "";
			// The header gives the executable file name, product version, culture, input language
			// and OS version, then a blank line before the exception details.
			strLog = strLog + new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).Name + " " +
				System.Windows.Forms.Application.ProductVersion + strNewLine;
			strLog = strLog + System.Windows.Forms.Application.CurrentCulture.Name + " " + 
				System.Windows.Forms.Application.CurrentCulture.NativeName + strNewLine;
			strLog = strLog + System.Windows.Forms.Application.CurrentInputLanguage.LayoutName + " " + 
				System.Windows.Forms.Application.CurrentInputLanguage.Culture.DisplayName + strNewLine;
			strLog = strLog + System.Environment.OSVersion + strNewLine + strNewLine;

			strLog = strLog + "Source: " + ex.Source + strNewLine ;
			strLog = strLog + "Message: "+ex.Message+strNewLine ;
			strLog = strLog + "TargetSite: "+ ex.TargetSite + strNewLine ;
			if(ex.StackTrace!=null)
			{
				strLog = strLog + strNewLine + "Stack Trace" + strNewLine ;
				strLog = strLog + ex.StackTrace + strNewLine ;
			}

			// Only one level of inner exception is reported, and only its message and stack trace.
			if(ex.InnerException!=null)
			{
				strLog = strLog + strNewLine + "Inner Exception" + strNewLine ;
				strLog = strLog + ex.InnerException.Message + strNewLine ;
			
				if(ex.InnerException.StackTrace!=null)
				{
					strLog = strLog + strNewLine + "Inner Exception Stack Trace" + strNewLine ;
					strLog = strLog + ex.InnerException.StackTrace + strNewLine ;
				}
			}

			return strLog ;
		}		

		/// <summary>
		/// Writes to the error output and to spro.log in the user's PelteVo Software folder.
		/// </summary>
		public static void WriteToLog(string sText) 
		{
			Console.Error.WriteLine(sText);
			WriteToLogFile(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PelteVo Software"), "spro.log"), sText);
		}

		public static void WriteToLogFile(string sFile, string sText) 
		{
			try
			{
				// The folder is created first so that the append does not fail on first use;
				// CreateDirectory does nothing if the folder already exists.
				Directory.CreateDirectory(Path.GetDirectoryName(sFile));
				// The "s" format gives a sortable local time in the yyyy-MM-ddTHH:mm:ss pattern.
				File.AppendAllText(sFile, DateTime.Now.ToString("s") + " " + sText + Environment.NewLine);
			}
			catch (Exception)
			{
				// the log is best effort; the error output already holds the text
			}
		}

		public static void ClearLogs() 
		{
		}

		#endregion
	}
}
