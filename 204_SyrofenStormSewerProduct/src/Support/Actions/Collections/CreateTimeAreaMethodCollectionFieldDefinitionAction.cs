/*
 * Builds the collection field definition for the time-area method table of a catchment. The loss
 * method field is looked up once, from the active Hydrologic alternative when both the editor
 * model and DomainField are alternative-aware, otherwise as a plain element field. It is then read
 * lazily through a callback passed in the table model's arguments.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.Common;
using Syrofen.StormSewerProduct.Support.EditorModel;
using Syrofen.Support.Support;
using IField = Syrofen.Support.Support.IField;

namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
    /// <summary>
    /// Class that builds the <see cref="CollectionDomainFieldDefinition"/> and the command to show the form.
    /// </summary>
    public class CreateTimeAreaMethodCollectionFieldDefinitionAction : CreateStandardCollectionFieldDefinitionAction
    {
        public CreateTimeAreaMethodCollectionFieldDefinitionAction(IQueryApplicationState queryApplicationState,
                                                            IDomainElementEditorModel editorModel,
                                                            IDomainField domainField) 
            : base(queryApplicationState, editorModel, domainField)
        {
        }

        /// <summary>
        /// Every call returns a definition on DomainField with the
        /// TimeAreaCollectionTableEditorModel table type, whatever the element's runoff or loss
        /// method.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, Type collectionTableType)
        {
            // The application model must implement IProjectApplicationModel and the current
            // project IDomainProject for these casts to give non-null values.
            var domainApplicationModel = applicationModel as IDomainApplicationModel;
            var projectApplicationModel = domainApplicationModel as IProjectApplicationModel;
            var projectManager = projectApplicationModel.ProjectManager;
            var project = projectManager.CurrentProject;
            var tempProject = project as IDomainProject;
            IDomainDataSet dataSet = tempProject.DomainDataSet;
            IField lossMethodField = null;
            bool editInUnitArea;
            // Both conditions must hold; an alternative field under a non-alternative editor model
            // falls back to the element field.
            if (DomainEditorModel is IAlternativeTableEditorModel && DomainField is IAlternativeField)
            {
                int alternativeId = ((IAlternativeTableEditorModel)DomainEditorModel).GetActiveAlternativeID("Hydrologic");
                lossMethodField = dataSet.FieldManager.AlternativeField(
                    CollectionFieldDefinitionEnum.LossMethodType.ToString(),
                    "Hydrologic",
                    "Catchment",
                    alternativeId);
            }
            else
            {
                lossMethodField = dataSet.FieldManager.DomainElementField(
                    CollectionFieldDefinitionEnum.LossMethodType.ToString(),
                    "Hydrologic",
                    "Catchment");
            }

            editInUnitArea = true;
            if (DomainEditorModel.ElementId > -1)
            {
                editInUnitArea = (Syrofen.Domain.StormSewer.LossMethodTypeEnum)lossMethodField.GetValue(DomainEditorModel.ElementId) == Syrofen.Domain.StormSewer.LossMethodTypeEnum.None;
            }


            // The callback reads the loss method each time the table model calls it, not when the
            // definition is built. For an element id of -1 it returns the integer value of None
            // without touching the field.
            var tempTableSetting = new TimeAreaCollectionTableEditorModel.
                                        TimeAreaCollectionArgs(applicationModel,
                                                               () =>
                                                                {
                                                                    if (DomainEditorModel.ElementId == -1)
                                                                    {
                                                                        return ((int)Syrofen.Domain.StormSewer.LossMethodTypeEnum.None);
                                                                    }

                                                                    // An alternative field has its active alternative
                                                                    // reset to the editor model's current Hydrologic
                                                                    // alternative before each read, so switching
                                                                    // alternatives after the definition is built changes
                                                                    // the value returned.
                                                                    if (lossMethodField is IAlternativeField)
                                                                    {
                                                                        int alternativeId = ((IAlternativeTableEditorModel)DomainEditorModel).GetActiveAlternativeID("Hydrologic");
                                                                        ((IAlternativeField)lossMethodField).ActiveAlternativeID = alternativeId;
                                                                    }

                                                                    return
                                                                        (int)
                                                                        lossMethodField.GetValue(DomainEditorModel.ElementId);
                                                                });

            return new CollectionDomainFieldDefinition(DomainField.Name,
                                                       typeof(TimeAreaCollectionTableEditorModel
                                                       ), DomainEditorModel, npm,
                                                       DomainField, tempTableSetting);
        }
    }
}
