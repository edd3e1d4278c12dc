/*
 * Combines a wet-weather inflow adapter with an optional runoff load builder, so that a single
 * call builds and applies an element's wet-weather load under a node label. The runoff builder
 * exists only when a hydrology runner is passed in, and it is tied to the scenario ID that is
 * active when the adapter is constructed. Runoff is merged into the inflow adapter's load builder,
 * which makes that builder the shared state. For that reason BuildWetWeatherLoads has to run
 * before ApplyLoadToElement, and ApplyLoads calls them in that order.
 */
using System.Collections;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;
using CStorm = Syrofen.Calculations.StormSewer;


namespace Syrofen.SwmmInputBuilder
{
	public class ConsolidatedWetWeatherLoadAdapter
	{

		// fields
		private bool _IsCatchmentOnly;
		private DomainElementType _DomType;
		private SwmmInputFile _InputFile;
		private WetWeatherInflowAdapter2 _WetWeatherLoadAdapter;
		private RunoffLoadBuilder _RunoffLoadBuilder;

		/// <summary>
		/// Convenience constructor that passes false for isCatchmentOnly.
		/// </summary>
		public ConsolidatedWetWeatherLoadAdapter(SwmmInputFile inputFile, Syrofen.Domain.DomainElementType domType,
												 Hashtable nodeIDToCatchments, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, 
												 Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder builder, IDomainDataSet domainDataSet)
											: this(inputFile, domType,nodeIDToCatchments,hhRunner, builder, false, domainDataSet)
		{
		}
		public ConsolidatedWetWeatherLoadAdapter(SwmmInputFile inputFile, Syrofen.Domain.DomainElementType domType,
												 Hashtable nodeIDToCatchments, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, 
												 Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder builder,
												 bool isCatchmentOnly, IDomainDataSet domainDataSet)
		{
			_InputFile = inputFile;
			_DomType = domType;
			_IsCatchmentOnly = isCatchmentOnly;
			_WetWeatherLoadAdapter = new WetWeatherInflowAdapter2(inputFile, domType, builder, isCatchmentOnly, domainDataSet);
			
			//ignore hhRunner if it is not active. also, by default use the Active scenario.
			if (hhRunner!=null)
			{
				_RunoffLoadBuilder = new RunoffLoadBuilder(hhRunner.CatchmentCalculator, nodeIDToCatchments,
					SwmmDataHelper.Instance.ActiveScenarioID, domainDataSet);
			}
		}

		public bool HasWetWeatherInflow(int elementID)
		{
			// Either source counts: an element with no inflow loads still reports true when a
			// runoff builder exists and reports non-EPA catchment loads for it.
			return _WetWeatherLoadAdapter.HasLoads(elementID) || (_RunoffLoadBuilder != null && _RunoffLoadBuilder.HasNonEpaCatchmentLoads(elementID));
		}
		

		protected void BuildWetWeatherLoads(int elementID)
		{
			// The inflow loads are built unconditionally. The runoff hydrograph is then added only
			// when the runoff builder produced one.
			_WetWeatherLoadAdapter.BuildLoads(elementID);
			ApplyRunoffToWetWeather(elementID);
		}


		private void ApplyRunoffToWetWeather(int elementID)
		{
			if (_RunoffLoadBuilder!=null)
			{
				_RunoffLoadBuilder.SetElementID(elementID);
				// SetElementID runs first with the same ID that BuildLoads receives here. The two
				// null arguments leave that ID and the domain type as the only inputs passed in.
				_RunoffLoadBuilder.BuildLoads(null, null, elementID, _DomType);
				if (_RunoffLoadBuilder.HasHydrograph)
				{
					_WetWeatherLoadAdapter.LoadBuilder.ApplyAdditionalLoads(_RunoffLoadBuilder);
				}
			}
		}

		public virtual void ApplyLoads(int elementID, string nodeLabel)
		{
			BuildWetWeatherLoads(elementID);
			_WetWeatherLoadAdapter.ApplyLoadToElement(nodeLabel, elementID); 
		}
		
		protected WetWeatherInflowAdapter2 WetWeatherLoadAdapter
		{
			get {return _WetWeatherLoadAdapter;}
		}
	}
}
