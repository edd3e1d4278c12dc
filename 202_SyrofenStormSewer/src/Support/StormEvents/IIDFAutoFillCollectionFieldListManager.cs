#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Combines collection field list management with selection. It exposes a read-only
   /// IDFCollection of type IIDFCollectionFieldListManager and a Columns call returning a
   /// FieldCollection, and that collection interface declares a Columns method with the same
   /// signature.
   /// </summary>
   public interface IIDFAutoFillCollectionFieldListManager : ICollectionFieldListManager, ISelectableManager
   {
      IIDFCollectionFieldListManager IDFCollection
      {
         get;
      }

      FieldCollection Columns();
   }
}
