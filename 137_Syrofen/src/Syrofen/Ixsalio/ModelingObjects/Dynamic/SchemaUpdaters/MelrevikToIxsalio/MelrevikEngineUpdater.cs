/*
 * Switches each calculation options entry of the renamed engine to a sub numerical engine and
 * carries over friction and viscosity settings. RunPreUpdate caches the data-set-level
 * HmFrictionMethod value, renames the GVFEngine type to IxsalioProductEngine and prepares a
 * CalcOptionUpdater that maps the liquid kinematic viscosity option to its Darcy-Weisbach
 * counterpart. RunPostUpdate then writes the engine id and the cached friction value into every
 * element of the calculation options manager and finishes the viscosity mapping, so the two steps
 * must run in that order.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
     public class MelrevikEngineUpdater : SchemaUpdaterBase
     {
	  private CalcOptionUpdater _CalcOptionUpdater;
	  /// <summary>
	  /// Stays -1 until RunPreUpdate reads the stored value; that read unboxes to int and throws if
	  /// the stored value is not a boxed int.
	  /// </summary>
	  private int _cachedGravityFrictionID = -1;
	  public MelrevikEngineUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) : 
	      base(new SchemaVersion(8, 9, 0, 0), new SchemaVersion(8, 11, 3, 69), dataSetType, progressIndicator)
	  {}

	  public override void RunPostUpdate(IDomainDataSet dataSet)
	  {
	      INumericalEngineType engine = DataSetType.NumericalEngineType("GVFEngine");
	      int engineTypeID = engine.Id;
	      ICalculationOptionsManager calculationOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
	      HmIDCollection collection = calculationOptionsManager.ElementIDs();

		  IEditField activeSubNumericalEngineField = (IEditField)calculationOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
		  IEditField frictionMethodField = (IEditField)calculationOptionsManager.CalculationOptionsField("HmFrictionMethod");
		  foreach (int entity in collection)
		  {
			  activeSubNumericalEngineField.SetValue(entity, engineTypeID);

			  // Set up the friction method option for the darcy engine.
			  frictionMethodField.SetValue(entity, _cachedGravityFrictionID);
		  }

		  _CalcOptionUpdater.PostUpdate(dataSet);
	  }

	  public override void RunPreUpdate(IDomainDataSet dataSet)
	  {
		  IField frictionCachedMethodField = dataSet.FieldManager.DomainDataSetField("HmFrictionMethod");
		  _cachedGravityFrictionID = (int)frictionCachedMethodField.GetValue(dataSet.Id);

	      IElementTypeUpdatable newGVFEngine = (IElementTypeUpdatable)DataSetType.NumericalEngineType("GVFEngine");
              newGVFEngine.SetName("IxsalioProductEngine");

			_CalcOptionUpdater = new CalcOptionUpdater("IxsalioProductEngine", "IxsalioProductEngine");
			_CalcOptionUpdater.AddCalcOptionMap("GVFEngine_LiquidKinematicViscosity", "DarcyWeisbachType_KinematicViscosity");
			_CalcOptionUpdater.PreUpdate(dataSet);
	  }
     }
}
