/*
 * Editor model for picking two scenarios, Scenario1 and Scenario2, on a flex table manager
 * element. The constructor stores the project and event channel, builds the fields, and then
 * subscribes to ScenarioChanged; Dispose removes that subscription. Both fields are pick-only
 * choice lists filled from the project's scenario manager. Their choice delegates correct the
 * element's scenario IDs before returning choices. When the scenario changes, the handler moves
 * Scenario1 to the new ID, moves Scenario2 only if its scenario no longer exists, and raises an
 * items reset.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
   /// <summary> Editor model for Flex Table parameters </summary>
   public class FlexTableManagerElementEditorModel : SingleElementEditorModelBase
   {      
      #region ' Constructors '
      public FlexTableManagerElementEditorModel(object aoElement, IDomainProject project, ScenarioEventChannel scenarioEventChannel)
         :base("FlexTableManagerElementEditorModel", aoElement)
      {
         Project = project;
         ScenarioEventChannel = scenarioEventChannel;

         // Fields are built only after Project is assigned, because InitializeFieldDefinitions
         // adds nothing when Project is null.
         InitializeFieldDefinitions();

         ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
      }
      #endregion

      #region ' SingleElementEditorModelBase Members '

      public override void Dispose()
      {
         // The channel holds this model through the handler. Unsubscribing stops it from keeping
         // the model alive and from changing the element after disposal.
         ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
         base.Dispose();
      }

      protected override void InitializeFieldDefinitions()
      {
         //Scenario 1
         if (Project == null) return;
         {
            // With no project, the early return above skips both the Scenario1 and Scenario2
            // fields.
            IAttributeDefinition attributedefinition = new DisconnectedAttributeDefinition(
               "Scenario1",
               typeof(int),
               string.Empty,
               Unit.None,
               ChoiceValidaterFactory.Current.None(),
               "FlexTableManagerElementScenario1Label",
               string.Empty,
               string.Empty,
               0);
            IField fieldModel = new ObjectAttributeModel(attributedefinition, Element, "Scenario1");

            FieldDefinitions.Add(new ChoiceFieldDefinition(this, fieldModel, fieldModel.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ReadOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ChoicesDelegate =
               (afd, id) =>
               {
                  ((FlexTableManagerElement)Element).Scenario1 = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                  // Just before this, Scenario1 is overwritten with the active scenario ID on
                  // every request, so it follows the active scenario whatever was stored. A new
                  // wrapper is built each time, so the choices reflect the scenarios that exist at
                  // that moment.
                  var elementManagerWrapper = new ModelingElementManagerWrapper(
                     Project.DomainDataSet.ScenarioManager,
                     true,
                     ElementIdentifierFormat.LabelOnly);

                  return elementManagerWrapper.AvailableChoices(afd, id);
               };
         }
         //Scenario 2
         {
            IAttributeDefinition attributedefinition = new DisconnectedAttributeDefinition(
               "Scenario2",
               typeof(int),
               string.Empty,
               Unit.None,
               ChoiceValidaterFactory.Current.None(),
               "FlexTableManagerElementScenario2Label",
               string.Empty,
               string.Empty,
               0);
            IField fieldmodel = new ObjectAttributeModel(attributedefinition, Element, "Scenario2");

            FieldDefinitions.Add(new ChoiceFieldDefinition(this, fieldmodel, fieldmodel.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[^1]).ChoicesDelegate =
               (afd, id) =>
               {
                  // Scenario2 keeps the user's pick while it names an existing scenario. An ID of
                  // 0, or one whose scenario was removed, falls back to the active ID; for
                  // example, Scenario2 = 7 becomes the active ID after scenario 7 is deleted.
                  if (((FlexTableManagerElement)Element).Scenario2 == 0 || !Project.DomainDataSet.ScenarioManager.Exists(((FlexTableManagerElement)Element).Scenario2))
                  {
                     ((FlexTableManagerElement)Element).Scenario2 = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                  }

                  var elementManagerWrapper = new ModelingElementManagerWrapper(
                     Project.DomainDataSet.ScenarioManager,
                     true,
                     ElementIdentifierFormat.LabelOnly);

                  return elementManagerWrapper.AvailableChoices(afd, id);
               };
         }
      }

      protected override string[] ElementProperties
      {
         get { return new string[] { }; }
      }
      #endregion

      #region ' Private Properties '
      private IDomainProject Project { get; }
      private ScenarioEventChannel ScenarioEventChannel { get; }
      #endregion

      #region ' Private Methods '
      private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
      {
         ((FlexTableManagerElement)Element).Scenario1 = e.ScenarioId;

         // Unlike the choice delegate, this check does not treat 0 specially. It only asks the
         // scenario manager whether the ID exists.
         if (!Project.DomainDataSet.ScenarioManager.Exists(((FlexTableManagerElement)Element).Scenario2))
         {
            ((FlexTableManagerElement)Element).Scenario2 = e.ScenarioId;
         }

         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      } 
      #endregion
   } //FlexTableManagerElementEditorModel class
} //Namespace
