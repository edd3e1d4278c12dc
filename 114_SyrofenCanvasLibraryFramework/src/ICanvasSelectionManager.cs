/*
 * Changes and reads the set of selected canvas objects. Add, remove, toggle and set each come in a
 * single-object form and an array form. The selection can also be cleared, filled with all
 * objects, or read back as an array.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasSelectionManager
    public interface ICanvasSelectionManager
    {
        void AddCanvasObjectToSelection( ICanvasObject canvasObject );
        void AddCanvasObjectsToSelection( ICanvasObject[] canvasObjects );
        void RemoveCanvasObjectFromSelection( ICanvasObject canvasObject );
        void RemoveCanvasObjectsFromSelection(ICanvasObject[] canvasObjects);
        void ToggleCanvasObjectInSelection( ICanvasObject canvasObject );
        void ToggleCanvasObjectsInSelection(ICanvasObject[] canvasObjects);
        void SetSelectionToCanvasObject( ICanvasObject canvasObject );
        void SetSelectionToCanvasObjects( ICanvasObject[] canvasObjects );
        void ClearAllCanvasObjectsFromSelection();
        void AddAllCanvasObjectsToSelection();
        ICanvasObject[] GetSelectedCanvasObjects();            
    }
    #endregion
}
