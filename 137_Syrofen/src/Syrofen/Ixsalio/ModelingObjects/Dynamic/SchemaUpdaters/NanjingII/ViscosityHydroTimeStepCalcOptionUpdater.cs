using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	//
	//	Previously the dynamic pressure engine (GVFEngine) had a liquid kinematic viscosity calc option (m^2/s).  That property has  been removed in favor of having only one liquid kinematic viscosity for the entire project.
	//	Therefore values for GVFEngine_LiquidKinematicViscosity should be thrown out but the values for DarcyWeisbach_KinematicViscosity should be kept.  We need to make sure
	//	the last value edited for GVFEngine_LiquidKinematicViscosity gets transfered to the project though, just in case that's what the user wants to keep.
	//
	public class ViscosityHydroTimeStepCalcOptionUpdater : SchemaUpdaterBase
	{
		public ViscosityHydroTimeStepCalcOptionUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator ) : base( new SchemaVersion( 8, 10, 0, 38 ),
			new SchemaVersion( 8, 11, 3, 176 ), dataSetType, progressIndicator )
		{
		}

		public override void RunPreUpdate( IDomainDataSet dataSet )
		{
			_CalcOptionUpdater = new CalcOptionUpdater( "IxsalioProductEngine", "IxsalioProductEngine" );	// The new engine type and the deleted type are the same
			_CalcOptionUpdater.AddCalcOptionMap( "GVFEngine_LiquidKinematicViscosity", "DarcyWeisbachType_KinematicViscosity" );
			// The hydrologic time step is carried over only for calc options whose active sub
			// engine is the CivilStorm dynamic engine; see ShouldUpdateHydroTimeStep.
			_CalcOptionUpdater.AddCalcOptionMap( "CivilStormDynamicEngine_HydrologicCalcTimeStep",
				"SwmmCalcOptionsType_SwmmHydrologicIncrement", ShouldUpdateHydroTimeStep );
			_CalcOptionUpdater.PreUpdate( dataSet );
		}

		/// <summary>
		/// The engine field and CivilStorm type ID must be set before PostUpdate, because
		/// PostUpdate calls ShouldUpdateHydroTimeStep, which reads them.
		/// </summary>
		public override void RunPostUpdate( IDomainDataSet dataSet )
		{
			ICalculationOptionsManager calcOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
			_ActiveEngineField = calcOptionsManager.CalculationOptionsField( "HmiActiveSubNumericalEngine" );
			INumericalEngineType civilStormDynamicEngine = DataSetType.NumericalEngineType( "CivilStormDynamicEngine" );
			_CivilStormEngineTypeID = civilStormDynamicEngine.Id;
			_CalcOptionUpdater.PostUpdate( dataSet );
		}

		/// <summary>
		/// Called per calc option ID by the updater; it depends on fields filled in RunPostUpdate,
		/// so it must not run during pre-update.
		/// </summary>
		private bool ShouldUpdateHydroTimeStep( int calcOptionID )
		{
			int activeEngineType = ( int )_ActiveEngineField.GetValue( calcOptionID );
			return ( activeEngineType == _CivilStormEngineTypeID );
		}

		private IField _ActiveEngineField;
		private int _CivilStormEngineTypeID;
		private CalcOptionUpdater _CalcOptionUpdater;
	}
}
