/*
 * Edits the range of a QuickGraph held as a SparklineSettings element: an isEnabled flag plus
 * MinValue and MaxValue bounds, which are read-only whenever isEnabled is false. CalculateRange
 * fills the bounds for the given field and element type. It first points an alternative field at
 * the active scenario's alternative. It then takes the minimum and maximum from the field's own
 * statistics, where result fields read the active scenario exactly or as an estimate, or else from
 * a scan of all the field's values. NaN bounds are stored as 0 and listeners get an items-reset
 * notification.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// QuickGraph range settings editor model.
    /// </summary>
    public class QuickGraphRangeSettingsEditorModel : SingleElementEditorModelBase
    {
        #region Constructors
        /// <summary>
        /// Constructor for a QuickGraph range settings editor model.
        /// </summary>
        /// <param name="anpm">The Numeric Presentation Manager for the editor model.</param>
        /// <param name="aoElement">QuickGraph settings</param>
        /// <param name="elementTypeID">Model element type id</param>
        /// <param name="field">Field related to the QuickGraph</param>
        /// <param name="domainDataSet">Domain dataset</param>
        public QuickGraphRangeSettingsEditorModel(
            object aoElement,
            int elementTypeID,
            IUnitizedField field,
            NumericPresentationManager anpm, 
            IDomainDataSet domainDataSet)
            : base("QuickGraphSettingsEditorModel", anpm, aoElement)
        {
            // These three must be assigned before InitializeFieldDefinitions, which reads Field's
            // formatter name and storage unit; the null check there makes any earlier call, made
            // while Field is unset, do nothing.
            ElementTypeID = elementTypeID;
            Field = field;
            DomainDataSet = domainDataSet;
            InitializeFieldDefinitions();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Calculate min/max value.
        /// </summary>
        /// <param name="estimate">Estimate True/False</param>
        public void CalculateRange(bool estimate)
        {
            // The element manager for the configured element type leads to the scenario manager,
            // whose active scenario drives both the alternative selection and the result
            // statistics.
            IDomainElementManager dem = DomainDataSet.DomainElementManager(ElementTypeID);
            int scenarioId = dem.DomainDataSet.ScenarioManager.ActiveScenarioID;

            if (Field is IAlternativeField)
            {
                IAlternativeField alternativeField = (IAlternativeField) Field;
                IScenario scenario = (IScenario) dem.DomainDataSet.ScenarioManager.Element(scenarioId);
                // Before any values are read, the alternative field is switched to the alternative
                // that the active scenario uses for this field's alternative type.
                alternativeField.ActiveAlternativeID = scenario.AlternativeID(alternativeField.AlternativeType.Id);
            }

            double[] minMax = null;

            if (Field is IFieldStatistics)
            {
                if (Field is IResultField)
                {
                    HmIDCollection elementTypeIDList = new HmIDCollection(new int[] { ElementTypeID });
                    // Statistics come back in the order of this array, so index 0 holds the
                    // minimum and index 1 the maximum, which is how minMax is read below.
                    StatisticType[] statisticType = new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum };
                    // The estimate flag only chooses between GetStatisticsEstimate and
                    // GetStatistics; both receive the same scenario, element types and statistic
                    // list.
                    if (estimate)
                    {
                        minMax = ((IResultFieldStatistics)Field).GetStatisticsEstimate(scenarioId, elementTypeIDList, statisticType, null);
                    }
                    else
                    {
                        minMax = ((IResultFieldStatistics)Field).GetStatistics(scenarioId, elementTypeIDList, statisticType, null);
                    }
                }
                else
                {
                    // Non-result fields with statistics compute them without any scenario or
                    // element type arguments.
                    minMax = ((IFieldStatistics)Field).GetStatistics(new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum });
                }
            }
            else
            {
                // Fields without IFieldStatistics fall back to a scan of their values, and this
                // includes any result field that lacks IFieldStatistics.
                minMax = CalculateMinMax(Field);
            }

            double minValue = minMax[0];
            double maxValue = minMax[1];

            IBindingFieldDefinition item =
                (IBindingFieldDefinition) FieldDefinitionNamed("MinValue");
            
            // A NaN bound is stored as 0, so a computed range of NaN to 12.5 becomes 0 to 12.5.
            item.Value = (double.IsNaN(minValue) == true) ? 0 : minValue;

            item = (IBindingFieldDefinition) FieldDefinitionNamed("MaxValue");
            
            item.Value = (double.IsNaN(maxValue) == true) ? 0 : maxValue;

            // The reset tells views to reread MinValue and MaxValue, which were changed through
            // their field definitions.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }
        #endregion

        #region Properties
        /// <summary>
        /// QuickGraph settings.
        /// </summary>
        public SparklineSettings QuickGraphSettings
        {
            get
            {
                // Throws InvalidCastException when the element is not a SparklineSettings.
                return ((SparklineSettings) Element);
            }
        }

        /// <summary>
        /// Model element type id.
        /// </summary>
        public int ElementTypeID
        {
            get;
            private set;
        }
        #endregion

        #region ElementEditorModelBase Overrides
        /// <summary>
        /// Initialize the ObjectFieldDefinition.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Without a field there is no formatter or storage unit to use, so no definitions are
            // created, not even isEnabled.
            if (Field == null)
                return;
            
            IAttributeDefinition ad = null;
            IField af = null;

            ad = new DisconnectedAttributeDefinition(
                "isEnabled", 
                typeof(bool), 
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(), 
                "QG_isEnabled", 
                string.Empty, 
                string.Empty, 
                false);

            af = new ObjectAttributeModel(ad, Element, "isEnabled");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, af, af.Name));

            // MinValue and MaxValue take the field's storage unit and its type's numeric formatter
            // name, so the bounds share the field's units and formatting.
            ad = new DisconnectedAttributeDefinition(
                "MinValue",
                typeof(double),
                ((IDomainField)Field).FieldType.NumericFormatterName,
                UnitConversionManager.Current.UnitAt(Field.StorageUnitIndex),
                ChoiceValidaterFactory.Current.None(),
                "QG_MinValue",
                string.Empty,
                string.Empty,
                0d);

            af = new ObjectAttributeModel(ad, Element, "MinValue");
            // The definition is wrapped in a UnitizedFieldDefinition with the formatter the
            // presentation manager holds for the field type. The statement after this Add attaches
            // the read-only rule to whichever definition was added last, so nothing may be added
            // in between.
            FieldDefinitions.Add(
                new UnitizedFieldDefinition(
                this, 
                af, 
                af.Name,
                NumericPresentationManager[((IDomainField)Field).FieldType.NumericFormatterName]));

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = 
                new ReadOnlyDelegate(HandleMinMaxReadOnly);

            ad = new DisconnectedAttributeDefinition(
                "MaxValue", 
                typeof(double),
                ((IDomainField)Field).FieldType.NumericFormatterName,
                UnitConversionManager.Current.UnitAt(Field.StorageUnitIndex),
                ChoiceValidaterFactory.Current.None(),
                "QG_MaxValue",
                string.Empty,
                string.Empty, 
                0d);

            af = new ObjectAttributeModel(ad, Element, "MaxValue");
            FieldDefinitions.Add(
                new UnitizedFieldDefinition(
                this, 
                af, 
                af.Name,
                NumericPresentationManager[((IDomainField)Field).FieldType.NumericFormatterName]));

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = 
                new ReadOnlyDelegate(HandleMinMaxReadOnly);
        }

        /// <summary>
        /// Property names.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                // These names match the property names given to the three ObjectAttributeModel
                // instances bound on the element.
                return new string[]
                    {
                    "isEnabled",
                    "MinValue",
                    "MaxValue" 
                    };
            }
        }
        #endregion

        #region Method: CalculateMinMax
        /// <summary>
        /// Calculate the min/max value of a field.
        /// </summary>
        /// <param name="afield">Calculate the field</param>
        /// <returns>Min/Max value</returns>
        private double[] CalculateMinMax(IField afield)
        {
            double storageMinimumVal = 0;
            double storageMaximumVal = 0;
            double[] minMax = new double[2];
            
            IDictionary dictionary = afield.GetValues();
            
            IDictionaryEnumerator dictEnum = dictionary.GetEnumerator();
            
            // The first value seeds both the minimum and the maximum, so a set of all-positive
            // values does not report 0 as its minimum; an empty dictionary leaves both bounds at
            // 0.
            bool readInitialValue = dictEnum.MoveNext();
            
            if (readInitialValue == true)
            {
                double value = (afield.FieldDataType == FieldDataType.DateTime)
                               ? ((DateTime) dictEnum.Value).ToOADate()
                               : Convert.ToDouble(dictEnum.Value);
                storageMaximumVal = value;
                storageMinimumVal = value;

                while (dictEnum.MoveNext())
                {
                    double dictionaryVal = (afield.FieldDataType == FieldDataType.DateTime)
                                           ? ((DateTime) dictEnum.Value).ToOADate()
                                           : Convert.ToDouble(dictEnum.Value);

                    // Update Step Min/Max fields.
                    if (dictionaryVal < storageMinimumVal)
                    {
                        // Example: values 5, 2, 9 seed the minimum and maximum at 5, then 2 lowers
                        // the minimum and 9 raises the maximum, giving {2, 9}. The else-if is
                        // enough because, after seeding, no value can be both below the minimum
                        // and above the maximum.
                        storageMinimumVal = dictionaryVal;
                    }
                    else if (dictionaryVal > storageMaximumVal)
                    {
                        storageMaximumVal = dictionaryVal;
                    }
                }
            }

            minMax[0] = storageMinimumVal;
            minMax[1] = storageMaximumVal;

            return minMax;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Domain field.
        /// </summary>
        private IUnitizedField Field
        {
            // Set only in the constructor; InitializeFieldDefinitions casts it to IDomainField, so
            // the field passed in must implement that interface as well.
            get;
            set;
        }

        /// <summary>
        /// Domain DataSet.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get;
            set;
        }
        #endregion

        #region ->Event Handler for Readonly Delegate

        /// <summary>
        /// Event method readonly support for min/max field.
        /// </summary>
        /// <param name="aifd">Field definition</param>
        /// <param name="aintIdOrPosition">Position of the record</param>
        /// <returns>True false readonly.</returns>
        private bool HandleMinMaxReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IPositioningFieldDefinition ifd =
                FieldDefinitionNamed("isEnabled") as IPositioningFieldDefinition;

            // Convert.ToBoolean turns a null isEnabled into false, which makes the bounds
            // read-only.
            bool status = Convert.ToBoolean(ifd.GetValueAt(aintIdOrPosition));
            // The bounds can be edited only while isEnabled is true at the same position.
            return (status == false); 
        }
        #endregion Event Handler for Readonly Delegate
    }
}
