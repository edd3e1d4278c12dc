/*
 * Adapts the general hydrology and hydraulics solver adapter to storm sewer models. It supplies a
 * storm sewer data reader and loader factory wired to each other, fixes several solver settings,
 * and takes the output increment and simulation duration from the active calculation options. Each
 * setting is written both to the solver setup record and to
 * EngineConfiguration.CalculationSettings. Before solving, it reorders the queued link headers so
 * that storm sewer weirs follow the network from each outfall upstream, and it stops with a fatal
 * error when the network has loops.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Support;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Support.Network;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH
{
	public class StormSewerHHSolverEngineAdapter : HHSolverEngineAdapter, IStormSewerHHSolverEngineAdapter
	{
		/// <summary>
		/// The license manager is kept for NewDefaultDataLoaderFactory, which may be called from
		/// the base constructor.
		/// </summary>
		public StormSewerHHSolverEngineAdapter(IDomainDataSet domainDataSet, IEngineFeedback engineFeedback, INumericalEngineInput engineInput, IModelingElement element, IStormSewerLicenseManager licenseManager)
				: base(domainDataSet, engineFeedback, engineInput, element)
		{
			LicenseManager = licenseManager;
		}

		public ILIDOutputManager LIDOutputManager
		{
			// Throws if DataReader is not a storm sewer reader, since the result of the as cast is
			// dereferenced directly.
			get { return (DataReader as Loading.IStormSewerHHDomainDataReader).GetLIDOutputManager(); }
		}

		protected IStormSewerLicenseManager LicenseManager { get; private set; }

		protected override IDataReader NewDataReader()
		{
			// The factory and the reader refer to each other, so the reader is created with the
			// factory and then assigned back to it.
			Loading.StormSewerHHDataLoaderFactory factory = NewDefaultDataLoaderFactory() as Loading.StormSewerHHDataLoaderFactory;
			Loading.StormSewerHHDomainDataReader reader = new Loading.StormSewerHHDomainDataReader(DomainDataSet, EngineInput, Element, factory);
			factory.DataReader = reader;
			// Each new reader gets a fresh loader cache built from the current engine input.
			factory.DataLoaderCache = new StormSewerDataLoaderCache(EngineInput);

			return reader;
		}

		protected override IDataLoaderFactory NewDefaultDataLoaderFactory()
		{
			return new Loading.StormSewerHHDataLoaderFactory(DomainDataSet, EngineInput, LicenseManager, EngineFeedback);
		}

		protected override void SetScsUhFlag(ref ppkSetupType ppk)
		{
			ppk.SCSuhFlag = 0; //SCS dimensionless Unit Hydrograph method; 0 = Off, 1 = On
			// The configuration value is kept in step with the setup record so both report the
			// method as off.
			EngineConfiguration.CalculationSettings.SCSuhFlag = 0;
		}

		protected override void SetOutputIncrement(ref ppkSetupType ppk)
		{
			ICalculationOptionsManager manager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			Int32 activeOptionsID = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");
			// The option is given in hours and the solver takes seconds. For example, 0.25 h
			// becomes 900 s.
			ppk.HYGprintIncr = Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(manager, activeOptionsID), Unit.Hours);
			EngineConfiguration.CalculationSettings.OutputIncrement = ppk.HYGprintIncr;
		}

		protected override void SetOutputIncrement()
		{
			ICalculationOptionsManager manager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			Int32 activeOptionsID = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");

			// Rounded to whole seconds, so 0.08333 h (299.99 s) becomes 300 s and a value of 0.5 s
			// rounds up to 1 s.
			EngineConfiguration.CalculationSettings.OutputIncrement = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(manager, activeOptionsID), Unit.Hours), 0, MidpointRounding.AwayFromZero);
			EngineConfiguration.CalculationSettings.SimulationDuration = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(manager, activeOptionsID), Unit.Hours), 0, MidpointRounding.AwayFromZero);
		}

		protected override void ConfigureScenario(IHHModelingElement component)
		{
			// Writes fixed truncation, peak-difference and storm-label values into the base setup
			// record, then copies the same values into the configuration.
			ppk.TruncationFlag = false;
			ppk.TruncationThreshold = 0.005;
			ppk.PEAKDIFF = 1.5;
			ppk.StormLabel = 0;

			EngineConfiguration.CalculationSettings.TruncationFlag = ppk.TruncationFlag;
			EngineConfiguration.CalculationSettings.TruncationThreshold = ppk.TruncationThreshold;
			EngineConfiguration.CalculationSettings.PeakDiff = ppk.PEAKDIFF;
			EngineConfiguration.CalculationSettings.StormLabel = ppk.StormLabel;
		}

		/// <summary>
		/// Reorders the Links queue so that non-weir links come first in their original order,
		/// followed by storm sewer weirs grouped outfall by outfall, from downstream to upstream.
		/// The queue is left untouched when every link is an LID underdrain, when there are no
		/// weirs, when there are no LID controls, or when the built network is empty.
		/// </summary>
		// The link loaders (add links, weirs) fall under no calculation type of their own: their headers are
		// queued under Unassigned.
		protected override void SortHeaders(IHHModelingElement element, IDataReader dataReader)
		{
			if (dataReader.DataQueue.ContainsKey(CalculationType.Unassigned))
			{
				var headers = dataReader.DataQueue[CalculationType.Unassigned] as System.Collections.Generic.List<IDataHeader>;
				// FindAll returns new lists, so conduits keeps non-weir headers, LID underdrains
				// included, in queue order, and it receives the weirs as they are placed.
				var conduits = headers.FindAll(h => h.FormType != HHSolverElementType.StormSewerWeir);
				var lidHeaders = headers.FindAll(h => h.FormType == HHSolverElementType.LidUnderdrain);
				if (lidHeaders.Count == headers.Count)
				{
					return;
				}

				var originalSweirs = headers.FindAll(h => h.FormType == HHSolverElementType.StormSewerWeir);
				if (originalSweirs.Count == 0)
				{
					return;
				}

				var lidDomainElementManager = DomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);
				if (lidDomainElementManager.Count == 0)
				{
					return;
				}

				HmCodeTimer sortTimer = new HmCodeTimer();
				sortTimer.Start();
				try
				{
					if (headers.Count > 0)
					{
						// Recorded before sorting so that the queue is only replaced when no
						// header has been lost or duplicated.
						Int32 origCount = headers.Count;
						try
						{
							LIDNetworkBuilder networkBuilder = new LIDNetworkBuilder(DomainDataSet, EngineFeedback, dataReader);
							HmiNetwork network = networkBuilder.CreateNetwork();
							// On an empty network the queue stays as it is, but the finally blocks
							// still report load finished and log the time.
							if (network.AllEdgeIds.Count == 0 && network.AllVertexIds.Count == 0)
							{
								return;
							}
							var hydraulicNetwork = new HmiZendadexSubNetworks(network);
							hydraulicNetwork.CreateSubNetworks();
							hydraulicNetwork.FindLoopsInNetwork();

							// Loops in the gravity network stop the calculation with a
							// warning-level notification tied to the LID manager and the active
							// scenario.
							if (hydraulicNetwork.HasLoopsInGravityNetwork)
							{
								var notification = new CalculationUserNotification((int)DomainElementType.LIDElementManager, NotificationLevel.Warning,
									"LIDUnderdrainConfigurationInvalid", "SwmmValidationSource", element.Id,
									string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
								throw new EngineFatalErrorException(new[] { notification });   
							}
							CStormCADUpstreamSearch upstreamSearch = new CStormCADUpstreamSearch(network);
							for (int i = 0; i < networkBuilder.OutfallIDs.Count; i++)
							{
								RefreshProgress(i, networkBuilder.OutfallIDs.Count);
								upstreamSearch.StartNode = networkBuilder.OutfallIDs[i];
								upstreamSearch.Run();
								HmIDCollection nodes = new HmIDCollection(upstreamSearch.UpstreamNodes);
								//flip it so most downstream node is first in list
								nodes.ReverseInPlace();
								for (int j = 0; j < nodes.Count; j++)
								{
									// A found weir is removed from originalSweirs, so a node that
									// several outfalls reach adds its weir only once.
									var index = originalSweirs.FindIndex(h => h.OwnerID == nodes[j]);
									if (index > -1)
									{
										conduits.Add(originalSweirs[index]);
										originalSweirs.RemoveAt(index);
									}
								}
							}
							// Weirs that no outfall reaches go last, in their original order.
							conduits.AddRange(originalSweirs);

							if (conduits.Count == origCount)
							{
								dataReader.DataQueue[CalculationType.Unassigned].Clear();
								(dataReader.DataQueue[CalculationType.Unassigned] as System.Collections.Generic.List<IDataHeader>).AddRange(conduits);
							}
							else
							{
								TraceLibrary.WriteLine(HmTraceLevel.Error, this, "SortHeaders", "The number of original headers " + conduits.Count + " and sorted headers " + headers.Count + " differ.");
							}
						}
						finally
						{
							// Runs even after an early return or the loop exception, so the engine
							// feedback always learns the load has ended.
							EngineFeedback.OnEngineLoadFinished();
						}
					}
				}
				finally
				{
					// Elapsed time covers the network build and the sort, whether they finished or
					// threw.
					Double time = sortTimer.ElapsedMilliseconds;
					TraceLibrary.WriteLine(HmTraceLevel.Error, this, "SortHeaders", "Time to Execute:  " + time + " ms");
					sortTimer.Dispose();
					sortTimer = null;
				}
			}
		}

		private void RefreshProgress(int i, int count)
		{
			if (EngineFeedback == null)
			{
				return;
			}

			// Reports only every fifth outfall. With 12 outfalls, progress is sent at i = 0, 5 and
			// 10.
			if (i % 5 == 0)
			{
				EngineFeedback.OnEngineLoadProgress(MathLibrary.ComputePercentage(i, count));
			}
		}

		/// <summary>
		/// These three flags tell the base adapter which kinds of status and results to keep for
		/// storm sewer runs.
		/// </summary>
		protected override Boolean SupportsFullStatus
		{
			get { return false; }
		}

		protected override Boolean StoreReportBuilder
		{
			get { return false; }
		}

		protected override Boolean StoreMinimalResults
		{
			get { return true; }
		}
	}
}
