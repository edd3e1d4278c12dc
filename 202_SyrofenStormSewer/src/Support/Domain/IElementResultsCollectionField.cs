#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Domain;

#endregion

namespace Syrofen.StormSewer.Support.Domain
{
   /// <summary>
   /// Field that also carries a settable integer ColumnWidth. The interface sets no range, so zero
   /// or negative widths are not ruled out here.
   /// </summary>
   public interface IElementResultsCollectionField : IField
   {
      int ColumnWidth
      {
         get;
         set;
      }
   }
}
