using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Scenarios;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Application
{
   public abstract partial class GraphicalEditorModelFactory
   {
      #region Scenario Prototype
      /// <summary>
      /// Creates an instance of an <see cref="IPropertyGridEditorModel"/> for the 
      /// <see cref="HydraulicScenarioEditorModel"/> model.
      /// </summary>
      /// <param name="id">The id of the <see cref="HydraulicScenarioEditorModel"/>
      /// </param>
      /// <returns>An <see cref="IPropertyGridEditorModel"/> for the 
      /// <see cref="HydraulicScenarioEditorModel"/> model.</returns>
      public override IPropertyGridEditorModel NewScenarioPropertyEditorModel( int id )
      {
         // CurrentDomainProject must be non-null; it is dereferenced several times. The two empty
         // arrays are passed as empty lists.
         return new GenericScenarioPropertyGridEditorModel( "Scenario", ( int )ModelingElementType.Scenario,
                                                             CurrentDomainProject.DomainDataSet.ScenarioManager, id,
                                                                 DomainApplicationModel.ModelingElementEventChannel,
                                                                 DomainApplicationModel.ScenarioEventChannel,
                                                                 CurrentDomainProject.UndoManager,
                                                                 new string[] { },
                                                                 new int[] { },
                                                                 DomainApplicationModel,
                                                                 CurrentDomainProject.NumericPresentationManager );

      }

      public override IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel( int id )
      {
         // Same arguments as the scenario grid except for the name; the same non-null project
         // requirement applies.
         return new GenericComputeCenterScenarioPropertyGridEditorModel( "ScenarioPropertyGrid", ( int )ModelingElementType.Scenario,
                                                             CurrentDomainProject.DomainDataSet.ScenarioManager, id,
                                                                 DomainApplicationModel.ModelingElementEventChannel,
                                                                 DomainApplicationModel.ScenarioEventChannel,
                                                                 CurrentDomainProject.UndoManager,
                                                                 new string[] { },
                                                                 new int[] { },
                                                                 DomainApplicationModel,
                                                                 CurrentDomainProject.NumericPresentationManager );
      }

      #endregion Scenario Prototype
   }
}
