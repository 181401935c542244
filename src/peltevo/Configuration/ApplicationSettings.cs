using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace peltevo.Configuration
{
	/// <summary>
	/// The user's settings: string values by key, kept in settings.xml in the folder given.
	/// Every change is written at once, and Dispose writes them again.
	/// </summary>
	public class ApplicationSettings : IDisposable
	{
		private string sFile;
		private Hashtable htValues = new Hashtable();

		public ApplicationSettings(string sFolder)
		{
			sFile = Path.Combine(sFolder.TrimEnd('\\', '/'), "settings.xml");
			if (File.Exists(sFile))
			{
				XmlDocument oDoc = new XmlDocument();
				oDoc.Load(sFile);
				foreach (XmlElement oSetting in oDoc.DocumentElement.SelectNodes("Setting"))
				{
					htValues[oSetting.GetAttribute("key")] = oSetting.GetAttribute("value");
				}
			}
		}

		/// <summary>
		/// The value, or null when the key has none.
		/// </summary>
		public string GetValue(string sKey)
		{
			return (string)htValues[sKey];
		}

		/// <summary>
		/// The value, or the default when the key has none; the default is not stored.
		/// </summary>
		public string GetValue(string sKey, string sDefault)
		{
			return GetValue(sKey) ?? sDefault;
		}

		public void SetValue(string sKey, string sValue)
		{
			htValues[sKey] = sValue;
			Save();
		}

		public void Dispose()
		{
			Save();
		}

		private void Save()
		{
			ArrayList alKeys = new ArrayList(htValues.Keys);
			alKeys.Sort();
			XmlWriterSettings oSettings = new XmlWriterSettings();
			oSettings.Indent = true;
			using (XmlWriter oWriter = XmlWriter.Create(sFile, oSettings))
			{
				oWriter.WriteStartElement("Settings");
				foreach (string sKey in alKeys)
				{
					oWriter.WriteStartElement("Setting");
					oWriter.WriteAttributeString("key", sKey);
					oWriter.WriteAttributeString("value", (string)htValues[sKey]);
					oWriter.WriteEndElement();
				}
				oWriter.WriteEndElement();
			}
		}
	}
}
