/*
 * Builds a read-only result table in which each supported field of the collection field-list
 * manager becomes one column. The field definitions are chosen by field data type, and the column
 * widths are read back from the matching result collection field. Enumerated result fields also
 * need the scenario manager, scenario id and parent element id. Those are held in static
 * properties, so callers set them before the model initializes its field definitions. Columns are
 * built by walking FieldDefinitions, so they only exist for definitions that were already added.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Domain;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;

namespace Syrofen.Water.Forms.EditorModel.Domain.Polygons {
    public class ElementResultsTableEditorModel : CollectionElementTableEditorModelBase {
        #region Private Statics
        /// <summary>
        /// These static fields are shared by every instance, so the most recent assignment applies
        /// to every table built afterwards.
        /// </summary>
        private static int m_intScenarioId;
        private static int m_intParentElementID = 0;
        private static IScenarioManager m_scenarioManager;
        #endregion

        public ElementResultsTableEditorModel(ICollectionFieldListManager cflm, string name, NumericPresentationManager npm)
            : base(cflm, name, npm) {
        }

        #region Overrides
        /// <summary>
        /// The table allows no adding, editing or removing of rows.
        /// </summary>
        public override bool AllowNew {
            get { return false; }
        }

        public override bool AllowEdit {
            get { return false; }
        }

        public override bool AllowRemove {
            get { return false; }
        }

        /// <summary>
        /// Each supported field maps to exactly one definition type, so fields, definitions and
        /// columns keep the same order.
        /// </summary>
        protected override void InitializeFieldDefinitions() {
            FieldCollection suppFlds = CollectionFieldListManager.SupportedFields();

            for(int i = 0; i < suppFlds.Count; i++) {
                IField fld = suppFlds[i];
                IFieldDefinition fd = null;

                switch(fld.FieldDataType) {
                    case FieldDataType.Boolean:
                        fd = new DomainFieldDefinition(this, fld, fld.Name, false);
                        break;
                    case FieldDataType.Enumerated:
                        // An enumerated result field is shown per time step, indexed by the "Time"
                        // result field of the active scenario's engine for
                        // HMIStandardResultRecord. Its choices show the localized text (Key) and
                        // store the enumeration value (Value).
                        if(fld is IResultField) {
                            IScenario scenario = (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID);
                            IUnitizedField timeVariantIndex = ScenarioManager.DomainDataSet.FieldManager.ResultField("Time", scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord") as IUnitizedField;
                            fd = new ResultsSummaryChoiceTimeVariantFieldDefinition(this, (IResultTimeVariantField)fld, ParentElementID, ScenarioId, timeVariantIndex);
                            ((ResultsSummaryChoiceTimeVariantFieldDefinition)fd).Choices = NewFactoryChoiceList((IEnumeratedField)suppFlds[i]);
                            ((ResultsSummaryChoiceTimeVariantFieldDefinition)fd).ChoiceValueMember = "Value";
                            ((ResultsSummaryChoiceTimeVariantFieldDefinition)fd).ChoiceDisplayMember = "Key";
                        } else {
                            fd = ChoiceFieldDefinitionFactory.New(fld.Name, this, (IEnumeratedField)fld, true);
                        }
                        break;
                    case FieldDataType.Integer:
                        fd = new DomainFieldDefinition(this, fld, fld.Name, 0);
                        break;
                    case FieldDataType.Referenced:
                        fd = ChoiceFieldDefinitionFactory.New(fld.Name, this, fld, ((IReferenceField)fld).ReferencedElementManager,
                            ElementIdentifierFormat.LabelDescription);
                        break;
                    case FieldDataType.Real:
                        // The formatter is looked up by the field type's numeric formatter name,
                        // so real values follow the presentation manager's units.
                        fd = new UnitizedDomainFieldDefinition(this, fld, fld.Name, 0.0, NumericPresentationManager[((IDomainField)fld).FieldType.NumericFormatterName]);
                        break;
                    case FieldDataType.Text:
                    case FieldDataType.StringCollection:
                        fd = new DomainFieldDefinition(this, fld, fld.Name, string.Empty);
                        break;
                    default:
                        // Any other data type aborts the whole initialization rather than skipping
                        // one field.
                        throw new NotSupportedException("Invalid fieldDataType");
                }
                if(fd != null) {
                    ((FieldDefinitionBase)fd).ReadOnly = true;
                    FieldDefinitions.Add(fd);
                }
            }
        }

        protected override void InitializeColumnDefinitions() {
            for(int i = 0; i < FieldDefinitions.Count; i++) {
                IFieldDefinition fld = (IFieldDefinition)FieldDefinitions[i];
                // The cast requires that the field named by each definition is a result collection
                // field, because its ColumnWidth sets the column width.
                IElementResultsCollectionField result = (IElementResultsCollectionField)CollectionFieldListManager.Field(fld.Name);
                ColumnDefinitions.Add(new ColumnDefinition(fld, result.ColumnWidth));
            }
        }
        #endregion
      
        #region FactoryMethods
        private IList NewFactoryChoiceList(IEnumeratedField aief) {
            return NewFactoryChoiceList(aief, true);
        }
        
        /// <summary>
        /// When aboolIsStandardField is true, the display key is the field name and member name
        /// joined by "_", lowercased invariantly and looked up in TextManager. For example, field
        /// "Status" with member "Open" gives the key "status_open". Otherwise the member's own
        /// label is used.
        /// </summary>
        private IList NewFactoryChoiceList(IEnumeratedField aief, bool aboolIsStandardField) {
            IList ilToReturn = new ArrayList();
            IEnumeratedMember[] iemArray = aief.GetEnumeratedMembers();
            int iCount = iemArray.Length;
            for(int i = 0; i < iCount; i++) {
                IEnumeratedMember iem = iemArray[i];
                string aKey = string.Empty;

                if(aboolIsStandardField) {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(aief.Name);
                    sb.Append("_");
                    sb.Append(iem.Name);
                    aKey = TextManager.Current[sb.ToString().ToLower(CultureInfo.InvariantCulture)];
                } else {
                    aKey = iem.Label;
                }

                ilToReturn.Add(
                    NewFactoryChoiceListElement(aKey, iem.EnumerationValue));
            }
            // An enumerated field with no members yields an empty choice list.
            return ilToReturn;
        }
        #endregion

        #region Helper
        private object NewFactoryChoiceListElement(object aoKey, object aoValue) {
            // Each choice pairs the display key with the enumeration value.
            return new DictionaryEntryEx(aoKey, aoValue, (DictionaryEntryExStringType)1);
        }

        /// <summary>
        /// Static: setting it changes the value for all instances, and enumerated result fields
        /// read it during initialization.
        /// </summary>
        public static int ScenarioId {
            get { return ElementResultsTableEditorModel.m_intScenarioId; }
            set { ElementResultsTableEditorModel.m_intScenarioId = value; }
        }

        public static int ParentElementID {
            get { return ElementResultsTableEditorModel.m_intParentElementID; }
            set { ElementResultsTableEditorModel.m_intParentElementID = value; }
        }

        /// <summary>
        /// This must be set before initialization whenever an enumerated result field is present,
        /// because it is dereferenced there to find the active scenario.
        /// </summary>
        public static IScenarioManager ScenarioManager {
            get { return ElementResultsTableEditorModel.m_scenarioManager; }
            set { ElementResultsTableEditorModel.m_scenarioManager = value; }
        }
        #endregion
    }
}
