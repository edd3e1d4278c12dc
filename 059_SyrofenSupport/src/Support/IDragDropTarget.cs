/*
 * Declares drag-enter and drop callbacks that receive their event arguments as object.
 */
namespace Syrofen.Support.Support
   {
   public interface IDragDropTarget
      {
      void DragDropTarget_OnDragEnter(object eventArgs);

      void DragDropTarget_OnDragDrop(object eventArgs);
      }
   }
