/*
 * Editor model for a system-flows system alternative record. It keeps the alternative as its
 * single element at position 0. It declares no field definitions and leaves every field editable.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.EditorModel;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Mapping;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
   public class SystemFlowsSystemAlternativeEditorModel : StormSewerSystemAlternativeRecordEditorModelBase
   {
      public SystemFlowsSystemAlternativeEditorModel(IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative, IApplicationModel aapplicationmodel, int aintPosition)
          : base("SystemFlowsSystemAlternativeEditorModel", amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
      {

         // The base constructor already added this id, so clearing and adding again leaves one
         // entry instead of two.
         ElementIds.Clear();
         ElementIds.Add(aalternative.Id);

         // Sets the position to the sole element at index 0.
         this.Position = 0;
      }

      /// <summary>
      /// Deliberately empty and without a base call, so this model declares no field definitions.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
      }

      /// <summary>
      /// Answers false for every field and id, so nothing is read-only.
      /// </summary>
      protected override bool HandleFieldDefinitionIsReadOnly(IFieldDefinition afd, int aintId)
      {
         return false;
      }
   }
}
