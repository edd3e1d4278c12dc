/*
 * Builds the collection field definition that the editor uses for a domain element's collection
 * field. If the editor's field is not itself a collection, it reads the options of the action
 * associated with the field type for a collection field name. It then looks that field up in the
 * current project's field manager, using the original field's alternative and element type. The
 * looked-up field, or the original one when no name is given, supplies the definition's name and
 * data.
 */
namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
    using System;
    using System.Collections.Generic;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.StormSewerProduct.Support.EditorModel.Collections;
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Support;

    public class CreateLIDControlsCollectionAction : CreateStandardCollectionFieldDefinitionAction
    {
        #region Constructors

        public CreateLIDControlsCollectionAction(
            IQueryApplicationState queryApplicationState,
            IDomainElementEditorModel editorModel,
            IDomainField domainField)
            : base(queryApplicationState, editorModel, domainField) { }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the base definition so that a non-collection field can be redirected to its
        /// associated collection field before the definition is built.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(
            IApplicationModel applicationModel,
            NumericPresentationManager npm,
            Type collectionTableType)
        {
            // The project is needed only for the field-manager lookup below.
            IDomainProject domainProject = ((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject as IDomainProject;
            IDomainField domainField = DomainField;

            string actionScript;
            string helpFileID;
            IDictionary<string, string> options;
            DomainField.FieldType.GetAssociatedAction(out actionScript, out helpFileID, out options);
            if (domainField.FieldDataType != FieldDataType.Collection)
            {
                // Names are taken from the original field so the looked-up field belongs to the
                // same alternative and element type.
                string alternativeName = ((IDomainElementField)DomainField).AlternativeType.Name;
                string elementTypeName = ((IDomainElementField)DomainField).DomainElementType.Name;

                string collectionFieldName = options["AssociatedCollectionFieldName"];
                // A null or empty name leaves the original field in use.
                if (!string.IsNullOrEmpty(collectionFieldName))
                {
                    if (DomainField is IAlternativeField)
                    {
                        // Alternative fields carry over the active alternative ID, so the
                        // collection shows the same alternative.
                        domainField = (IDomainField)domainProject.DomainDataSet.FieldManager.AlternativeField(
                            collectionFieldName, alternativeName, elementTypeName,
                            ((IAlternativeField)DomainField).ActiveAlternativeID);
                    }
                    else
                    {
                        domainField = (IDomainField)domainProject.DomainDataSet.FieldManager.DomainElementField(
                            collectionFieldName, alternativeName, elementTypeName);
                    }
                }
            }

            return new CollectionDomainFieldDefinition(
                domainField.Name,
                collectionTableType,
                DomainEditorModel,
                npm,
                domainField,
                domainField.Name,
                new StormSewerProductCollectionArgs(
                    applicationModel,
                    new ElementIdDelegate(
                        delegate
                        { return DomainEditorModel.ElementId; })));
        }

        #endregion
    }
}
