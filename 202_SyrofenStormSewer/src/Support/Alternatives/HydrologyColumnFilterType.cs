#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Support.Alternatives
{
   /// <summary>
   /// Filter choices for hydrology columns, running from All at 0 to RationalUK at 15. An unset
   /// value of this type therefore means All.
   /// </summary>
   public enum HydrologyColumnFilterType
   {
      All,
      fLoss,
      GreenAmpt,
      Groundwater,
      Horton,
      GenericUH,
      ModifiedRational,
      RTKUH,
      SCSCN,
      SCSUH,
      SWMMRunoff,
      InitialLossConstantFraction,
      InitialLossConstantLossRate,
      ILSAX,
      TimeArea,
      RationalUK
   }
}
