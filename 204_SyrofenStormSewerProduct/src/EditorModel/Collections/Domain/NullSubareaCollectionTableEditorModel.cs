/*
 * Subarea table model that shows no fields and no columns. Both initializers are overridden with
 * empty bodies and never call the base setup, so nothing is defined to display or edit.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
    public class NullSubareaCollectionTableEditorModel : SubareaCollectionTableEditorModelBase
    {
         public NullSubareaCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }


         protected override void InitializeFieldDefinitions()
         {           
         }
        
         
        protected override void InitializeColumnDefinitions()
        {
            
        }
    }
}
