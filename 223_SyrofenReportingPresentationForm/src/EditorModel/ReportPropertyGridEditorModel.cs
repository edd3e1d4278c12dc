#region Using Directives

using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Reporting.Presentation.Forms.Adapting;

using DomainConstants = Syrofen.Domain.Constants;
using DomainStateCalcElement = Syrofen.Domain.ModelingElement;
using Syrofen.Reporting.Presentation.Forms.Templates;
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
        /// Order matters: properties and the two models must be set before
        /// InitializeFieldDefinitions reads them, and BeginEdit runs last on the finished list.
        /// </summary>
        public ReportPropertyGridEditorModel(string asName, NumericPresentationManager anpm, object aoElement,
            UndoManager undoManager, IMappingApplicationModel mappingApplicationModel, IChoiceListFactory choiceListFactory) :
            base(asName, anpm, aoElement)
        {
            UndoManager = undoManager;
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
            // Works on a copy so hiding fields never removes them from FieldDefinitions itself.
            IList filteredList = new ArrayList(FieldDefinitions);

            IBindingFieldDefinition graphTypeField = BindingFieldDefinitionNamed(Constants.FieldName_GraphType);
            if (graphTypeField != null)
            {
                // All dependent fields are removed first and then only the ones for the current
                // graph type are put back at fixed positions, so they always follow the graph type
                // field in the same order.
                if ((Element as IReportDefinitionSectionElement).SectionType == SectionType.ElementList)
                {
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_Name));
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_ElementID));
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_FieldNames));
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_DisplayFieldNames));

                    if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.SAVED)
                    {
                        // Index 1 places the field directly after the first definition; inserting
                        // a name with no definition adds a null entry.
                        filteredList.Insert(1, FieldDefinitionNamed(Constants.FieldName_Name));
                    }
                    else if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.ON_THE_FLY)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(Constants.FieldName_ElementID));
                        // FieldNames is removed but never put back, so it stays hidden for every
                        // graph type.
                        filteredList.Insert(2, FieldDefinitionNamed(Constants.FieldName_DisplayFieldNames));        
                    }
                }
                else if ((Element as IReportDefinitionSectionElement).SectionType == SectionType.GraphList)
                {
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_GraphName));
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_ElementID));
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_FieldNames));
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_DisplayFieldNames));

                    if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.SAVED)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(Constants.FieldName_GraphName));
                    }
                    else if ((int)graphTypeField.Value == (int)ModelGraphInfo.GraphType.ON_THE_FLY)
                    {
                        filteredList.Insert(1, FieldDefinitionNamed(Constants.FieldName_ElementID));
                        filteredList.Insert(2, FieldDefinitionNamed(Constants.FieldName_DisplayFieldNames));
                    }
                }
                
            }

            IBindingFieldDefinition overrideScenarioField = this.BindingFieldDefinitionNamed(Constants.FieldName_OverrideSelectionSetID);
            if (overrideScenarioField != null)
            {
                // The selection set picker is shown only while the override flag is true.
                if (!(bool)overrideScenarioField.Value)
                {
                    filteredList.Remove(FieldDefinitionNamed(Constants.FieldName_SelectionSetID));
                }
            }

            IFieldDefinition path = this.FieldDefinitionNamed(Constants.FieldName_Path);
            if (path != null)
            {
                // Path and table type are built as definitions but always kept out of the grid.
                filteredList.Remove(path);
            }

            IFieldDefinition tableType = this.FieldDefinitionNamed(Constants.FieldName_TableType);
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
            // Without a mapping model no definitions are built, except under a test run, which may
            // proceed without one.
            if (!TestUnitPermission.IsTestUnitRunning() && MappingApplicationModel == null)
            {
                return;
            }

            // Under a test run, a second call keeps the existing definitions instead of adding
            // duplicates.
            if (TestUnitPermission.IsTestUnitRunning() && FieldDefinitions.Count > 0)
            {
                return;
            }

            IReportElement reportElement = Element as IReportElement;

            for (int i = 0; i < reportElement.Attributes.Count; i++)
            {
                IField field = reportElement.Attributes[i];
                IFieldDefinition fieldDefinition = null;

                switch (field.Name)
                {
                    case Constants.FieldName_Alignment:
                        fieldDefinition = NewAlignmentFieldDefinition(field);
                        break;
                    case Constants.FieldName_GraphType:
                        fieldDefinition = NewGraphTypeFieldDefinition(field);
                        break;
                    case Constants.FieldName_ElementID:
                        fieldDefinition = NewElementIDFieldDefinition(field);
                        break;
                    case Constants.FieldName_Name:
                    case Constants.FieldName_GraphName:
                        fieldDefinition = NewGraphNameFieldDefinition(field);
                        break;
                    case Constants.FieldName_ScenarioID:
                        fieldDefinition = NewScenarioIDFieldDefinition(field);
                        break;
                    case Constants.FieldName_SelectionSetID:
                        fieldDefinition = NewSelectionSetFieldDefinition(field);
                        break;
                    case Constants.FieldName_Symbology_Definition:
                        fieldDefinition = NewSymbologyDefinitionFieldDefinition(field);
                        break;
                    case Constants.FieldName_Times:
                        fieldDefinition = NewTimesFieldDefinition(field);
                        break;
                    case Constants.FieldName_WidthOfPageFactor:
                        fieldDefinition = NewWidthOfPageFactorFieldDefinition(field);
                        break;
                    case Constants.FieldName_SectionName:
                        fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
                        break;
                    case Constants.FieldName_OverrideSelectionSetID:
                        fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        break;
                    case Constants.FieldName_DisplayFieldNames:
                        fieldDefinition = new FieldDefinition(this, field, field.Name);
                        ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
                        break;
                    case Constants.FieldName_Path:
                        fieldDefinition = NewPathFieldDefinition(field);
                        break;
                    case Constants.FieldName_Label:
                        fieldDefinition = NewFlexTableLabelFieldDefinition(field);
                        break;
                    case Constants.FieldName_TRVTimeHistoryPath:
                        fieldDefinition = NewTimeHistoryPathFieldDefinition(field);
                        break;
                    case Constants.FieldName_TimeHistoryGraphType:
                        fieldDefinition = NewTimeHistoryGraphTypeFieldDefinition(field);
                        break;
                    case Constants.FieldName_ExtendedNodeDataNodeID:
                        fieldDefinition = NewExtendedNodeDataIndexFieldDefinition(field);
                        break;
                    case Constants.FieldName_ExtendedNodeDataGraphType:
                        fieldDefinition = NewExtendedNodeDataGraphTypeFieldDefinition(field);
                        break;
                    case Constants.FieldName_TRVProfileID:
                        fieldDefinition = NewTRVProfileFieldDefinition(field);
                        break;
                    case Constants.FieldName_TRVProfileGraphType:
                        fieldDefinition = NewTRVProfileGraphTypeFieldDefinition(field);
                        break;
                    case Constants.FieldName_AdditionalScenariosLabel:
                        if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
                        {
                            fieldDefinition = null;                            
                        }
                        else
                        {
                            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        }
                        break;
                    
                    default:
                        fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
                        break;
                }

                // A factory may return null to drop a field; only added definitions get the
                // ValueSet hook that commits edits.
                if (fieldDefinition != null)
                {
                    ((FieldDefinitionBase)fieldDefinition).ValueSet += new EventHandler(FieldDefinition_ValueSet);
                    FieldDefinitions.Add(fieldDefinition);
                }
            }
        }
        #region Helper Methods

        private string[] GetProperties(object element)
        {
            IReportElement reportElement = element as IReportElement;

            // Holds attribute names in the same order as Attributes; this array backs
            // ElementProperties.
            string[] properties = new string[reportElement.Attributes.Count];

            for (int i = 0; i < reportElement.Attributes.Count; i++)
            {
                properties[i] = reportElement.Attributes[i].Name;
            }

            return properties;
        }
                

        #endregion

        #region Properties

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
