/*
 * An editor model for a sparkline's value range and its two colours, bound to a
 * SparklineDefinitionManager's Min and Max fields. CalculateRange takes the minimum and maximum of
 * the source field m_field for one element type in the active scenario. It uses scenario-aware
 * result statistics, the field's own statistics, or a scan of its values, and writes the result
 * into the Min and Max bindings. GetNumericFormatter picks a display formatter and, as a side
 * effect, sets the storage unit of the Min and Max fields. Building the Min and Max definitions
 * therefore also aligns their units with the source field. The colour fields are bound to a
 * SparklineColorOptionsElement built from the application's user options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Forms
{
    public class SparklinePropertiesEditorModel : ListManagerEditorModelBase
    {
        #region Fields

        IField m_field;

        int m_elementTypeID;

        private IDomainProject m_domainProject;
        private IDomainApplicationModel m_domainApplicationModel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The base receives the numeric presentation manager of the application's current project,
        /// while statistics later come from the separately passed domainProject.
        /// </summary>
        public SparklinePropertiesEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, IDomainProject domainProject, IField field, int elementTypeID)
            : base(listManager, name, domainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager)
        {
            m_domainApplicationModel = domainApplicationModel;
            m_field = field;
            m_elementTypeID = elementTypeID;
            m_domainProject = domainProject;
            // The fields are stored before InitializeFieldDefinitions because it reads m_field and
            // m_domainApplicationModel. Position 0 selects the manager's first element.
            Position = 0;

            InitializeFieldDefinitions();
        }

        #endregion Constructors

        /// <summary>
        /// With estimate set, result fields use GetStatisticsEstimate instead of GetStatistics. The
        /// flag has no effect on other fields.
        /// </summary>
        public virtual void CalculateRange(bool estimate)
        {
            IDomainElementManager elementManager = m_domainProject.DomainDataSet.DomainElementManager(m_elementTypeID);
            int scenarioID = elementManager.DomainDataSet.ScenarioManager.ActiveScenarioID;

            double[] minMax = null;
            // An alternative field is pointed at the active scenario's alternative of its type, so
            // the statistics below read that alternative's values.
            if (m_field is IAlternativeField)
            {
                IAlternativeField alternativeField = (IAlternativeField)m_field;
                IScenario scenario = (IScenario)elementManager.DomainDataSet.ScenarioManager.Element(scenarioID);
                alternativeField.ActiveAlternativeID =
                    scenario.AlternativeID(alternativeField.AlternativeType.Id);
            }

            if (m_field is IFieldStatistics)
            {
                if (m_field is IResultField)
                {
                    // This limits result statistics to the one element type this model was built
                    // for.
                    HmIDCollection elementTypes = new HmIDCollection(new int[] { m_elementTypeID });
                    StatisticType[] statisticTypes = new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum };
                    if (estimate)
                    {
                        minMax = ((IResultFieldStatistics)m_field).GetStatisticsEstimate(scenarioID, elementTypes, statisticTypes, null);
                    }
                    else
                    {
                        minMax = ((IResultFieldStatistics)m_field).GetStatistics(scenarioID, elementTypes, statisticTypes, null);
                    }
                }
                else
                {
                    minMax = ((IFieldStatistics)m_field).GetStatistics(new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum });
                }
            }
            else
            {
                minMax = CalculateMinMax(m_field);
            }

            // Index 0 holds the minimum and index 1 the maximum, following the order of
            // statisticTypes and of CalculateMinMax's array.
            double minValue = minMax[0];
            double maxValue = minMax[1];

            // A NaN statistic is stored as 0. A range of NaN to 12.5 therefore becomes 0 to 12.5.
            BindingFieldDefinitionNamed("Min").Value = double.IsNaN(minValue) ? 0 : minValue;
            BindingFieldDefinitionNamed("Max").Value = double.IsNaN(maxValue) ? 0 : maxValue;
        }

        public virtual void SetMinFieldValue(double minValue)
        {
            BindingFieldDefinitionNamed("Min").Value = minValue;
        }

        public virtual void SetMinColor(DrawingColor minColor)
        {
            BindingFieldDefinitionNamed("SparklineMinColor").Value = minColor;
        }

        public virtual void SetMaxColor(DrawingColor maxColor)
        {
            BindingFieldDefinitionNamed("SparklineMaxColor").Value = maxColor;
        }

        public virtual void SetMaxFieldValue(double maxValue)
        {
            BindingFieldDefinitionNamed("Max").Value = maxValue;
        }

        /// <summary>
        /// This always returns 0. m_elementTypeID is used only by CalculateRange.
        /// </summary>
        public override int ElementTypeID
        {
            get { return 0; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // A subclass that implements IPropertyGridEditorModel gets no Min or Max definitions.
            // The two colour definitions are always added.
            if(!(this is IPropertyGridEditorModel))
            {
                FieldDefinitions.Add(NewMinFieldDefinition());
                FieldDefinitions.Add(NewMaxFieldDefinition());
            }

            IAttributeDefinition attD = null;
            IField field = null;

            // Both colour fields bind to this same options object, each through its own property
            // name.
            object options = new SparklineColorOptionsElement(m_domainApplicationModel.ProjectManager.ApplicationModel.UserOptions);
            // The last argument is the default colour. The category and label strings are resource
            // keys passed through unchanged.
            attD = new DisconnectedAttributeDefinition("SparklineMinColor", typeof(DrawingColor), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                                "hmf.SparklineMinColorLabel", "SparklineMinColorCategory",
                                string.Empty, new DrawingColor(0, 255, 0, 255));

            field = new ObjectAttributeModel(attD, options, "SparklineMinColor");
            FieldDefinitions.Add(new ColorFieldDefinition(ColorDisplayFormat.KnownColor, this, field, field.Name));

            attD = new DisconnectedAttributeDefinition("SparklineMaxColor", typeof(DrawingColor), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                                "hmf.SparklineMaxColorLabel", "SparklineMaxColorCategory",
                                 string.Empty, new DrawingColor(255, 0, 0, 255));
            field = new ObjectAttributeModel(attD, options, "SparklineMaxColor");
            FieldDefinitions.Add(new ColorFieldDefinition(ColorDisplayFormat.KnownColor, this, field, field.Name));

        }

        /// <summary>
        /// Unitized fields use their field type's formatter and storage unit, and they must also be
        /// IDomainField or the cast throws. DateTime fields get a DateTimeNumericFormatter with no
        /// unit. A null field, any other field, or a unitized field whose formatter lookup returns
        /// null falls back to "coefficient". In that fallback the storage unit is reset to None,
        /// replacing the one just set.
        /// </summary>
        public virtual NumericFormatter GetNumericFormatter(IField field)
        {
            NumericFormatter formatter = null;

            if (field != null)
            {
                if (field is IUnitizedField)
                {
                    IDomainField domainField = (IDomainField)field;
                    IFieldType fieldType = domainField.FieldType;
                    formatter = NumericPresentationManager[fieldType.NumericFormatterName];
                    SetMinMaxStorageUnit(((IUnitizedField)field).StorageUnitIndex);
                }
                else if (field.FieldDataType == FieldDataType.DateTime)
                {
                    formatter = new DateTimeNumericFormatter();
                    SetMinMaxStorageUnit(UnitConversionManager.UnitIndex.None);
                }
            }

            if (formatter == null)
            {
                formatter = NumericPresentationManager["coefficient"];
                SetMinMaxStorageUnit(UnitConversionManager.UnitIndex.None);
            }

            return formatter;
        }

        /// <summary>
        /// This throws NullReferenceException if the list manager has no "Min" or "Max" field, and
        /// InvalidCastException if either is not the expected sparkline field type.
        /// </summary>
        public void SetMinMaxStorageUnit(UnitConversionManager.UnitIndex storageUnitIndex)
        {
            ((SparklineMinField)FieldNamed("Min")).DynamicStorageUnitIndex = storageUnitIndex;
            ((SparklineMaxField)FieldNamed("Max")).DynamicStorageUnitIndex = storageUnitIndex;
        }

        protected virtual IFieldDefinition NewMinFieldDefinition()
        {
            IField field = this.FieldNamed("Min");
            IField sourceField = this.m_field;
            // GetNumericFormatter also sets the Min field's storage unit, so the definition's
            // formatter and the field's unit agree.
            return new DynamicUnitizedDomainFieldDefinition(this, field, field.Name, 0.0, GetNumericFormatter(sourceField));
        }

        protected virtual IFieldDefinition NewMaxFieldDefinition()
        {
            IField field = this.FieldNamed("Max");
            IField sourceField = this.m_field;
            // GetNumericFormatter also sets the Max field's storage unit, so the definition's
            // formatter and the field's unit agree.
            return new DynamicUnitizedDomainFieldDefinition(this, field, field.Name, 0.0, GetNumericFormatter(sourceField));
        }

        protected IField FieldNamed(string name)
        {
            FieldCollection supportedFields = ListManager.SupportedFields();
            for (int i = 0; i < supportedFields.Count; i++)
            {
                // string.CompareTo is culture-sensitive, unlike the ordinal Equals used by
                // SparklineDefinitionManager.FieldNamed. The first match is returned, or null if
                // none matches.
                if (supportedFields[i].Name.CompareTo(name) == 0)
                {
                    return supportedFields[i];
                }
            }
            return null;
        }

        /// <summary>
        /// This returns {0, 0} when the field has no values. DateTime values are compared as OLE
        /// Automation dates, and other values are converted with the current culture. For the
        /// values 5, 3, 8: the first sets both min and max to 5, then 3 lowers min, then 8 raises
        /// max, giving {3, 8}.
        /// </summary>
        protected virtual double[] CalculateMinMax(IField afield)
        {
            double minVal = 0;
            double maxVal = 0;
            double[] minMax = new double[2];

            IDictionary fieldValues = afield.GetValues();

            IDictionaryEnumerator fieldValuesEnumerator = fieldValues.GetEnumerator();

            if (fieldValuesEnumerator.MoveNext())
            {
                double d = afield.FieldDataType == FieldDataType.DateTime ?
                    ((DateTime)fieldValuesEnumerator.Value).ToOADate()
                    : Convert.ToDouble(fieldValuesEnumerator.Value, System.Globalization.CultureInfo.CurrentCulture);

                maxVal = d; minVal = d;

                while (fieldValuesEnumerator.MoveNext())
                {
                    double d2 = afield.FieldDataType == FieldDataType.DateTime ?
                       ((DateTime)fieldValuesEnumerator.Value).ToOADate()
                       : Convert.ToDouble(fieldValuesEnumerator.Value, System.Globalization.CultureInfo.CurrentCulture);
                    if (d2 < minVal)
                    {
                        minVal = d2;
                    }
                    else if (d2 > maxVal)
                    {
                        maxVal = d2;
                    }
                }
            }

            minMax[0] = minVal;
            minMax[1] = maxVal;
            return minMax;
        }
    }
}
