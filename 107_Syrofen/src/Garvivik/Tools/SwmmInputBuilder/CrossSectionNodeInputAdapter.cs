/*
 * Writes one node as a row in the JUNCTIONS section and adds its wet weather loads.
 * BuildSwmmInputSections clears the adapter state, takes invert and crown elevations from
 * SwmmInputCalculator, and writes the name, invert, depth between the two elevations, initial
 * depth and zero surcharge and ponded area. It then records the node in the builder's manhole
 * list, sets its coordinates and lets the base class finish. Loads go through a
 * ConsolidatedWetWeatherLoadAdapter built once in the constructor.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Library;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class CrossSectionNodeInputAdapter : NodeSwmmInputAdapter2
	{
		private ConsolidatedWetWeatherLoadAdapter _WetWeatherAdapter;

		public CrossSectionNodeInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(el, domainDataSet, file, hhRunner, builder)
		{
			InitializeLoadAdapter();
		}

		private void InitializeLoadAdapter()
		{
			// Without a builder the load adapter gets null for the catchment map, the calculator
			// and the builder, and receives only the file, element type and data set.
			if(Builder != null)
			{
				_WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, (Syrofen.Domain.DomainElementType)IDomainElement.DomainElementTypeID, Builder.NodeIDCatchmentMap, Calculator, Builder, DynamicDomainDataSet);
			}
			else
			{
				_WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, (Syrofen.Domain.DomainElementType)IDomainElement.DomainElementTypeID, null, null, null, DynamicDomainDataSet);
			}
		}

		protected override void ApplyLoads()
		{
			// Loads are applied only when the load adapter reports wet weather inflow for this
			// node.
			if(_WetWeatherAdapter.HasWetWeatherInflow(IDomainElement.Id))
			{
				_WetWeatherAdapter.ApplyLoads(IDomainElement.Id, GetSwmmElementLabel());
			}
		}
		
		protected override int ElementType
		{
			get { return 9; }
		}

		public override void BuildSwmmInputSections()
		{
			ResetState();
			SwmmJunctionInputSection makeShiftSec = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");
			SwmmInputRow newRow = makeShiftSec.NewInputRow();
			double crownElevation;
			double invertElev;
			SwmmInputCalculator.GetTopAndBottomOfNode(CurrentID, DynamicDomainDataSet, out invertElev, out crownElevation);
			// Example: a crown at 105.0 and an invert at 100.0 give a MaxDepth of 5.0; SetValue
			// takes the value in feet and converts it to the file's unit system.
			double maxDepth = crownElevation - invertElev;

			// The elevations are cached on the node so later steps can read them without asking
			// the calculator again.
			this.CurrentNodeCache.BottomElevation = invertElev;
			this.CurrentNodeCache.TopElevation = crownElevation;
			
			newRow.SetValue("Name", GetSwmmElementLabel());
			newRow.SetValue("Invert", invertElev, Unit.Feet, InputFile.UnitSystem);
			newRow.SetValue("MaxDepth", maxDepth, Unit.Feet, InputFile.UnitSystem);
			newRow.SetValue("InitialDepth", GetInitialDepth(), Unit.Feet, InputFile.UnitSystem);

			newRow.SetValue("SurchargeDepth", "0");
			newRow.SetValue("PondedArea", "0");

			// A node is counted as a manhole only when a builder exists; without one the row is
			// still written.
			if(Builder != null)
				Builder.Manholes.Add(CurrentID);

			GeometryPoint coPoint = (GeometryPoint)NodeDataChunk.GetValue("HMIGeometry", CurrentID);
			SetCoordinatesForNode(coPoint);

			// The base build runs after the row and coordinates are set.
			base.BuildSwmmInputSections();
		}

		protected double GetInitialDepth()
		{

			IField initialDepthField = IDomainElement.DomainElementField("InitialSettings_InitialDepth", "InitialSettings");
			return (double)initialDepthField.GetValue(CurrentID);
		}

		protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
		{
			
		}
	}
}
