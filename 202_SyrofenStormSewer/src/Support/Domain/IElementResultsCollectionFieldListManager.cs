#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.Support.Domain
{
   /// <summary>
   /// Collection field list manager that adds element ids one at a time and adds fields each with
   /// its own column width. Whether a duplicate id or field is rejected is left to the
   /// implementation.
   /// </summary>
   public interface IElementResultsCollectionFieldListManager : ICollectionFieldListManager
   {
      void AddElementID(int id);

      void AddField(IField field, int columnWidth);
   }
}
