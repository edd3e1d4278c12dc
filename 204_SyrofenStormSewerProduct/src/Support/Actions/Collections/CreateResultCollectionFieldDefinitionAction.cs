/*
 * Builds the collection field definition for a result field: it reads the field type's
 * associated-action parameters, loads the table assembly from the preferred path of the project's
 * data source connection, and resolves the table type from that assembly. The definition is
 * returned at once with an extra edit command attached. That command runs later, when the user
 * invokes it. It then checks whether the field has results for the active scenario and either
 * opens a collection editor dialog or shows an information message. The command's delegate
 * captures the local variables, so state it reassigns carries over between invocations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;


namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
    public class CreateResultCollectionFieldDefinitionAction : CreateStandardCollectionFieldDefinitionActionBase
    {
        #region constructors
        public CreateResultCollectionFieldDefinitionAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
            : base("CreateStandardCollectionFieldDefinition", queryApplicationState, editorModel, domainField)
        {
        }
        #endregion

        /// <summary>
        /// Returns null when the table assembly cannot be loaded or the named type is not in it. In
        /// those cases no edit command is attached.
        /// </summary>
        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            CollectionDomainFieldDefinition collectionFieldDefinition = null;
            CollectionDomainFieldDefinition collectionFieldDefinitionReporting = null;

            IDictionary<string, string> parameters;

            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            NumericPresentationManager npm = project.NumericPresentationManager;
            string actionName;
            string assemblyFileName;
            // The parameter dictionary filled here must hold the CollectionTableAssemblyName and
            // CollectionTableType keys, which are read immediately. It must also hold HelpID,
            // which is read only when the edit command runs.
            DomainField.FieldType.GetAssociatedAction(out actionName, out assemblyFileName, out parameters);

            IDataSourceConnection connection = project.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;

            string assemblyName = parameters["CollectionTableAssemblyName"];
            // The assembly name gets a ".dll" suffix and is placed under the connection's
            // preferred path; for example, name "Tables" under path P becomes P\Tables.dll.
            string dataLibrary = System.IO.Path.Combine(GetPreferredPath(connection), assemblyName + ".dll");

            System.Reflection.Assembly collectionFileAssembly = ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(dataLibrary);
            if (collectionFileAssembly != null)
            {
                // Get the table type from the assembly.
                Type collectionTableType = collectionFileAssembly.GetType(parameters["CollectionTableType"]);

                if (collectionTableType != null)
                {
                    collectionFieldDefinition = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, collectionTableType);

                    // The delegate does not run during ExecuteImpl. Reassigning the captured
                    // definition inside it changes what later invocations see, but not the
                    // reference already returned to the caller.
                    collectionFieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit", new string[0]], new SimpleCommand(delegate()
                    {
                        // DomainField must implement IResultField; the cast is checked only when
                        // the command runs. Results are looked up for whichever scenario is active
                        // at that moment.
                        if (((IResultField)DomainField).HasResults(project.DomainDataSet.ScenarioManager.ActiveScenarioID))
                        {
                            // Prefers the definition the editor model already holds under this
                            // name and builds a fresh one only when the model has none.
                            collectionFieldDefinition = DomainEditorModel.FieldDefinitionNamed(collectionFieldDefinition.Name) as CollectionDomainFieldDefinition;

                            if (collectionFieldDefinition==null)
                            {
                                collectionFieldDefinition = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, collectionTableType);
                            }

                            // A separate fresh definition is passed to the editor model as its
                            // reporting definition.
                            collectionFieldDefinitionReporting = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, collectionTableType);

                            string helpId = parameters["HelpID"];
                            // When the definition name matches a CollectionFieldDefinitionEnum
                            // member, the help ID becomes that member's numeric value as text; a
                            // member whose value is 12 gives "12". Otherwise the HelpID parameter
                            // is kept.
                            if (Enum.IsDefined(typeof (CollectionFieldDefinitionEnum), collectionFieldDefinition.Name))
                            {
                                helpId = ((int) (CollectionFieldDefinitionEnum) Enum.Parse(typeof (CollectionFieldDefinitionEnum), collectionFieldDefinition.Name)).ToString();
                            }

                            GenericCollectionEditorFormModel gcefm =
                                new GenericCollectionEditorFormModel(collectionFieldDefinition.Name, DomainEditorModel, collectionFieldDefinition, helpId, DomainEditorModel.ElementId, DomainEditorModel.ElementTypeID, collectionFieldDefinitionReporting);
                            // The using block disposes the form once the modal dialog closes. The
                            // dialog result is not examined.
                            using (GenericCollectionEditorForm gcef = new GenericCollectionEditorForm(gcefm, true, false))
                            {
                                FormLibrary.ShowDialog(gcef, queryApplicationState.QueryApplicationModel<IApplicationModel>().UserInterface.OwnerWindow, false);
                            }
                        }
                        else
                        {
                            // The message text receives the field label in lower case, and the
                            // caption is the application's label.
                            MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["CollectionNoResultsAvailable", DomainField.Label.ToLowerInvariant()], applicationModel.Description.Label);
                        }
                    })));
                }
            }
            return collectionFieldDefinition;
        }

        /// <summary>
        /// The definition is named after the domain field and starts from the empty list manager
        /// that ICollectionField provides, so DomainField must implement that interface.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, Type collectionTableType)
        {
            return new CollectionDomainFieldDefinition(DomainField.Name, collectionTableType, DomainEditorModel, npm, DomainField, DomainField.Name, ((ICollectionField)DomainField).GetEmptyCollectionFieldListManager(), new CollectionEventArgs(applicationModel));
        }
    }
}
