using System.IO;
using System.Reflection;
using System.Data;
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using peltevo.SportPro2.XML;
using Norvera.Word;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Beschreibt einen kompletten Trainingsplan.
	/// - Abschnitte
	/// </summary>
	public class PlanData
	{
		#region Inner Classes
		/// <summary>
		/// Beschreibt einen Abschnitt im Trainingsplan, in dem Übungen vorkommen können.
		/// </summary>
		public class Section : IComparable
		{
			/// <summary>
			/// Sections are ordered by this value when a plan is loaded, through CompareTo and
			/// ArrayList.Sort.
			/// </summary>
			private int iSortOrder;
			private string sTitle;
			private string sDescription;

			private bool bShowDescription;
			private bool bShowDrills;
			private bool bShowPlayers;

			private ArrayList alDrills;
			private ArrayList alPlayers;

			/// <summary>
			/// Sortierreihenfolge
			/// </summary>
			public int SortOrder
			{
				get { return iSortOrder; }
				set { iSortOrder = value; }
			}

			/// <summary>
			/// Titel des Abschnittes
			/// </summary>
			public string Title
			{
				get { return sTitle; }
				set { sTitle = value; }
			}
			/// <summary>
			/// Beschreibung des Abschnittes
			/// </summary>
			public string Description
			{
				get { return sDescription; }
				set { sDescription = value; }
			}
			/// <summary>
			/// Wenn TRUE, wird Beschreibung des Abschnittes angezeigt.
			/// </summary>
			public bool ShowDescription
			{
				get { return bShowDescription; }
				set { bShowDescription = value; }
			}
			/// <summary>
			/// Wenn TRUE, werden die Übungen des Abschnitts angezeigt.
			/// </summary>
			public bool ShowDrills
			{
				get { return bShowDrills; }
				set { bShowDrills = value; }
			}
			/// <summary>
			/// Wenn TRUE, werden die Spieler des Abschnitts angezeigt.
			/// </summary>
			public bool ShowPlayers
			{
				get { return bShowPlayers; }
				set { bShowPlayers = value; }
			}
			/// <summary>
			/// Übungen des Abschnittes.
			/// </summary>
			public ArrayList Drills
			{
				get { return alDrills; }
				set { alDrills = value; }
			}
			/// <summary>
			/// Spieler des Abschnittes.
			/// </summary>
			public ArrayList Players
			{
				get { return alPlayers; }
				set { alPlayers = value; }
			}

			/// <summary>
			/// Konstruktor
			/// </summary>
			public Section()
			{
				// Both lists start empty, so callers can add drills and players without a null
				// check.
				alDrills = new ArrayList();
				alPlayers = new ArrayList();
			}

			#region Icomparable Members
			/// <summary>
			/// Orders sections by SortOrder, ascending. Any object that is not a Section compares
			/// as smaller (-1), so a mixed list does not sort consistently.
			/// </summary>
			public int CompareTo(object obj)
			{
				if (obj is Section)
				{
					Section oSec = (Section)obj;
					return this.SortOrder.CompareTo(oSec.SortOrder);
				}
				return -1;
			}

			#endregion
		}

		/// <summary>
		/// Beschreibt eine Übung.
		/// </summary>
		public class Drill : IComparable
		{
			/// <summary>
			/// Art der Darstellung der Übung.
			/// </summary>
			public enum enLayout
			{
				/// <summary>
				/// Spalten.
				/// </summary>
				Column=0,
				/// <summary>
				/// Zeilen.
				/// </summary>
				Row=1
			}

			/// <summary>
			/// Drills within a section are ordered by this value through CompareTo.
			/// </summary>
			private int iSortOrder;

			private string sFile;
			private string sComments;
			private enFieldRotation iRotation;
			/// <summary>
			/// FieldX, FieldY, FieldW and FieldH hold the field section as fractions. LoadData
			/// treats values above 1 as out of range.
			/// </summary>
			private float iFieldX;
			private float iFieldY;
			private float iFieldW;
			private float iFieldH;
			private float fFieldScale;
			private enLayout iLayout;
			private byte[] byteImageData;
			private System.Drawing.Image imgField;

			/// <summary>
			/// Dateiname und Pfas der zugehörigen \a spro-Datei.
			/// </summary>
			public string File
			{
				get { return sFile; }
				set { sFile = value; }
			}
			/// <summary>
			/// Nur Dateiname der zugehörigen \c spro-Datei.
			/// </summary>
			public string FileName
			{
				get { 
					// An empty or whitespace path gives an empty name. A null File would throw
					// here, and the constructor sets File to an empty string to avoid that.
					if(File.Trim().Length > 0)
					{
						FileInfo oFi = new FileInfo(File);
						// Strips the extension from the name, for example "C:\drills\pass.spro"
						// gives "pass".
						return oFi.Name.Substring(0, oFi.Name.Length - oFi.Extension.Length);
					}
					else
					{
						return "";
					}
				}
			}
			/// <summary>
			/// Kommentare zur Übung.
			/// </summary>
			public string Comments
			{
				get { return sComments; }
				set { sComments = value; }
			}
			/// <summary>
			/// Rotation des Spielfeldes.
			/// </summary>
			public enFieldRotation Rotation
			{
				get { return iRotation; }
				set { iRotation = value; }
			}

			/// <summary>
			/// Sortierreihenfolge der Übungen zugehöriger Abschnitt
			/// </summary>
			public int SortOrder
			{
				get { return iSortOrder; }
				set { iSortOrder = value; }
			}

			/// <summary>
			/// X-Position des Spielfeldausschnittes.
			/// </summary>
			public float FieldX
			{
				get { return iFieldX; }
				set { iFieldX = value; }
			}
			/// <summary>
			/// Y-Position des Spielfeldausschnittes.
			/// </summary>
			public float FieldY
			{
				get { return iFieldY; }
				set { iFieldY = value; }
			}
			/// <summary>
			/// Breite des Spielfeldausschnittes.
			/// </summary>
			public float FieldW
			{
				get { return iFieldW; }
				set { iFieldW = value; }
			}
			/// <summary>
			/// Höhe des Spielfeldausschnittes.
			/// </summary>
			public float FieldH
			{
				get { return iFieldH; }
				set { iFieldH = value; }
			}

			/// <summary>
			/// Zoom in den Spielfeldausschnitt (z.B. 1.5, 2, 3)
			/// </summary>
			public float FieldScale
			{
				get { return fFieldScale; }
				set { fFieldScale = value; }
			}
			/// <summary>
			/// Darstellungsart der Übung in der Plan-Ansicht.
			/// </summary>
			public enLayout Layout
			{
				get { return iLayout; }
				set { iLayout = value; }
			}

			/// <summary>
			/// Inhalt der \c spro-Datei.
			/// </summary>
			public byte[] ImageData
			{
				get 
				{ 
					return this.byteImageData;
				}
			}


			/// <summary>
			/// Spielfeldausschnitt (zum Zeitpunkt als der Trainingsplan abgespeichert wurde) als \c Image-Objekt
			/// </summary>
			public System.Drawing.Image ImageField
			{
				get { return imgField; }
			}
			/// <summary>
			/// Inhalt der \c spro-Datei Base64-Encoded (damit Daten in eine XML-Datei gesichert werden können).
			/// </summary>
			public string ImageDataBase64
			{
				get 
				{
					return "";
				}
			}

			/// <summary>
			/// Konstruktor
			/// </summary>
			public Drill()
			{
				// Default zoom is 2 when a drill is created in code. LoadData overwrites it with
				// the stored value.
				this.FieldScale = 2;
				this.File = "";
			}

			/// <summary>
			/// Methode läd Bilddaten und während Darstellung beendet wird.
			/// </summary>
			/// <param name="sFile">Pfad und Dateiname der zu ladenden Datei.</param>
			public void LoadImageData(string sFile)
			{
				// Reads the whole file into memory in a single Read call. The buffer size comes
				// from the stream length at open time.
				FileStream stream = System.IO.File.OpenRead(sFile);
				byteImageData = new byte[stream.Length];
				stream.Read(byteImageData, 0, byteImageData.Length);
				stream.Close();
			}
			/// <summary>
			/// Methode wird benötigt, wenn die benötigten Daten nicht von einer Datei, 
			/// sondern aus einem \c MemoryStream geladen werden sollen.
			/// Wird hauptsächlich beim öffnen einer gesamtpaket-Datei benötigt.
			/// </summary>
			/// <param name="ms">MemeoryStream welcher die benötigten Daten enthält.</param>
			public void LoadImageData(MemoryStream ms)
			{
				// Rewinds first so the full stream content is copied, whatever position the caller
				// left it at.
				ms.Position = 0;
				this.byteImageData = new byte[ms.Length];
				ms.Read(this.byteImageData, 0, this.byteImageData.Length);
			}

			/// <summary>
			/// Methode sichert die Imagedaten einer Datei in einen lokalen Buffer.
			/// </summary>
			/// <param name="sFile">Pfad und Dateiname.</param>
			public void SaveImageData(string sFile)
			{
				FileStream stream = System.IO.File.OpenRead(sFile);
				byteImageData = new byte[stream.Length];
				stream.Read(byteImageData, 0, byteImageData.Length);
				stream.Close();
			}

			#region Icomparable Members
			/// <summary>
			/// Methode wird benötigt, um Übungen in eine bestimmten Reihenfolge sortieren zu können.
			/// </summary>
			/// <param name="obj">Zu sortierendes Objekt.</param>
			/// <returns>-1 wenn das Objekt nicht verglichen werden kann, ansons 0 oder 1</returns>
			public int CompareTo(object obj)
			{
				if (obj is Drill)
				{
					Drill oDrill = (Drill)obj;
					return this.SortOrder.CompareTo(oDrill.SortOrder);
				}
				// A non-Drill object compares as smaller (-1), the same rule as Section and
				// Player.
				return -1;
			}

			#endregion
		}

		/// <summary>
		/// Beschreibt einen Spieler, der Teil eines Trainingsplan-Abschnittes ist.
		/// </summary>
		public class Player : IComparable
		{
			private int iSortOrder;

			private string sName;
			private string sPosition;
			private string sComments;

			/// <summary>
			/// Sortierreihenfolge
			/// </summary>
			public int SortOrder
			{
				get { return iSortOrder; }
				set { iSortOrder = value; }
			}
			/// <summary>
			/// Name des Spielers.
			/// </summary>
			public string Name
			{
				get { return sName; }
				set { sName = value; }
			}
			/// <summary>
			/// Position des Spielers.
			/// </summary>
			public string Position
			{
				get { return sPosition; }
				set { sPosition = value; }
			}
			/// <summary>
			/// Kommentar bzw. Zusatzinformationen zum Spieler.
			/// </summary>
			public string Comments
			{
				get { return sComments; }
				set { sComments = value; }
			}

			/// <summary>
			/// Konstruktor
			/// </summary>
			public Player()
			{
			}

			#region Icomparable Members
			public int CompareTo(object obj)
			{
				if (obj is Player)
				{
					Player oPlayer = (Player)obj;
					return this.SortOrder.CompareTo(oPlayer.SortOrder);
				}
				// A non-Player object compares as smaller (-1).
				return -1;
			}
			#endregion
		}

		#endregion

		#region Class Properties
		private string sTitle;
		private string sDescription;
		private DateTime dateCreated;
		private ArrayList alSections;

		/// <summary>
		/// Titel des Plans.
		/// </summary>
		public string Title
		{
			set { sTitle = value; }
			get { return sTitle; }
		}
		/// <summary>
		/// Beschreibung des Plans.
		/// </summary>
		public string Description
		{
			set { sDescription = value; }
			get { return sDescription; }
		}
		/// <summary>
		/// Zeitpunkt an dem der Plan angelegt/erstellt wurde.
		/// </summary>
		public DateTime Created
		{
			set { dateCreated = value; }
			get { return dateCreated; }
		}
		/// <summary>
		/// Abschnitte des Trainingsplanes.
		/// </summary>
		public ArrayList Sections
		{
			set { alSections = value; }
			get { return alSections; }
		}
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		public PlanData()
		{
			// A new plan has no sections. Title and Description stay null until they are set or
			// loaded.
			alSections = new ArrayList();
		}
		/// <summary>
		/// Methode öffnet einen Trainingsplan und läd die Daten in das Objekt.
		/// </summary>
		/// <param name="sFile">Name und Pfad des zu öffnenden Trainingsplanes (*.spl).</param>
		/// <returns>TRUE = es trat keinen Fehler auf.</returns>
		public bool Open(string sFile)
		{
			// Open returns false on any exception and logs it. No exception reaches the caller.
			bool bRet = true;
			try
			{
				Planner xml = new Planner();
				xml.ReadXml(sFile);
				bRet = LoadData(xml);
			}
			catch(Exception ex)
			{
				bRet = false;
				Logging.ProcessExpetion(ex);
			}
			return bRet;
		}
		/// <summary>
		/// Methode Öffnet einen Trainingsplan aus einem Stream in das Objekt.
		/// </summary>
		/// <param name="oStrmDB">XML-Datei enthalten innerhalb eines Streams (*.spl).</param>
		/// <returns>TRUE = es trat keinen Fehler auf.</returns>
		public bool OpenFormStream(Stream oStrmDB)
		{
			bool bRet = true;
			try
			{
				Planner xml = new Planner();
				xml.ReadXml(oStrmDB);
				bRet = LoadData(xml);
			}
			catch(Exception ex)
			{
				bRet = false;
				Logging.ProcessExpetion(ex);
			}
			return bRet;
		}
		/// <summary>
		/// Methode Öffnet einen Trainingsplan aus einem Stream in das Objekt.
		/// Die XML-Datei wurde in einer Assembly eingebettet und muss unter dem Vorgabepfad "Ressources" gespeichert werden.
		/// </summary>
		/// <param name="sAssembly">Name der XML-Datei inclusive Pfad (bei Punktnotation: z.B. Ressources.plan_template.spl).</param>
		/// <returns>TRUE = es trat keinen Fehler auf.</returns>
		public bool OpenFormAssembly(string sAssembly)
		{
			bool bRet = true;
			try
			{
				// GetManifestResourceStream returns null for an unknown resource name. ReadXml
				// then throws, and the catch turns that into false.
				Stream input = Assembly.GetExecutingAssembly().GetManifestResourceStream(sAssembly);
				Planner xml = new Planner();
				xml.ReadXml(input);
				bRet = LoadData(xml);
			}
			catch(Exception ex)
			{
				bRet = false;
				Logging.ProcessExpetion(ex);
			}
			return bRet;
		}
		/// <summary>
		/// Methode speichert den Trainingsplan in eine XML-Datei.
		/// </summary>
		/// <param name="sFile">Name und Pfad der zu speichernden Datei.</param>
		/// <returns>TRUE = es trat kein Fehler auf.</returns>
		public bool Save(string sFile)
		{
			bool bRet = true;
			try
			{
				Planner xml = new Planner();
				// The dataset is filled completely before WriteXml, so a failure while filling
				// leaves any existing file untouched.
				this.WriteData(xml);
				xml.WriteXml(sFile);
			}
			catch(Exception ex)
			{
				Logging.ProcessExpetion(ex);
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// Methode läd die Daten aus einem DataSet in das Objekt.
		/// </summary>
		/// <param name="oDataSet">DataSet, dass die Daten für das Objekt enhält.</param>
		/// <returns>TRUE = es trat kein Fehler auf.</returns>
		private bool LoadData(Planner oDataSet)
		{
			// Returns true whenever it completes; failures surface as exceptions to the Open
			// methods. Only the first Plan row is read, and a file with no Plan row throws here.
			bool bRet = true;
			// DB-Daten in PlanData-Objekt übernehmen
			Planner.PlanRow oPlanRow = oDataSet.Plan[0];
			this.Title = oPlanRow.Title;
			this.Description = oPlanRow.Description;
			this.Created = oPlanRow.DateCreated;

			Section oSection;
			Drill oDrill;
			Player oPlayer;

			// Abschnitte laden
			foreach(Planner.SectionRow oSectionRow in oPlanRow.GetSectionRows())
			{
				oSection = new Section();
				oSection.SortOrder = oSectionRow.SortOrder;
				oSection.Title = oSectionRow.SectionTitle;
				oSection.Description = oSectionRow.Description;
				oSection.ShowDescription = oSectionRow.ShowDescription;
				// ShowDrills starts as false and becomes true only when the section has at least
				// one drill row. The stored ShowDrills column is not read.
				oSection.ShowDrills = false;
				oSection.ShowPlayers = oSectionRow.ShowPlayers;

				// Übungen des Abschnittes laden
				foreach(Planner.DrillRow oDrillRow in oSectionRow.GetDrillRows())
				{
					oDrill = new Drill();
					oDrill.SortOrder = oDrillRow.SortOrder;
					oDrill.File = oDrillRow.FilePath;
					oDrill.Comments = oDrillRow.Comments;
					oDrill.Rotation = (enFieldRotation)oDrillRow.Rotation;
					oDrill.FieldX = oDrillRow.FieldX;
					oDrill.FieldY = oDrillRow.FieldY;
					oDrill.FieldW = oDrillRow.FieldW;
					oDrill.FieldH = oDrillRow.FieldH;
					oDrill.FieldScale = oDrillRow.FieldScale;
					oDrill.Layout = (Drill.enLayout)oDrillRow.Layout;

					// The drill is added before the clamping below. The same object is modified
					// afterwards, so the stored entry is corrected too.
					oSection.Drills.Add(oDrill);
					// Workaround-Start
					// Es tritt bei Version 2.0 eine Rudnungsdifferenz bei den Zahlen X,Y,W,H auf.
					// Das führt zu einer minimalen Abweichung des Spielfeldausschnittes zwischen Plan- und Spielfeldansicht.
					if(oDrill.FieldX > 1)
					{
						// Values above 1 are reset: X and Y to 0, W and H to 1 (the whole field).
						// For example, W = 1.0000001 becomes 1.
						oDrill.FieldX = 0;
					}
					if(oDrill.FieldY > 1)
					{
						oDrill.FieldY = 0;
					}
					if(oDrill.FieldW > 1)
					{
						oDrill.FieldW = 1;
					}
					if(oDrill.FieldH > 1)
					{
						oDrill.FieldH = 1;
					}
					// Workaround-Ende
					oSection.ShowDrills = true;
				}
				// Sort runs after all drills are added. ArrayList.Sort is not stable, so drills
				// with equal keys may change their relative order.
				oSection.Drills.Sort();

				// Spieler des Abschnittes laden
				foreach(Planner.PlayerRow oPlayerRow in oSectionRow.GetPlayerRows())
				{
					oPlayer = new Player();
					oPlayer.SortOrder = oPlayerRow.SortOrder;
					oPlayer.Name = oPlayerRow.Name;
					oPlayer.Position = oPlayerRow.Position;
					oPlayer.Comments = oPlayerRow.Comments;

					oSection.Players.Add(oPlayer);
				}
				oSection.Players.Sort();

				this.Sections.Add(oSection);
			}
			// Sections are sorted only after every section is filled, so the final order depends
			// only on the stored SortOrder.
			this.Sections.Sort();

			return bRet;
		}

		/// <summary>
		/// Methode schreibt die Daten des Objektes in die Übergebene Variable.
		/// </summary>
		/// <param name="oDataSet">Variable enthält Daten des Trainingsplans.</param>
		/// <returns>TRUE = es trat kein Fehler auf.</returns>
		private bool WriteData(Planner oDataSet)
		{
			bool bRet = true;
			// Objekt-Daten mit PlanerDataSet Schreiben
			Planner.PlanRow oPlanRow = oDataSet.Plan.AddPlanRow(
				this.Title, this.Description, this.Created);

			Section oSection;
			Planner.SectionRow oSectionRow;

			foreach(Section _oSection in this.alSections)
			{
				oSection = _oSection;
				oSectionRow = oDataSet.Section.AddSectionRow(
					oSection.Title, oSection.Description,
					oSection.ShowDescription, oSection.ShowDrills, oSection.ShowPlayers,
					oSection.SortOrder, oPlanRow);

				foreach(Drill oDrill in oSection.Drills)
				{
					oDataSet.Drill.AddDrillRow(
						oDrill.File, oDrill.Comments, (int)oDrill.Rotation, oDrill.SortOrder,
						oDrill.FieldX, oDrill.FieldY, oDrill.FieldScale, (int)oDrill.Layout,
						oDrill.FieldW, oDrill.FieldH, oSectionRow);
				}

				foreach(Player oPlayer in oSection.Players)
				{
					oDataSet.Player.AddPlayerRow(
						oPlayer.Name, oPlayer.Position, oPlayer.Comments, oPlayer.SortOrder,
						oSectionRow);
				}
			}
			return bRet;
		}

		/// <summary>
		/// Methode erstellt aus dem Plan ein eigenständige HTML-Datei.
		/// </summary>
		/// <param name="sFilename">Name und Pfad der zu ersellende HTML-Datei.</param>
		public void WriteDate2HTML(string sFilename)
		{
			string sBuffer="";
			string sEOL = Convert.ToChar(13).ToString() + Convert.ToChar(10).ToString();
			sBuffer += "<html>" + sEOL;
			sBuffer += "<head>" + sEOL;
			sBuffer += "<title>" + sEOL;
			sBuffer += WebUtility.HtmlEncode(this.Title) + sEOL;
			sBuffer += "</title>" + sEOL;
			sBuffer += "</head>" + sEOL;
			sBuffer += "<body>" + sEOL;
			sBuffer += "<h1>" + WebUtility.HtmlEncode(this.Title) + "</h1>" + sEOL;
			// Only CRLF line breaks become <br/>. Text is HTML-encoded, so markup in it shows as
			// text. A null Description throws here.
			sBuffer += WebUtility.HtmlEncode(this.Description).Replace(sEOL, "<br/>" + sEOL);

			Section oSection;
			foreach(object oSec in this.Sections)
			{
				oSection = (Section)oSec;
				sBuffer += "<h2>" + WebUtility.HtmlEncode(oSection.Title) + "</h2>" + sEOL;
				sBuffer += WebUtility.HtmlEncode(oSection.Description).Replace(sEOL, "<br/>" + sEOL);

				// The table is opened only when there are drills, matching the close below, so
				// sections without drills produce no empty table.
				if(oSection.Drills.Count > 0)
				{
					sBuffer += "<table width='100%'>" + sEOL;
				}

				foreach(Drill oDrill in oSection.Drills)
				{
					sBuffer += "<tr>" + sEOL;
					sBuffer += "<td>" + sEOL;
					sBuffer += "<h3>" + WebUtility.HtmlEncode(oDrill.FileName) + "</h3>" + sEOL;
					sBuffer += WebUtility.HtmlEncode(oDrill.Comments).Replace(sEOL, "<br/>" + sEOL);
					sBuffer += "</td>" + sEOL;
					sBuffer += "<td algin='middle'>" + sEOL;
					// The images folder sits next to the HTML file and is created the first time a
					// drill needs it.
					FileInfo oFile = new FileInfo(sFilename);
					if(!Directory.Exists(oFile.DirectoryName + "\\images"))
					{
						Directory.CreateDirectory(oFile.DirectoryName + "\\images");
					}

					// The PNG for each drill is expected to already exist in the temp folder,
					// named "<drill SortOrder>_<section SortOrder>.png", for example "3_1.png". A
					// missing file throws.
					string sTmpFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\spro.tmp\\" +
						oDrill.SortOrder + "_" + oSection.SortOrder + ".png";
					string sNewFile = oFile.DirectoryName + "\\images\\" +
						oDrill.SortOrder + "_" + oSection.SortOrder + ".png";
					// An image left by an earlier export into the same folder is overwritten.
					System.IO.File.Copy(sTmpFile, sNewFile, true);

					// Relative links keep the page and the images folder movable together.
					sBuffer += "<a href='images/" + oDrill.SortOrder + "_" + oSection.SortOrder + ".png'>";
					sBuffer += "<img src='images/" + oDrill.SortOrder + "_" + oSection.SortOrder + ".png' width='250' border='0'/>";
					sBuffer += "</a>" + sEOL;

					sBuffer += "</td>" + sEOL;
					sBuffer += "</tr>" + sEOL;
				}
				if(oSection.Drills.Count > 0)
				{
					sBuffer += "</table>" + sEOL;
				}
			}

			sBuffer += "</body>" + sEOL;
			sBuffer += "</html>" + sEOL;
			System.IO.StreamWriter oFilewriter = null;
			// The file is written only after the whole page is built, so an exception above leaves
			// no HTML file. The images already copied stay in place.
			oFilewriter = new StreamWriter(sFilename);
			oFilewriter.Write(sBuffer);
			oFilewriter.Close();
		}
		/// <summary>
		/// Methode erstellt aus dem Plan ein eigenständige RTF-Datei.
		/// </summary>
		/// <param name="sFilename">Name und Pfad der RTF-Datei.</param>
		public void WriteDate2RTF(string sFilename)
		{
			WordDocumentFormat iDocFormat = WordDocumentFormat.A4;
			WordDocument WordDoc = new WordDocument(iDocFormat);

			Font fontHeader1 = new Font("Arial", 16, FontStyle.Bold);
			Font fontHeader2 = new Font("Arial", 14, FontStyle.Bold);
			Font fontHeader3 = new Font("Arial", 12, FontStyle.Bold);
			Font fontText = new Font("Arial", 12, FontStyle.Regular);

			WordDoc.SetTextAlign(WordTextAlign.Left);
			WordDoc.SetFont(fontHeader1);
			WordDoc.WriteLine(this.Title);
			WordDoc.WriteLine();
			WordDoc.SetFont(fontText);
			WordDoc.Write(this.Description);
			WordDoc.WriteLine();
			WordDoc.WriteLine();

			foreach(Section oSection in Sections)
			{
				WordDoc.SetFont(fontHeader2);
				WordDoc.WriteLine(oSection.Title);
				WordDoc.WriteLine();
				WordDoc.SetFont(fontText);
				WordDoc.Write(oSection.Description);
				WordDoc.WriteLine();
				if(oSection.Drills.Count > 0)
				{
					// One row per drill and 3 columns. The middle column only adds spacing.
					WordTable oTable = WordDoc.NewTable(fontText, Color.Black, oSection.Drills.Count, 3, 5);
					// Column widths are percentages and add up to 100.
					oTable.SetColumnsWidth(new int[]{58,2,40});
					int iCell = 0;
					oTable.SetContentAlignment(ContentAlignment.TopLeft);
					foreach(Drill oDrill in oSection.Drills)
					{
						oTable.Rows[iCell][0].SetFont(fontHeader3);
						oTable.Rows[iCell][0].WriteLine(oDrill.FileName);
						oTable.Rows[iCell][0].SetFont(fontText);
						oTable.Rows[iCell][0].Write(oDrill.Comments);

						// The RTF export takes the temp image by the name it is written under, the
						// same as the HTML export: "<drill SortOrder>_<section SortOrder>.png".
						string sTmpFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\spro.tmp\\" +
							oDrill.SortOrder + "_" + oSection.SortOrder + ".png";
						
						// Scales the image against the page width. If Width were 1400, then 1400 /
						// 14 * 0.4 = 40, so a 400 px image gives 10 and PutImage receives 1000.
						double iPPC = iDocFormat.Width / 14 * 0.4; // Pixel per Column
						// The image is loaded only to read its width. It is read through a stream,
						// because under Mono Image.FromFile does not take the backslash path.
						Image oImg = Image.FromStream(new MemoryStream(System.IO.File.ReadAllBytes(sTmpFile)));
						double iImgSize = oImg.Width / iPPC;

						oTable.Rows[iCell][2].SetContentAlignment(ContentAlignment.MiddleCenter);
						oTable.Rows[iCell][2].PutImage(sTmpFile, (int)(iImgSize * 100));
						iCell++;
					}
					// The table is written across the full page width.
					oTable.SaveToDocument(iDocFormat.Width, 0);
					WordDoc.WriteLine();
				}
			}
			WordDoc.SaveToFile(sFilename);
		}
	}
}
