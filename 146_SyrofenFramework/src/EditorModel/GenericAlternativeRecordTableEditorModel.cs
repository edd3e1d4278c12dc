/*
 * Gives a concrete, sealed form of the alternative-record table editor that adds no behavior of
 * its own, for element types that need no specialised columns.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
   public sealed class GenericAlternativeRecordTableEditorModel : AlternativeRecordTableEditorModelBase
   {
      /// <summary>
      /// Hands every argument to the base unchanged, so setup is exactly the base constructor's.
      /// </summary>
      public GenericAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel, IAlternative alternative, IDomainElementType domainElementType, IModelingElementManager manager,
                                                      NumericPresentationManager numericPresentationManager, UndoManager undoManager,
                                                      DomainElementEventChannel domainEventChannel, IDomainProject project)
         : base(tableEditorModel, alternative, domainElementType, manager, numericPresentationManager, undoManager, domainEventChannel, project)
      {
      }
   }
}
