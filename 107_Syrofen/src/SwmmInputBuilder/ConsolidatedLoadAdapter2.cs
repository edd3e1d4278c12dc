/*
 * Applies wet-weather and sanitary loads to one element. The wet-weather path comes from the base
 * class, and the sanitary adapter is created in the constructor. When the sanitary loads cannot be
 * applied in sanitary form, they are merged into the wet-weather load builder and written as
 * inflow instead.
 */
using System.Collections;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using CStorm = Syrofen.Calculations.StormSewer;


namespace Syrofen.SwmmInputBuilder
{
	public class ConsolidatedLoadAdapter2 : ConsolidatedWetWeatherLoadAdapter2
	{
		private SanitaryLoadAdapter2 _SanitaryLoadAdapter;

		public ConsolidatedLoadAdapter2(SwmmInputFile inputFile, Syrofen.Domain.DomainElementType domType,
										Hashtable nodeIDToCatchments,
										Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder builder, IDomainDataSet domainDataSet)
			: base(inputFile, domType, nodeIDToCatchments, hhRunner, builder, domainDataSet)
		{
			_SanitaryLoadAdapter = new SanitaryLoadAdapter2(inputFile, domType, domainDataSet);
		}

		public bool HasSanitaryLoads(int elementID)
		{
			return _SanitaryLoadAdapter.HasLoads(elementID);
		}
		
		/// <summary>
		/// The wet-weather loads go out under inflowLabel first. Sanitary loads go out under
		/// sanitaryLabel, and only if the element has any; they pass through either the sanitary
		/// adapter or the wet-weather adapter.
		/// </summary>
		public void ApplyLoads(int elementID, string inflowLabel, string sanitaryLabel)
		{
			BuildWetWeatherLoads(elementID);
			WetWeatherLoadAdapter.ApplyLoadToElement(inflowLabel, elementID);

			if (_SanitaryLoadAdapter.HasLoads(elementID))
			{
				_SanitaryLoadAdapter.BuildLoads(elementID);

				if (_SanitaryLoadAdapter.CanBeAppliedAsSanitaryLoad())
				{
					// We can apply the SanitaryFlow load.
					_SanitaryLoadAdapter.ApplyLoadToElement(sanitaryLabel, elementID);
				}
				else
				{
					//  We need apply the SanitaryFlow load as an InflowLoad.
					WetWeatherLoadAdapter.LoadBuilder.ClearState();
					WetWeatherLoadAdapter.LoadBuilder.ApplyAdditionalLoads(_SanitaryLoadAdapter.LoadBuilder);
					WetWeatherLoadAdapter.ApplyLoadToElement(sanitaryLabel, elementID);
				}
			}
		}

		/// <summary>
		/// Unlike the three-argument overload, this one builds sanitary loads without checking
		/// HasLoads first. It also applies the wet-weather adapter under nodeLabel in both
		/// branches, so in the first branch nodeLabel receives two applications.
		/// </summary>
		public override void ApplyLoads(int elementID, string nodeLabel)
		{
			BuildWetWeatherLoads(elementID);
			_SanitaryLoadAdapter.BuildLoads(elementID);
			if (_SanitaryLoadAdapter.CanBeAppliedAsSanitaryLoad())
			{
				// We can apply the SanitaryFlow load.
				_SanitaryLoadAdapter.ApplyLoadToElement(nodeLabel, elementID);
			}
			else
			{
				WetWeatherLoadAdapter.LoadBuilder.ApplyAdditionalLoads(_SanitaryLoadAdapter.LoadBuilder);
			}
			WetWeatherLoadAdapter.ApplyLoadToElement(nodeLabel, elementID); 
		}
	}
}
