#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.EditorModel.Domain
{
   /// <summary>
   /// Selectable domain table editor model with one extra query that maps a given HmIDCollection to
   /// another HmIDCollection of node ids. Whether the input collection is changed is up to the
   /// implementation.
   /// </summary>
   public interface INodeConnectedLinkTableEditorModel : ISelectableDomainTableEditorModel
   {
      HmIDCollection GetNodeIDs(HmIDCollection ids);
   }
}
