/*
 * Builds the collection field definitions that show a gutter's sections, one for the property grid
 * and one for a viewer dialog. ExecuteImpl creates the grid definition over the domain field
 * itself. It then builds a second definition whose field is a gutter result field taken from the
 * data set. It attaches to the first definition an extra "edit" command that opens the gutter
 * section viewer with the second definition. Each definition uses the gutter section property grid
 * editor model and collection arguments tied to the edited element.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewerProduct.EditorModel.Domain.GutterSections;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
   public class CreateGutterSectionsCollectionFieldDefinitionAction : CreateStandardCollectionFieldDefinitionAction
   {
      public CreateGutterSectionsCollectionFieldDefinitionAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
          : base(queryApplicationState, editorModel, domainField)
      {
      }

      /// <summary>
      /// The project supplies the numeric presentation manager and the data set that both
      /// definitions share.
      /// </summary>
      protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         var appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         var project = queryApplicationState.QueryCurrentProject<IDomainProject>();
         // The element id is passed as a lambda, so it is read from the editor model when invoked
         // rather than fixed here. The "as" cast yields null when the field is not a gutter
         // section collection field.
         var cfd = new CollectionDomainFieldDefinition(
             DomainField.Name,
             typeof(GutterSectionPropertyGridEditorModel),
             DomainEditorModel,
             project.NumericPresentationManager,
             DomainField,
             new GutterSectionCollectionArgs(appModel, () => DomainEditorModel.ElementId, DomainField as IGutterSectionCollectionField));

         var cfdForDialog = CreateFieldDefForDialog(project);
         // The command captures the dialog definition built just above, so every click reuses that
         // one instance.
         cfd.ExtraEditCommands.Add(CreateEditCommand(appModel, cfdForDialog, project.DomainDataSet));

         return cfd;
      }

      private CollectionDomainFieldDefinition CreateFieldDefForDialog(IDomainProject project)
      {
         return new CollectionDomainFieldDefinition(
             DomainField.Name,
             typeof(GutterSectionPropertyGridEditorModel),
             DomainEditorModel,
             project.NumericPresentationManager,
             CreateGutterResultField(project.DomainDataSet),
             new GutterSectionCollectionArgs(project.ProjectManager.ApplicationModel, () => DomainEditorModel.ElementId, DomainField as IGutterSectionCollectionField));
      }

      private GutterDataResultField CreateGutterResultField(IDomainDataSet dataSet)
      {
         // With "as", the sectional result is null if the returned field is not time variant.
         var sectionalResult = dataSet.FieldManager.ResultField("GutterSectionsResults", "IxsalioProductEngine", "GutterSectionalLinkResults") as IResultTimeVariantField;
         var statisticsResult = dataSet.FieldManager.ResultField("GutterSectionStatisics", "IxsalioProductEngine", "GutterSectionalLinkResults");
         // The lambda reads the active scenario ID each time it is invoked, so the ID is not fixed
         // when the field is created.
         return new GutterDataResultField(DomainField, statisticsResult, sectionalResult, dataSet, () => dataSet.ScenarioManager.ActiveScenarioID);
      }

      private IGutter GetGutterData(IDomainDataSet dataSet, int elementID)
      {
         GutterEngineDataFactory gutterfactory = new GutterEngineDataFactory(dataSet, dataSet.ScenarioManager.ActiveScenarioID);
         return gutterfactory.GutterLoader.GetElement(elementID);
      }

      private CommandItem CreateEditCommand(IApplicationModel appModel, CollectionDomainFieldDefinition cfd, IDomainDataSet dataSet)
      {
         // The delegate defers OpenForm until the command runs.
         var cmd = new SimpleCommand(delegate() { OpenForm(appModel, cfd, dataSet); });
         return new CommandItem(TextManager.Current["edit"], cmd);
      }

      private void OpenForm(IApplicationModel applicationModel, CollectionDomainFieldDefinition cfd, IDomainDataSet dataSet)
      {
         // The viewer action is fetched from the factory and executed at once, using the element
         // id current at the time of the click.
         applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenGutterSectionViewerAction(cfd, DomainEditorModel.ElementId).Execute();
      }

      /// <summary>
      /// The list view takes the gutter section editor model that is also a list view model (as the property grid and the dialog do).
      /// </summary>
      protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, Type collectionTableType)
      {
         // Same shape as the grid definition in ExecuteImpl, but built with the caller's
         // application model and numeric presentation manager.
         return new CollectionDomainFieldDefinition(
         DomainField.Name,
         typeof(GutterSectionPropertyGridEditorModel),
         DomainEditorModel,
         npm,
         DomainField,
         new GutterSectionCollectionArgs(applicationModel, () => DomainEditorModel.ElementId, DomainField as IGutterSectionCollectionField));
      }
   }
}
