/*
 * Adapts the totalizing flow meter details processor for storm sewer models. It passes all
 * constructor arguments unchanged to the base class and overrides only how the active engine type
 * name and the pipe discharge result field are found.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Components.Curves;


namespace Syrofen.StormSewerProduct.Support.Components.Curves
{
	public class StormSewerProductTotalizingFlowMeterDetailsProcessor : TotalizingFlowMeterDetailsProcessor
	{
		public StormSewerProductTotalizingFlowMeterDetailsProcessor( IDomainDataSet adomainDataSet, HmIDCollection aelementIds, IProgressIndicator aprogressIndicator, int ascenarioId )
			: base( adomainDataSet, aelementIds, aprogressIndicator, ascenarioId )
		{
		}

		protected override string NumericalEngineTypeName
		{
			get
			{
				// Each access casts the engine registered as "IxsalioProductEngine" to a composite
				// engine and asks which engine the active scenario uses, so the name tracks the
				// current active scenario.
				return ( (CompositeNumericalEngineBase)DomainDataSet.NumericalEngine( "IxsalioProductEngine" ) ).GetActiveNumericalEngine( DomainDataSet.ScenarioManager.ActiveScenarioID ).NumericalEngineTypeName;
			}
		}
		protected override IField PipeDischargeField
		{
			// The flow field is looked up under the engine type name above, so it changes with the
			// active engine.
			get { return DomainDataSet.FieldManager.ResultField( "BasicFlowResults_Flow", NumericalEngineTypeName, "BasicFlowResults" ); }
		}
	}
}
