/*
 * Converts the active scenario's domain network into an engine input text file in two phases.
 * GetNetworkParser runs the network checks, collects notifications in a shared list, builds the
 * parser with a builder from the subclass, and throws if any Error-level notification was
 * recorded. CreateInputFile then writes the file section by section through sub-creators that
 * share the writer, the parser, the input data and the scenario id. GetNetworkParser must run
 * first, because CreateInputFile writes nothing while netParser is null. The progress status must
 * also be created first, because cancel checks and step updates read it without a null check.
 * Dispose releases the input data, the progress form and every sub-creator that was created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

using Syrofen.DWNetworkParserBuilder;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;

using Syrofen.Framework.Manager;

using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

using Syrofen.Garvivik.Validation;
namespace Syrofen.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// Subclasses supply the network builder, the input data, the pump and invert validators, the
	/// load checks, and the cross-section, node, hydrograph, Manning-number and calculation-setting
	/// creators. The remaining section creators are built here.
	/// </summary>
	public abstract class FileCreatorBase : IDisposable
	{
		#region Private, Protected & Public Fields
		#region Fields

		// 1
		private string fileName;
		private ICalculationOptions calcOptions;
		/// <summary>
		/// Filled by the outlet-structure check in GetNetworkParser and null until then. Other code
		/// reads it through OutletStrIdsWithNoActiveLinks.
		/// </summary>
		private ArrayList outletStrIdsWithNoActiveLinks;
		private License m_license;

		//2
		protected int scenarioId;

		// 4
		private int numOfWeirs;
		/// <summary>
		/// The weir and orifice counts are only stored and exposed through NumberOfWeirs and
		/// NumberOfOrifices. Nothing in this class changes them.
		/// </summary>
		private int numOfOrifices;

		//5
		protected StreamWriter sw;
		/// <summary>
		/// The getters below create these private creators on first access. Each one receives the
		/// writer, parser, input data and scenario id current at that moment. Touching one before
		/// CreateInputFile opens sw therefore hands it the state of that earlier moment.
		/// </summary>
		private PumpInputCreator pumpInputCreator;
		private BranchSectionPropertyInputCreator branchSectionPropertyInputCreator;
		protected CrossSectionInputCreatorBase crossSectionInputCreator;
		private GutterInputCreator gutterInputCreator;
		protected HydrographInputCreator hydrographInputCreator;
		private LinkControlStructureInputCreator linkControlStructureInputCreator;
		private OutfallBoundaryConditionInputCreator outfallBoundaryConditionInputCreator;
		protected ManningNumberInputCreatorBase manningNumberInputCreator;
		private BranchRelationInputCreator branchRelationInputCreator;
		protected CalculationSettingInputCreator calculationSettingInputCreator;
		private EQTInputCreator eQTInputCreator;
		protected NodeInputCreatorBase nodeInputCreator;

		//5
		private int numOfNonFreeOutfalls = 0;
		/// <summary>
		/// Starts empty and is handed out by NonFreeOutfalls for other code to fill. Dispose drops
		/// the reference.
		/// </summary>
		private ArrayList nonFreeOutfalls = new ArrayList();
		private IList pumpStations;

		//6
		protected IHFLDNetworkParser netParser = null;
		/// <summary>
		/// Set by GetNetworkParser through the NetworkInput and SupportInput properties and cleared
		/// by Dispose.
		/// </summary>
		protected DomainNetworkElementInput networkinput = null;
		protected SupportElementElementInput supportinput = null;
		private IHydrologyHydraulicsRunner calculatorDrainageMaster = null;
		private IDictionary IdElementMap = null;
		/// <summary>
		/// Built once by GetInputData at the start of GetNetworkParser. The validators, pond
		/// checks, EQT calculation and every sub-creator read it, so it must exist before any of
		/// them runs.
		/// </summary>
		protected InputData inputdata = null;
		/// <summary>
		/// Starts from the constructor argument, but test runs force it off unless the test
		/// permission asks for validation.
		/// </summary>
		private bool validateDetailedData = true;
		/// <summary>
		/// Null until CreateStatusForm or ShowStatus runs. CheckCancel, IncrementTaskStep and
		/// ClearTasks dereference it unguarded, so the status must exist before GetNetworkParser or
		/// CreateInputFile is called.
		/// </summary>
		private IProgressIndicator progressindicator;
		/// <summary>
		/// Wraps the progress indicator. CreateInputFile returns it when the run was not aborted.
		/// </summary>
		private StatusManager statusmanager;

		// 7, user notification
		private IUserNotificationManager managerUserNotifications = null;
		private object objectOwnerWindow = null;
		private IDictionary m_dictionaryNumericFormatterMap = null;
		/// <summary>
		/// The caller's own list object, passed to most validators. Any Error-level entry in it
		/// makes GetNetworkParser throw once parsing is done.
		/// </summary>
		private IList userNotificationList = null;
		#endregion
		#endregion

		#region Abstract Properties
		public abstract CrossSectionInputCreatorBase CrossSectionInputCreator { get; }
		public abstract NodeInputCreatorBase NodeInputCreator { get; }
		public abstract HydrographInputCreator HydrographInputCreator { get; }
		public abstract ManningNumberInputCreatorBase ManningNumberInputCreator { get; }
		#endregion

		#region Abstract Methods
		/// <summary>
		/// Called once by GetNetworkParser, only after all checks have passed their notifications
		/// into the list.
		/// </summary>
		protected abstract NetworkBuilder GetNetworkBuilder(
			DomainNetworkElementInput networkinput, InputData inputdata, 
			IUserNotificationManager managerUserNotifications, 
			IDictionary numericFormatterMap, object ownerWindow);

		/// <summary>
		/// Called once at the start of GetNetworkParser. Its result becomes InputData for the rest
		/// of the run.
		/// </summary>
		protected abstract InputData GetInputData(); 

		// validation
		protected abstract PumpValidation PumpValidationObject { get;}
		/// <summary>
		/// Validate the limitation for Unit Sanitary Builder limitations --
		/// Version : SewerGEMS v8 XM+ and lower or Hammer v8 XM+ and lower
		/// There are only 4 Unit Sanitary DWs allowed max inside one 
		/// drainage network.
		/// </summary>
		/// <remarks>A SewerGEMS or Hammer limitation</remarks>
		protected abstract void ValidateUnitSanitaryLoad();

		/// <summary>
		/// Validate the limitation for Pattern builder 
		/// limitation -- 
		/// Version : v8 XM+ and lower
		/// Pattern DW limits to 12 max for one drainage network.
		/// </summary>
		/// <remarks>A SewerGEMS or Hammer limitation</remarks>
		protected abstract void ValidatePatternLoad();

		/// <summary>
		/// Used once in CreateInputFile, after all cross sections are written, and checked against
		/// the finished parser.
		/// </summary>
		protected abstract UpstreamGroundDownstreamLinkInvertValidationBase 
			UpstreamGroundDownstreamInvertValidator { get;}
		public abstract CalculationSettingInputCreator CalculationSettingInputCreator { get;}
		#endregion

		#region Constructors
		/// <summary>
		/// Keeps the collaborators and rejects an engine file path longer than 255 characters.
		/// </summary>
		public FileCreatorBase(
			string inputFileName, bool validateData, 
			IUserNotificationManager amanagerUserNotifications, 
			IList userNotificationList,
			IDictionary anumericFormatterMap, object aobjectOwnerWindow,
			License license)
		{
			m_license = license;

			managerUserNotifications = amanagerUserNotifications;
			objectOwnerWindow = aobjectOwnerWindow;
			m_dictionaryNumericFormatterMap = anumericFormatterMap;

			this.userNotificationList = userNotificationList;

			fileName = inputFileName;

			validateDetailedData = validateData;

			// During test runs, detailed validation is off unless the test permission asks for it,
			// whatever validateData says.
			if (TestUnitPermission.IsTestUnitRunning() 
				&& !TestUnitPermission.ShouldValidateData)
			{
				validateDetailedData = false;
			}

			// A path of 256 characters or more fails here. The Error notification is added to the
			// caller's list before the throw, so the caller still sees the reason even though no
			// object is returned.
			if (fileName.Length > 255)
			{
				IUserNotification notification = new CalculationUserNotification(
					0, NotificationLevel.Error, 
					MessageKeys.hdcdHydraulicsFileProblem.ToString(), 
					"ProjectFileSource", 
					0, string.Empty);
				userNotificationList.Add(notification);
				throw new ValidationException("NetworkErrorProjectNameError");
			}
		}
		#endregion

		/// <summary>
		/// This is the validation and parsing phase. It returns the builder's parse result and
		/// hands the parser out through networkParser, which is also kept in netParser for
		/// CreateInputFile.
		/// </summary>
		public ParsingResultTypeEnum GetNetworkParser(
				DomainNetworkElementInput networkinput,
				SupportElementElementInput supportinput,
				IHydrologyHydraulicsRunner hhRunner,
				ICalculationOptions calcOptions, 
				out IHFLDNetworkParser networkParser)
		{
			try
			{
				// Hammer network element input
				scenarioId = networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID;
				// The pond checks and the EQT calculation read these back through the properties,
				// so they are set before anything else.
				this.NetworkInput = networkinput;
				this.SupportInput = supportinput;
				this.DrainageMasterCalculator = hhRunner;
				this.CalcOptions = calcOptions;

				// Opens one progress task of four steps for the checks below. Each check advances
				// it through IncrementTaskStep.
				AddTask(Syrofen.Support.Support.TextManager.Current[
					"hcdi.FileCreatorBaseAddTaskCheckingNetwork"], 4);

				// Must come before the checks, since each of them takes InputData.
				inputdata = GetInputData();

				// The returned IDs are kept for OutletStrIdsWithNoActiveLinks.
				outletStrIdsWithNoActiveLinks 
					= OutletStructureNodeValidation.ValidateMultipleLinksConnectedToOutletStructureNode(
					scenarioId, 
					networkinput, 
					this.InputData, userNotificationList, 
					m_dictionaryNumericFormatterMap, 
					true);
				IncrementTaskStep();

				// The cross-section checks receive the notification manager instead of the list.
				// The error scan after parsing reads only the list.
				CrossSectionNodeValidation.ValidateAtLeastOneChannelConnectedCrossSectionNode(
					scenarioId, 
					networkinput, 
					this.InputData, managerUserNotifications, 
					m_dictionaryNumericFormatterMap, 
					true);
				IncrementTaskStep();

				CrossSectionNodeValidation.ValidateEndNodesOfEachConduitAreNotBothTransitions(
					scenarioId, 
					networkinput, this.InputData, managerUserNotifications, 
					m_dictionaryNumericFormatterMap, 
					true);
				IncrementTaskStep();

				GutterLinkValidation.ValidateOnlyOneGutterComeOutOfOneCatchbasin(
					scenarioId, 
					networkinput, 
					this.InputData, userNotificationList, 
					m_dictionaryNumericFormatterMap, 
					true);
				IncrementTaskStep();

				// The pump, outfall and unit-sanitary checks share the current task.
				// ValidateUnitSanitaryLoad is defined by the subclass.
				ValidateAllPumpConnectivityInCalculation();

				ValidateOutfallConnectedVirtualPipes();

				ValidateUnitSanitaryLoad();

				IncrementTaskStep();

				// The checking task ends here. The pond checks and the parsing below are not
				// counted in it.
				EndTask();

				//
				// check pond/PondOutletStructure data, and process 
				// possible PondOutletStructure calculation.
				//
				PondValidation pondValidate = new PondValidation(
					this.NetworkInput, 
					this.SupportInput, 
					this.DrainageMasterCalculator, 
					this.InputData, 
					this.UserNotifications, 
					this.NumericFormatterMap, 
					this.License);
				// check Data
				pondValidate.ValidatePondOutletStructures(this.UserNotificationList);
				// OutletStructure Validation.
				this.ValidatePonds(pondValidate);

				// Kept only until Dispose clears it.
				this.IdElementMap = networkinput.DomainDataSet.DomainElementIdTable(false);

				NetworkBuilder builder = GetNetworkBuilder(
					this.NetworkInput, 
					this.InputData, 
					managerUserNotifications, 
					m_dictionaryNumericFormatterMap, 
					this.OwnerWindow);
				
				// The builder receives the progress indicator and fills netParser through its out
				// argument.
				ParsingResultTypeEnum parsingResultType 
							= builder.CreateNetworkParser(
											progressindicator, 
											out netParser);

				// The builder's pump stations are exposed through PumpStationList for later
				// calculation checks.
				this.pumpStations = builder.PumpStationList;

				// An Error-level entry from any earlier check, pond validation or the builder
				// aborts here, even when parsing itself succeeded. Warnings do not abort.
				if (CheckIfThereIsErrorUserNotification())
				{
					throw new ValidationException("Error input");
				}
				
				// Pond outlet EQTs are calculated only after a correct parse, and only when some
				// conduit or channel maps to a composite outlet structure. Any other parse result
				// is returned without this step.
				if (parsingResultType == ParsingResultTypeEnum.CorrectParsing)
				{
					if (this.InputData.ConduitChannelIdCompositeOutletStructureIdTable.Count > 0)
						CalculatePondOutletStructureEQTs();
				}
											
				// networkParser is assigned only on this path. Every exception above leaves the
				// caller without a parser.
				networkParser = this.netParser;

				return parsingResultType;
			}
			catch (ValidationException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				// The finally block only writes a verbose trace.
				TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "GetNetworkParser.Finally()",
					"EndTask(), CloseStatus()");
			}
		}

		#region CreateInputFile()
		/// <summary>
		/// Writes the sections in a fixed order: title, calculation settings, branch relations,
		/// branch section properties, nodes, lateral hydrographs, outfall boundaries, EQT, pumps,
		/// weirs, orifices, gutters, cross sections, Manning numbers, patterns, end lines. Once the
		/// indicator reports an abort, later sections are skipped. Memory release, invert
		/// validation, closing and the manhole checks still run. Returns statusmanager, or null
		/// when aborted.
		/// </summary>
		public StatusManager CreateInputFile()
		{
			// Cleared first, so the finally block closes only a writer that this call opened.
			sw = null;

			try
			{
				// Without a parser, no file is opened or written. The method then returns the
				// status manager, or null on abort.
				if(netParser != null)
				{
					// Opens with append set to false, so an existing file is overwritten, using
					// the system's default code page.
					sw = new StreamWriter(
						this.fileName, false, System.Text.Encoding.Default);

					if(!CheckCancel())
						InputTitle(sw);

					if(!CheckCancel())
					{
						AddTask(Syrofen.Support.Support.TextManager.Current[
							"hcdi.FileCreatorBaseAddTaskInputCalculationSettingData"]);
						this.CalculationSettingInputCreator.CreateInput();
						IncrementTaskStep();
						EndTask();
					}
					
					if(!CheckCancel())
					{
						this.BranchRelationInputCreator.CreateInput();
					}

					// Flushing between sections pushes the buffered text to the file before the
					// next creator writes.
					sw.Flush();

					if(!CheckCancel())
					{
						AddTask(Syrofen.Support.Support.TextManager.Current[
							"hcdi.FileCreatorBaseAddTaskInputBranchSectionProperty"]);
						this.BranchSectionPropertyInputCreator.CreateInput();
						IncrementTaskStep();
						EndTask();
					}

					sw.Flush();

					if(!CheckCancel())
					{
						AddTask(Syrofen.Support.Support.TextManager.Current[
							"hcdi.FileCreatorBaseAddTaskInputManholeData"]);
						this.NodeInputCreator.CreateInput();
						IncrementTaskStep();
						EndTask();
					}

					sw.Flush();

					//8.0 memory saving project
					InputObjectDisposer.DisposeHashtablesAfterInputtingNodeData(this.NetworkInput);
					// After the node section, node-related hashtables are released and a
					// collection is forced, lowering memory use while later sections are written.
					// This runs even after an abort.
					GC.Collect();

					if(!CheckCancel())
					{
						// Lateral hydrographs are written without a progress task. If their time
						// range falls short of the simulation duration, a scenario-tagged warning
						// is added and writing continues.
						this.HydrographInputCreator.InputLateralHydrographInput();

						if (!this.HydrographInputCreator.HydrographTimeCoverWholeSimulation)
						{
							IUserNotification notification = new CalculationUserNotification(
								0,
								NotificationLevel.Warning, 
								MessageKeys.hdHydrographTimeDoesNotCoverSimulationDuration.ToString(),  
								"HydraulicsValidationSource",
								0, string.Empty,
								this.scenarioId);

							UserNotificationList.Add(notification);
						}
						
					}

					if(!CheckCancel())
					{
						AddTask(Syrofen.Support.Support.TextManager.Current[
							"hcdi.FileCreatorBaseAddTaskInputOutfallBoundaryCondition"]);
						this.OutfallBoundaryConditionInputCreator.CreateInput();
						IncrementTaskStep();
						EndTask();
					}

					if(!CheckCancel())
					{
						AddTask(Syrofen.Support.Support.TextManager.Current[
							"hddi.FileCreatorBaseAddTaskInputEQTData"]);
						this.EQTInputCreator.CreateInput();
						IncrementTaskStep();
						EndTask();
					}

					// Pumps, weirs and orifices are written without progress tasks. Weirs and
					// orifices come from the same creator, with weirs first.
					if(!CheckCancel())
						this.PumpInputCreator.CreateInput();

					//8.0 memory saving project
					InputObjectDisposer.DisposeHashtablesAfterInputtingPumpData(NetworkInput);

					if(!CheckCancel())
						this.LinkControlStructureInputCreator.InputWeirData();

					if(!CheckCancel())
						this.LinkControlStructureInputCreator.InputOrificeData();

					if(!CheckCancel())
					{
						AddTask(Syrofen.Support.Support.TextManager.Current[
							"hcdi.FileCreatorBaseAddTaskInputGutterData"]);
						this.GutterInputCreator.CreateInput();
						IncrementTaskStep();
						EndTask();
					}

					//8.0 memory saving project
					InputObjectDisposer.DisposeHashtablesAfterInputtingGutterData(NetworkInput);

					// The invert validation that follows depends on the cross sections being
					// generated, and it runs even when writing was aborted.
					if(!CheckCancel())
						this.CrossSectionInputCreator.CreateInput();

					//
					// Validate after generating all Conduits.
					//
					this.UpstreamGroundDownstreamInvertValidator.Validate(
						this.netParser);

					if(!CheckCancel())
						this.ManningNumberInputCreator.CreateInput();

					// Patterns are written after the Manning numbers and just before the closing
					// blank lines.
					if(!CheckCancel())
						this.HydrographInputCreator.WriteAllUsedPatterns();

					if(!CheckCancel())
						InputEndMessage(sw);

					//8.0 memory saving project
					InputObjectDisposer.DisposeHashtablesAfterCreatingEngineInput(NetworkInput);
					// The final release of engine-input hashtables, followed by a forced
					// collection, also runs after an abort.
					GC.Collect();

					// The file is closed before the manhole checks, which only add notifications
					// to the list. The second Close in finally adds nothing, because closing a
					// StreamWriter again has no further effect.
					sw.Close();

					ManholeValidation.ValidateRTKUnitHydrographInManholes(
						this.NetworkInput.DomainDataSet, 
						this.scenarioId, 
						this.UserNotificationList);

					ManholeValidation.ValidateGravityNodeHeadlossMethod(
						this.networkinput.DomainDataSet, 
						this.scenarioId, 
						this.UserNotificationList);
				}

				// Cancellation is checked again here, so an abort during the last sections still
				// yields null.
				if(!CheckCancel())
				{
					return statusmanager;
				}
				else
					return null;
			}
			catch(Syrofen.Calculations.Support.EngineFatalErrorException ex)
			{
				// Merges the engine's notifications into the list, then throws a new fatal
				// exception carrying the whole list, so the caller also gets the earlier
				// validation messages. Both casts require the list to be an ArrayList.
				if (ex.UserNotifications != null)
					((ArrayList) this.UserNotificationList).AddRange(ex.UserNotifications);

				// re-throw.
				throw new Syrofen.Calculations.Support.EngineFatalErrorException(
					(IUserNotification[]) ((ArrayList) this.UserNotificationList).ToArray(
					typeof(IUserNotification)));
			}
			finally
			{
				// Releases the file handle on any exception thrown after the writer was opened.
				if(sw != null)
					sw.Close();
			}
		}
		#endregion

		#region Private Methods

		#region CheckCancel()
		/// <summary>
		/// Reads IsAborted from the indicator. This throws a null reference error if no status was
		/// created or CloseStatus has already run.
		/// </summary>
		private bool CheckCancel()
		{
			return ProgressIndicator.IsAborted;
		}
		#endregion

		#region InputTitle(StreamWriter sw)
		/// <summary>
		/// The fixed five-line header that starts every file. It is skipped if the run was aborted
		/// before it.
		/// </summary>
		private void InputTitle(StreamWriter sw)
		{
            sw.WriteLine("PIPE");
            sw.WriteLine("AUTODX3");
            sw.WriteLine("TRACTIVE");
			sw.WriteLine("EOM");
			sw.WriteLine("NO DESC");
		}
		#endregion

		#region InputEndMessage(StreamWriter sw)

		/// <summary>
		/// Two blank lines end the file after the last section.
		/// </summary>
		private void InputEndMessage(StreamWriter sw)
		{
			sw.WriteLine();
			sw.WriteLine();
		}
		#endregion

		/// <summary>
		/// Goto pond instances 
		/// </summary>
		/// <param name="pondValidate"></param>
		private void ValidatePonds(PondValidation pondValidate)
		{
			HmIDCollection coll = this.NetworkInput.DomainDataSet.PondElementManager.ElementIDs();
			for (int i = 0; i < coll.Count; i++)
			{
				int pondID = coll[i];
				// Only ponds that are active in the topology are validated. Results go into the
				// shared list.
				if (this.NetworkInput.PondElementInput().HMIActiveTopologyIsActive(pondID))
				{
					pondValidate.Validate(pondID, this.UserNotificationList);
				}
			}
		}

		private void ValidateAllPumpConnectivityInCalculation()
		{
			// The subclass supplies the validation object. Only standard pumps that are active in
			// the topology are checked.
			PumpValidation pumpValidation = PumpValidationObject;
			HmIDCollection coll = networkinput.DomainDataSet.StandardPumpElementManager.ElementIDs();

			foreach (int pumpId in coll)
			{
				// Standard Pump in SewerGEMS and XPSTORM has the same spec.
				if (networkinput.StandardPumpElementInput().HMIActiveTopologyIsActive(pumpId))
					pumpValidation.ValidatePumpConnectivityInCalculation(pumpId,
						this.userNotificationList, true, false);
			}
		}

		private void ValidateOutfallConnectedVirtualPipes()
		{
			HmIDCollection coll = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).ElementIDs();
			// Every outfall is checked, active or not, using the current scenario and the input
			// data.
			foreach(int id in coll)
			{
				OutfallValidation.ValidateOutfallConnectedPipes(
					this.scenarioId, id, this.InputData, this.UserNotificationList, true);
			}
		}

		#region ValidateRTKUnitHydrographInManholes()
		/// <summary>
		/// Validate data for manholes -- if RTK unit hydographs are set 
		/// to be used for the manholes but the UH is not set.
		/// </summary>
		private void ValidateRTKUnitHydrographInManholes()
		{
			// skip validation if No UH Set element at all.
			if (NetworkInput.DomainDataSet.SupportElementManager((int)SupportElementType.SWMMRTKUnitHydrographSet).Count < 1)
			{
				// With no RTK unit hydrograph set element at all, no manhole is examined.
				return;
			}
			
			IField fieldRTK = NetworkInput.DomainDataSet.FieldManager.
				DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet",
				13,
				1);
			
			// Reads all flag values at once, keyed by element ID. Each manhole is then looked up
			// by its ID.
			IDictionary coll = fieldRTK.GetValues();
			HmIDCollection manholeIds = NetworkInput.DomainDataSet.ManholeElementManager.ElementIDs();
			for(int i= 0; i < manholeIds.Count; i++)
			{
				int manholeId = manholeIds[i];
				// A scenario-tagged warning is added for each manhole whose flag is true. Manholes
				// whose flag is false add nothing.
				if ((bool)coll[manholeId])
				{
					CalculationUserNotification rtkUhMissingInManholeNotification 
						= new CalculationUserNotification(
						0,
						NotificationLevel.Warning, 
						MessageKeys.hcdi_MissingRTK_in_selected_element.ToString(),
						"HydraulicsValidationSource",
						manholeId, string.Empty,  
						scenarioId);

					UserNotificationList.Add(rtkUhMissingInManholeNotification);
				}
			}
		}
		#endregion

		/// <summary>
		/// Calculate EQT for all PondOutletStructures.
		/// </summary>
		private void CalculatePondOutletStructureEQTs()
		{
			// Builds two parallel collections with one entry per table row, in the same order. For
			// example, a table holding only conduit 12 mapped to structure 40 gives one element,
			// structure 40, and one topology record linking conduit 12, structure 40 and the pond
			// upstream of 40.
			ModelingElementCollection domainElements = new ModelingElementCollection();
			IList<IOutletStructureTopologyData> outletStructureTopologyDatas 
				= new List<IOutletStructureTopologyData>();

			IDictionaryEnumerator itor 
				= this.InputData.ConduitChannelIdCompositeOutletStructureIdTable.GetEnumerator();
			while (itor.MoveNext())
			{
				int conduitId = (int) itor.Key;
				int csoId = (int) itor.Value;

				int pondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(csoId);

				// This field supplies the structure type ID stored in the topology record below.
				ReferenceField csoIdField = new ReferenceField(
					(IEditField) NetworkInput.DomainDataSet.FieldManager.DomainElementField(
					"PondCompositeOutletType_CompositeOutletStrucuteID",
					4,
					8));

				// The cast requires the element under this ID to be a PondOutletStructureElement.
				PondOutletStructureElement pondOutletStructure
					= (PondOutletStructureElement) NetworkInput.DomainDataSet.PondOutletStructureElementManager.Element(csoId);

				// fill up ModeLingElements.
				domainElements.Add(pondOutletStructure);


				//
				// create a IOutletStructureTopologyData object.
				//
				IOutletStructureTopologyData outletData 
					= new OutletStructureTopologyData(
						true, // new element
						false, // is not FHWA.
						csoId, // outletStructureId, 
						(int) csoIdField.GetValue(csoId), // outletStructureTypeId = (int)
						conduitId, // conduitChannelId
						InputData.GetDomainElementType(conduitId),//ConduitChannelzType = (int)
						pondId); // upstreamPondId

				// fill up IOutletStructureTopologyData collections.
				outletStructureTopologyDatas.Add(outletData);
			}

			//
			// calculate EQT data.
			//
			bool calculateOutletEqtSuccessful 
				= false;

			try
			{
				// One call calculates the EQTs for all collected structures together.
				calculateOutletEqtSuccessful 
					= this.DrainageMasterCalculator.CompositeStructureCalculator.Calculate(
					domainElements,
					UserNotifications,
					outletStructureTopologyDatas);
			}
			catch (Syrofen.Calculations.Support.EngineWarningsException)
			{
				//the calculation may be successful but have some warnings
				calculateOutletEqtSuccessful = true;
			}

			// An EngineWarningsException counts as success. A false result stops GetNetworkParser
			// with a ValidationException, and other exceptions propagate unchanged.
			if (!calculateOutletEqtSuccessful)
			{
				throw new ValidationException("OuletCalcFailed");
			}
		}

		/// <summary>
		/// Scans the list from the start and stops at the first Error entry. Warnings are ignored,
		/// and an empty list returns false.
		/// </summary>
		private bool CheckIfThereIsErrorUserNotification()
		{
			for(int i = 0; i<this.UserNotificationList.Count; i++)
			{
				IUserNotification nt = (IUserNotification) UserNotificationList[i];
				if (nt.Level == NotificationLevel.Error)
					return true;

			}
			return false;
		}
		#endregion
		#region Properties
		#region License Property
		protected License License
		{
			get
			{
				return m_license;
			}
		}
		#endregion

		#region NetworkInput
		protected DomainNetworkElementInput NetworkInput
		{
			get
			{
				return this.networkinput;
			}
			set
			{
				this.networkinput = value;
			}
		}
		#endregion
    
		#region SupportInput
		protected SupportElementElementInput SupportInput
		{
			get
			{
				return this.supportinput;
			}
			set
			{
				this.supportinput = value;
			}
		}
		#endregion

		#region InputData
		/// <summary>
		/// Read-only, because the field is assigned only in GetNetworkParser.
		/// </summary>
		protected InputData InputData
		{
			get
			{
				return inputdata;
			}
		}
		#endregion

		#region DrainageMasterCalculator
		public IHydrologyHydraulicsRunner DrainageMasterCalculator
		{
			get
			{
				return this.calculatorDrainageMaster;
			}
			set
			{
				this.calculatorDrainageMaster = value;
			}
		}
		#endregion

		#region CalcOptions

		public ICalculationOptions CalcOptions
		{
			get
			{
				return this.calcOptions;
			}
			set
			{
				this.calcOptions = value;
			}
		}
		#endregion

		#region user notification
		public IUserNotificationManager UserNotifications
		{
			get
			{
				return managerUserNotifications;
			}
		}

		private object OwnerWindow
		{
			get
			{
				return objectOwnerWindow;
			}
		}

		public int NumberOfWeirs
		{
			get
			{
				return this.numOfWeirs;
			}
			set
			{
				this.numOfWeirs = value;
			}
		}

		public int NumberOfOrifices
		{
			get
			{
				return this.numOfOrifices;
			}
			set
			{
				this.numOfOrifices = value;
			}
		}

		/// <summary>
		/// The list object given to the constructor, so entries added by any step are visible to
		/// the caller.
		/// </summary>
		public IList UserNotificationList
		{
			get
			{
				return userNotificationList;
			}
		}

		public IDictionary NumericFormatterMap
		{
			get
			{
				return m_dictionaryNumericFormatterMap;
			}
		}

		#endregion
		
		public bool ValidateDetailedData
		{
			get
			{
				return validateDetailedData;
			}
		}

		///////////////////////// for generating some weirs and outfalls ///////////////////////
		public int NumberOfNonFreeOutfalls
		{
			get
			{
				return numOfNonFreeOutfalls;
			}
			set
			{
				numOfNonFreeOutfalls = value;
			}
		}

		public ArrayList NonFreeOutfalls
		{
			get
			{
				return nonFreeOutfalls;
			}
		}

		/// <summary>
		/// The path given to the constructor. ShowStatus also passes it to the StatusManager when
		/// it creates the status on demand.
		/// </summary>
		public string EngineInputFileName
		{
			get
			{
				return fileName;
			}
		}

		public ArrayList OutletStrIdsWithNoActiveLinks
		{
			get
			{
				return outletStrIdsWithNoActiveLinks;
			}
		}

		// For Calculation Validation
		public IList PumpStationList
		{
			get
			{
				return this.pumpStations;
			}
		}

		#region Sub Input Creators

		#region EQTInputCreator
		/// <summary>
		/// Created on first access with the writer, parser and input data of that moment. The same
		/// instance is returned on every later access. Only this creator also receives the owner
		/// window.
		/// </summary>
		public EQTInputCreator EQTInputCreator
		{
			get
			{
				if(this.eQTInputCreator == null)
				{
					this.eQTInputCreator 
						= new EQTInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, 
						OwnerWindow, License);
				}
				return eQTInputCreator;
			}
		}
		#endregion

		#region PumpInputCreator
		public PumpInputCreator PumpInputCreator
		{
			get
			{
				if(this.pumpInputCreator == null)
				{
					this.pumpInputCreator 
						= new PumpInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);
				}
				return pumpInputCreator;
			}
		}
		#endregion

		#region GutterInputCreator
		public GutterInputCreator GutterInputCreator
		{
			get
			{
				if(this.gutterInputCreator == null)
				{
					this.gutterInputCreator 
						= new GutterInputCreator(this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);
				}
				return gutterInputCreator;
			}
		}
		#endregion

		#region BranchSectionPropertyInputCreator
		private BranchSectionPropertyInputCreator BranchSectionPropertyInputCreator
		{
			get
			{
				if(this.branchSectionPropertyInputCreator == null)
				{
					this.branchSectionPropertyInputCreator 
						= new BranchSectionPropertyInputCreator(this, inputdata, networkinput, 
						supportinput, scenarioId, sw, netParser, License);
				}
				return branchSectionPropertyInputCreator;
			}
		}
		#endregion

		#region LinkControlStructureInputCreator
		private LinkControlStructureInputCreator LinkControlStructureInputCreator
		{
			get
			{
				if(this.linkControlStructureInputCreator == null)
				{
					this.linkControlStructureInputCreator 
						= new LinkControlStructureInputCreator(
						this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);
				}
				return linkControlStructureInputCreator;
			}
		}
		#endregion

		#region OutfallBoundaryConditionInputCreator
		private OutfallBoundaryConditionInputCreator OutfallBoundaryConditionInputCreator
		{
			get
			{
				if(this.outfallBoundaryConditionInputCreator == null)
				{
					this.outfallBoundaryConditionInputCreator 
						= new OutfallBoundaryConditionInputCreator(
						this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);
				}
				return outfallBoundaryConditionInputCreator;
			}
		}
		#endregion

		#region BranchRelationInputCreator
		private BranchRelationInputCreator BranchRelationInputCreator
		{
			get
			{
				if(this.branchRelationInputCreator == null)
				{
					this.branchRelationInputCreator 
						= new BranchRelationInputCreator(
						this, inputdata, networkinput, supportinput, scenarioId, sw, netParser, License);
				}
				return branchRelationInputCreator;
			}
		}
		#endregion

		#endregion

		#region Status Window Operations
		/// <summary>
		/// Creates the status form that will be used until CloseStatus() is called.
		/// </summary>
		public void CreateStatusForm(string filename )
		{
			// Test runs get a NullProgressIndicator, so no form is shown. Otherwise a progress
			// form owned by the owner window is created.
			if (TestUnitPermission.IsTestUnitRunning())
			{
				progressindicator = new NullProgressIndicator();
			}
			else progressindicator = new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(
					 false, OwnerWindow );
			
			// Each call replaces the previous status manager and indicator.
			statusmanager = new StatusManager( filename, string.Empty, progressindicator );
		}

		public void ClearTasks()
		{
			ProgressIndicator.Tasks.Clear();
		}

		public void CloseStatus()
		{
			// After the indicator is dropped, CheckCancel, ClearTasks and IncrementTaskStep fail
			// until a new status is created.
			if (ProgressIndicator is Form)
				ProgressIndicatorForm.Close();

			progressindicator = null;
		}

		public IProgressIndicator GetProgressIndicator()
		{
			return ProgressIndicator;
		}

		public void ShowStatus()
		{
			if (progressindicator == null)
			{
				// Creates the status on demand, titled with the engine file name.
				CreateStatusForm(fileName);
			}

            // Keep status window from flickering
			if (ProgressIndicator is Form && !ProgressIndicatorForm.Visible )
				FormLibrary.Show(ProgressIndicatorForm, OwnerWindow);
		}

		public void RefreshStatus()
		{
			if (ProgressIndicator is Form)
				ProgressIndicatorForm.Refresh();
		}

		public void HideStatus()
		{
			if (ProgressIndicator is Form)
				ProgressIndicatorForm.Hide();
		}

		public Form FormOwner()
		{
			if (ProgressIndicator is Form)
				return ProgressIndicatorForm.Owner;
			else
				return null;
		}

		private IProgressIndicator ProgressIndicator
		{
			get
			{
				return progressindicator;
			}
		}

		private Form ProgressIndicatorForm
		{
			get
			{
				return this.ProgressIndicator as Form;
			}
		}

		private StatusManager StatusManager
		{
			get
			{
				return statusmanager;
			}
		}
		#endregion
		
		#region Task Reporting and Window Operations
		public void AddTask( string stask )
		{
			AddTask(stask, 1);
		}
		
		public void AddTask(string stask, int steps)
		{
			// Without an indicator, the task is only traced and otherwise ignored.
			if (progressindicator == null)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Verbose, this,
					"AddTask", "IProgressIndicator is null?");
			}
			else
			{
				// Adds the task, moves to it, begins it with the requested step count, and
				// repaints the form.
				ProgressIndicator.AddTask( stask );
				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask( steps );
				if (progressindicator is Form)
					ProgressIndicatorForm.Refresh();
			}
		}

		public void IncrementTaskStep()
		{
			// Advances only when a task exists and it has more than one step. A one-step task, as
			// the one-argument AddTask requests, is never advanced.
			if (ProgressIndicator.Tasks.Count > 0
				&& ProgressIndicator.Task.Steps > 1)
				ProgressIndicator.IncrementStep();
		}

		public void EndTask()
		{
			try
			{
				// Does nothing without an indicator or open tasks. Any exception from ending the
				// task is swallowed.
				if (progressindicator != null
					&& ProgressIndicator.Tasks.Count > 0)
					ProgressIndicator.EndTask();
			}
			catch
			{
				
			}
		}

		public void CompleteStatus()
		{
			if( progressindicator == null )
				return;

			// The owner window is re-enabled before the indicator is marked done.
			if (OwnerWindow != null)
				FormLibrary.EnableOwnerWindow(OwnerWindow);

			ProgressIndicator.Done();
		}
		#endregion

		private void IncrementTask()
		{
			if(progressindicator != null)
				ProgressIndicator.IncrementTask();
		}
		#endregion
		#region IDisposable Members

		/// <summary>
		/// Drops the references, disposes the input data, closes the progress form if it is still
		/// open, and disposes each sub-creator that was created. The writer is only dereferenced
		/// here, because closing it is handled in CreateInputFile.
		/// </summary>
		public void Dispose()
		{
			nonFreeOutfalls = null;

			// HFLD
			netParser = null;

			// Hammer network element input
			networkinput = null;
			supportinput = null;

			IdElementMap = null;

			if (inputdata != null)
				inputdata.Dispose();
			if (progressindicator is Form && !ProgressIndicatorForm.IsDisposed)
				ProgressIndicatorForm.Close();
			progressindicator = null;
			sw = null;
			if (branchRelationInputCreator != null)
				branchRelationInputCreator.Dispose();
			if (branchSectionPropertyInputCreator != null)
				branchSectionPropertyInputCreator.Dispose();
			if (calculationSettingInputCreator != null)
				calculationSettingInputCreator.Dispose();
			if (crossSectionInputCreator != null)
				crossSectionInputCreator.Dispose();
			if (eQTInputCreator != null)
				eQTInputCreator.Dispose();
			if (gutterInputCreator != null)
				gutterInputCreator.Dispose();
			if (hydrographInputCreator != null)
				hydrographInputCreator.Dispose();
			if (linkControlStructureInputCreator != null)
				linkControlStructureInputCreator.Dispose();
			if (manningNumberInputCreator != null)
				manningNumberInputCreator.Dispose();
			if (nodeInputCreator != null)
				nodeInputCreator.Dispose();
			if (outfallBoundaryConditionInputCreator != null)
				outfallBoundaryConditionInputCreator.Dispose();
			if(pumpInputCreator != null)
				pumpInputCreator.Dispose();
		}

		#endregion
	}
}
