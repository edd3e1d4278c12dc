/*
 * Sets Operational_IgnoreOnOffElevations to true for pumps in the operational alternatives. It
 * does this only when the active scenario's IxsalioProductEngine calc options select the
 * GVFPressureEngine as the active sub-engine. Nothing happens in the pre-update phase.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	//
	//	The pumps need to be updated for 8.11.3.31 so they do not reset the existing Pono User's pumps.
	//
	public class NanjingIIPumpUpdater: SchemaUpdaterBase
	{
		/// <summary>
		/// The base receives two schema versions here, unlike the single-version updaters.
		/// </summary>
		public NanjingIIPumpUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator ) : base( new SchemaVersion( 8, 10, 0, 0 ), 
			new SchemaVersion( 8, 11, 3, 31 ), dataSetType, progressIndicator )
		{
		}

		public override void RunPreUpdate( IDomainDataSet dataSet )
		{
		}

		public override void RunPostUpdate( IDomainDataSet dataSet )
		{
			// only change fields in the pumps if I'm using the GVFPressureEngine
			if ( ShouldResetPumps( dataSet ) )
			{
				SchemaUpdateHelper.SetValueForField( dataSet, "Operational_IgnoreOnOffElevations", AlternativeType.OperationalAlternative, DomainElementType.PumpElementManager, true );	
			}
		}

		/// <summary>
		/// Only the active scenario's calc options are checked, so the result depends on which
		/// scenario is active when the update runs.
		/// </summary>
		private bool ShouldResetPumps( IDomainDataSet dataSet )
		{
			int activeScenarioID = dataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = ( IScenario )dataSet.ScenarioManager.Element( activeScenarioID );
			int calcOptionsID = activeScenario.CalculationOptionsID( "IxsalioProductEngine" );
			ICalculationOptionsManager cos = dataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
			IField activeSubEngine = cos.CalculationOptionsField( "HmiActiveSubNumericalEngine" );
			int activeEngineInIxsalio = ( int )activeSubEngine.GetValue( calcOptionsID );
			INumericalEngineType GVFPressureEngine = DataSetType.NumericalEngineType( "GVFPressureEngine" );

			// Compares engine IDs: for example, if HmiActiveSubNumericalEngine holds the
			// CivilStormDynamicEngine ID, this returns false and the pumps are left unchanged.
			return ( GVFPressureEngine.Id == activeEngineInIxsalio );
		}
	}
}
