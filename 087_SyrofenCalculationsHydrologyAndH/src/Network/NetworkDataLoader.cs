/*
 * Builds the header list a numerical engine reads for a network calculation, and builds the
 * network configuration from calculation options, checking those options for errors and warnings.
 * ReadHeaders puts a compute header first. It then runs a network parser through LoadNetwork,
 * which fills three header buckets (links, nodes, misc) and returns the runoff type. When
 * IncludeStormData is true, an OUTERR header tagged with that runoff type comes next, followed by
 * each bucket with duplicates removed. Parser notifications are split into fatal errors and
 * warnings on this loader. NetworkElementDataLoaderBase is a small base that keeps a data reader
 * and reports the NetworkElements calculation type.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network
{
	/// <summary>
	///  This class validates the network and reads in the drainage data.
	/// </summary>
	/// <remarks>It also validates and reads in the hydrologic data:  Watersheds, 
	///  Unit Hydrographs, and Rainfall.</remarks>
	public class NetworkDataLoader : HHDomainElementLoaderBase, INetworkDataLoader
	{
		/// <summary>
		/// Handed to the network parser in NewNetworkParser; this class does not read from it
		/// directly.
		/// </summary>
		protected IDataLoaderFactory DataReader { get; private set; }
		protected IEngineFeedback EngineFeedback { get; private set; }
		/// <summary>
		/// Keys of the header buckets the parser fills. ReadHeaders indexes the dictionary by all
		/// three, so LoadNetwork must create every one, even if it stays empty.
		/// </summary>
		protected const string LINKS = "LINKS";
		protected const string NODES = "NODES";
		protected const string MISC = "MISC";
		/// <summary>
		/// Value returned by the parser's Parse. It stays at its default of zero until LoadNetwork
		/// has run.
		/// </summary>
		public int RunoffType { get; private set; }
		/// <summary>
		/// Subclasses can override this to return false, which leaves the OUTERR runoff-type header
		/// out of ReadHeaders.
		/// </summary>
		protected virtual bool IncludeStormData
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// The same id is passed as both owner id and element id to the base.
		/// </summary>
		public NetworkDataLoader(int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IEngineFeedback engineFeedback, IDataLoaderCache dataLoaderCache)
			: base(id, id, domainDataSet, engineInput, dataLoaderCache)
		{
			DataReader = dataReader;
			EngineFeedback = engineFeedback;
		}
		/// <summary>
		/// The arguments turn on validation only when they are exactly one boolean. Null, extra or
		/// non-boolean arguments leave validation off.
		/// </summary>
		public override IList<IDataHeader> ReadHeaders(params object[] args)
		{
			bool isValidating = false;
			if ((args != null) && (args.Length == 1) && (args[0] is bool))
			{
				isValidating = (bool)args[0];
			}
			IList<IDataHeader> headers = new List<IDataHeader>();
			// The compute header is always the first entry in the list.
			IDataHeader header = NewComputeHeader(isValidating);
			header.Label = Label;
			headers.Add(header);
			//make the engine read twice in InitialScenarioLoad as we need to gather active rainfall and Rainfall type before creating network configuration
			IDictionary<string, IList<IDataHeader>> networkHeaders = LoadNetwork(isValidating);
			// RunoffType is read here, so this step must follow LoadNetwork, which sets it.
			if (IncludeStormData)
			{
				header = new DataHeader(DataType.OUTERR, 0, 0, "", "");
				header.Tag = RunoffType;
				headers.Add(header);
			}
			((List<IDataHeader>)headers).AddRange(RemoveDuplicates(networkHeaders[LINKS]));
			((List<IDataHeader>)headers).AddRange(RemoveDuplicates(networkHeaders[NODES]));
			((List<IDataHeader>)headers).AddRange(RemoveDuplicates(networkHeaders[MISC]));

			return headers;
		}
		public override CalculationType GetCalculationType()
		{
			return CalculationType.Network;
		}
		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(CalculationType.Network);
		}
		/// <summary>
		/// Default compute header for this element; isValidating is not used here but is available
		/// to overrides.
		/// </summary>
		protected virtual IDataHeader NewComputeHeader(bool isValidating)
		{
			return new DataHeader(DataType.FRMCOMPUTE, 2, 2, OwnerID, ID);
		}
		/// <summary>
		/// Each call builds a fresh configuration; the arguments are ignored.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			INetwork network = new HHNetworkConfiguration(ID);

			//Set the network output time step
			network.tHYGstep
				= Math.Round((double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_OutputIncrement", UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);

			//Simulation settings for a storm event
			network.ICPRtimeStart = 0; //always starts at 0.0 (t=0.0) for CPM
			network.ICPRtimeStep
				= Math.Round((double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_ICPMTimeStep", UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);
			network.ICPRtimeEnd
				= Math.Round((double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_TotalSimulationTime", UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);
			network.ICPRtolE = 0.01; //fixed at 0.01 because energy error is container at container.
			// Flow tolerances are taken in CFS and are not rounded.
			network.ICPRtolQ
				= (double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_MinimumFlowTolernce", UnitConversionManager.UnitIndex.CFS);
			network.ICPRtolQmax
				= (double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_MaximumFlowTolerance", UnitConversionManager.UnitIndex.CFS);
			// These casts unbox the option values, so each option must hold exactly the stated
			// type (double, int or bool), or the cast throws.
			network.ICPRloops
				= (int)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_MaximumIterations");
			
			network.StoreHydrographs
				= (bool)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_StoreHydrographs");
			network.MinimumTc = Math.Round((double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_MiniumumTc", UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);
			network.UseTruncation = (bool)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_UseHydrographApproximation");

			// While validating, the checks are not run here; ValidateImpl calls
			// ValidateCriticalData itself after reading the data.
			if (!IsValidating)
			{
				ValidateCriticalData(network);
			}

			return network;
		}
		/// <summary>
		/// Reads through the base ReadData and casts the result to INetwork before running the same
		/// checks.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			// Asking for the data will trigger a validation.
			INetwork network = ReadData() as INetwork;
			ValidateCriticalData(network);
		}


		/// <summary>
		/// Factory for the parser. The parser receives the headers dictionary and fills it in
		/// place, so overrides must pass it through.
		/// </summary>
		protected virtual INetworkParser NewNetworkParser(IDictionary<string, IList<IDataHeader>> headers)
		{
			return new Support.Network.NetworkParser(DataReader, DomainDataSet, EngineFeedback, EngineInput, headers);
		}

		/// <summary>
		/// Reports problems as notifications instead of throwing. Each check runs on its own, so
		/// one configuration can collect several errors and warnings.
		/// </summary>
		protected virtual void ValidateCriticalData(INetwork network)
		{

			#region Simulation Time gray bar information
			// A zero or negative output increment is an error.
			if (network.tHYGstep <= 0)
			{
				AddUserNotification(2, NotificationLevel.Error, "NetworkIncrementLessThanEqualToZero", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.tHYGstep, 0d, TextManager.Current["PondPackNumericalEngine_OutputIncrement"] }, new Unit[] { Unit.Seconds, Unit.Seconds, Unit.None }, new string[] { "time_extended", "time_extended", null });
			}

			// A zero or negative computation time step is an error.
			if (network.ICPRtimeStep <= 0)
			{
				AddUserNotification(2, NotificationLevel.Error, "NetworkIncrementLessThanEqualToZero", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.ICPRtimeStep, 0d, TextManager.Current["PondPackNumericalEngine_ICPMTimeStep"] }, new Unit[] { Unit.Seconds, Unit.Seconds, Unit.None }, new string[] { "time_extended", "time_extended", null });
			}

			// NOTE: network.tHygstep could be less than zero, which is not a warning
			if (network.tHYGstep > 0 && network.ICPRtimeStep > 0 && network.ICPRtimeStep < network.tHYGstep)
			{
				// Example: a 30 s computation step with a 60 s output increment raises this
				// warning; 60 s and 30 s does not.
				AddUserNotification(2, NotificationLevel.Warning, "NetworkICPMIncrementLessThanOutputIncrement", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.ICPRtimeStep, network.tHYGstep }, new Unit[] { Unit.Seconds, Unit.Seconds }, new string[] { "time_extended", "time_extended" });
			}

			// Either increment longer than the whole simulation time is an error.
			if (network.tHYGstep > network.ICPRtimeEnd || network.ICPRtimeStep > network.ICPRtimeEnd)
			{
				AddUserNotification(2, NotificationLevel.Error, "NetworkIncrementGreaterThanDuration", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.tHYGstep, network.ICPRtimeStep, network.ICPRtimeEnd }, new Unit[] { Unit.Seconds, Unit.Seconds, Unit.Hours }, new string[] { "time_extended", "time_extended", "time_extended" });
			}

			// Runs only when the duration spans more than one output increment.
			if (network.tHYGstep > 0 && network.ICPRtimeEnd > network.tHYGstep)
			{
				double outputIncrement = network.tHYGstep;
				double simDuration = network.ICPRtimeEnd;

				// Example: 150 s with a 60 s increment gives an IEEERemainder of 30, so the
				// duration is not a whole multiple of the increment.
				if (!MathLibrary.EqualsWithinAbsoluteTolerance(Math.IEEERemainder(simDuration, outputIncrement), 0d, TOLERANCE))
				{
					int rowCount = MathLibrary.GetRowCount(0d, outputIncrement, simDuration);
					if (rowCount * outputIncrement > simDuration)
					{
						// The last ordinate is one row short of the overshooting row count,
						// converted to hours for the message.
						double lastOrdinate = (rowCount - 1) * outputIncrement;
						lastOrdinate = Unit.Hours.ConvertFrom(lastOrdinate, Unit.Seconds);
						AddUserNotification(2, NotificationLevel.Information, "NetworkOutputIncrementNotEqualIntervalSimulationDuration", "PreCalculationSource",
							ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.tHYGstep, network.ICPRtimeEnd, lastOrdinate }, new Unit[] { Unit.Seconds, Unit.Seconds, Unit.Hours }, new string[] { "time_extended", "time_extended", "time_extended" });
					}
				}
			}

			// A zero or negative simulation duration is an error.
			if (network.ICPRtimeEnd <= 0)
			{
				AddUserNotification(2, NotificationLevel.Error, "NetworkDurationZero", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.ICPRtimeEnd, 0d }, new Unit[] { Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended" });
			}
			#endregion

			#region Discharge tolerances gray bar information
			// The minimum flow tolerance must not exceed the maximum flow tolerance.
			if (network.ICPRtolQ > network.ICPRtolQmax)
			{
				AddUserNotification(2, NotificationLevel.Error, "NetworkMinQToleranceGreaterMaxQTolerance", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.ICPRtolQ, network.ICPRtolQmax }, new Unit[] { Unit.CFS, Unit.CFS }, new string[] { "flow", "flow" });
			}
			#endregion

			#region Iteration tolerance gray bar information
			// At least one iteration is required.
			if (network.ICPRloops < 1)
			{
				AddUserNotification(2, NotificationLevel.Error, "NetworkIterationsZero", "PreCalculationSource",
					ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { network.ICPRloops, 0 }, new Unit[] { Unit.None, Unit.None }, new string[] { null, null });
			}

			// Example: an 86400 s duration with a 2 s output step gives 43200 ordinates, which is
			// over 32000, so a warning is raised.
			if (network.ICPRtimeEnd / network.tHYGstep > 32000)
			{
				AddUserNotification(2, NotificationLevel.Warning, "NumberOfOrdinatesExceedsMaximum", "PreCalculationSource",
					DomainDataSet.ScenarioManager.ActiveScenarioID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { 32000, network.tHYGstep, network.ICPRtimeEnd }, new Unit[] { Unit.None, Unit.Hours, Unit.Hours }, new string[] { null, "time_extended", "time_extended" });
			}
			#endregion

			#region Storm computation gray bar messages
			// Only a negative minimum Tc is an error; zero is accepted.
			if (network.MinimumTc < 0)
			{
				AddUserNotification(5, NotificationLevel.Error, "NetworkMinimumTcInvalid", "PreCalculationSource",
					ID, EngineInput.ActiveScenario, new object[] { network.MinimumTc, 0d }, new Unit[] { Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended" });
			}


			#endregion
		}
		/// <summary>
		/// Builds the three empty buckets and lets the parser fill them. It also stores the
		/// parser's return value in RunoffType.
		/// </summary>
		protected virtual IDictionary<string, IList<IDataHeader>> LoadNetwork(bool isValidating)
		{
			// Load up all the network headers
			IDictionary<string, IList<IDataHeader>> headers = new Dictionary<string, IList<IDataHeader>>(3);
			headers.Add(LINKS, new List<IDataHeader>());
			headers.Add(NODES, new List<IDataHeader>());
			headers.Add(MISC, new List<IDataHeader>());
			INetworkParser NetworkDataParser = NewNetworkParser(headers);
			try
			{
				RunoffType = NetworkDataParser.Parse(isValidating);
				// Notifications are sorted only after Parse succeeds.
				AddUserNotifications(NetworkDataParser.UserNotifications);
			}
			catch (EngineFatalErrorException ex)
			{
				((List<IUserNotification>)FatalErrorMessages).AddRange(ex.UserNotifications);
				// Notifications carried by a fatal exception are kept on this loader before it is
				// rethrown. The bare throw keeps the original stack trace.
				throw;
			}
			finally
			{
				// The parser is disposed even when Parse throws. CheckFatalErrors runs on that
				// path too, but never while validating.
				NetworkDataParser.Dispose();
				if (!isValidating)
				{
					CheckFatalErrors();
				}
			}
			return headers;
		}
		/// <summary>
		/// Keeps the first header for each key, in input order, and drops FRMNONE headers. A
		/// non-blank sublabel is part of the key; an empty or whitespace-only sublabel falls back
		/// to GetKey(). Example: two headers with equal keys give a list holding only the first.
		/// </summary>
		protected IList<IDataHeader> RemoveDuplicates(IList<IDataHeader> headers)
		{
			IDictionary<object, IDataHeader> headerTable = new Dictionary<object, IDataHeader>(headers.Count);
			IList<IDataHeader> pruned = new List<IDataHeader>(headers.Count);
			for (int i = 0; i < headers.Count; i++)
			{
				IDataHeader header = headers[i];
				if (header.FormType != DataType.FRMNONE)
				{
					string sublabel = header.Sublabel;
					object key = null;
					if (sublabel != null && sublabel.Trim().Length > 0)
					{
						key = header.GetKey(sublabel);
					}
					else
					{
						key = header.GetKey();
					}
					if (!headerTable.ContainsKey(key))
					{
						pruned.Add(header);
						headerTable.Add(key, header);
					}
				}
			}
			return pruned;
		}
		/// <summary>
		/// Error-level notifications become fatal; every other level, including information, goes
		/// to warnings.
		/// </summary>
		private void AddUserNotifications(IList<IUserNotification> messages)
		{
			for (int i = 0; i < messages.Count; i++)
			{
				if (messages[i].Level == NotificationLevel.Error)
				{
					FatalErrorMessages.Add(messages[i]);
				}
				else
				{
					WarningMessages.Add(messages[i]);
				}
			}
		}
	}





    /// <summary>
    /// Base for loaders of single network elements. Unlike NetworkDataLoader, it takes separate
    /// owner and element ids and reports the NetworkElements calculation type.
    /// </summary>
    public abstract class NetworkElementDataLoaderBase : HHDomainElementLoaderBase
    {
        protected IDataLoaderFactory DataReader
        {
            get;
            private set;
        }

        public NetworkElementDataLoaderBase(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        {
            DataReader = dataReader;
        }

        public override CalculationType GetCalculationType()
        {
            return CalculationType.NetworkElements;
        }
    }
}
