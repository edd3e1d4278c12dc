#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Support.Units;
using Syrofen.Support.User;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
      /// <summary>
      /// Editable, unitized field that also names its numeric formatter by string.
      /// IIDFUnitizedCollectionField has the same property, but the two interfaces are unrelated
      /// types.
      /// </summary>
      public interface IStormEventCollectionField : IEditField, IUnitizedField
      {
         string NumericFormatterName
         {
            get;
         }
      }
}
