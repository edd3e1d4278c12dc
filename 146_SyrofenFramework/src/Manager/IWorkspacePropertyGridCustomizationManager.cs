/*
 * Adds a customization for an element type ID, with an auto-load flag, finds one by that ID, and
 * clears them all.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
    public interface IWorkspacePropertyGridCustomizationManager : IModelingElementManager
    {
        int AddPropertyGridCustomization( int elementTypeID, bool autoLoad );
        IWorkspacePropertyGridCustomization CustomizationFor( int elementTypeID );
        void Clear();
    }
}
