// Stand-in for the Simple MAPI mail client, which isn't here: instead of opening a compose
// window, the message with its attachments is left as an .eml file in the folder the
// SPORTPRO2_MAIL_DIR environment variable names (by default "Outbox" in the user's PelteVo
// Software folder).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace peltevo.SportPro2.DataAccess
{
	public class MAPI
	{
		private ArrayList alAttachments = new ArrayList();

		public bool AddAttachment(string strAttachmentFileName)
		{
			alAttachments.Add(strAttachmentFileName);
			return true;
		}

		/// <summary>
		/// Writes the message; returns 0 when it was left in the outbox.
		/// </summary>
		public int SendMailPopup(string strSubject, string strBody)
		{
			string sFolder = Environment.GetEnvironmentVariable("SPORTPRO2_MAIL_DIR");
			if (String.IsNullOrEmpty(sFolder))
			{
				sFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PelteVo Software"), "Outbox");
			}
			Directory.CreateDirectory(sFolder);
			string sBoundary = "----=_" + Guid.NewGuid().ToString("N");
			StringBuilder sb = new StringBuilder();
			sb.Append("Date: ").Append(DateTime.Now.ToString("r")).Append("\r\n");
			sb.Append("Subject: ").Append(strSubject).Append("\r\n");
			sb.Append("MIME-Version: 1.0\r\n");
			sb.Append("X-Unsent: 1\r\n");
			sb.Append("Content-Type: multipart/mixed; boundary=\"").Append(sBoundary).Append("\"\r\n\r\n");
			sb.Append("--").Append(sBoundary).Append("\r\n");
			sb.Append("Content-Type: text/plain; charset=utf-8\r\n\r\n");
			sb.Append(strBody).Append("\r\n");
			foreach (string sFile in alAttachments)
			{
				sb.Append("--").Append(sBoundary).Append("\r\n");
				sb.Append("Content-Type: application/octet-stream; name=\"").Append(Path.GetFileName(sFile)).Append("\"\r\n");
				sb.Append("Content-Transfer-Encoding: base64\r\n");
				sb.Append("Content-Disposition: attachment; filename=\"").Append(Path.GetFileName(sFile)).Append("\"\r\n\r\n");
				sb.Append(Convert.ToBase64String(File.ReadAllBytes(sFile), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
			}
			sb.Append("--").Append(sBoundary).Append("--\r\n");
			string sName = DateTime.Now.ToString("yyyyMMdd-HHmmss") + " " + string.Join("_", strSubject.Split(Path.GetInvalidFileNameChars())) + ".eml";
			File.WriteAllText(Path.Combine(sFolder, sName), sb.ToString());
			alAttachments.Clear();
			return 0;
		}
	}
}
