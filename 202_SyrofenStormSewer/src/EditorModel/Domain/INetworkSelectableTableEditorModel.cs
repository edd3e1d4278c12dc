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
   /// Pairs a call that pushes a set of element ids into a table editor model with a query that
   /// returns an alternative set. Both use HmIDCollection as the id container.
   /// </summary>
   public interface INetworkSelectableTableEditorModel
   {
      void UpdateElementIDs(HmIDCollection ids);

      HmIDCollection AlternativeSelectedIds();
   }
}
