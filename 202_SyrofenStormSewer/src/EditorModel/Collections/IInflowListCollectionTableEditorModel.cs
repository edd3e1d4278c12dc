#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

#endregion

namespace Syrofen.StormSewer.EditorModel.Collections
{
    /// <summary>
    /// Adds integer id lookups to a collection field list editor model. One lookup takes no
    /// arguments, and two are keyed by a row position. The range of valid positions is set by the
    /// implementation.
    /// </summary>
    public interface IInflowListCollectionTableEditorModel : ICollectionFieldListManagerEditorModel
    {
       int DomainElementID();
       int DomainElementID(int position);
       int ItemIDAt(int position);
    }
}
