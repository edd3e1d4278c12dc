#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.Domain;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
   /// <summary>
   /// EGL and RENDATIA each have in and out fields. Only the hydraulic grade line also has a maximum
   /// field.
   /// </summary>
   public interface INodeResultProfileAdapter
   {
      IUnitizedField GetEnergyGradeLineInField(IDomainElementManager manager);

      IUnitizedField GetEnergyGradeLineOutField(IDomainElementManager manager);

      IUnitizedField GetHydraulicGradeLineInField(IDomainElementManager manager);

      IUnitizedField GetHydraulicGradeLineOutField(IDomainElementManager manager);

      IUnitizedField GetMaxHydraulicGradeLineField(IDomainElementManager manager);
   }
}
