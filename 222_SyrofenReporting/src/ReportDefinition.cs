/*
 * Builds the ordered list of report sections from an XML report definition file the first time
 * ReportSections is read. The root "report" element supplies an optional title, checked against
 * the project's header options, and each child element is turned into sections. Most elements go
 * through one of the Read* helpers, which parse attributes, fall back to defaults and then hand
 * off to the injected section factory. A "scenario" element scopes its own children to one
 * scenario and an optional selection set. Problems are written to the shared ErrorLogger singleton
 * rather than stopping the parse, and the log can be opened in Notepad once loading ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
	internal class ReportDefinition: IReportDefinition
	{
		/// <summary>
		/// Clears the shared ErrorLogger when the object is built, so the error count checked after
		/// loading reflects this definition and any errors logged since construction. No file is
		/// read here; the XML is parsed lazily on the first access to ReportSections.
		/// </summary>
		public ReportDefinition(IDomainProject domainProject, string reportDefinitionXMLFileName, IReportDefinitionSectionFactory reportDefinitionSectionFactory, bool enableNotepadErrorLog)
		{
			DomainProject = domainProject;
			ReportDefinitionXMLFileName = reportDefinitionXMLFileName;
			ReportDefinitionSectionFactory = reportDefinitionSectionFactory;
			// Starts empty until InitializeReportSections reads the root "title" attribute.
			ReportTitle = string.Empty;
			EnableNotepadErrorLog = enableNotepadErrorLog;
			ErrorLogger.Instance.ClearLog();
		}

		public IReportFooter ReportFooter { get { return null; } }

		public IReportHeader ReportHeader { get { return null; } }

		public IList<IReportDefinitionSection> ReportSections
		{
			get
			{
				// The list is assigned before InitializeReportSections runs, because ReadDocument
				// adds to it through this same getter. If the field were still null, each Add
				// would restart the parse. It stays non-null after a failed load, so a second read
				// returns whatever was collected and does not retry the file.
				if (m_reportSections == null)
				{
					m_reportSections = new List<IReportDefinitionSection>();
					InitializeReportSections();
				}

				return m_reportSections;
			}
		}

		public string ReportTitle { get; private set; }

		/// <summary>
		/// Loads the file, reads the title, then walks the root's children. Only XmlException and
		/// FileNotFoundException are caught and logged. Other exceptions leave this method, such as
		/// a FormatException from int.Parse on a numeric attribute. The finally block still runs
		/// for them, and any sections added before the throw stay in the list.
		/// </summary>
		private void InitializeReportSections()
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, the document loads without fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(ReportDefinitionXMLFileName);
				// The indexer returns the first child element named "report", or null. A file
				// whose root has any other name is reported as an XmlException and yields no
				// sections.
				XmlElement element = xmlDoc["report"];
				if (element == null)
				{
					throw new XmlException("The root element must be named \"report\".");
				}

				// Reset here as well, so a file with no "title" attribute leaves the title empty
				// and skips the header-options check entirely.
				ReportTitle = string.Empty;
				if (element.HasAttribute("title"))
				{
					ReportTitle = element.Attributes["title"].Value;
					ValidateReportHeaderOptions(ReportTitle);
				}

				ReadDocument(element.ChildNodes);
			}
			catch (XmlException x)
			{
				ErrorLogger.Instance.LogError(x);
			}
			catch (FileNotFoundException fnf)
			{
				ErrorLogger.Instance.LogError(fnf);
			}
			finally
			{
				// Notepad opens only when the caller asked for it, at least one error was logged
				// and no unit test is running. This keeps automated test runs from launching an
				// external window.
				if (EnableNotepadErrorLog && ErrorLogger.Instance.Errors.Count > 0 && !Support.Support.TestUnitPermission.IsTestUnitRunning())
				{
					ErrorLogger.Instance.OpenLogInNotePad();
				}
			}
		}

		/// <summary>
		/// Logs a warning when the report has a non-empty title that no header row uses. A row uses
		/// it when its left, center or right alignment equals the ReportTitle token. The loop stops
		/// at the first match. For example, with three header rows where row 1 has the token in
		/// CenterAlignment, the loop ends at i = 1 and nothing is logged. If no row matches, or the
		/// manager is empty, the warning is written.
		/// </summary>
		private void ValidateReportHeaderOptions(string title)
		{
			if (!string.IsNullOrEmpty(title))
			{
				ReportHeaderFooterTableElementManager manager = DomainProject.ProjectReportOptions.HeaderTableElementManager;

				bool titleUsed = false;
				for (int i = 0; i < manager.Count; i++)
				{
					ReportHeaderFooterTableElement element = manager.ElementAt(i) as ReportHeaderFooterTableElement;
					if (element.LeftAlignment == ReportOptionsDynamicVariableTokens.ReportTitle)
					{
						titleUsed = true;
					}
					if (element.CenterAlignment == ReportOptionsDynamicVariableTokens.ReportTitle)
					{
						titleUsed = true;
					}
					if (element.RightAlignment == ReportOptionsDynamicVariableTokens.ReportTitle)
					{
						titleUsed = true;
					}
					if (titleUsed)
					{
						break;
					}
				}

				// only show warning of user isn't using the report title in the header of report
				if (titleUsed == false)
				{
					LogError(TextManager.Current["ReportHeaderOptionsNotUsingReportTitle", ReportOptionsDynamicVariableTokens.ReportTitle]);
				}
			}
		}

		/// <summary>
		/// Handles the children of the root element in document order, so the section order in the
		/// report follows the XML. Text and comment nodes are skipped.
		/// </summary>
		private void ReadDocument(XmlNodeList nodes)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				XmlNode node = nodes[i];
				if (node.NodeType == XmlNodeType.Element)
				{
					XmlElement element = node as XmlElement;

					IList<IReportDefinitionSection> sections = null;
					switch (node.Name)
					{
						// Each scenario element can expand into many sections. Its children are
						// added in one batch once the whole scenario has been read.
						case "scenario":
							sections = ReadScenario(element);
							break;
						case "sectiontitle":
							string title = string.Empty;
							if (element.HasAttribute("title"))
							{
								title = element.Attributes["title"].Value;
							}
							sections = new List<IReportDefinitionSection>();
							sections.Add(new SectionTitleSection(title));
							break;
						case "pagebreak":
							sections = new List<IReportDefinitionSection>();
							sections.Add(new PageBreakSection());
							break;
						case "blankline":
							sections = ReadBlankLineSection(element);
							break;
						case "graph":
							// Outside a scenario, graph and data-table sections are built with
							// scenario id 0.
							sections = ReadGraphSection(0, element);
							break;
						case "datatable":
							sections = ReadGraphDataTableSection(0, element);
							break;
						default:
							// Any unrecognised element name is passed to the factory as-is. A null
							// result adds nothing, so an unknown name the factory ignores drops
							// out quietly.
							sections = ReportDefinitionSectionFactory.NewSection(node.Name);
							break;
					}

					if (sections != null)
					{
						foreach (IReportDefinitionSection s in sections)
						{
							ReportSections.Add(s);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks the scenario id and the optional selection set, then reads each child element
		/// with that scenario id. If the scenario id is missing or invalid, an error is logged and
		/// an empty list is returned, so none of the children are read.
		/// </summary>
		private IList<IReportDefinitionSection> ReadScenario(XmlElement scenario)
		{
			List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

			IDomainDataSet currentDataSet = DomainProject.DomainDataSet;

			if (!scenario.HasAttribute("scenarioid"))
			{
				string strError = TextManager.Current["hr_UnknownScenario"];
				LogError(strError);
				return sections;
			}

			// int.Parse throws on a non-numeric value, and that exception leaves through
			// InitializeReportSections, which does not catch it.
			int scenarioId = int.Parse(scenario.Attributes["scenarioid"].Value);
			if (!IsScenarioValid(scenarioId))
			{
				string strError = TextManager.Current["hr_InvalidScenarioID", scenarioId.ToString()];
				LogError(strError);
				return sections;
			}

			// Holds the placeholder label until the scenario is confirmed to exist. The real label
			// is then used in the selection-set error messages below.
			string scenarioLabel = TextManager.Current["hr_UnknownScenario"];
			if (!currentDataSet.Exists(scenarioId))
			{
				string strError = TextManager.Current["hr_InvalidScenarioID", scenarioId.ToString()];
				LogError(strError);
				return sections;
			}
			else
			{
				scenarioLabel = currentDataSet.ScenarioManager.Element(scenarioId).Label;
			}

			int scenarioSelectionSetID = 0;
			if (scenario.HasAttribute("selectionsetid"))
			{
				scenarioSelectionSetID = int.Parse(scenario.Attributes["selectionsetid"].Value);
			}

			// A positive selection set id that does not exist, or one that exists but is not a
			// selection set, is logged and reset to 0. Children then get no scenario-wide
			// selection set. A negative id is logged but kept. For example, -3 stays -3 and is
			// then rejected by ReadFlexTable's own check.
			if ((scenarioSelectionSetID > 0 && currentDataSet.Exists(scenarioSelectionSetID) == false) ||
				scenarioSelectionSetID < 0)
			{
				string strError = TextManager.Current["hr_InvalidSelectionSetIDForScenario", scenarioSelectionSetID.ToString(), scenarioLabel];
				LogError(strError);
				if (scenarioSelectionSetID > 0)
				{
					scenarioSelectionSetID = 0;
				}
			}
			else if (scenarioSelectionSetID > 0 && currentDataSet.Exists(scenarioSelectionSetID) &&
				currentDataSet.ModelingElementType(scenarioSelectionSetID) != ModelingElementType.SelectionSet)
			{
				string strError = TextManager.Current["hr_InvalidSelectionSetIDForScenario", scenarioSelectionSetID.ToString(), scenarioLabel];
				LogError(strError);
				if (scenarioSelectionSetID > 0)
				{
					scenarioSelectionSetID = 0;
				}
			}

			// Children are mapped to sections in the same way as top-level elements, with
			// scenarioId passed down. Several element types are accepted only inside a scenario:
			// flextable, elementgraph, elementdatatable, mapview, elementdetails and the trv*
			// types.
			for (int i = 0; i < scenario.ChildNodes.Count; i++)
			{
				XmlNode node = scenario.ChildNodes[i];
				if (node.NodeType == XmlNodeType.Element)
				{
					XmlElement element = node as XmlElement;

					IList<IReportDefinitionSection> sct = null;
					switch (node.Name)
					{
						case "flextable":
							sct = ReadFlexTable(node, scenarioId, scenarioSelectionSetID);
							break;
						case "sectiontitle":
							string title = string.Empty;
							if (element.HasAttribute("title"))
							{
								title = element.Attributes["title"].Value;
							}
							sct = new List<IReportDefinitionSection>();
							sct.Add(new SectionTitleSection(title));
							break;
						case "pagebreak":
							sct = new List<IReportDefinitionSection>();
							sct.Add(new PageBreakSection());
							break;
						case "blankline":
							sct = ReadBlankLineSection(element);
							break;
						case "graph":
							sct = ReadGraphSection(scenarioId, element);
							break;
						case "datatable":
							sct = ReadGraphDataTableSection(scenarioId, element);
							break;
						case "elementgraph":
							sct = ReadElementGraphSection(scenarioId, element);
							break;
						case "elementdatatable":
							sct = ReadElementGraphDataTableSection(scenarioId, element);
							break;
						case "mapview":
							sct = ReadMapViewSection(scenarioId, element);
							break;
						case "trvprofile":
							sct = ReadTRVProfile(scenarioId, element);
							break;
						case "trvprofiletable":
							sct = ReadTRVProfileTable(scenarioId, element);
							break;
						case "trvtimehistorygraph":
							sct = ReadTimeHistoryGraph(scenarioId, element);
							break;
						case "trvtimehistorytable":
							sct = ReadTimeHIstoryTable(scenarioId, element);
							break;
						case "trvextendednodedatagraph":
							sct = ReadExtendedNodeGraph(scenarioId, element);
							break;
						case "trvextendednodedatatable":
							sct = ReadExtendedNodeTable(scenarioId, element);
							break;
						case "elementdetails":
							// Element details at the scenario level always use time step index 0.
							sct = ReadElementDetails(node, scenarioId, scenarioSelectionSetID, 0);
							break;
						default:
							sct = ReportDefinitionSectionFactory.NewSection(node.Name, scenarioId);
							break;
					}

					if (sct != null)
					{
						sections.AddRange(sct);
					}
				}
			}

			return sections;
		}

		/// <summary>
		/// When the "numberofblanklines" attribute is missing, numLines stays 0 and no section is
		/// produced. Unparseable or negative values are logged and replaced with one line. For
		/// example, "abc" gives one line, "-2" logs and gives one line, "0" gives an empty list and
		/// "3" gives a BlankLineSection of 3.
		/// </summary>
		private IList<IReportDefinitionSection> ReadBlankLineSection(XmlElement element)
		{
			int numLines = 0;
			if (element.HasAttribute("numberofblanklines") && !int.TryParse(element.Attributes["numberofblanklines"].Value, out numLines))
			{
				LogError(TextManager.Current["hr_NumberOfLinesSpecifiedInvalid", element.Attributes["numberofblanklines"].Value]);
				numLines = 1;
			}
			if (numLines < 0)
			{
				LogError(TextManager.Current["hr_NumberOfLinesSpecifiedInvalid", numLines.ToString()]);
				numLines = 1;
			}
			else if (numLines == 0)
			{
				return new List<IReportDefinitionSection>();
			}

			List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();
			sections.Add(new BlankLineSection(numLines));
			return sections;
		}

		/// <summary>
		/// A scenario id is valid only when it is non-zero, exists in the current data set and
		/// refers to a Scenario element. A selection set's id, for instance, fails the last check.
		/// </summary>
		private bool IsScenarioValid(int scenarioID)
		{
			IDomainDataSet currentDataSet = DomainProject.DomainDataSet;

			if (scenarioID == 0)
			{
				return false;
			}
			if (currentDataSet.Exists(scenarioID) == false)
			{
				return false;
			}
			if (currentDataSet.ModelingElementType(scenarioID) != ModelingElementType.Scenario)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Map views need a "name" attribute. Without one, an error is logged and nothing is
		/// produced. The other attributes are optional and fall back to defaults: empty path, empty
		/// symbology, full page width, centred, no border and times 0.
		/// </summary>
		private IList<IReportDefinitionSection> ReadMapViewSection(int scenarioID, XmlElement element)
		{
			List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

			string name = string.Empty;
			if (element.HasAttribute("name"))
			{
				name = element.Attributes["name"].Value;
			}
			else
			{
				LogError(TextManager.Current["hr_mapViewNameNotSpecified"]);
				return sections;
			}

			string path = string.Empty;
			if (element.HasAttribute("path"))
			{
				path = element.Attributes["path"].Value;
			}

			string symbologyDefinition = string.Empty;
			if (element.HasAttribute("symbologydefinition"))
			{
				symbologyDefinition = element.Attributes["symbologydefinition"].Value;
			}

			double widthOfPageFactor = 1d;
			if (element.HasAttribute("widthofpagefactor"))
			{
				widthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1d);
				// The page-width factor must be in (0, 1]. For example, 1.5 or 0 is logged and
				// replaced with 1, while 0.5 is kept.
				if (widthOfPageFactor <= 0 || widthOfPageFactor > 1)
				{
					LogError(TextManager.Current["hr_GraphSectionInvalidWidthOfPageFactor"]);
					widthOfPageFactor = 1d;
				}
			}

			// The default is Center when the attribute is missing, but an unparseable value falls
			// back to Left, not Center. Enum.Parse ignores case here, so "right" and "Right" both
			// work.
			ReportingAlignment alignment = ReportingAlignment.Center;
			if (element.HasAttribute("alignment"))
			{
				try
				{
					alignment = (ReportingAlignment)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					LogError(TextManager.Current["hr_AlignmentValueInvalid_Map", element.Attributes["alignment"].Value]);
					alignment = ReportingAlignment.Left;
				}
			}

			bool border = false;
			if (element.HasAttribute("border"))
			{
				if (!bool.TryParse(element.Attributes["border"].Value, out border))
				{
					LogError(TextManager.Current["hr_BorderAttributeInvalid"]);
					border = false;
				}
			}

			int times = 0;
			if (element.HasAttribute("times"))
			{
				// An unparseable "times" value is silently replaced with 0, without logging.
				if (!int.TryParse(element.Attributes["times"].Value, out times))
				{
					times = 0;
				}
			}

			IList<IReportDefinitionSection> maps = ReportDefinitionSectionFactory.NewMapViewSections(name, path, scenarioID, symbologyDefinition, widthOfPageFactor, alignment, border, times);
			if (maps != null)
			{
				// Null entries in the factory's result are skipped, so the returned list holds
				// only real sections.
				for (int i = 0; i < maps.Count; i++)
				{
					if (maps[i] != null)
					{
						sections.Add(maps[i]);
					}
				}
			}

			return sections;
		}

		/// <summary>
		/// Parses the layout attributes the same way as the other graph readers, plus the profile
		/// id and graph type. Failures inside the factory are logged with a timestamp and turned
		/// into an empty list, so one bad profile does not stop the rest of the report.
		/// </summary>
		private IList<IReportDefinitionSection> ReadTRVProfile(int scenarioID, XmlElement element)
		{
			double widthOfPageFactor = 1d;
			if (element.HasAttribute("widthofpagefactor"))
			{
				widthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1d);
				if (widthOfPageFactor <= 0 || widthOfPageFactor > 1)
				{
					LogError(TextManager.Current["hr_GraphSectionInvalidWidthOfPageFactor"]);
					widthOfPageFactor = 1d;
				}
			}

			// The aspect ratio is kept as its original text. The two integers are parsed only to
			// validate it. For example, "16:9" is kept. "16x9" splits into one token and "a:b"
			// fails parsing, so both are logged and replaced with "3:2".
			string aspectRatio = "3:2";
			if (element.HasAttribute("aspectratio"))
			{
				aspectRatio = element.Attributes["aspectratio"].Value;
				string[] tokens = aspectRatio.Split(':');
				if (tokens.Length != 2)
				{
					LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
					aspectRatio = "3:2";
				}
				else
				{
					int x, y;
					if (!int.TryParse(tokens[0], out x) || !int.TryParse(tokens[1], out y))
					{
						LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
						aspectRatio = "3:2";
					}
				}
			}

			ReportingAlignment alignment = ReportingAlignment.Left;
			if (element.HasAttribute("alignment"))
			{
				try
				{
					alignment = (ReportingAlignment)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					LogError(TextManager.Current["hr_AlignmentValueInvalid_Graph", element.Attributes["alignment"].Value]);
					alignment = ReportingAlignment.Left;
				}
			}

			double times = 0;
			if (element.HasAttribute("times"))
			{
				// Unlike the map view's integer "times", this reader takes "times" as a double.
				times = StringLibrary.ParseDoubleAny(element.Attributes["times"].Value, 0);
			}

			int profileId = 0;
			if (element.HasAttribute("trvprofileid"))
			{
				if (!int.TryParse(element.Attributes["trvprofileid"].Value, out profileId))
				{
					profileId = 0;
				}
			}

			// The graph type defaults to 1, not 0, both when the attribute is missing and when it
			// fails to parse.
			int profileGraphType = 1;
			if (element.HasAttribute("trvprofilegraphtype"))
			{
				if (!int.TryParse(element.Attributes["trvprofilegraphtype"].Value, out profileGraphType))
				{
					profileGraphType = 1;
				}
			}

			try
			{
				return ReportDefinitionSectionFactory.NewTRVProfileSections(scenarioID, profileId, profileGraphType, aspectRatio, widthOfPageFactor, alignment, times);
			}
			catch (Exception x)
			{
				ErrorLogger.Instance.LogError(x, DateTime.Now);
				return new List<IReportDefinitionSection>();
			}
		}

		/// <summary>
		/// This is the table form of ReadTRVProfile and takes no layout attributes. It uses the
		/// same defaults, profile id 0 and graph type 1, and the same catch-and-log handling of
		/// factory errors.
		/// </summary>
		private IList<IReportDefinitionSection> ReadTRVProfileTable(int scenarioID, XmlElement element)
		{
			int profileId = 0;
			if (element.HasAttribute("trvprofileid"))
			{
				if (!int.TryParse(element.Attributes["trvprofileid"].Value, out profileId))
				{
					profileId = 0;
				}
			}

			int profileGraphType = 1;
			if (element.HasAttribute("trvprofilegraphtype"))
			{
				if (!int.TryParse(element.Attributes["trvprofilegraphtype"].Value, out profileGraphType))
				{
					profileGraphType = 1;
				}
			}

			double times = 0;
			if (element.HasAttribute("times"))
			{
				times = StringLibrary.ParseDoubleAny(element.Attributes["times"].Value, 0);
			}

			try
			{
				return ReportDefinitionSectionFactory.NewTRVProfileTableSection(scenarioID, profileId, profileGraphType, times);
			}
			catch (Exception x)
			{
				ErrorLogger.Instance.LogError(x, DateTime.Now);
				return new List<IReportDefinitionSection>();
			}
		}

		/// <summary>
		/// The page-width factor, aspect ratio and alignment are validated as in ReadGraphSection.
		/// The pipe, node and graph-type ids use int.Parse with no fallback, so a non-numeric value
		/// throws instead of defaulting to 0.
		/// </summary>
		private IList<IReportDefinitionSection> ReadTimeHistoryGraph(int scenarioID, XmlElement element)
		{
			double widthOfPageFactor = 1d;
			if (element.HasAttribute("widthofpagefactor"))
			{
				widthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1d);
				if (widthOfPageFactor <= 0 || widthOfPageFactor > 1)
				{
					LogError(TextManager.Current["hr_GraphSectionInvalidWidthOfPageFactor"]);
					widthOfPageFactor = 1d;
				}
			}

			string aspectRatio = "3:2";
			if (element.HasAttribute("aspectratio"))
			{
				aspectRatio = element.Attributes["aspectratio"].Value;
				string[] tokens = aspectRatio.Split(':');
				if (tokens.Length != 2)
				{
					LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
					aspectRatio = "3:2";
				}
				else
				{
					int x, y;
					if (!int.TryParse(tokens[0], out x) || !int.TryParse(tokens[1], out y))
					{
						LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
						aspectRatio = "3:2";
					}
				}
			}

			ReportingAlignment alignment = ReportingAlignment.Left;
			if (element.HasAttribute("alignment"))
			{
				try
				{
					alignment = (ReportingAlignment)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					LogError(TextManager.Current["hr_AlignmentValueInvalid_Graph", element.Attributes["alignment"].Value]);
					alignment = ReportingAlignment.Left;
				}
			}

			int pipeId = 0;
			if (element.HasAttribute("trvtimehistorypipeid"))
			{
				pipeId = int.Parse(element.Attributes["trvtimehistorypipeid"].Value);
			}

			int nodeId = 0;
			if (element.HasAttribute("trvtimehistorynodeid"))
			{
				nodeId = int.Parse(element.Attributes["trvtimehistorynodeid"].Value);
			}

			int displayOption = 0;
			if (element.HasAttribute("trvtimehistorygraphtype"))
			{
				displayOption = int.Parse(element.Attributes["trvtimehistorygraphtype"].Value);
			}

			// Optional extra scenarios to compare are given as a delimited id list and added to
			// the collection passed to the factory.
			HmIDCollection additionalScenarios = new HmIDCollection();
			if (element.HasAttribute("trvadditionalscenarios"))
			{
				string ids = element.Attributes["trvadditionalscenarios"].Value;
				additionalScenarios.AddRange(GetScenarioList(ids));
			}

			return ReportDefinitionSectionFactory.NewTRVTimeHistoryGraphSection(scenarioID, widthOfPageFactor, aspectRatio, alignment, pipeId, nodeId, displayOption, additionalScenarios);
		}

		/// <summary>
		/// Splits the text with StringLibrary.TokenizeCsv and parses each token as an int, keeping
		/// the original order. Any token that is not an integer makes int.Parse throw, so no
		/// partial list is returned.
		/// </summary>
		private int[] GetScenarioList(string scenarios)
		{
			string[] stringList = StringLibrary.TokenizeCsv(scenarios);
			int[] intList = new int[stringList.Length];
			for (int i = 0; i < stringList.Length; i++)
			{
				intList[i] = int.Parse(stringList[i]);
			}

			return intList;
		}

		/// <summary>
		/// The table form of ReadTimeHistoryGraph reads the same pipe, node, graph-type and
		/// additional-scenario attributes, but no layout options.
		/// </summary>
		private IList<IReportDefinitionSection> ReadTimeHIstoryTable(int scenarioID, XmlElement element)
		{
			int pipeId = 0;
			if (element.HasAttribute("trvtimehistorypipeid"))
			{
				pipeId = int.Parse(element.Attributes["trvtimehistorypipeid"].Value);
			}

			int nodeId = 0;
			if (element.HasAttribute("trvtimehistorynodeid"))
			{
				nodeId = int.Parse(element.Attributes["trvtimehistorynodeid"].Value);
			}

			int displayOption = 0;
			if (element.HasAttribute("trvtimehistorygraphtype"))
			{
				displayOption = int.Parse(element.Attributes["trvtimehistorygraphtype"].Value);
			}

			HmIDCollection additionalScenarios = new HmIDCollection();
			if (element.HasAttribute("trvadditionalscenarios"))
			{
				string ids = element.Attributes["trvadditionalscenarios"].Value;
				additionalScenarios.AddRange(GetScenarioList(ids));
			}

			return ReportDefinitionSectionFactory.NewTRVTimeHistoryDataTableSection(scenarioID, pipeId, nodeId, displayOption, additionalScenarios);
		}

		/// <summary>
		/// The page-width factor, aspect ratio and alignment are validated as in ReadGraphSection.
		/// The node id and graph type come from their own attributes through int.Parse.
		/// </summary>
		private IList<IReportDefinitionSection> ReadExtendedNodeGraph(int scenarioID, XmlElement element)
		{
			double widthOfPageFactor = 1d;
			if (element.HasAttribute("widthofpagefactor"))
			{
				widthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1d);
				if (widthOfPageFactor <= 0 || widthOfPageFactor > 1)
				{
					LogError(TextManager.Current["hr_GraphSectionInvalidWidthOfPageFactor"]);
					widthOfPageFactor = 1d;
				}
			}

			string aspectRatio = "3:2";
			if (element.HasAttribute("aspectratio"))
			{
				aspectRatio = element.Attributes["aspectratio"].Value;
				string[] tokens = aspectRatio.Split(':');
				if (tokens.Length != 2)
				{
					LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
					aspectRatio = "3:2";
				}
				else
				{
					int x, y;
					if (!int.TryParse(tokens[0], out x) || !int.TryParse(tokens[1], out y))
					{
						LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
						aspectRatio = "3:2";
					}
				}
			}

			ReportingAlignment alignment = ReportingAlignment.Left;
			if (element.HasAttribute("alignment"))
			{
				try
				{
					alignment = (ReportingAlignment)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					LogError(TextManager.Current["hr_AlignmentValueInvalid_Graph", element.Attributes["alignment"].Value]);
					alignment = ReportingAlignment.Left;
				}
			}

			int nodeId = 0;
			if (element.HasAttribute("trvextendednodenodeid"))
			{
				nodeId = int.Parse(element.Attributes["trvextendednodenodeid"].Value);
			}

			int displayOption = 0;
			if (element.HasAttribute("trvextendednodedatagraphtype"))
			{
				displayOption = int.Parse(element.Attributes["trvextendednodedatagraphtype"].Value);
			}

			HmIDCollection additionalScenarios = new HmIDCollection();
			if (element.HasAttribute("trvadditionalscenarios"))
			{
				string ids = element.Attributes["trvadditionalscenarios"].Value;
				additionalScenarios.AddRange(GetScenarioList(ids));
			}

			return ReportDefinitionSectionFactory.NewTRVExtendedNodeGraphSection(scenarioID, widthOfPageFactor, aspectRatio, alignment, nodeId, displayOption, additionalScenarios);
		}

		/// <summary>
		/// The table form of ReadExtendedNodeGraph takes the node id, display option and additional
		/// scenarios, with no layout options.
		/// </summary>
		private IList<IReportDefinitionSection> ReadExtendedNodeTable(int scenarioID, XmlElement element)
		{
			int nodeId = 0;
			if (element.HasAttribute("trvextendednodenodeid"))
			{
				nodeId = int.Parse(element.Attributes["trvextendednodenodeid"].Value);
			}

			int displayOption = 0;
			if (element.HasAttribute("trvextendednodedatagraphtype"))
			{
				displayOption = int.Parse(element.Attributes["trvextendednodedatagraphtype"].Value);
			}

			HmIDCollection additionalScenarios = new HmIDCollection();
			if (element.HasAttribute("trvadditionalscenarios"))
			{
				string ids = element.Attributes["trvadditionalscenarios"].Value;
				additionalScenarios.AddRange(GetScenarioList(ids));
			}

			return ReportDefinitionSectionFactory.NewTRVExtendedDataDataTableSection(scenarioID, nodeId, displayOption, additionalScenarios);
		}

		/// <summary>
		/// The "name" attribute is required; without it an error is logged and nothing is produced.
		/// The scenario id is 0 when this is called from the top level of the document.
		/// </summary>
		private IList<IReportDefinitionSection> ReadGraphSection(int scenarioID, XmlElement element)
		{
			if (!element.HasAttribute("name"))
			{
				LogError(TextManager.Current["hr_GraphSectionLabelRequired"]);
				return new List<IReportDefinitionSection>();
			}
			string label = element.Attributes["name"].Value;

			double widthOfPageFactor = 1d;
			if (element.HasAttribute("widthofpagefactor"))
			{
				widthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1d);
				if (widthOfPageFactor <= 0 || widthOfPageFactor > 1)
				{
					LogError(TextManager.Current["hr_GraphSectionInvalidWidthOfPageFactor"]);
					widthOfPageFactor = 1d;
				}
			}

			string aspectRatio = "3:2";
			if (element.HasAttribute("aspectratio"))
			{
				aspectRatio = element.Attributes["aspectratio"].Value;
				string[] tokens = aspectRatio.Split(':');
				if (tokens.Length != 2)
				{
					LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
					aspectRatio = "3:2";
				}
				else
				{
					int x, y;
					if (!int.TryParse(tokens[0], out x) || !int.TryParse(tokens[1], out y))
					{
						LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
						aspectRatio = "3:2";
					}
				}
			}

			ReportingAlignment alignment = ReportingAlignment.Left;
			if (element.HasAttribute("alignment"))
			{
				try
				{
					alignment = (ReportingAlignment)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					LogError(TextManager.Current["hr_AlignmentValueInvalid_Graph", element.Attributes["alignment"].Value]);
					alignment = ReportingAlignment.Left;
				}
			}

			// The optional "path" replaces the name used to find the graph, but the label stays as
			// "name". For example, name "Flow" with path "Graphs/Flow" gives the label "Flow" and
			// the graph name "Graphs/Flow".
			string graphName = label;
			if (element.HasAttribute("path"))
			{
				graphName = element.Attributes["path"].Value;
			}

			return ReportDefinitionSectionFactory.NewGraphSection(label, graphName, scenarioID, widthOfPageFactor, aspectRatio, alignment);
		}

		/// <summary>
		/// Data tables identify their graph by the "graphname" attribute, not "name", but log the
		/// same error key when it is missing. Their "path" handling matches ReadGraphSection.
		/// </summary>
		private IList<IReportDefinitionSection> ReadGraphDataTableSection(int scenarioID, XmlElement element)
		{
			if (!element.HasAttribute("graphname"))
			{
				LogError(TextManager.Current["hr_GraphSectionLabelRequired"]);
				return new List<IReportDefinitionSection>();
			}

			string label = element.Attributes["graphname"].Value;

			string graphName = label;
			if (element.HasAttribute("path"))
			{
				graphName = element.Attributes["path"].Value;
			}

			return ReportDefinitionSectionFactory.NewDataTableSection(label, graphName, scenarioID);
		}

		/// <summary>
		/// Both "elementid" and "fieldnames" must be present before anything is parsed. A missing
		/// attribute or a non-integer element id logs an error and returns an empty list.
		/// </summary>
		private IList<IReportDefinitionSection> ReadElementGraphSection(int scenarioID, XmlElement element)
		{
			IList<IReportDefinitionSection> graphs = new List<IReportDefinitionSection>();
			if (!element.HasAttribute("elementid"))
			{
				LogError(TextManager.Current["hr_ElementGraphElementIDNotSpecified"]);
				return graphs;
			}

			if (!element.HasAttribute("fieldnames"))
			{
				LogError(TextManager.Current["hr_ElementGraphFieldNameNotSpecified"]);
				return graphs;
			}

			int elementID = 0;
			string elementIDString = element.Attributes["elementid"].Value;
			if (!int.TryParse(elementIDString, out elementID))
			{
				LogError(TextManager.Current["hr_InvalidElementIDForElementGraphSection", elementIDString]);
				return graphs;
			}

			// The field names are passed to the factory as one raw string, without being split or
			// checked here.
			string fieldNames = element.Attributes["fieldnames"].Value;

			double widthOfPageFactor = 1d;
			if (element.HasAttribute("widthofpagefactor"))
			{
				widthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1d);
				if (widthOfPageFactor <= 0 || widthOfPageFactor > 1)
				{
					LogError(TextManager.Current["hr_GraphSectionInvalidWidthOfPageFactor"]);
					widthOfPageFactor = 1d;
				}
			}

			string aspectRatio = "3:2";
			if (element.HasAttribute("aspectratio"))
			{
				aspectRatio = element.Attributes["aspectratio"].Value;
				string[] tokens = aspectRatio.Split(':');
				if (tokens.Length != 2)
				{
					LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
					aspectRatio = "3:2";
				}
				else
				{
					int x, y;
					if (!int.TryParse(tokens[0], out x) || !int.TryParse(tokens[1], out y))
					{
						LogError(TextManager.Current["hr_InvalidAspectRatio_UsingDefault"]);
						aspectRatio = "3:2";
					}
				}
			}

			ReportingAlignment alignment = ReportingAlignment.Left;
			if (element.HasAttribute("alignment"))
			{
				try
				{
					alignment = (ReportingAlignment)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
				}
				catch
				{
					LogError(TextManager.Current["hr_AlignmentValueInvalid_Graph", element.Attributes["alignment"].Value]);
					alignment = ReportingAlignment.Left;
				}
			}

			graphs = ReportDefinitionSectionFactory.NewElementGraphSection(elementID, scenarioID, fieldNames, widthOfPageFactor, aspectRatio, alignment);

			return graphs;
		}

		/// <summary>
		/// Uses the same required-attribute checks as ReadElementGraphSection, without the layout
		/// attributes.
		/// </summary>
		private IList<IReportDefinitionSection> ReadElementGraphDataTableSection(int scenarioID, XmlElement element)
		{
			IList<IReportDefinitionSection> graphs = new List<IReportDefinitionSection>();
			if (!element.HasAttribute("elementid"))
			{
				LogError(TextManager.Current["hr_ElementGraphElementIDNotSpecified"]);
				return graphs;
			}

			if (!element.HasAttribute("fieldnames"))
			{
				LogError(TextManager.Current["hr_ElementGraphFieldNameNotSpecified"]);
				return graphs;
			}

			int elementID = 0;
			string elementIDString = element.Attributes["elementid"].Value;
			if (!int.TryParse(elementIDString, out elementID))
			{
				LogError(TextManager.Current["hr_InvalidElementIDForElementGraphSection", elementIDString]);
				return graphs;
			}

			string fieldNames = element.Attributes["fieldnames"].Value;

			graphs = ReportDefinitionSectionFactory.NewElementDataTableSection(elementID, scenarioID, fieldNames);

			return graphs;
		}

		/// <summary>
		/// Picks the factory overload from which ids are positive. An element type with an element
		/// id gives a single-element section. An element type with a selection set and no element
		/// id gives that set filtered by type. A selection set alone gives the whole set. Anything
		/// else gives just the scenario. For example, type 4 with no element id and an inherited
		/// scenario set 9 takes the second branch with set 9.
		/// </summary>
		private IList<IReportDefinitionSection> ReadElementDetails(XmlNode node, int scenarioID, int scenarioSelectionSetID, int timeStepIndex)
		{
			XmlElement element = node as XmlElement;
			int domainElementTypeID = 0;
			if (element.HasAttribute("domainelementtypeid"))
			{
				domainElementTypeID = int.Parse(node.Attributes["domainelementtypeid"].Value);
			}

			// An element's own "selectionsetid" overrides the one inherited from the scenario.
			// Negative or zero values fall through to the later branches.
			int selectionSetID = scenarioSelectionSetID;
			if (element.HasAttribute("selectionsetid"))
			{
				selectionSetID = int.Parse(element.Attributes["selectionsetid"].Value);
			}

			int elementID = 0;
			if (element.HasAttribute("elementid"))
			{
				elementID = int.Parse(element.Attributes["elementid"].Value);
			}

			if (domainElementTypeID > 0 && elementID > 0)
			{
				return ReportDefinitionSectionFactory.NewSection(node.Name, scenarioID, domainElementTypeID, elementID, 0, timeStepIndex);
			}
			else if (domainElementTypeID > 0 && selectionSetID > 0 && elementID == 0)
			{
				return ReportDefinitionSectionFactory.NewSection(node.Name, scenarioID, domainElementTypeID, selectionSetID, timeStepIndex);
			}
			else if (domainElementTypeID == 0 && selectionSetID > 0 && elementID == 0)
			{
				return ReportDefinitionSectionFactory.NewSection(node.Name, scenarioID, selectionSetID, timeStepIndex);
			}
			else
			{
				return ReportDefinitionSectionFactory.NewSection(node.Name, scenarioID);
			}
		}

		/// <summary>
		/// Builds a flex table for the scenario's selection set, or for the element's own set when
		/// "overrideselectionsetid" is true. Without a valid selection set, an error is logged and
		/// no table is produced.
		/// </summary>
		private IList<IReportDefinitionSection> ReadFlexTable(XmlNode node, int scenarioID, int scenarioSelectionSetID)
		{
			XmlElement element = node as XmlElement;

			string label = element.Attributes["label"].Value;

			FlexTableType type = FlexTableType.Project;
			if (element.HasAttribute("flextabletype"))
			{
				try
				{
					// An unrecognised table type silently falls back to Project. Parsing ignores
					// case.
					type = (FlexTableType)Enum.Parse(typeof(FlexTableType), element.Attributes["flextabletype"].Value, true);
				}
				catch
				{
					type = FlexTableType.Project;
				}
			}

			string path = string.Empty;
			if (element.HasAttribute("path"))
			{
				path = element.Attributes["path"].Value;
			}

			// bool.Parse accepts only "true" or "false", ignoring case. Any other text throws.
			bool overrideSelectionSetID = false;
			if (element.HasAttribute("overrideselectionsetid"))
			{
				overrideSelectionSetID = bool.Parse(element.Attributes["overrideselectionsetid"].Value);
			}
			int selectionSetID = scenarioSelectionSetID;
			// The element's "selectionsetid" is read only when override is on. Otherwise it is
			// ignored and the scenario's set is used.
			if (overrideSelectionSetID && element.HasAttribute("selectionsetid"))
			{
				selectionSetID = int.Parse(element.Attributes["selectionsetid"].Value);
			}

			int timeStepIndex = 0;
			if (element.HasAttribute("times"))
			{
				// Parsed with the Clamp strategy. Only a failed parse is logged, and it falls back
				// to time step 0.
				if (!StringLibrary.TryGetInteger(element.Attributes["times"].Value, StringLibrary.TryGetIntegerStrategy.Clamp, out timeStepIndex))
				{
					LogError(TextManager.Current["hr_UnableToReadTimeStepForFlexTable", label]);
					timeStepIndex = 0;
				}
			}

			IDomainDataSet currentDataSet = DomainProject.DomainDataSet;
			// The error message depends on whether the id came from the element (override) and
			// whether a path was given. For example, a scenario whose set was reset to 0, with no
			// override and no path, logs hr_InvalidSelectionSetIDForFlexTable and produces no
			// table.
			if (selectionSetID <= 0 || (selectionSetID > 0 && currentDataSet.Exists(selectionSetID) == false))
			{
				if (!overrideSelectionSetID)
				{
					if (path != string.Empty)
					{
						LogError(TextManager.Current["hr_InvalidSelectionSetIDForFlexTableWithPath", selectionSetID.ToString(), label, path]);
					}
					else
					{
						LogError(TextManager.Current["hr_InvalidSelectionSetIDForFlexTable", selectionSetID.ToString(), label]);
					}
				}
				else if (path != string.Empty)
				{
					LogError(TextManager.Current["hr_InvalidSelectionSetIDForFlexTableWithPath_Override", selectionSetID.ToString(), label, path]);
				}
				else
				{
					LogError(TextManager.Current["hr_InvalidSelectionSetIDForFlexTable_Override", selectionSetID.ToString(), label]);
				}

				return new List<IReportDefinitionSection>();
			}
			else if (selectionSetID > 0 && currentDataSet.Exists(selectionSetID) &&
				currentDataSet.ModelingElementType(selectionSetID) != ModelingElementType.SelectionSet)
			{
				if (path != string.Empty)
				{
					LogError(TextManager.Current["hr_InvalidSelectionSetIDForFlexTableWithPath", selectionSetID.ToString(), label, path]);
				}
				else
				{
					LogError(TextManager.Current["hr_InvalidSelectionSetIDForFlexTable", selectionSetID.ToString(), label]);
				}

				return new List<IReportDefinitionSection>();
			}

			return ReportDefinitionSectionFactory.NewFlexTableSections(label, path, scenarioID, selectionSetID, timeStepIndex, type);
		}

		/// <summary>
		/// Wraps the message in an Exception so it goes into the same ErrorLogger as caught
		/// exceptions. Each call adds to the error count that decides whether Notepad opens after
		/// loading.
		/// </summary>
		private void LogError(string description)
		{
			ErrorLogger.Instance.LogError(new Exception(description));
		}

		/// <summary>
		/// Set only by the constructor. It provides the data set used for scenario and
		/// selection-set checks and the header options used for the title check.
		/// </summary>
		private IDomainProject DomainProject { get; set; }
		private string ReportDefinitionXMLFileName { get; set; }

		private IReportDefinitionSectionFactory ReportDefinitionSectionFactory { get; set; }
		private bool EnableNotepadErrorLog { get; set; }

		/// <summary>
		/// Stays null until ReportSections is first read, then holds the sections in document
		/// order.
		/// </summary>
		private IList<IReportDefinitionSection> m_reportSections;
	}
}
