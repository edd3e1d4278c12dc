/*
 * Hands out an unused integer id and checks whether an id already exists.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    #region IIDManager
    public interface IIDManager
    {
        int GetNextAvailableID();
        bool DoesIDExist(int id);        
    }
    #endregion
}
