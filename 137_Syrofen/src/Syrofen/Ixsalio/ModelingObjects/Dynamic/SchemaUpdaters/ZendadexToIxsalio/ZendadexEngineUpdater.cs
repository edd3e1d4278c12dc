/*
 * Moves calculation options onto the renamed Ixsalio product engine for a Zendadex data set.
 * RunPreUpdate caches the data-set-level pressure friction and friction method values, renames the
 * GVFPressureEngine type and two of its option field types, and prepares a CalcOptionUpdater for
 * kinematic viscosity. RunPostUpdate sets the sub engine, the translated pressure friction method
 * and the cached friction method on every calculation options element, then finishes the viscosity
 * mapping. The cached ids and _CalcOptionUpdater are set only in RunPreUpdate, so it must run
 * first.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
     public class ZendadexEngineUpdater : SchemaUpdaterBase
     {
        private CalcOptionUpdater _CalcOptionUpdater;
        /// <summary>
        /// Both cached ids default to 0 until RunPreUpdate fills them; each read unboxes the stored
        /// value to int and throws if it is not a boxed int.
        /// </summary>
        private int _cachedPressureFrictionID;
        private int _cachedGravityFrictionID;
        public ZendadexEngineUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
            base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
        {
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            INumericalEngineType engine = DataSetType.NumericalEngineType("GVFPressureEngine");
            int engineTypeID = engine.Id;
            ICalculationOptionsManager calculationOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            HmIDCollection collection = calculationOptionsManager.ElementIDs();

            IEditField activeSubNumericalEngineField = (IEditField)calculationOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
            IEditField pressureFrictionMethod = (IEditField)calculationOptionsManager.CalculationOptionsField("PressureFrictionMethod");
		    IEditField frictionMethodField = (IEditField)calculationOptionsManager.CalculationOptionsField("HmFrictionMethod");
            // Translated once outside the loop because the cached value belongs to the data set,
            // so every element receives the same result.
            int calculatedPressureMethod = GetNewPressureValue((HmPressureFrictionMethodEnum) _cachedPressureFrictionID);
            foreach (int entity in collection)
            {
                activeSubNumericalEngineField.SetValue(entity, engineTypeID);
                pressureFrictionMethod.SetValue(entity, calculatedPressureMethod);

                // Set up the friction method option for the darcy engine.
                frictionMethodField.SetValue(entity, _cachedGravityFrictionID);
            }

            _CalcOptionUpdater.PostUpdate(dataSet);
        }

        /// <summary>
        /// Maps the old pressure friction enum onto the engine type enum case by case, with
        /// user-defined mapping to the table variant. Any other value falls to Hazen-Williams,
        /// including an integer that names no enum member after the cast at the call site.
        /// </summary>
        private int GetNewPressureValue(HmPressureFrictionMethodEnum oldPressureType)
        {
            switch (oldPressureType)
            {
                case HmPressureFrictionMethodEnum.hmpfmexDarcyWeisbach: return (int)HmPressureFrictionEngineType.hmpfetDarcyWeisbach;
                case HmPressureFrictionMethodEnum.hmpfmexHazenWilliams: return (int)HmPressureFrictionEngineType.hmpfetHazenWilliams;
                case HmPressureFrictionMethodEnum.hmpfmexUserDefined: return (int)HmPressureFrictionEngineType.hmpfetUserDefinedTable;
                default: return (int)HmPressureFrictionEngineType.hmpfetHazenWilliams;
            }
        }

	    

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            IField cachedMethod = dataSet.FieldManager.DomainDataSetField("HmPressureFrictionMethod");
		    _cachedPressureFrictionID = (int) cachedMethod.GetValue(dataSet.Id);

		    IField frictionCachedMethodField = dataSet.FieldManager.DomainDataSetField("HmFrictionMethod");
		    _cachedGravityFrictionID = (int)frictionCachedMethodField.GetValue(dataSet.Id);


            // The two field type renames happen before the engine itself is renamed, and all three
            // go through the GVFPressureEngine instance fetched here.
            INumericalEngineType engine = DataSetType.NumericalEngineType("GVFPressureEngine");
            IFieldType baseDate = engine.CalculationOptionsFieldType("GVFPressureEngine_BaseDate");
            ((IElementTypeUpdatable)(object)baseDate).SetName("BaseDate");

            IFieldType startTime = engine.CalculationOptionsFieldType("GVFPressureEngine_AnalysisStartTime");
            ((IElementTypeUpdatable)(object)startTime).SetName("AnalysisStartTime");

            ((IElementTypeUpdatable)(object)engine).SetName("IxsalioProductEngine");

		    _CalcOptionUpdater = new CalcOptionUpdater("IxsalioProductEngine", "IxsalioProductEngine");
		    _CalcOptionUpdater.AddCalcOptionMap("GVFEngine_LiquidKinematicViscosity", "DarcyWeisbachType_KinematicViscosity");
		    _CalcOptionUpdater.PreUpdate(dataSet);
	    }
    }
}
