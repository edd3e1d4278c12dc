/*
 * A modeling element holding the property grid customization for one element type. It has that
 * type's category manager, Refresh, and Expanded and On flags.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public interface IWorkspacePropertyGridCustomization : IModelingElement
    {
        int ElementTypeID { get; }
        IWorkspaceCategoryManager CategoryManager { get;}
        void Refresh();

        bool Expanded { get; set; }
        bool On { get; set; }
    }
}
