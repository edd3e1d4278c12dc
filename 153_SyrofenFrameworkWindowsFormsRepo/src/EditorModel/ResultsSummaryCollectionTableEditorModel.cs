/*
 * Table editor model that lays out one element's result fields for one scenario as columns. The
 * constructor stores the ids, marks the model initialized and then builds the field definitions
 * and the column definitions, in that order. The first supported field is treated as the time
 * column, and each later field gets a definition chosen by its data type. Enumerated fields get a
 * choice list whose labels come from TextManager.
 */
using System;
using System.Collections;
using System.Text;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public class ResultsSummaryCollectionTableEditorModel : CollectionElementTableEditorModelBase
    {
        private int m_intElementId;
        private int m_intScenarioId;
        private bool m_boolInitialized;

        #region Constructor
        public ResultsSummaryCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, int elementId, int scenarioId)
            : base(aicflm, stringName, anpm)
        {
            
            m_intElementId = elementId;
            m_intScenarioId = scenarioId;
            // InitializeFieldDefinitions adds nothing while Initialized is false, so any call
            // before this point builds no columns; the ids must be stored before it is set.
            Initialized = true;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }
        #endregion

        #region Field Definitions
        protected override void InitializeFieldDefinitions()
        {
            
            if (Initialized)
            {
                // Both ids must be positive, or the table gets no field definitions and therefore
                // no columns.
                if (ScenarioId > 0 && ParentElementId > 0)
                {
                    FieldCollection fc = CollectionFieldListManager.SupportedFields();
                   
                    // With one field or none, nothing is added. fc[0] is taken as the time field
                    // and formatted as an input time period; the rest are results indexed by the
                    // same rows.
                    if (fc.Count > 1)
                    {
                        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fc[0], fc[0].Name, 0d, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InputTimePeriod)]));
                        for (int intindex = 1; intindex < fc.Count; intindex++)
                        {
                            IDomainField df = (IDomainField)fc[intindex];
                            string numericFormatterName = null;
                            NumericFormatter nf = null;
                            IFieldDefinition tempFieldDefinition = null;
                            switch (fc[intindex].FieldDataType)
                            {
                                // DateTime fields use the formatter named by their own field type,
                                // through the unitized time-variant definition.
                                case FieldDataType.DateTime:
                                    numericFormatterName = df.FieldType.NumericFormatterName;
                                    nf = NumericPresentationManager[numericFormatterName];
                                    tempFieldDefinition = new ResultsSummaryTimeVariantFieldDefinition(this, (IResultTimeVariantField)fc[intindex], nf, ParentElementId, ScenarioId, (IUnitizedField)fc[0]);
                                    break;
                                // Enumerated fields show the localized labels while storing the
                                // enumeration values, matching the "Key" and "Value" members set
                                // here.
                                case FieldDataType.Enumerated:
                                    tempFieldDefinition = new ResultsSummaryChoiceTimeVariantFieldDefinition(this, (IResultTimeVariantField)fc[intindex], ParentElementId, ScenarioId, (IUnitizedField)fc[0]);
                                    ((ResultsSummaryChoiceTimeVariantFieldDefinition)tempFieldDefinition).Choices = NewFactoryChoiceList((IEnumeratedField)fc[intindex]);
                                    ((ResultsSummaryChoiceTimeVariantFieldDefinition)tempFieldDefinition).ChoiceValueMember = "Value";
                                    ((ResultsSummaryChoiceTimeVariantFieldDefinition)tempFieldDefinition).ChoiceDisplayMember = "Key";
                                    break;
                                // Every other data type is read as a plain, non-unitized value.
                                default:
                                    tempFieldDefinition = new ResultsSummaryNonUnitizedTimeVariantField(this, (IResultTimeVariantField)fc[intindex], ParentElementId, ScenarioId);
                                    break;

                            }
                            if (tempFieldDefinition != null)
                            {
                                FieldDefinitions.Add(tempFieldDefinition);

                            }
                        }
                    }
                }
            }
            
        }

        #region Initialize Column Definitions
        /// <summary>
        /// Adds one column per field definition, in definition order, each with width 15.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if (FieldDefinitions.Count > 0)
            {
                for (int i = 0; i < FieldDefinitions.Count; i++)
                {
                    base.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 15));
                }
            }
        }
        #endregion

        #region IEnumeratedField
        private System.Collections.IList NewFactoryChoiceList(IEnumeratedField aief)
        {
            return NewFactoryChoiceList(aief, true);
        }

        /// <summary>
        /// For standard fields, the label key is the field name, an underscore and the member name,
        /// in lower case: field "Status" with member "Open" looks up "status_open". Other fields
        /// use each member's own label.
        /// </summary>
        private System.Collections.IList NewFactoryChoiceList(IEnumeratedField aief, bool aboolIsStandardField)
        {
            System.Collections.IList il = new System.Collections.ArrayList();
            IEnumeratedMember[] aiems = aief.GetEnumeratedMembers();
            int length = aiems.Length;
            for (int intindex = 0; intindex < length; intindex++)
            {
                IEnumeratedMember iem = aiems[intindex];
                string stringLabel = string.Empty;
                if (aboolIsStandardField)
                {
                    System.Text.StringBuilder sb = new StringBuilder();
                    sb.Append(aief.Name);
                    sb.Append("_");
                    sb.Append(iem.Name);
                    stringLabel = TextManager.Current[sb.ToString().ToLowerInvariant()];
                }
                else
                {
                    stringLabel = iem.Label;
                }
                 il.Add(NewFactoryChoiceListElement(stringLabel, iem.EnumerationValue));
            }
            return il;
        }

        /// <summary>
        /// Builds a key/value entry with the label as Key and the enumeration value as Value.
        /// </summary>
        private object NewFactoryChoiceListElement(object aoKey, object aoValue)
        {
            return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
        }
        #endregion
        #endregion

        #region Accessors
        private bool Initialized
        {
            get { return m_boolInitialized; }
            set { m_boolInitialized = value; }
        }
        private int ParentElementId
        {
            get { return m_intElementId; }
        }
        private int ScenarioId
        {
            get { return m_intScenarioId; }
        }
        #endregion
    }
}
