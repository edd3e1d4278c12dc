/*
 * Builds a collection field definition the same way as the result-field variant, but its edit
 * command always opens the editor, with the graph option taken from the HasGraph parameter. When
 * the dialog closes with OK, it runs a post-edit action. NewCollectionFieldDefinition can swap in
 * an associated collection field when the domain field is not itself a collection. ExecuteCommand
 * loads an action assembly, obtains a factory through the application model's generic
 * GetActionFactory method, and calls the factory method named by PostEditCommand. It then calls
 * Execute on the object that method returns. Before that call, the definition is added to the
 * editor model and committed if it was absent; it is removed again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;


namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
    public class CreateStandardCollectionFieldDefinitionAction : CreateStandardCollectionFieldDefinitionActionBase
    {
        #region constructors
        public CreateStandardCollectionFieldDefinitionAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
            : base("CreateStandardCollectionFieldDefinition", queryApplicationState, editorModel, domainField)
        {
        }
        #endregion

        /// <summary>
        /// Returns null when the table assembly or type cannot be found; otherwise it returns the
        /// definition with the edit command attached.
        /// </summary>
        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            CollectionDomainFieldDefinition collectionFieldDefinition = null;
            CollectionDomainFieldDefinition collectionFieldDefinitionReporting = null;

            IDictionary<string, string> parameters;

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            NumericPresentationManager npm = project.NumericPresentationManager;

            string actionName;
            string assemblyFileName;
            DomainField.FieldType.GetAssociatedAction(out actionName, out assemblyFileName, out parameters);

            IDataSourceConnection connection = project.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;

            string assemblyName = parameters["CollectionTableAssemblyName"];
            // The table assembly name gets a ".dll" suffix and is placed under the connection's
            // preferred path.
            string dataLibrary = System.IO.Path.Combine(GetPreferredPath(connection), assemblyName + ".dll");

            System.Reflection.Assembly collectionFileAssembly = ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(dataLibrary);
            if (collectionFileAssembly != null)
            {
                // Get the table type from the assembly.
                Type collectionTableType = collectionFileAssembly.GetType(parameters["CollectionTableType"]);

                if (collectionTableType != null)
                {
                    collectionFieldDefinition = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, collectionTableType);

                    // The delegate runs on each edit. Because it captures
                    // collectionFieldDefinition, a reassignment made in one run is what the next
                    // run starts from.
                    collectionFieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit", new string[0]], new SimpleCommand(delegate()
                    {
                        // Prefers the definition already registered in the editor model under this
                        // name and falls back to a new one.
                        collectionFieldDefinition = DomainEditorModel.FieldDefinitionNamed(collectionFieldDefinition.Name) as CollectionDomainFieldDefinition;

                        if (collectionFieldDefinition == null)
                        {
                            collectionFieldDefinition = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, collectionTableType);
                        }

                        collectionFieldDefinitionReporting = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, collectionTableType);

                        string helpId = parameters["HelpID"];
                        if (Enum.IsDefined(typeof(CollectionFieldDefinitionEnum), collectionFieldDefinition.Name))
                        {
                            helpId = ((int)(CollectionFieldDefinitionEnum)Enum.Parse(typeof(CollectionFieldDefinitionEnum), collectionFieldDefinition.Name)).ToString();
                        }

                        GenericCollectionEditorFormModel gcefm =
                                new GenericCollectionEditorFormModel(collectionFieldDefinition.Name, DomainEditorModel, collectionFieldDefinition, helpId, DomainEditorModel.ElementId, DomainEditorModel.ElementTypeID, collectionFieldDefinitionReporting);
                        // bool.Parse accepts only "True" or "False" in any casing. Any other
                        // HasGraph value throws when the command runs.
                        using (GenericCollectionEditorForm gcef = new GenericCollectionEditorForm(gcefm, true, bool.Parse(parameters["HasGraph"])))
                        {
                            // Post-edit work happens only when the dialog returns OK; cancelling
                            // leaves the model unchanged.
                            if (FormLibrary.ShowDialog(gcef, queryApplicationState.QueryApplicationModel<IApplicationModel>().UserInterface.OwnerWindow, false) == DialogResult.OK)
                            {
                                bool isAddingFieldToEditorModel = false;

                                // We have to add the field to the model so that
                                // the command has a chance to operate on everything
                                // (since right now it operates on all fields)
                                try
                                {
                                    // The definition is added only if the model lacks one with
                                    // this name. The flag records this so that the finally block
                                    // removes only what was added here, leaving a pre-existing
                                    // definition in place.
                                    if (DomainEditorModel.FieldDefinitionNamed(collectionFieldDefinition.Name) == null)
                                    {
                                        DomainEditorModel.FieldDefinitions.Add(collectionFieldDefinition);
                                        isAddingFieldToEditorModel = true;
                                    }

                                    if (isAddingFieldToEditorModel)
                                    {
                                        // Only a newly added definition is committed.
                                        collectionFieldDefinition.EditorModel.Commit();
                                    }

                                    ExecuteCommand(queryApplicationState);
                                }
                                finally
                                {
                                    // Runs even if ExecuteCommand throws, so a temporary
                                    // definition never stays in the model.
                                    if (isAddingFieldToEditorModel)
                                    {
                                        DomainEditorModel.FieldDefinitions.Remove(collectionFieldDefinition);
                                    }
                                }
                            }
                        }
                    })));
                }
            }
            return collectionFieldDefinition;
        }

        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, Type collectionTableType)
        {
            // see if we need to use an alternate field for our collection
            IDomainProject project = (applicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
            // Defaults to the action's own field; it is replaced only in the non-collection case
            // below.
            IDomainField domainField = DomainField;

            string actionName;
            string assemblyFileName;
            IDictionary<string, string> parameters;
            DomainField.FieldType.GetAssociatedAction(out actionName, out assemblyFileName, out parameters);

            CollectionDomainFieldDefinition collectionDomainFieldDefinition;

            if (DomainField.FieldDataType != FieldDataType.Collection)
            {
                // A non-collection field must be an IDomainElementField, since its alternative and
                // element type names are read here.
                string alternativeName = ((IDomainElementField)DomainField).AlternativeType.Name;
                string elementName = ((IDomainElementField)DomainField).DomainElementType.Name;

                string associatedCollectionFieldName = parameters["AssociatedCollectionFieldName"];

                // An empty or null associated name keeps DomainField. A non-empty name looks the
                // field up through the field manager: with the active alternative ID when
                // DomainField is an IAlternativeField, otherwise by alternative and element name
                // only.
                if (!string.IsNullOrEmpty(associatedCollectionFieldName))
                {
                    if (DomainField is IAlternativeField)
                    {
                        domainField = (IDomainField)project.DomainDataSet.FieldManager.AlternativeField(associatedCollectionFieldName, alternativeName, elementName, ((IAlternativeField)DomainField).ActiveAlternativeID);
                    }
                    else
                    {
                        domainField = (IDomainField)project.DomainDataSet.FieldManager.DomainElementField(associatedCollectionFieldName, alternativeName, elementName);
                    }
                }
            }

            // This constructor call passes no list manager, unlike the result-field variant.
            collectionDomainFieldDefinition = new CollectionDomainFieldDefinition(domainField.Name, collectionTableType, DomainEditorModel, npm, domainField, domainField.Name, new CollectionEventArgs(applicationModel));

            return collectionDomainFieldDefinition;

        }

        /// <summary>
        /// Does nothing unless both the action name and the assembly file name are set. The
        /// assembly actually loaded comes from the ActionAssemblyName parameter, not from
        /// assemblyFileName.
        /// </summary>
        protected virtual void ExecuteCommand(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            string actionName;
            string assemblyFileName;
            IDictionary<string, string> parameters = null;

            DomainField.FieldType.GetAssociatedAction(out actionName, out assemblyFileName, out parameters);

            if (!string.IsNullOrEmpty(actionName) && !string.IsNullOrEmpty(assemblyFileName))
            {

                // Checking ContainsKey lets a missing ActionAssemblyName skip the action instead
                // of failing on the indexer.
                string assemblyName = parameters.ContainsKey("ActionAssemblyName") ? parameters["ActionAssemblyName"] : null;

                if (!string.IsNullOrEmpty(assemblyName))
                {

                    IDataSourceConnection connection = project.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
                    string dataLibrary = System.IO.Path.Combine(GetPreferredPath(connection), assemblyName + ".dll");

                    System.Reflection.Assembly actionFileAssembly = ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(dataLibrary);

                    if (actionFileAssembly != null)
                    {
                        Type actionType = actionFileAssembly.GetType(actionName);

                        // GetActionFactory is looked up by name on the runtime type of the
                        // application model.
                        System.Reflection.MethodInfo factoryMethod = applicationModel.GetType().GetMethod("GetActionFactory");

                        if (factoryMethod != null)
                        {
                            // Closes the generic factory method over the action type loaded above.
                            factoryMethod = factoryMethod.MakeGenericMethod(new Type[] { actionType });

                            if (factoryMethod != null)
                            {
                                object actionFactory = factoryMethod.Invoke(applicationModel, new object[] { });

                                if (actionFactory != null)
                                {

                                    // PostEditCommand names a factory method whose parameters are
                                    // exactly (IDomainElementEditorModel, IDomainField). Other
                                    // signatures are not matched, and the action is skipped.
                                    if (!string.IsNullOrEmpty(parameters["PostEditCommand"]))
                                    {
                                        System.Reflection.MethodInfo actionMethod = actionFactory.GetType().GetMethod(parameters["PostEditCommand"], new Type[] { typeof(IDomainElementEditorModel), typeof(IDomainField) });
                                        
                                        if (actionMethod != null)
                                        {
                                            IDomainField fieldUsedForAction = DomainField;

                                            // For a non-collection field with an associated
                                            // collection name, the action targets the field behind
                                            // the editor model's definition of that name instead
                                            // of DomainField.
                                            if (DomainField.FieldDataType != FieldDataType.Collection)
                                            {
                                                string associatedCollectionFieldName = parameters["AssociatedCollectionFieldName"];
                                                if (!string.IsNullOrEmpty(associatedCollectionFieldName))
                                                {
                                                    // The explicit cast throws if the named definition
                                                    // exists but is not a
                                                    // CollectionDomainFieldDefinition.
                                                    CollectionDomainFieldDefinition collectionFieldDefinition = (CollectionDomainFieldDefinition)DomainEditorModel.FieldDefinitionNamed(associatedCollectionFieldName);

                                                    if (collectionFieldDefinition != null)
                                                    {
                                                        // The as cast yields null when the attribute is not
                                                        // an IDomainField, which skips the action.
                                                        fieldUsedForAction = collectionFieldDefinition.GetAttribute() as IDomainField;
                                                    }
                                                    else
                                                    {
                                                        fieldUsedForAction = null;
                                                    }
                                                }
                                            }

                                            // The action runs only for a field whose name differs
                                            // from DomainField's. A collection field, or one with
                                            // no associated name, still points at DomainField
                                            // itself, so nothing runs for it.
                                            if (fieldUsedForAction != null && fieldUsedForAction.Name!=DomainField.Name)
                                            {
                                                object arc = actionMethod.Invoke(actionFactory, new object[] { DomainEditorModel, fieldUsedForAction });
                                                if (arc != null)
                                                {
                                                    // Execute is found by name on the returned object's
                                                    // runtime type and called without arguments.
                                                    arc.GetType().GetMethod("Execute").Invoke(arc, new object[] { });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
    }
}
