/*
 * Builds the field definitions that the report property grid uses, one per report attribute, and
 * supplies the choice callbacks behind the TRV fields. InitializeFieldDefinitions calls each
 * New...FieldDefinition factory with one attribute. A factory returns either a configured
 * definition or null, and a null leaves that attribute without a grid row. Choice fields show
 * their entries' Key and store their Value. Their ChoicesDelegate reaches either the handlers in
 * the choice-list part of this class or ChoiceListFactory, and the TRV callbacks read the scenario
 * ID afresh on each call from the element's parent ScenarioSectionElement.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms.Adapting;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    // "Forms" is this part's root namespace here, not its Forms.Forms namespace.
    using Forms = Syrofen.Reporting.Presentation.Forms;

    public partial class ReportPropertyGridEditorModel
    {

        #region Private Properties

        /// <summary>
        /// Set by the constructor, and every derived property below reads through it, so it must be
        /// assigned before any of them is used.
        /// </summary>
        private IMappingApplicationModel MappingApplicationModel { get; set; }
        /// <summary>
        /// May be null, and the TRV factories then return null, so their attributes get no grid
        /// row.
        /// </summary>
        private IChoiceListFactory ChoiceListFactory { get; set; }
        /// <summary>
        /// This is an as-cast, so it is null when the model is some other IMappingApplicationModel.
        /// </summary>
        private DomainApplicationModel DomainApplicationModel { get { return MappingApplicationModel as DomainApplicationModel; } }
        /// <summary>
        /// Hard-casts to IProjectApplicationModel and re-reads the current project on every access,
        /// so the value follows the project manager instead of being captured once.
        /// </summary>
        private IDomainProject DomainProject { get { return ((IProjectApplicationModel)MappingApplicationModel).ProjectManager.CurrentProject as IDomainProject; } }
        private IDomainDataSet DomainDataSet { get { return DomainProject.DomainDataSet; } }
        /// <summary>
        /// A hard cast, unlike the as-cast above, so it throws when the model is not a
        /// DomainApplicationModel.
        /// </summary>
        private HmIDCollection ValidGraphElementTypeIDs { get { return ((DomainApplicationModel)MappingApplicationModel).DomainElementTypeIds; } }

        #endregion


        #region Attribute Field Definition Factory

        /// <summary>
        /// Pick-only list filled by HandleAlignmentChoices; DoMapping is false here, as in every
        /// choice field this class builds.
        /// </summary>
        private IFieldDefinition NewAlignmentFieldDefinition(IField field)
        {
            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleAlignmentChoices)
            };
        }

        private IFieldDefinition NewGraphTypeFieldDefinition(IField field)
        {
            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleGraphTypeList)
            };
        }

        private IFieldDefinition NewElementIDFieldDefinition(IField field)
        {
            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleElementList)
            };
        }

        /// <summary>
        /// The only choice field built with PickOnly false, so a graph name can be typed as well as
        /// picked from HandleNameList; InitializeFieldDefinitions uses it for both the Name and
        /// GraphName attributes.
        /// </summary>
        private IFieldDefinition NewGraphNameFieldDefinition(IField field)
        {
            return new ReportingChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = false,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleNameList)
            };
        }

        private IFieldDefinition NewScenarioIDFieldDefinition(IField field)
        {
            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleScenarioList)
            };
        }

        private IFieldDefinition NewSelectionSetFieldDefinition(IField field)
        {
            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleSelectionSetList)
            };
        }

        private IFieldDefinition NewSymbologyDefinitionFieldDefinition(IField field)
        {
            return new ReportingChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleSymbologyDefinitionList)
            };
        }

        /// <summary>
        /// Returns null, so no Times row is built, for ProfileList and ContourList sections, but
        /// only when the product differs from the one tested; in every other case the field is a
        /// read-only unitized value.
        /// </summary>
        private IFieldDefinition NewTimesFieldDefinition(IField field)
        {
            if (DomainProject.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD)
            {
                // Hard cast, so the element must derive from ReportElementBase whenever this
                // branch runs.
                SectionType sectionType = ((Forms.Manager.ReportElementBase)Element).SectionType;
                if ((sectionType == SectionType.ProfileList) || (sectionType == SectionType.ContourList))
                {
                    return null;
                }
            }

            // The unit formatter is looked up by the attribute's TypeCategory, so the field must
            // be an ObjectAttributeModel or the cast throws.
            return new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[((ObjectAttributeModel)field).TypeCategory])
            {
                ReadOnly = true
            };
        }

        /// <summary>
        /// Uses the same unit lookup as the Times field but stays editable.
        /// </summary>
        private IFieldDefinition NewWidthOfPageFactorFieldDefinition(IField field)
        {
            return new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[((ObjectAttributeModel)field).TypeCategory]);
        }

        /// <summary>
        /// A plain definition; FilteredFieldDefinitions always removes GraphPath from the visible
        /// list, so this definition is built but not shown.
        /// </summary>
        private IFieldDefinition NewPathFieldDefinition(IField field)
        {
            return new FieldDefinition(this, field, field.Name);
        }

        /// <summary>
        /// Pick-only list from HandleFlexTableList, which holds at most the one flex table matching
        /// the current label.
        /// </summary>
        private IFieldDefinition NewFlexTableLabelFieldDefinition(IField field)
        {
            return new ReportingChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(HandleFlexTableList)
            };
        }

        /// <summary>
        /// Gated like the other TRV factories: with no choice factory, or with a different product,
        /// it yields null and the attribute gets no row.
        /// </summary>
        private IFieldDefinition NewTimeHistoryPathFieldDefinition(IField field)
        {
            if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
            {
                return null;
            }

            ChoiceFieldDefinition choiceFieldDefinition = new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(GetTimeHistories)
            };

            // Subscribed here, before InitializeFieldDefinitions adds FieldDefinition_ValueSet, so
            // that picking a path also copies its pipe and node IDs onto the element.
            choiceFieldDefinition.ValueSet += (TimeHistoryPipeID_ValueSet);

            return choiceFieldDefinition;
        }

        /// <summary>
        /// The picked value must be a Pair of two boxed ints, where First becomes the pipe ID and
        /// Second the node ID. The element must be a TRVTimeHistorySectionElementBase, or the
        /// assignments throw.
        /// </summary>
        void TimeHistoryPipeID_ValueSet(object sender, EventArgs e)
        {
            Forms.Manager.TRVTimeHistorySectionElementBase localElement = Element as Forms.Manager.TRVTimeHistorySectionElementBase;

            Pair selection = (Pair)(sender as ChoiceFieldDefinition).GetValueAt(Position);
            localElement.TRVTimeHistoryPipeID = (int)selection.First;
            localElement.TRVTimeHistoryNodeID = (int)selection.Second;
        }

        /// <summary>
        /// Takes the scenario from the element's parent ScenarioSectionElement. It passes the
        /// current pipe and node IDs, the additional scenarios and the field name to
        /// ChoiceListFactory, so the list is rebuilt from the element's state on every call.
        /// </summary>
        IList GetTimeHistories(IFieldDefinition aifd, int aintIdOrPosition)
        {
            Forms.Manager.ReportDefinitionSectionElementBase localElement = Element as Forms.Manager.ReportDefinitionSectionElementBase;
            int scenarioID = (localElement.Parent as Forms.Manager.ScenarioSectionElement).ScenarioID;

            Forms.Manager.TRVTimeHistorySectionElementBase localTimeHistoryElement = Element as Forms.Manager.TRVTimeHistorySectionElementBase;

            return ChoiceListFactory.AvailableChoices(scenarioID, aifd.Name, localTimeHistoryElement.TRVTimeHistoryPipeID, localTimeHistoryElement.TRVTimeHistoryNodeID, localTimeHistoryElement.AdditionalScenarios);
        }

        private IFieldDefinition NewTimeHistoryGraphTypeFieldDefinition(IField field)
        {
            if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
            {
                return null;
            }

            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(GetTimeHistoryGraphTypes)
            };
        }

        /// <summary>
        /// Needs only the scenario and the field name, unlike the path list.
        /// </summary>
        IList GetTimeHistoryGraphTypes(IFieldDefinition aifd, int aintIdOrPosition)
        {
            int scenarioID = ((Element as Forms.Manager.ReportDefinitionSectionElementBase).Parent as Forms.Manager.ScenarioSectionElement).ScenarioID;

            return ChoiceListFactory.AvailableChoices(scenarioID, aifd.Name);
        }

        private IFieldDefinition NewExtendedNodeDataIndexFieldDefinition(IField field)
        {
            if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
            {
                return null;
            }

            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(GetExtendedNodes)
            };
        }

        private IFieldDefinition NewExtendedNodeDataGraphTypeFieldDefinition(IField field)
        {
            if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
            {
                return null;
            }

            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(GetExtendedNodeGraphTypes)
            };
        }

        /// <summary>
        /// Converts the stored node ID into the factory's index with TranslateChoice under the
        /// fixed key ExtendedNodeDataNodeID, then asks for graph types at that index; the
        /// translated result must unbox to int.
        /// </summary>
        IList GetExtendedNodeGraphTypes(IFieldDefinition aifd, int aintIdOrPosition)
        {
            int scenarioID = ((Element as Forms.Manager.ReportDefinitionSectionElementBase).Parent as Forms.Manager.ScenarioSectionElement).ScenarioID;
            int extendedNodeID = ((Forms.Manager.TRVExtendedNodeSectionElementBase)Element).ExtendedNodeDataNodeID;
            int extendedNodeIndex = (int)ChoiceListFactory.TranslateChoice(scenarioID, "ExtendedNodeDataNodeID", extendedNodeID);

            return ChoiceListFactory.AvailableChoices(scenarioID, aifd.Name, extendedNodeIndex);
        }

        /// <summary>
        /// Passes the raw node ID, not a translated index, together with the element's additional
        /// scenarios.
        /// </summary>
        IList GetExtendedNodes(IFieldDefinition aifd, int aintIdOrPosition)
        {
            int scenarioID = ((Element as Forms.Manager.ReportDefinitionSectionElementBase).Parent as Forms.Manager.ScenarioSectionElement).ScenarioID;

            Forms.Manager.TRVExtendedNodeSectionElementBase localNodeElement = Element as Forms.Manager.TRVExtendedNodeSectionElementBase;

            return ChoiceListFactory.AvailableChoices(scenarioID, aifd.Name, localNodeElement.ExtendedNodeDataNodeID, localNodeElement.AdditionalScenarios);
        }

        private IFieldDefinition NewTRVProfileFieldDefinition(IField field)
        {
            if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
            {
                return null;
            }

            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(GetTRVProfiles)
            };
        }

        /// <summary>
        /// Sends the scenario plus the element's TRVProfileID; GetProfileGraphTypes sends the same
        /// arguments, and the result differs only through the field name passed as aifd.Name.
        /// </summary>
        IList GetTRVProfiles(IFieldDefinition aifd, int aintIdOrPosition)
        {
            int scenarioID = ((Element as Forms.Manager.ReportDefinitionSectionElementBase).Parent as Forms.Manager.ScenarioSectionElement).ScenarioID;
            int profileID = ((Forms.Manager.TRVProfileSectionElementBase)Element).TRVProfileID;

            return ChoiceListFactory.AvailableChoices(scenarioID, aifd.Name, profileID);
        }

        private IFieldDefinition NewTRVProfileGraphTypeFieldDefinition(IField field)
        {
            if ((ChoiceListFactory == null) || (DomainApplicationModel.Description.HmiProduct != HmiProduct.WaterCAD))
            {
                return null;
            }

            return new ChoiceFieldDefinition(this, field, field.Name)
            {
                ChoiceDisplayMember = "Key",
                ChoiceValueMember = "Value",
                PickOnly = true,
                DoMapping = false,
                ChoicesDelegate = new ChoicesDelegate(GetProfileGraphTypes)
            };
        }

        IList GetProfileGraphTypes(IFieldDefinition aifd, int aintIdOrPosition)
        {
            int scenarioID = ((Element as Forms.Manager.ReportDefinitionSectionElementBase).Parent as Forms.Manager.ScenarioSectionElement).ScenarioID;
            int profileID = ((Forms.Manager.TRVProfileSectionElementBase)Element).TRVProfileID;

            return ChoiceListFactory.AvailableChoices(scenarioID, aifd.Name, profileID);
        }

        #endregion
    }
}
