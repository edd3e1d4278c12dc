/*
 * Serves hydrology and hydraulics results from per-scenario solver output files to the domain data
 * set's result queries. Open readers live in a lazily created dictionary keyed by id. Most read
 * methods open the scenario's file on demand, but only after a throwaway reader proves it opens
 * and ends with the expected footer marker; they then pull one section, such as time steps,
 * calculation messages or report builder sections. Report sections from several scenarios are
 * merged, sorted, de-duplicated and prefixed with page setup sections before being written into a
 * collection table, and node executive summaries are merged across scenarios and re-sorted the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Common;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydraulics.Channels;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.Rational;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.Rational.Modified;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Links;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
	/// <summary>
	/// Result connection for the hydrology and hydraulics engine: manages one file reader per id,
	/// maps result record type names to data brokers, and builds report builder and network summary
	/// collections.
	/// </summary>
	public class HHResultDataConnection : ResultDataConnectionBase, IHHResultDataConnection, IResultDataConnection, IDisposable
	{
		/// <summary>
		/// Extension handed to the output filename library, both for a single scenario's file and
		/// for the search template used when listing result files.
		/// </summary>
		private const string HYDROLOGY_HYDRAULICS_RESULT_EXTENSION = "out";

		/// <summary>
		/// Open readers keyed by the id given to Open: the scenario id for the one-argument
		/// overload, the element id for the two-argument one. Always reach it through Readers so it
		/// is created on first use.
		/// </summary>
		private Dictionary<int, IHHResultsFileReader> m_readers;

		public int OutletStructureTailwaterIndex { get; set; }

		public bool UseOutletStructureRow { get; set; }

		public int OutletStructureRow { get; set; }

		public HHResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
			 : base(domainDataSet, numericalEngine)
		{
		}

		/// <summary>
		/// Lazily opens the scenario's result file, then reads its report builder section and
		/// passes it through FilterSections. Returns an empty list when the file is missing or
		/// invalid, or when the reader has no report builder section.
		/// </summary>
		public IList<IReportBuilderSection> GetReportBuilderSections(int scenarioID, IReportFilterSectionManager reportFilter)
		{
			if (!IsActive(scenarioID))
			{
				Open(scenarioID);
			}

			string resultFilename = ResultFilename(scenarioID, scenarioID);
			// Open leaves no reader behind when the file fails validation, so this can still be
			// null after the call above.
			IHHResultsFileReader resultsReader = OutputReader(scenarioID);
			if (resultsReader != null)
			{
				IReportBuilderFileSectionReader sectionReader =
					resultsReader.GetSectionOfType(OutputSectionType.ReportBuilder) as IReportBuilderFileSectionReader;
				if (sectionReader != null)
				{
					return FilterSections(sectionReader.ReadReportBuilderSections(), reportFilter);
				}
			}

			return new List<IReportBuilderSection>();
		}

		/// <summary>
		/// Builds the section list for one or more scenarios. With several scenarios their sections
		/// are concatenated in scenario order, sorted, and de-duplicated; with one scenario only
		/// the grand summary step runs. An empty id collection yields just the page setup sections
		/// allowed by the filter.
		/// </summary>
		public IList<IReportBuilderSection> MergeReportBuilderSections(HmIDCollection scenarioIds, IReportFilterSectionManager reportFilter)
		{
			IList<IReportBuilderSection> mergedOutputSections = new List<IReportBuilderSection>();

			if (scenarioIds.Count > 1)
			{
				//process the report sections for each scenario
				for (int i = 0; i < scenarioIds.Count; i++)
				{
					// The list is created as a List above, so the cast for AddRange and Sort
					// always succeeds on this path.
					IList<IReportBuilderSection> sections = GetReportBuilderSections(scenarioIds[i], reportFilter);
					((List<IReportBuilderSection>)mergedOutputSections).AddRange(sections);
				}

				// sort all the sections to make asserting their location in the document easier
				((List<IReportBuilderSection>)mergedOutputSections).Sort();

				//add mod rat grand summary sections at the top
				ProcessDuplicateModRatGrandSummaries(scenarioIds, mergedOutputSections);

				//remove duplicate RD/UH Equations sections
				if (scenarioIds.Count > 1)
				{
					// Both form names go through the same steps: FindFormType locates the first
					// match in the RunoffHydrographs section, and RemoveDuplicateForms drops later
					// copies that sit within the next scenarioCount − 1 positions, relying on the
					// sort having placed them next to each other.
					string targetFormName = "FRMHYDSCSEQU";
					SectionNumberType formSectionType = SectionNumberType.RunoffHydrographs;
					int formLocation = FindFormType(mergedOutputSections, targetFormName, formSectionType);

					if (formLocation > -1)
					{
						RemoveDuplicateForms(mergedOutputSections, formLocation, scenarioIds.Count, targetFormName, formSectionType);
					}


					targetFormName = "FRMHYDSBHEQU";
					formLocation = FindFormType(mergedOutputSections, targetFormName, formSectionType);

					if (formLocation > -1)
					{
						RemoveDuplicateForms(mergedOutputSections, formLocation, scenarioIds.Count, targetFormName, formSectionType);
					}
				}

			}
			else if (scenarioIds.Count == 1)
			{
				// A single scenario skips the sort and the form de-duplication, so its sections
				// stay in file order apart from the grand summaries moved to the top.
				mergedOutputSections = GetReportBuilderSections(scenarioIds[0], reportFilter);
				//add mod rat grand summary sections at the top
				ProcessDuplicateModRatGrandSummaries(scenarioIds, mergedOutputSections);
			}


			// A null filter counts as every section being switched on, so both page setup sections
			// are added.
			IDataHeader rowysHeader = null;



			// don't add input page header if the page filter indicates they are not to be shown.
			if (reportFilter == null || (reportFilter != null && reportFilter.IsSectionOn(SectionNumberType.REPORT_PAGE_SETUP)))
			{
				rowysHeader = new DataHeader(DataType.HMI_INPUT_PAGE, 0, 0, 0, 0);
				// Inserted at index 0 first; the output page section below is then also inserted
				// at 0, so the final order is output page setup, input page setup, then the merged
				// sections.
				mergedOutputSections.Insert(0,
					new ReportBuilderSection(0, SectionNumberType.REPORT_PAGE_SETUP, 0, rowysHeader, string.Empty, DomainDataSet));
			}

			// don't add output page header if not checked
			if (reportFilter == null || (reportFilter != null && reportFilter.IsSectionOn(SectionNumberType.OUTPUT_PAGE_SETUP)))
			{
				rowysHeader = new DataHeader(DataType.HMI_OUTPUT_PAGE, 0, 0, 0, 0);
				mergedOutputSections.Insert(0,
					new ReportBuilderSection(0, SectionNumberType.OUTPUT_PAGE_SETUP, 0, rowysHeader, string.Empty, DomainDataSet));
			}

			return mergedOutputSections;
		}

		/// <summary>
		/// Writes one table row per section into a new, empty ReportBuilderCollection storage
		/// obtained from the network summary broker. The reportFilter argument is not read here;
		/// filtering has already happened when the sections were fetched. An empty list returns the
		/// empty storage.
		/// </summary>
		public ICollectionFieldListManager GenerateReportBuilderCollection(IList<IReportBuilderSection> sections, IReportFilterSectionManager reportFilter)
		{
			IResultFieldType rbCollectionFieldType = (IResultFieldType)DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("ReportBuilderCollection");
			NetworkSummaryResultsRecordDataBroker dataBroker = new NetworkSummaryResultsRecordDataBroker(this);
			DataTable table;
			// NewEmptyCFLM hands back the storage together with the DataTable that the rows below
			// are added to; the storage object is what gets returned.
			ICollectionFieldListManager rbCollectionStorage = dataBroker.NewEmptyCFLM(rbCollectionFieldType, CollectionFieldListManagerBase.NullFilterID, out table);

			if (sections.Count == 0)
			{
				return rbCollectionStorage;
			}

			DataColumn sectionTypeColumn = table.Columns["SectionType"];
			DataColumn headerHashCodeColumn = table.Columns["ReportBuilderCollection_ID"];
			DataColumn parentIdColumn = table.Columns["ReportBuilderCollection_ParentID"];
			DataColumn formTypeDataColumn = table.Columns["ReportBuilderCollection_Subsection"];
			DataColumn scenarioIdDataColumn = table.Columns["ReportBuilderCollection_ScenarioID"];
			DataColumn returnEventDataColumn = table.Columns["ReportBuilderCollection_ReturnEvent"];
			DataColumn nodeDirectionDataColumn = table.Columns["NodeDirection"];
			DataColumn includeGraphDataColumn = table.Columns["ReportBuilderCollection_HasGraph"];


			// BeginLoadData suspends notifications, index maintenance and constraints during the
			// bulk add; the finally block restores them even if filling a row throws.
			table.BeginLoadData();
			try
			{
				for (int i = 0; i < sections.Count; i++)
				{
					IReportBuilderSection reportBuilderSection = sections[i];

					DataRow row = table.NewRow();
					row[sectionTypeColumn] = (int)reportBuilderSection.Section;
					row[headerHashCodeColumn] = reportBuilderSection.Header.ID;
					// Form names are stored upper-cased with the invariant culture and trimmed,
					// the same normalisation FilterSections and FindFormType use for comparisons.
					row[formTypeDataColumn] = reportBuilderSection.Header.FormType.ToString().ToUpperInvariant().Trim();
					// Sections with a header ID of zero or less, such as the page setup sections
					// built with ID 0, are stored with scenario id 0 rather than their own
					// scenario.
					row[scenarioIdDataColumn] = reportBuilderSection.Header.ID > 0 ? reportBuilderSection.ScenarioId : 0;
					// The storm frequency text becomes the return event number; NaN is passed as
					// the fallback, so for example a blank frequency is stored as NaN instead of
					// failing.
					row[returnEventDataColumn] = StringLibrary.ParseDoubleAny(reportBuilderSection.StormFrequency.Trim(), double.NaN);
					// A header without a positive owner is its own parent, making it a top-level
					// entry; otherwise the owner's ID links the row under its parent.
					row[parentIdColumn] = reportBuilderSection.Header.OwnerID > 0 ? reportBuilderSection.Header.OwnerID : reportBuilderSection.Header.ID;
					row[nodeDirectionDataColumn] = (int)reportBuilderSection.NodeDirection;
					row[includeGraphDataColumn] = reportBuilderSection.IncludeGraph;

					table.Rows.Add(row);
				}
			}
			finally
			{
				table.EndLoadData();
			}

			return rbCollectionStorage;
		}

		/// <summary>
		/// One scenario returns that scenario's stored NodeExecutiveSummary collection directly;
		/// several scenarios are copied into one collection and then re-sorted; an empty id
		/// collection returns null.
		/// </summary>
		public ICollectionFieldListManager GenerateMasterNetworkSummaryCollection(
			 HmIDCollection scenarioIDs,
			 IReportFilterSectionManager reportFilter)
		{
			if (scenarioIDs.Count == 1)
			{
				IResultNonTimeVariantField nonTimeResultField = DomainDataSet.ScenarioManager.ResultField(
					"NodeExecutiveSummary", "PondPackNumericalEngine") as IResultNonTimeVariantField;

				return (ICollectionFieldListManager)nonTimeResultField.GetValue(scenarioIDs[0], scenarioIDs[0]);
			}
			else if (scenarioIDs.Count > 1)
			{
				return SortMergedCollection(GetMergedCollection(scenarioIDs));
			}

			return null;
		}

		/// <summary>
		/// Builds the result file path for the given scenario and element through the output
		/// filename library, using the "out" extension.
		/// </summary>
		public virtual string ResultFilename(int scenarioId, int elementId)
		{
			return OutputFilenameLibrary.ResultFileName(DomainDataSet, scenarioId, elementId, HYDROLOGY_HYDRAULICS_RESULT_EXTENSION);
		}

		/// <summary>
		/// A connection is active for an id exactly when a reader is registered under that id; no
		/// file access happens here.
		/// </summary>
		public override bool IsActive(int scenarioID)
		{
			return OutputReader(scenarioID) != null;
		}

		/// <summary>
		/// A registered reader counts as results without touching the disk; otherwise the
		/// scenario's file must exist, open and carry the expected footer.
		/// </summary>
		public override bool HasResults(int scenarioID)
		{
			if (!Readers.ContainsKey(scenarioID))
			{
				string resultFilename = ResultFilename(scenarioID, scenarioID);
				return ValidResultFileExists(resultFilename);
			}

			return true;
		}

		/// <summary>
		/// Callers must check IsActive first, because opening an id that already has a reader
		/// throws. When the file fails validation nothing is registered and no error is raised, so
		/// IsActive stays false.
		/// </summary>
		public override void Open(int scenarioID)
		{
			if (IsActive(scenarioID))
			{
				throw new FileLoadException("This connection is already active!  Use IsActive to check before calling Open.");
			}

			string resultFilename = ResultFilename(scenarioID, scenarioID);
			if (ValidResultFileExists(resultFilename))
			{
				// Validation above opened and closed its own reader; this second reader stays open
				// in the dictionary until Close or Deactivate.
				IHHResultsFileReader resultsReader = new HHResultsFileReader(resultFilename, DomainDataSet);
				resultsReader.Open();
				Readers.Add(scenarioID, resultsReader);
			}
		}

		/// <summary>
		/// The file path is built from both ids and the reader is stored under the element id,
		/// while the already-active check uses the scenario id. Dictionary.Add throws if a reader
		/// is already registered under that element id.
		/// </summary>
		public void Open(int elementID, int scenarioID)
		{
			if (IsActive(scenarioID))
			{
				throw new FileLoadException("This connection is already active!  Use IsActive to check before calling Open.");
			}

			string resultFilename = ResultFilename(scenarioID, elementID);
			if (ValidResultFileExists(resultFilename))
			{
				IHHResultsFileReader resultsReader = new HHResultsFileReader(resultFilename, DomainDataSet);
				resultsReader.Open();
				Readers.Add(elementID, resultsReader);
			}
		}

		/// <summary>
		/// Returns false for a null or empty name, a missing file, a reader that will not open, a
		/// footer marker different from the fixed constant, or any exception along the way.
		/// </summary>
		private bool ValidResultFileExists(string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				return false;
			}

			if (!File.Exists(filename))
			{
				return false;
			}

			HHResultsFileReader fileReader = null;
			try
			{
				// Constructing or opening the reader can throw on a malformed file; the catch
				// below turns that into false.
				fileReader = new HHResultsFileReader(filename, DomainDataSet);
				//open it just to verify that the result file is not malformed
				if (!fileReader.Open())
				{
					return false;
				}

				//checking for results footer
				if (fileReader.FooterSection.GetMagicNumber() != 12282012)
				{
					// A file whose footer marker differs from the fixed constant is treated as
					// having no results.
					return false;
				}

			}
			catch
			{
				// Every exception is reduced to false, so callers only ever see a missing-results
				// outcome.
				return false;
			}
			finally
			{
				// The temporary reader is closed in every path once it has been constructed, so
				// validation never leaves the file open.
				if (fileReader != null)
				{
					fileReader.Close();
				}
			}

			return true;
		}

		/// <summary>
		/// Closes and unregisters the reader for the id, after which IsActive returns false and
		/// Open may be called again; an id with no reader is ignored.
		/// </summary>
		public override void Close(int scenarioID)
		{
			if (OutputReader(scenarioID) != null)
			{
				IHHResultsFileReader resultsReader = Readers[scenarioID];
				if (resultsReader != null)
				{
					resultsReader.Close();
					Readers.Remove(scenarioID);
				}
			}
		}

		/// <summary>
		/// Closes the scenario's reader and deletes its result file so later HasResults calls
		/// return false. Any exception from closing or deleting is swallowed, so this method never
		/// throws.
		/// </summary>
		public override void Deactivate(int scenarioID)
		{
			try
			{
				Close(scenarioID);

				string filename = ResultFilename(scenarioID, scenarioID);
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lists the result files that exist on disk for every connection id, built from the given
		/// database path. Each name appears once in the returned array.
		/// </summary>
		public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
		{
			HmIDCollection connectionIds = ResultConnectionIDs();
			IDictionary<string, bool> filePathAndNames = new Dictionary<string, bool>();
			for (int i = 0; i < connectionIds.Count; i++)
			{
				int id = connectionIds[i];

				// The resulting file name is used as a search pattern by Directory.GetFiles,
				// matched within the directory taken from the same path.
				string filenameTemplate = OutputFilenameLibrary.GetFilename(
					 databasePathAndFileName, OutputFilenameLibrary.GetConnectionType(DomainDataSet), DomainDataSet.Id, id, HYDROLOGY_HYDRAULICS_RESULT_EXTENSION, true);
				// Directory.GetFiles throws when that directory does not exist, and the exception
				// is not caught here.
				foreach (string filename in Directory.GetFiles(Path.GetDirectoryName(filenameTemplate), Path.GetFileName(filenameTemplate)))
				{
					// The dictionary serves only as a set of names; different ids can produce
					// templates that match the same file.
					if (!filePathAndNames.ContainsKey(filename))
					{
						filePathAndNames[filename] = true;
					}
				}
			}

			// The keys are copied in the dictionary's enumeration order, which Dictionary does not
			// define, so callers should not rely on the order of the array.
			string[] pathAndFileArray = new string[filePathAndNames.Count];
			IEnumerator<KeyValuePair<string, bool>> iter = filePathAndNames.GetEnumerator();
			int index = 0;
			while (iter.MoveNext())
			{
				pathAndFileArray[index] = iter.Current.Key;
				index++;
			}

			return pathAndFileArray;
		}

		/// <summary>
		/// Returns the time steps, in seconds, from the time-variant header section, opening the
		/// scenario's file on demand. An empty array comes back when there is no valid file or no
		/// such section.
		/// </summary>
		public override double[] TimeStepsInSeconds(int scenarioID)
		{
			if (!IsActive(scenarioID))
			{
				Open(scenarioID);
			}

			IHHResultsFileReader resultsReader = OutputReader(scenarioID);
			double[] array = new double[0];
			if (resultsReader != null)
			{
				ITimeVariantHeaderFileSectionReader headerReader =
					resultsReader.GetSectionOfType(OutputSectionType.TimeVariantHeader) as ITimeVariantHeaderFileSectionReader;
				if (headerReader != null)
				{
					double[] timeSteps = headerReader.Header.TimeStepsInSeconds;
					array = new double[timeSteps.Length];
					// The values are copied into a new array, so changes made by a caller do not
					// reach the header held by the reader.
					Array.Copy(timeSteps, array, timeSteps.Length);
				}
			}

			return array;
		}

		/// <summary>
		/// Looks up a registered reader by id and returns null when there is none; several public
		/// methods rely on that null instead of an exception.
		/// </summary>
		public IHHResultsFileReader OutputReader(int id)
		{
			if (Readers.ContainsKey(id))
			{
				return Readers[id];
			}

			return null;
		}

		/// <summary>
		/// Starts from the base connection ids and appends the ids of every support element and
		/// every domain element reported by the data set type, so the id count grows with the
		/// model's element count.
		/// </summary>
		public override HmIDCollection ResultConnectionIDs()
		{
			HmIDCollection connectionIDs = base.ResultConnectionIDs();

			SupportElementTypeCollection supportElementTypes = base.DomainDataSet.DomainDataSetType().SupportElementTypes();
			for (int i = 0; i < supportElementTypes.Count; i++)
			{
				ISupportElementManager elementManager = base.DomainDataSet.SupportElementManager(supportElementTypes[i].Id);
				HmIDCollection supportIDCollection = elementManager.ElementIDs();
				connectionIDs.AddRange(supportIDCollection);
			}

			DomainElementTypeCollection domainElementTypes = base.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
			for (int i = 0; i < domainElementTypes.Count; i++)
			{
				IDomainElementManager elementManager = base.DomainDataSet.DomainElementManager(domainElementTypes[i].Id);
				HmIDCollection domainIDCollection = elementManager.ElementIDs();
				connectionIDs.AddRange(domainIDCollection);
			}

			return connectionIDs;
		}

		/// <summary>
		/// Reports a flow direction for one element at one time step. Only conduit elements and
		/// element type 500 are evaluated from the discharge result; every other element type
		/// returns NoFlow.
		/// </summary>
		public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
		{
			LandaVioion dir = LandaVioion.NoFlow;
			DomainElementType domainElementType = (DomainElementType)base.DomainDataSet.DomainElementTypeID(elementID);
			if (domainElementType == DomainElementType.ConduitElementManager || (int)domainElementType == 500) //Stand Alone Pipe
			{
				IResultTimeVariantField resultDischarge =
					 base.DomainDataSet.FieldManager.ResultField("StandardLinkResults_StandardLinkDischarge", "PondPackNumericalEngine", "StandardLinkResults") as
						  IResultTimeVariantField;
				// The unboxing cast assumes the field returns a double; a result field of another
				// type would throw here.
				double discharge = (double)resultDischarge.GetValue(elementID, scenarioID, timeStep);
				// Rounding to six decimals makes tiny values count as zero: a discharge of
				// -0.0000004 rounds to -0.0, which is neither below nor above 0.0, so the element
				// reports NoFlow.
				discharge = System.Math.Round(discharge, 6);
				// Math.Round keeps NaN as NaN, so a missing discharge is still caught here and
				// treated as no flow.
				if (double.IsNaN(discharge))
				{
					dir = LandaVioion.NoFlow;
				}
				else if (discharge < 0.0)
				{
					dir = LandaVioion.Negative;
				}
				else if (discharge > 0.0)
				{
					dir = LandaVioion.Positive;
				}
				else
				{
					dir = LandaVioion.NoFlow;
				}
			}

			return dir;
		}

		/// <summary>
		/// Collects every calculation message for the scenario, opening its file on demand. Fatal
		/// errors come first, then warnings, then info messages; each group keeps the reader's
		/// order. An empty array is returned when there is no valid file or message section.
		/// </summary>
		public override IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
		{
			if (!IsActive(scenarioID))
			{
				Open(scenarioID);
			}

			IHHResultsFileReader resultsReader = OutputReader(scenarioID);
			List<IUserNotification> userMessages = new List<IUserNotification>();
			if (resultsReader != null)
			{
				ICalculationMessagesFileSectionReader userMsgReader =
					 resultsReader.GetSectionOfType(OutputSectionType.CalculationMessages) as ICalculationMessagesFileSectionReader;
				if (userMsgReader != null)
				{
					List<ICalculationUserNotification> filteredUserMessages = new List<ICalculationUserNotification>();

					// The casts require the message reader to return List instances; any other
					// IList implementation would raise InvalidCastException.
					List<ICalculationUserNotification> userFatalErrors = (List<ICalculationUserNotification>)userMsgReader.ReadFatalErrorMessages();
					// The file can hold messages for other scenarios, so each group is filtered by
					// scenario id.
					filteredUserMessages.AddRange(userFatalErrors.FindAll(u => u.ScenarioId == scenarioID));

					List<ICalculationUserNotification> userWarnings = (List<ICalculationUserNotification>)userMsgReader.ReadWarningMessages();
					filteredUserMessages.AddRange(userWarnings.FindAll(u => u.ScenarioId == scenarioID));

					List<ICalculationUserNotification> userInfos = (List<ICalculationUserNotification>)userMsgReader.ReadInfoMessages();
					filteredUserMessages.AddRange(userInfos.FindAll(u => u.ScenarioId == scenarioID));

					// The copy widens the calculation notifications to the base notification type
					// for the returned array.
					for (int i = 0; i < filteredUserMessages.Count; ++i)
					{
						userMessages.Add(filteredUserMessages[i]);
					}
				}
			}

			return userMessages.ToArray();
		}

		/// <summary>
		/// Same flow as the run summary, but a message must match the scenario, the element and the
		/// time step index, so scenario-wide or element-less messages are not returned for a given
		/// element.
		/// </summary>
		public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
		{
			if (!IsActive(scenarioID))
			{
				Open(scenarioID);
			}

			IHHResultsFileReader resultsReader = OutputReader(scenarioID);
			List<IUserNotification> userMessages = new List<IUserNotification>();
			if (resultsReader != null)
			{
				ICalculationMessagesFileSectionReader userMsgReader =
					 resultsReader.GetSectionOfType(OutputSectionType.CalculationMessages) as ICalculationMessagesFileSectionReader;
				if (userMsgReader != null)
				{
					List<ICalculationUserNotification> filteredUserMessages = new List<ICalculationUserNotification>();

					List<ICalculationUserNotification> userFatalErrors = (List<ICalculationUserNotification>)userMsgReader.ReadFatalErrorMessages();
					// All three ids must match exactly; a message stored with a different time
					// step index for the same element is left out.
					filteredUserMessages.AddRange(userFatalErrors.FindAll(u => u.ScenarioId == scenarioID && u.ElementId == elementID && u.TimeStepIndex == timeStepIndex));

					List<ICalculationUserNotification> userWarnings = (List<ICalculationUserNotification>)userMsgReader.ReadWarningMessages();
					filteredUserMessages.AddRange(userWarnings.FindAll(u => u.ScenarioId == scenarioID && u.ElementId == elementID && u.TimeStepIndex == timeStepIndex));

					List<ICalculationUserNotification> userInfos = (List<ICalculationUserNotification>)userMsgReader.ReadInfoMessages();
					filteredUserMessages.AddRange(userInfos.FindAll(u => u.ScenarioId == scenarioID && u.ElementId == elementID && u.TimeStepIndex == timeStepIndex));

					for (int i = 0; i < filteredUserMessages.Count; ++i)
					{
						userMessages.Add(filteredUserMessages[i]);
					}
				}
			}

			return userMessages.ToArray();
		}

		/// <summary>
		/// Same flow again, matching scenario and time step while ignoring the element, so messages
		/// from all elements at that step are returned.
		/// </summary>
		public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
		{
			if (!IsActive(scenarioID))
			{
				Open(scenarioID);
			}

			IHHResultsFileReader resultsReader = OutputReader(scenarioID);
			List<IUserNotification> userMessages = new List<IUserNotification>();
			if (resultsReader != null)
			{
				ICalculationMessagesFileSectionReader userMsgReader =
					 resultsReader.GetSectionOfType(OutputSectionType.CalculationMessages) as ICalculationMessagesFileSectionReader;
				if (userMsgReader != null)
				{
					List<ICalculationUserNotification> filteredUserMessages = new List<ICalculationUserNotification>();

					List<ICalculationUserNotification> userFatalErrors = (List<ICalculationUserNotification>)userMsgReader.ReadFatalErrorMessages();
					// The element id is deliberately not compared, which gathers messages from
					// every element at this step.
					filteredUserMessages.AddRange(userFatalErrors.FindAll(u => u.ScenarioId == scenarioID && u.TimeStepIndex == timeStepIndex));

					List<ICalculationUserNotification> userWarnings = (List<ICalculationUserNotification>)userMsgReader.ReadWarningMessages();
					filteredUserMessages.AddRange(userWarnings.FindAll(u => u.ScenarioId == scenarioID && u.TimeStepIndex == timeStepIndex));

					List<ICalculationUserNotification> userInfos = (List<ICalculationUserNotification>)userMsgReader.ReadInfoMessages();
					filteredUserMessages.AddRange(userInfos.FindAll(u => u.ScenarioId == scenarioID && u.TimeStepIndex == timeStepIndex));

					for (int i = 0; i < filteredUserMessages.Count; ++i)
					{
						userMessages.Add(filteredUserMessages[i]);
					}
				}
			}

			return userMessages.ToArray();
		}

		/// <summary>
		/// Maps a result record type name to a new broker bound to this connection; each call
		/// creates a fresh broker instance.
		/// </summary>
		protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
		{
			IResultRecordDataBroker dataBroker = null;

			switch (resultRecordTypeName)
			{
				case "FirstFlushResults":
					dataBroker = new FirstFlushResultRecordDataBroker(this);
					break;
				case "RationalMethodQPeakResults":
					dataBroker = new RationalMethodQPeakResultRecordDataBroker(this);
					break;
				case "SCSCNVolumeResults":
					dataBroker = new ScsCnVolumeResultRecordDataBroker(this);
					break;
				case "SCSCNResults":
					dataBroker = new ScsCnResultRecordDataBroker(this);
					break;
				case "ChannelCatalogResults":
					dataBroker = new ChannelCatalogResultsRecordDataBroker(this);
					break;
				case "VolumeResults":
					dataBroker = new VolumeResultsRecordDataBroker(this);
					break;
				case "HydrographResults":
					dataBroker = new HydrographResultsRecordDataBroker(this);
					break;
				case "StandardLinkResults":
					dataBroker = new StandardLinkResultsRecordDataBroker(this);
					break;
				case "OutfallResults":
					dataBroker = new OutfallResultsRecordDataBroker(this);
					break;
				case "ModifiedPulsResults":
					dataBroker = new ModifiedPulsResultsRecordDataBroker(this);
					break;
				case "ChannelRoutingResults":
					dataBroker = new ChannelRoutingResultsRecordDataBroker(this);
					break;
				case "ChannelMassBalanceResults":
					dataBroker = new ChannelMassBalanceResultsRecordDataBroker(this);
					break;
				case "InfiltrationResults":
					dataBroker = new InfiltrationResultsRecordDataBroker(this);
					break;
				case "RoutingResults":
					dataBroker = new RoutingResultsRecordDataBroker(this);
					break;
				case "StorageNodeResults":
					dataBroker = new StorageNodeResultsRecordDataBroker(this);
					break;
				case "StandardNodeResults":
					dataBroker = new StandardNodeResultsRecordDataBroker(this);
					break;
				case "LevelPoolRoutingResults":
					dataBroker = new LevelPoolRoutingResultsRecordDataBroker(this);
					break;
				case "LevelPoolMassBalanceResults":
					dataBroker = new LevelPoolMassBalanceResultsRecordDataBroker(this);
					break;
				case "StandardInflowNodeResults":
					dataBroker = new StandardInflowNodeResultsRecordDataBroker(this);
					break;
				case "UnitHydrographCalculationResults":
					dataBroker = new UnitHydrographCalculationResultsRecordDataBroker(this);
					break;
				case "SCSUnitHydrographCalculationResults":
					dataBroker = new SCSUnitHydrographCalculationResultsRecordDataBroker(this);
					break;
				case "RationalMethodResults":
					dataBroker = new RationalMethodResultsRecordDataBroker(this);
					break;
				case "ModifiedRationalResults":
					dataBroker = new ModifiedRationalResultsRecordDataBroker(this);
					break;
				case "CompositeOutletStructureResults":
					dataBroker = new CompositeOutletStructureResultsRecordDataBroker(this);
					break;
				case "HmiScenarioResultRecord":
					dataBroker = new NetworkSummaryResultsRecordDataBroker(this);
					break;
				case "MinDrainTimeResults":
					dataBroker = new MinimumDrainTimeResultDataBroker(this);
					break;
				case "TcResults":
					dataBroker = new TcResultsRecordDataBroker(this);
					break;
				case "ICPMInitialConditionResults":
					dataBroker = new ICPMInitialConditionResultsRecordDataBroker(this);
					break;
				case "ICPMMaximumStorageResults":
					dataBroker = new ICPMMaximumStorageResultsRecordDataBroker(this);
					break;
				case "ICPMRoutingResults":
					dataBroker = new ICPMRoutingResultsRecordDataBroker(this);
					break;
				case "ICPMMassBalanceResults":
					dataBroker = new ICPMMassBalanceResultsRecordDataBroker(this);
					break;
				case "NodeAdditionSummaryResults":
					dataBroker = new NodeAdditionSummaryResultsRecordDataBroker(this);
					break;
				case "DetentionTimeResults":
					dataBroker = new DetentionTimeResultsRecordDataBroker(this);
					break;
				case "TR55TabularHydrographResults":
					dataBroker = new TR55TabularHydrographResultRecordDataBroker(this);
					break;
				case "PeakFlowEstimatedStorageResults":
					dataBroker = new PeakFlowEstimatedStorageResultDataBroker(this);
					break;
				case "OverlayHydrographStorageResults":
					dataBroker = new OverlayHydrographStorageResultsDataBroker(this);
					break;
				case "StormEventResults":
					dataBroker = new StormEventResultsRecordDataBroker(this);
					break;
				case "Tr55GraphicalPeakAndStorageResults":
					dataBroker = new Tr55GraphicalPeakAndStorageResultsRecordDataBroker(this);
					break;
				default:
					// An unrecognised name gets a null-object broker that keeps the name, so this
					// method never returns null.
					dataBroker = new HHNullResultRecordDataBroker(this, resultRecordTypeName);
					break;
			}

			return dataBroker;
		}

		/// <summary>
		/// With no filter, the same list is returned unchanged. Otherwise sections whose section
		/// type is switched off are dropped. A section whose form appears as a subsection of its
		/// filter section is kept only when that subsection is checked; forms not listed in the
		/// filter pass through.
		/// </summary>
		private IList<IReportBuilderSection> FilterSections(IList<IReportBuilderSection> sections, IReportFilterSectionManager reportFilter)
		{
			if (reportFilter == null)
			{
				return sections;
			}

			// A new list is built, so the input list itself is not reordered or shortened.
			IList<IReportBuilderSection> filteredSectionList = new List<IReportBuilderSection>(sections.Count);
			for (int i = 0; i < sections.Count; i++)
			{
				IReportBuilderSection section = sections[i];
				//Check to see if the sectionType is turned on
				if (reportFilter.IsSectionOn(section.Section))
				{
					//Check to see if the forms are in the filter
					IReportFilterSection filterSection = (IReportFilterSection)reportFilter.Element((int)section.Section);
					// Form names are normalised to trimmed invariant upper case, matching the
					// names stored for the filter's subsections.
					if (filterSection.HasSubsection(section.Header.FormType.ToString().ToUpperInvariant().Trim()))
					{
						//This is a form, check the filter value
						IReportFilterSection currentFilterSection = (IReportFilterSection)reportFilter.Element((int)section.Section);
						if (currentFilterSection.HasSubsection(section.Header.FormType.ToString().ToUpperInvariant().Trim()))
						{
							IReportFilterSubsection subsection =
								currentFilterSection.Subsection(section.Header.FormType.ToString().ToUpperInvariant().Trim());
							// A checked subsection also decides the graph flag; this writes to the
							// section object itself, so the change is visible to anyone else
							// holding it.
							if (subsection.Checked)
							{
								if (subsection.HasGraphSection)
								{
									section.IncludeGraph = subsection.GraphSection.Checked;
								}
								filteredSectionList.Add(section);
							}
						}
					}
					else
					{
						// Forms the filter does not list are kept whenever their section type is
						// on.
						filteredSectionList.Add(section);
					}
				}
			}
			return filteredSectionList;
		}

		/// <summary>
		/// Moves the modified rational grand summary sections to the top of the report. Only the
		/// part of the list before the first DesignStormsSummary section is scanned.
		/// </summary>
		private void ProcessDuplicateModRatGrandSummaries(HmIDCollection scenarioIds, IList<IReportBuilderSection> masterReportSections)
		{
			IReportBuilderSection m_rat202Section = null;
			IReportBuilderSection m_rat200Section = null;

			HmIDCollection rat202SectionsIndicies = new HmIDCollection();
			// Scanning stops at the first design storms summary, so modified rational sections
			// after it are neither removed nor moved.
			for (int j = 0; j < masterReportSections.Count; j++)
			{
				IReportBuilderSection currentSection = masterReportSections[j];
				if (currentSection.Section == SectionNumberType.DesignStormsSummary)
				{
					break;
				}

				if (currentSection.Section == SectionNumberType.ModifiedRationalNetworkSummary) //modified rational
				{
					// Every modified rational network summary index is recorded for removal, not
					// just the two kinds of section kept below.
					rat202SectionsIndicies.Add(j);

					// If several sections share a form type, the last one scanned wins, so only
					// one section of each kind survives across all scenarios.
					if (currentSection.Header.FormType == DataType.NETGRANDMODRAT)
					{
						m_rat202Section = currentSection;
					}
					else if (currentSection.Header.FormType == DataType.RATMODGRAND
					 || currentSection.Header.FormType == DataType.FRMRATNETMOD)
					{
						// Either of these two form types fills the same slot, again keeping the
						// last one seen.
						m_rat200Section = currentSection;
					}
				}
			}

			//remove all the duplicate mod rat grand summary sections
			if (rat202SectionsIndicies.Count > 0)
			{

				// Indices are removed from highest to lowest so that each removal leaves the lower
				// indices valid; with indices 3, 5 and 7, removing 7 first keeps 3 and 5 pointing
				// at the right sections.
				rat202SectionsIndicies.Sort();
				for (int h = rat202SectionsIndicies.Count - 1; h > -1; --h)
				{
					masterReportSections.RemoveAt(rat202SectionsIndicies[h]);
				}
			}

			//add back the 202 and 200 sections at top of report
			if (m_rat202Section != null)
			{
				// Inserted at 0 first; the other kind of section is then inserted at 0 as well,
				// putting it first and this one second.
				masterReportSections.Insert(0, m_rat202Section);
			}
			if (m_rat200Section != null)
			{
				masterReportSections.Insert(0, m_rat200Section);
			}
		}

		/// <summary>
		/// Returns the index of the first section with the given section type and normalised form
		/// name, or -1 when there is none.
		/// </summary>
		private int FindFormType(IList<IReportBuilderSection> masterReportSections, string formName, SectionNumberType sectionType)
		{
			int locationIndex = -1;
			for (int i = 0; i < masterReportSections.Count; i++)
			{
				IReportBuilderSection currentSection = masterReportSections[i];
				if (currentSection.Section == sectionType)
				{
					if (currentSection.Header.FormType.ToString().ToUpperInvariant().Trim() == formName)
					{
						//found the first spreadsheet form
						locationIndex = i;
						break;
					}
				}
			}

			return locationIndex;
		}

		/// <summary>
		/// Removes repeated copies of one form that follow the first one found. Only positions
		/// locationIndex + 1 through locationIndex + scenarioCount − 1 are examined; for example
		/// with the first match at 10 and three scenarios, positions 12 and 11 are checked and
		/// matching sections there are removed.
		/// </summary>
		private void RemoveDuplicateForms(IList<IReportBuilderSection> masterReportSections, int locationIndex, int scenarioCount, string formName, SectionNumberType sectionType)
		{
			int startindex = locationIndex + 1;
			int endIndex = locationIndex + scenarioCount - 1;  //to takeinto account what the first and last element could be.
			// Clamping to the last index keeps the window inside the list when the first match
			// sits near its end.
			endIndex = Math.Min(endIndex, masterReportSections.Count - 1);

			// The loop walks backwards, so removing an item does not shift the positions still to
			// be checked.
			for (int i = endIndex; i >= startindex; --i)
			{
				IReportBuilderSection currentSection = masterReportSections[i];
				if (currentSection.Section == sectionType)
				{
					if (currentSection.Header.FormType.ToString().ToUpperInvariant().Trim() == formName)
					{
						//if we matched the scen type and form type remove it
						masterReportSections.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Copies the merged node summaries into a new collection ordered by node id, then return
		/// event, then node direction, all ascending, so rows for the same node from different
		/// scenarios end up next to each other.
		/// </summary>
		private ICollectionFieldListManager SortMergedCollection(ICollectionFieldListManager mergedCollection)
		{
			NetworkSummaryResultsRecordDataBroker dataBroker = new NetworkSummaryResultsRecordDataBroker(this);

			DataTable table;
			IResultFieldType fieldType = (IResultFieldType)DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("NodeExecutiveSummary");
			// A fresh empty NodeExecutiveSummary storage is created, and rows are added to its
			// table in sorted order.
			ICollectionFieldListManager collectionStorage = dataBroker.NewEmptyCFLM(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

			DataColumn nodeIdColumn = table.Columns["NodeExecutiveSummary_NodeID"];
			DataColumn nodeIncomingColumn = table.Columns["NodeDirection"];
			DataColumn eventColumn = table.Columns["NodeExecutiveSummary_ReturnEvent"];
			DataColumn hydrographVolumeColumn = table.Columns["NodeExecutiveSummary_HYGVolume"];
			DataColumn peakFlowColumn = table.Columns["NodeExecutiveSummary_PeakFlow"];
			DataColumn peakTimeColumn = table.Columns["NodeExecutiveSummary_PeakTime"];
			DataColumn rendatiaElevationColumn = table.Columns["NodeExecutiveSummary_MaximumWSElevation"];
			DataColumn pondStorageColumn = table.Columns["NodeExecutiveSummary_MaxPondStorage"];
			DataColumn resultTypeColumn = table.Columns["NodeType"];
			DataColumn truncationColumn = table.Columns["NodeTruncation"];
			DataColumn scenarioIdColumn = table.Columns["NodeExecutiveSummary_ScenarioID"];


			IResultNonTimeVariantField nonTimeResultField = DomainDataSet.ScenarioManager.ResultField(
				"NodeExecutiveSummary", "PondPackNumericalEngine") as IResultNonTimeVariantField;
			IField nodeIdField = mergedCollection.Field("NodeExecutiveSummary_NodeID");
			IField incomingField = mergedCollection.Field("NodeDirection");
			IUnitizedField eventField = mergedCollection.Field("NodeExecutiveSummary_ReturnEvent") as IUnitizedField;
			IUnitizedField hydrographVolumeField = mergedCollection.Field("NodeExecutiveSummary_HYGVolume") as IUnitizedField;
			IUnitizedField peakFlowField = mergedCollection.Field("NodeExecutiveSummary_PeakFlow") as IUnitizedField;
			IUnitizedField peakTimeField = mergedCollection.Field("NodeExecutiveSummary_PeakTime") as IUnitizedField;
			IUnitizedField rendatiaElevationField = mergedCollection.Field("NodeExecutiveSummary_MaximumWSElevation") as IUnitizedField;
			IUnitizedField pondStorageField = mergedCollection.Field("NodeExecutiveSummary_MaxPondStorage") as IUnitizedField;
			IField resultTypeNameField = mergedCollection.Field("NodeType");
			IField truncationField = mergedCollection.Field("NodeTruncation");
			IField scenarioIDField = mergedCollection.Field("NodeExecutiveSummary_ScenarioID");

			table.BeginLoadData();
			try
			{
				SortContextCollection sortOrder = new SortContextCollection();
				sortOrder.Add(nodeIdField, SortOrder.Ascending);
				sortOrder.Add(eventField, SortOrder.Ascending);
				sortOrder.Add(incomingField, SortOrder.Ascending);
				// The merged collection is queried for its element ids in sort order with no
				// filter; each id is then used to read the field values for one row.
				HmIDCollection sortedIds = (HmIDCollection)((ISelectableManager)mergedCollection).SelectElementIDs(sortOrder, new FilterContextCollection());
				for (int j = 0; j < sortedIds.Count; j++)
				{
					DataRow row = table.NewRow();
					{
						// Values are read by the sorted element id, not by row position, which is
						// how the new table picks up the sorted order.
						row[nodeIdColumn] = nodeIdField.GetValue(sortedIds[j]);
						row[nodeIncomingColumn] = (int)incomingField.GetValue(sortedIds[j]);
						row[eventColumn] = eventField.GetDoubleValue(sortedIds[j]);
						row[hydrographVolumeColumn] = hydrographVolumeField.GetDoubleValue(sortedIds[j]);
						row[peakFlowColumn] = peakFlowField.GetDoubleValue(sortedIds[j]);
						row[peakTimeColumn] = peakTimeField.GetDoubleValue(sortedIds[j]);
						row[rendatiaElevationColumn] = rendatiaElevationField.GetDoubleValue(sortedIds[j]);
						row[pondStorageColumn] = pondStorageField.GetDoubleValue(sortedIds[j]);
						row[resultTypeColumn] = (int)resultTypeNameField.GetValue(sortedIds[j]);
						row[truncationColumn] = (int)truncationField.GetValue(sortedIds[j]);
						row[scenarioIdColumn] = (int)scenarioIDField.GetValue(sortedIds[j]);

						table.Rows.Add(row);
					}
				}
			}
			finally
			{
				table.EndLoadData();
			}

			return collectionStorage;
		}

		/// <summary>
		/// Copies the NodeExecutiveSummary rows of each scenario, in scenario order, into one new
		/// collection. Nothing is sorted here; SortMergedCollection does that afterwards.
		/// </summary>
		private ICollectionFieldListManager GetMergedCollection(HmIDCollection scenarioIDs)
		{
			NetworkSummaryResultsRecordDataBroker dataBroker = new NetworkSummaryResultsRecordDataBroker(this);

			DataTable table;
			IResultFieldType fieldType = (IResultFieldType)DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("NodeExecutiveSummary");
			ICollectionFieldListManager collectionStorage = dataBroker.NewEmptyCFLM(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

			DataColumn nodeIdColumn = table.Columns["NodeExecutiveSummary_NodeID"];
			DataColumn nodeIncomingColumn = table.Columns["NodeDirection"];
			DataColumn eventColumn = table.Columns["NodeExecutiveSummary_ReturnEvent"];
			DataColumn hydrographVolumeColumn = table.Columns["NodeExecutiveSummary_HYGVolume"];
			DataColumn peakFlowColumn = table.Columns["NodeExecutiveSummary_PeakFlow"];
			DataColumn peakTimeColumn = table.Columns["NodeExecutiveSummary_PeakTime"];
			DataColumn rendatiaElevationColumn = table.Columns["NodeExecutiveSummary_MaximumWSElevation"];
			DataColumn pondStorageColumn = table.Columns["NodeExecutiveSummary_MaxPondStorage"];
			DataColumn resultTypeColumn = table.Columns["NodeType"];
			DataColumn truncationColumn = table.Columns["NodeTruncation"];
			DataColumn scenarioIdColumn = table.Columns["NodeExecutiveSummary_ScenarioID"];


			IResultNonTimeVariantField nonTimeResultField = DomainDataSet.ScenarioManager.ResultField(
				"NodeExecutiveSummary", "PondPackNumericalEngine") as IResultNonTimeVariantField;
			for (int i = 0; i < scenarioIDs.Count; ++i)
			{
				// Each scenario's stored summary is read with the scenario id given as both
				// arguments, matching the single-scenario path in
				// GenerateMasterNetworkSummaryCollection.
				ICollectionFieldListManager scenarioVolumeData =
					 (ICollectionFieldListManager)nonTimeResultField.GetValue(scenarioIDs[i], scenarioIDs[i]);
				IField nodeIdField = scenarioVolumeData.Field("NodeExecutiveSummary_NodeID");
				IField incomingField = scenarioVolumeData.Field("NodeDirection");
				IUnitizedField eventField = scenarioVolumeData.Field("NodeExecutiveSummary_ReturnEvent") as IUnitizedField;
				IUnitizedField hydrographVolumeField = scenarioVolumeData.Field("NodeExecutiveSummary_HYGVolume") as IUnitizedField;
				IUnitizedField peakFlowField = scenarioVolumeData.Field("NodeExecutiveSummary_PeakFlow") as IUnitizedField;
				IUnitizedField peakTimeField = scenarioVolumeData.Field("NodeExecutiveSummary_PeakTime") as IUnitizedField;
				IUnitizedField rendatiaElevationField = scenarioVolumeData.Field("NodeExecutiveSummary_MaximumWSElevation") as IUnitizedField;
				IUnitizedField pondStorageField = scenarioVolumeData.Field("NodeExecutiveSummary_MaxPondStorage") as IUnitizedField;
				IField resultTypeNameField = scenarioVolumeData.Field("NodeType");
				IField truncationField = scenarioVolumeData.Field("NodeTruncation");
				IField scenarioIDField = scenarioVolumeData.Field("NodeExecutiveSummary_ScenarioID");

				// Bulk loading is suspended and restored once per scenario; the finally block ends
				// it even if copying a row fails.
				table.BeginLoadData();
				try
				{
					for (int j = 0; j < scenarioVolumeData.Count; j++)
					{
						DataRow row = table.NewRow();
						{
							// Rows are read by position 0 to Count − 1 of the scenario's
							// collection, so each of its rows is appended exactly once.
							row[nodeIdColumn] = nodeIdField.GetValue(j);
							row[nodeIncomingColumn] = (int)incomingField.GetValue(j);
							row[eventColumn] = eventField.GetDoubleValue(j);
							row[hydrographVolumeColumn] = hydrographVolumeField.GetDoubleValue(j);
							row[peakFlowColumn] = peakFlowField.GetDoubleValue(j);
							row[peakTimeColumn] = peakTimeField.GetDoubleValue(j);
							row[rendatiaElevationColumn] = rendatiaElevationField.GetDoubleValue(j);
							row[pondStorageColumn] = pondStorageField.GetDoubleValue(j);
							row[resultTypeColumn] = (int)resultTypeNameField.GetValue(j);
							row[truncationColumn] = (int)truncationField.GetValue(j);
							row[scenarioIdColumn] = (int)scenarioIDField.GetValue(j);

							table.Rows.Add(row);
						}
					}
				}
				finally
				{
					table.EndLoadData();
				}
			}

			return collectionStorage;
		}

		/// <summary>
		/// Creates the reader dictionary on first access, so every lookup, Add and Remove works
		/// even before any file has been opened.
		/// </summary>
		private Dictionary<int, IHHResultsFileReader> Readers
		{
			get
			{
				if (m_readers == null)
				{
					m_readers = new Dictionary<int, IHHResultsFileReader>();
				}

				return m_readers;
			}
		}
	}
}
