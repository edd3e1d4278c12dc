/*
 * Base for time-variant result fields whose numbers are stored in one unit and shown through a
 * numeric formatter. The constructor looks up the storage unit from the field's StorageUnitIndex
 * and pairs it with the formatter in a NumericConversionHandler. DisplayUnit, NumericFormatter and
 * GetFieldValue read through that handler. GetStatistics reads the active scenario's current time
 * step at call time and asks the field for statistics at that step.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Library;

namespace Syrofen.Framework.EditorModel
{
    public abstract class UnitizedResultTimeVariantFieldDefinitionBase: ResultTimeVariantFieldDefinitionBase, IUnitizedFieldDefinition
    {
        /// <summary>
        /// Set once by the constructor. Every unit, formatter and view-string conversion in this
        /// class goes through it.
        /// </summary>
        private NumericConversionHandler numericConversionHandler;


        #region IUnitizedFieldDefinition Members

        public Unit DisplayUnit
        {
            get { return NumericFormatter.DisplayUnit; }
        }

        public string DisplayUnitLabel
        {
            get { return DisplayUnit.Label; }
        }

        #endregion

        /// <summary>
        /// Virtual, so subclasses may supply a different formatter editor model. The default casts
        /// the editor model to ElementEditorModelBase, which throws InvalidCastException for other
        /// model types.
        /// </summary>
        public virtual NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            return FrameworkHelperLibrary.NewNumericFormatterEditorModel(NumericFormatter.Name, ((ElementEditorModelBase)(object)EditorModel).NumericPresentationManager);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="amodel"></param>
        /// <param name="resultField"></param>
        /// <param name="scenarioManager"></param>
        /// <param name="numericFormatter"></param>
        public UnitizedResultTimeVariantFieldDefinitionBase(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
            : base(amodel, resultField, scenarioManager) {

            // The storage unit is resolved only at construction. StatisticsStorageUnit repeats the
            // lookup on every read.
            Unit storageUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)(object)resultField).StorageUnitIndex);
            numericConversionHandler = new NumericConversionHandler(storageUnit, numericFormatter);
        }

        /// <summary>
        /// Calculates the min and max values of this FieldDefiniton within the specified elements
        /// </summary>
        /// <param name="elementTypeID"></param>
        /// <param name="statTypes"></param>
        /// <param name="activeFilterContext"></param>
        /// <returns></returns>
        public override double[] GetStatistics(StatisticType[] statTypes, int elementTypeID, FilterContextCollection activeFilterContext)
        {

            // When statistics are unsupported, the result is an empty array rather than null.
            if (SupportsStatistics)
            {
                // The scenario is fetched fresh on each call, so the statistics follow whatever
                // time step is active at that moment; the cast throws InvalidCastException if the
                // element is not an IScenario.
                IScenario scenario = (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID);
                int timeStepIndex = scenario.ActiveTimeStep;

                // The as-cast gives null when the field lacks IResultTimeVariantFieldStatistics.
                // This only happens here if m_objectSupportsStatistics was set to true.
                IResultTimeVariantFieldStatistics stats = (object)ResultField as IResultTimeVariantFieldStatistics;
                // A single element type is queried, wrapped in a one-item HmIDCollection, for the
                // active scenario, the requested statistic types, the current time step and the
                // filter context.
                double[] returnStats = stats.GetStatistics(ScenarioManager.ActiveScenarioID, new HmIDCollection(new int[] { elementTypeID }), statTypes, timeStepIndex, activeFilterContext  );
                return returnStats;
            }
            else
                return new double[0];
        }

        public override Unit StatisticsStorageUnit
        {
            get { return UnitConversionManager.Current.UnitAt(((IUnitizedField)(object)ResultField).StorageUnitIndex);}
        }

        public override bool SupportsStatistics
        {
            get
            {
                // A null flag means nothing was set explicitly, so support follows the field's
                // interface. A stored bool takes precedence in both directions.
                if (m_objectSupportsStatistics == null)
                    return ResultField is IResultTimeVariantFieldStatistics;
                else
                    return (bool)m_objectSupportsStatistics;
            }
        }

        /// <summary>
        /// Gets the value of the storaged field at the specified AID. This version runs any delegate associated 
        /// with the Field Definition.
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        override protected object GetFieldValue(int aid)
        {
            // A GetValueDelegate takes the place of the base lookup.
            object returnObject = DefaultValue;

            if (GetValueDelegate == null)
                returnObject = base.GetFieldValue(aid);
            else
                returnObject = GetValueDelegate(this, aid);

            // Only doubles are converted. For example, a returned 2.5 becomes the string from
            // ViewStringFromStorageDouble(2.5), while strings, nulls and other objects pass
            // through unchanged.
            if (returnObject is double)
                return NumericConversionHandler.ViewStringFromStorageDouble((double)returnObject);
            else
                return returnObject;
        }

        protected NumericConversionHandler NumericConversionHandler
        {
            get { return numericConversionHandler; }
        }

        /// <summary>
        /// Read from the handler so that it always matches the formatter used for conversion.
        /// </summary>
        protected NumericFormatter NumericFormatter
        {
            get { return NumericConversionHandler.Formatter; }
        }
    }
}
