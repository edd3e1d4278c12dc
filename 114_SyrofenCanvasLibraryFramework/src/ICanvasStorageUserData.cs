/*
 * Supplies an ICanvasStorageAtom for canvas storage.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasStorageUserData
    {        
        ICanvasStorageAtom GetCanvasStorageAtom();        
    }
}
