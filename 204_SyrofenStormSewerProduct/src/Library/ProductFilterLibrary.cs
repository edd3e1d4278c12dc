/*
 * Decides which product filter string a data set should use. ApplyProductFilter stores a product's
 * name as the active filter. GetValidProductFilter reads the scenario's active sub-engine and
 * builds a table of which engines each product supports. It returns the engine name when the
 * product supports that engine and the ActiveSolver format is requested outside a test unit run;
 * otherwise it returns the product name. AddSupportedEngines fills that table.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Library
{
	public static class ProductFilterLibrary
	{
		public static void ApplyProductFilter(HmiProductBeta product, IDomainDataSet domainDataSet)
		{
			// The stored filter is the enum member's name, for example StormSewer for
			// HmiProductBeta.StormSewer.
			domainDataSet.DomainDataSetType().ActiveProductFilter = product.ToString();
		}

		public static string GetValidProductFilter(HmiProductBeta product, ProductFilterFormat productFilterFormat,
			IDomainDataSet domainDataSet, int scenarioID)
		{
			IScenario scenario = domainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
			// The sub-engine choice is stored in the calculation options of IxsalioProductEngine.
			// This id selects the record whose HmiActiveSubNumericalEngine value is read below.
			int customNumericalEngineCalcAlternativeId = scenario.CalculationOptionsID("IxsalioProductEngine");
			ICalculationOptionsManager calculationOptionManager = domainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			IField customEngineField = calculationOptionManager.CalculationOptionsField("HmiActiveSubNumericalEngine");

			// The table is rebuilt on every call. Each product maps all five engine names to true
			// or false.
			IDictionary<HmiProductBeta, IDictionary<string, bool>> productSolverMap = new Dictionary<HmiProductBeta, IDictionary<string, bool>>();

			//Order: Do DW, GVF, GVFPressure, SWMM, and 2DF
			AddSupportedEngines(productSolverMap, HmiProductBeta.Garvivik, false, false, false, true, true);
			AddSupportedEngines(productSolverMap, HmiProductBeta.Ixsalio, true, true, true, true, false);
			AddSupportedEngines(productSolverMap, HmiProductBeta.Zendadex, true, true, false, true, false);
			AddSupportedEngines(productSolverMap, HmiProductBeta.Melrevik, false, false, true, false, false);
			AddSupportedEngines(productSolverMap, HmiProductBeta.StormSewer, false, true, false, false, false);
			AddSupportedEngines(productSolverMap, HmiProductBeta.Washington, true, true, true, true, false);

			string validProductFilter = null;
			string originalEngineName = null;
			int customEngineValue = (int)customEngineField.GetValue(customNumericalEngineCalcAlternativeId);
			// The store numbers an engine type by its name (131's engine type broker), not by fixed ids
			// (137's StandardProductFilters: -719657520, 984385593, 98226972, 903456527, 796754351):
			// the active engine is matched by the name of its type.
			switch (domainDataSet.DomainDataSetType().NumericalEngineType(customEngineValue).Name)
			{
				// Each known type name is used both as the filter and as the engine name that is
				// returned.
				case "CivilStormDynamicEngine":
					validProductFilter = "CivilStormDynamicEngine";
					originalEngineName = "CivilStormDynamicEngine";
					break;
				case "GVFPressureEngine":
					validProductFilter = "GVFPressureEngine";
					originalEngineName = "GVFPressureEngine";
					break;
				case "GVFEngine":
					validProductFilter = "GVFEngine";
					originalEngineName = "GVFEngine";
					break;
				case "SwmmEngine":
					validProductFilter = "SwmmEngine";
					originalEngineName = "SwmmEngine";
					break;
				case "UrbanFloodEngine":
					validProductFilter = "UrbanFloodEngine";
					originalEngineName = "UrbanFloodEngine";
					break;
			}
			// Example: for StormSewer only GVFEngine is true. An active GVFEngine with the
			// ActiveSolver format returns GVFEngine, while an active SwmmEngine returns
			// StormSewer.
			if (productSolverMap[product][validProductFilter])
			{
				// While a test unit is running, the product name is returned even when
				// ActiveSolver is requested.
				if (productFilterFormat == ProductFilterFormat.ActiveSolver && !TestUnitPermission.IsTestUnitRunning())
				{
					return originalEngineName;
				}
				else
				{
					return product.ToString();
				}
			}
			else
			{
				return product.ToString();
			}
		}

		/// <summary>
		/// Adds the five engine entries for one product. Dictionary.Add throws on a repeated key,
		/// so each product can be registered only once per table.
		/// </summary>
		private static void AddSupportedEngines(IDictionary<HmiProductBeta, IDictionary<string, bool>> productSolverMap, HmiProductBeta product,
			bool supportsDW, bool supportsGVF, bool supportsGVFPressure, bool supportsSWMM, bool supportsUrbanFlood2D)
		{
			// Creates the inner dictionary the first time a product is seen.
			if (!productSolverMap.ContainsKey(product))
			{
				productSolverMap.Add(product, new Dictionary<string, bool>());
			}
			productSolverMap[product].Add("CivilStormDynamicEngine", supportsDW);
			productSolverMap[product].Add("GVFEngine", supportsGVF);
			productSolverMap[product].Add("GVFPressureEngine", supportsGVFPressure);
			productSolverMap[product].Add("SwmmEngine", supportsSWMM);
			productSolverMap[product].Add("UrbanFloodEngine", supportsUrbanFlood2D);
		}
	}
}
