/*
 * Builds and applies an element's wet-weather load by feeding an inflow adapter into the inflow
 * adapter's load builder. When a hydrology runner is given, a runoff load builder is fed into the
 * same builder. Each build first clears that builder, so every element starts from an empty state.
 * Inflow loads are then built only when the adapter reports some, and a runoff hydrograph is added
 * on top if one was produced. Derived classes can reuse BuildWetWeatherLoads and the protected
 * WetWeatherLoadAdapter to merge in further loads before the load is applied.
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
	public class ConsolidatedWetWeatherLoadAdapter2
	{
		// fields
		private bool _IsCatchmentOnly;
		private DomainElementType _DomType;
		private SwmmInputFile _InputFile;
		private WetWeatherInflowAdapter2 _WetWeatherLoadAdapter;
		private RunoffLoadBuilder _RunoffLoadBuilder;

		public ConsolidatedWetWeatherLoadAdapter2(SwmmInputFile inputFile, Syrofen.Domain.DomainElementType domType,
												 Hashtable nodeIDToCatchments, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, 
												 Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder builder, IDomainDataSet domainDataSet)
											: this(inputFile, domType,nodeIDToCatchments,hhRunner, builder, false, domainDataSet)
		{
		}
		/// <summary>
		/// The runoff builder is created only for a non-null runner, using the scenario ID that is
		/// active at construction. Every later runoff step tests it for null.
		/// </summary>
		public ConsolidatedWetWeatherLoadAdapter2(SwmmInputFile inputFile, Syrofen.Domain.DomainElementType domType,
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
			return _WetWeatherLoadAdapter.HasLoads(elementID) || (_RunoffLoadBuilder != null && _RunoffLoadBuilder.HasNonEpaCatchmentLoads(elementID));
		}
		
		protected void BuildWetWeatherLoads(int elementID)
		{
			_WetWeatherLoadAdapter.LoadBuilder.ClearState();
			// Skipping BuildLoads when there are no inflow loads still leaves the cleared builder
			// ready for runoff, so an element can be applied from runoff alone.
			if (_WetWeatherLoadAdapter.HasLoads(elementID))
			{
				_WetWeatherLoadAdapter.BuildLoads(elementID);
			}

			ApplyRunoffToWetWeather(elementID);
		}


		private void ApplyRunoffToWetWeather(int elementID)
		{
			if (_RunoffLoadBuilder!=null)
			{
				_RunoffLoadBuilder.SetElementID(elementID);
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
		
		/// <summary>
		/// Exposes the inflow adapter so that derived classes can merge their own loads into its
		/// builder between BuildWetWeatherLoads and ApplyLoadToElement.
		/// </summary>
		protected WetWeatherInflowAdapter2 WetWeatherLoadAdapter
		{
			get {return _WetWeatherLoadAdapter;}
		}
	}
}
