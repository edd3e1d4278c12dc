/*
 * Editor model for a PondMaker scenario setup, positioned on one element and exposing that
 * element's worksheet collection as a table-edited field. The constructor moves Position to the
 * index of the given element id within ElementIds. It then stores the parent form model and
 * element selection and builds the field definitions. The collection field is only defined when an
 * element selection was supplied. ForceCollectionRefreshFromDatabase cancels the current edit and
 * begins a new one.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
   public class PondMakerScenarioSetupEditorModel : PondMakerEditorModelBase
   {
      private Syrofen.Framework.Application.IParentFormUIModel m_ParentFormUIModel;
      private IElementSelection m_ElementSelection;

      public PondMakerScenarioSetupEditorModel(
         IPondMakerFactory pondMakerFactory,
         int elementId,
         IModelingElementManager amanager,
         NumericPresentationManager anpm,
         SupportElementEventChannel achannel,
         UndoManager aundomanager,
         IDomainProject aprojectDomain,
         IApplicationModel aapplicationModel,
         Syrofen.Framework.Application.IParentFormUIModel parentFormUIModel,
         IElementSelection elementSelection) :
            base("PondMakerScenarioSetupEditorModel", pondMakerFactory, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel)
      {
         // Position is the index of elementId within the base model's ElementIds, so the editor
         // opens on that element.
         Position = ElementIds.IndexOf(elementId);
         m_ElementSelection = elementSelection;
         m_ParentFormUIModel = parentFormUIModel;
         // Both fields are assigned before this call because InitializeFieldDefinitions reads
         // them.
         InitializeFieldDefinitions();
      }

      public void ForceCollectionRefreshFromDatabase()
      {
         // Cancelling first drops the pending edit session before a new one is started.
         CancelEdit();
         BeginEdit();
      }

      protected override void InitializeFieldDefinitions()
      {
         // With no element selection, no field definition is added and the model exposes no
         // collection field.
         if (m_ElementSelection != null)
         {
            // The cast requires the manager passed to the constructor to implement
            // ISupportElementManager.
            ISupportElementManager supportElementManager = (ISupportElementManager)Manager;
            IField collectionField = supportElementManager.SupportElementField("PondMakerWorksheetCollection");
            FieldDefinitions.Add(new PondMakerScenarioSetupCollectionFieldDefinition(
               collectionField.Name,
               typeof(PondMakerScenarioSetupCollectionTableEditorModel),
               this,
               NumericPresentationManager,
               collectionField,
               collectionField.Name,
               (collectionField as IEditField).DefaultValue,
               Project,
               m_ParentFormUIModel,
               m_ElementSelection,
               new CollectionEventArgs(ApplicationModel)));
         }
      }
   }
}
