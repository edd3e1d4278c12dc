/*
 * Base for non-time-variant result fields that hold numbers in a storage unit and show them
 * through a numeric formatter. The constructor resolves the storage unit from the field's
 * StorageUnitIndex and pairs it with the formatter in one NumericConversionHandler. DisplayUnit,
 * NumericFormatter and GetFieldValue all read through that handler, and GetFieldValue uses it to
 * turn doubles into view strings. GetStatistics queries the result field for the active scenario
 * when SupportsStatistics allows it, and otherwise returns an empty array.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Library;

namespace Syrofen.Framework.EditorModel
{
    public abstract class UnitizedResultNonTimeVariantFieldDefinitionBase :ResultNonTimeVariantFieldDefinitionBase, IUnitizedFieldDefinition
    {
        #region Properties

        /// <summary>
        /// Assigned only in the constructor. The formatter, the display unit and the value
        /// conversion all come from this one object.
        /// </summary>
        private NumericConversionHandler numericConversionHandler;

        #endregion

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
        /// Builds the formatter editor model from the formatter's name and the editor model's
        /// NumericPresentationManager. The cast throws InvalidCastException if the model is not an
        /// ElementEditorModelBase.
        /// </summary>
        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            return FrameworkHelperLibrary.NewNumericFormatterEditorModel(NumericFormatter.Name, ((ElementEditorModelBase)(object)EditorModel).NumericPresentationManager);
        }

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="amodel"></param>
        /// <param name="resultField"></param>
        /// <param name="scenarioManager"></param>
        /// <param name="numericFormatter"></param>
        public UnitizedResultNonTimeVariantFieldDefinitionBase(IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
            : base(amodel, resultField, scenarioManager) {

            // The storage unit is resolved once, here. StatisticsStorageUnit looks it up again on
            // each read, so the two read the index at different times.
            Unit storageUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)(object)resultField).StorageUnitIndex);
            numericConversionHandler = new NumericConversionHandler(storageUnit, numericFormatter);
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Calculates the min and max values of this FieldDefiniton within the specified elements
        /// </summary>
        /// <param name="elementTypeID"></param>
        /// <param name="statTypes"></param>
        /// <param name="activeFilterContext"></param>
        /// <returns></returns>
        public override double[] GetStatistics(StatisticType[] statTypes, int elementTypeID, FilterContextCollection activeFilterContext)
        {

            // Statistics are computed only for the active scenario. The single element type id is
            // wrapped in a one-item HmIDCollection.
            if (SupportsStatistics)
            {
                // The as-cast yields null when ResultField lacks IResultFieldStatistics. That case
                // is only reached here if m_objectSupportsStatistics was set to true.
                IResultFieldStatistics stats = (object)ResultField as IResultFieldStatistics;
                double[] returnStats = stats.GetStatistics(ScenarioManager.ActiveScenarioID, new HmIDCollection(new int[] { elementTypeID }), statTypes, activeFilterContext);
                return returnStats;
            }
            else
                return new double[0];
        }

        public override Unit StatisticsStorageUnit
        {
            get { return UnitConversionManager.Current.UnitAt(((IUnitizedField)(object)ResultField).StorageUnitIndex); }
        }

        public override bool SupportsStatistics
        {
            get
            {
                // A null flag means no explicit setting, so support is inferred from whether the
                // field implements IResultFieldStatistics. A stored bool overrides that inference
                // either way.
                if (m_objectSupportsStatistics == null)
                {
                    return ResultField is IResultFieldStatistics;
                }
                else
                {
                    return (bool)m_objectSupportsStatistics;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the value of the storaged field at the specified AID. This version runs any delegate associated 
        /// with the Field Definition.
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        override protected object GetFieldValue(int aid)
        {
            // A delegate, when present, replaces the base lookup entirely. Only double results are
            // converted: for example, a delegate returning 2.5 yields the string from
            // ViewStringFromStorageDouble(2.5). A string such as "n/a", or null, is returned
            // unchanged, so callers may receive either a formatted string or a raw object.
            object returnObject = null;

            if (GetValueDelegate == null)
                returnObject = base.GetFieldValue(aid);
            else
                returnObject = GetValueDelegate(this, aid);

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
        /// Comes from the handler rather than the constructor argument, so it always matches the
        /// formatter the conversion uses.
        /// </summary>
        protected NumericFormatter NumericFormatter
        {
            get { return NumericConversionHandler.Formatter; }
        }
    }
}
