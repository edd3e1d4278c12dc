/*
 * Edits one report element in a property grid. The constructor records the element's attribute
 * names, stores the application model and choice factory, builds the field definitions through
 * InitializeFieldDefinitions, then begins an edit. InitializeFieldDefinitions picks a factory by
 * attribute name, drops attributes whose factory returns null, and hooks each kept definition to
 * FieldDefinition_ValueSet so that every change commits at once. FilteredFieldDefinitions returns
 * a copy of the definitions, with rows hidden or moved according to the section type, the graph
 * type and the selection-set override flag.
 */
#region Using Directives

using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Reporting.Presentation.Forms.Adapting;

using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Components;

#endregion

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    [System.ComponentModel.TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public partial class ReportPropertyGridEditorModel : SingleElementEditorModelBase, IPropertyGridEditorModel, IElementEditorModel
    {
        // Variables
        private string[] m_elementProperties;

        /// <summary>
        /// The order matters here. The field factories read MappingApplicationModel and
        /// ChoiceListFactory, so both are set before InitializeFieldDefinitions, and outside test
        /// runs any call made while the application model is still null returns without building
        /// fields. BeginEdit runs last, once the definitions exist.
        /// </summary>
        public ReportPropertyGridEditorModel(string asName, NumericPresentationManager anpm, object aoElement,
            UndoManager undoManager, IMappingApplicationModel mappingApplicationModel, IChoiceListFactory choiceListFactory) :
            base(asName, anpm, aoElement)
        {
            UndoManager = undoManager;
            // Captured once from the element given to the base constructor; ElementProperties
            // returns this array.
            m_elementProperties = GetProperties(Element);
            MappingApplicationModel = mappingApplicationModel;
            ChoiceListFactory = choiceListFactory;
            InitializeFieldDefinitions();
            BeginEdit();
        }

        /// <summary>
        /// Returns the field definitions to show, depending on the selected graph type and on whether
        /// the selection set is overridden.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            // Works on a copy, so removals and insertions change only what is shown, never
            // FieldDefinitions itself.
            IList filteredList = new ArrayList(FieldDefinitions);

            IBindingFieldDefinition graphTypeField = BindingFieldDefinitionNamed(ReportFieldNames.GraphType);
            if (graphTypeField != null)
            {
                // Element must implement IReportDefinitionSectionElement here, otherwise the
                // as-cast yields null and reading SectionType throws.
                if ((Element as IReportDefinitionSectionElement).SectionType == SectionType.Graph)
                {
                    // All four graph-content rows are removed first, and then only the ones the
                    // graph type needs are put back at index 1 and 2, right after the first row. A
                    // value matching neither type leaves all four hidden. For example, a SAVED
                    // graph shows Name at position 1 and hides ElementID, FieldNames and
                    // DisplayFieldNames.
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.Name));
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.ElementID));
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.FieldNames));
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.DisplayFieldNames));

                    // The stored graph type must unbox to int.
                    if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.SAVED)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(ReportFieldNames.Name));
                    }
                    else if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.ON_THE_FLY)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(ReportFieldNames.ElementID));
                        filteredList.Insert(2, FieldDefinitionNamed(ReportFieldNames.DisplayFieldNames));        
                    }
                }
                else if ((Element as IReportDefinitionSectionElement).SectionType == SectionType.DataTable)
                {
                    // Data tables use the same scheme, with GraphName in place of Name.
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.GraphName));
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.ElementID));
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.FieldNames));
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.DisplayFieldNames));

                    if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.SAVED)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(ReportFieldNames.GraphName));
                    }
                    else if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.ON_THE_FLY)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(ReportFieldNames.ElementID));
                        filteredList.Insert(2, FieldDefinitionNamed(ReportFieldNames.DisplayFieldNames));
                    }
                }
                
            }

            IBindingFieldDefinition overrideScenarioField = this.BindingFieldDefinitionNamed(ReportFieldNames.OverrideSelectionSetID);
            if (overrideScenarioField != null)
            {
                // The override value must be a boxed bool, and when it is false the SelectionSetID
                // row is hidden.
                if (!(bool)overrideScenarioField.Value)
                {
                    filteredList.Remove(FieldDefinitionNamed(ReportFieldNames.SelectionSetID));
                }
            }

            // GraphPath and FlexTableType keep their definitions in FieldDefinitions but never
            // appear in the filtered list.
            IFieldDefinition path = this.FieldDefinitionNamed(ReportFieldNames.GraphPath);
            if (path != null)
            {
                filteredList.Remove(path);
            }

            IFieldDefinition tableType = this.FieldDefinitionNamed(ReportFieldNames.FlexTableType);
            if (tableType != null)
            {
                filteredList.Remove(tableType);
            }

            return filteredList;
        }

        public void UpdateElementID(int id)
        {
        }

        /// <summary>
        /// The InitializeFieldDefinitions method associates FieldDefinition objects with each of the specific
        /// attributes in the Element given. The FieldDefinition object is used to control valid inputs and mapping
        /// to/from the Element attribute.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Outside test runs, a missing application model means no fields are built at all.
            if (!TestUnitPermission.IsTestUnitRunning() && MappingApplicationModel == null)
            {
                return;
            }

            // In test runs, a second call keeps the existing definitions instead of adding
            // duplicates.
            if (TestUnitPermission.IsTestUnitRunning() && FieldDefinitions.Count > 0)
            {
                return;
            }

            // Element must be an IReportElement, and its attribute order sets the order of
            // FieldDefinitions.
            IReportElement reportElement = Element as IReportElement;

            for (int i = 0; i < reportElement.Attributes.Count; i++)
            {
                IField field = reportElement.Attributes[i];
                IFieldDefinition fieldDefinition = null;

                // A factory that returns null drops the attribute from the grid.
                switch (field.Name)
                {
                    case ReportFieldNames.Alignment:
                        fieldDefinition = NewAlignmentFieldDefinition(field);
                        break;
                    case ReportFieldNames.GraphType:
                        fieldDefinition = NewGraphTypeFieldDefinition(field);
                        break;
                    case ReportFieldNames.ElementID:
                        fieldDefinition = NewElementIDFieldDefinition(field);
                        break;
                    case ReportFieldNames.Name:
                    case ReportFieldNames.GraphName:
                        fieldDefinition = NewGraphNameFieldDefinition(field);
                        break;
                    case ReportFieldNames.ScenarioID:
                        fieldDefinition = NewScenarioIDFieldDefinition(field);
                        break;
                    case ReportFieldNames.SelectionSetID:
                        fieldDefinition = NewSelectionSetFieldDefinition(field);
                        break;
                    case ReportFieldNames.Symbology_Definition:
                        fieldDefinition = NewSymbologyDefinitionFieldDefinition(field);
                        break;
                    case ReportFieldNames.Times:
                        fieldDefinition = NewTimesFieldDefinition(field);
                        break;
                    case ReportFieldNames.WidthOfPageFactor:
                        fieldDefinition = NewWidthOfPageFactorFieldDefinition(field);
                        break;
                    // Shown but read-only, as is DisplayFieldNames below.
                    case ReportFieldNames.SectionName:
                        fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
                        break;
                    case ReportFieldNames.OverrideSelectionSetID:
                        fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        break;
                    case ReportFieldNames.DisplayFieldNames:
                        fieldDefinition = new FieldDefinition(this, field, field.Name);
                        ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
                        break;
                    case ReportFieldNames.GraphPath:
                        fieldDefinition = NewPathFieldDefinition(field);
                        break;
                    case ReportFieldNames.Label:
                        fieldDefinition = NewFlexTableLabelFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVTimeHistoryPath:
                        fieldDefinition = NewTimeHistoryPathFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVTimeHistoryGraphType:
                        fieldDefinition = NewTimeHistoryGraphTypeFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVExtendedNodeDataNodeID:
                        fieldDefinition = NewExtendedNodeDataIndexFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVExtendedNodeDataGraphType:
                        fieldDefinition = NewExtendedNodeDataGraphTypeFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVProfileID:
                        fieldDefinition = NewTRVProfileFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVProfileGraphType:
                        fieldDefinition = NewTRVProfileGraphTypeFieldDefinition(field);
                        break;
                    case ReportFieldNames.TRVAdditionalScenarios:
                        // Same gate as the TRV factories: without a choice factory, or with a
                        // different product, this attribute gets no row.
                        if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
                        {
                            fieldDefinition = null;                            
                        }
                        else
                        {
                            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        }
                        break;
                    
                    // Any other attribute gets the generic definition that
                    // FieldDefinition.NewFieldDefinition chooses.
                    default:
                        fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        break;
                }

                // Every kept definition is hooked to FieldDefinition_ValueSet; for the
                // time-history path field, this handler is added after the one its factory already
                // attached.
                if (fieldDefinition != null)
                {
                    ((FieldDefinitionBase)fieldDefinition).ValueSet += new EventHandler(FieldDefinition_ValueSet);
                    FieldDefinitions.Add(fieldDefinition);
                }
            }
        }
        #region Helper Methods

        /// <summary>
        /// Returns the attribute names in attribute order, including attributes that got no field
        /// definition; the element must be an IReportElement.
        /// </summary>
        private string[] GetProperties(object element)
        {
            IReportElement reportElement = element as IReportElement;

            string[] properties = new string[reportElement.Attributes.Count];

            for (int i = 0; i < reportElement.Attributes.Count; i++)
            {
                properties[i] = reportElement.Attributes[i].Name;
            }

            return properties;
        }
                

        #endregion

        #region Properties

        /// <summary>
        /// Returns the array captured in the constructor rather than re-reading the element, so
        /// attributes added to the element later do not appear here.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return m_elementProperties;
            }
        }
        
        #endregion
    }
}
