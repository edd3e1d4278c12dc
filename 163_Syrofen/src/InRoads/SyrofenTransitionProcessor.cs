/*
 * Registers transition fields on top of the gravity node fields of the base processor. It uses the
 * physical and design alternative ids, which are fetched once at the start.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.InRoads
{
    public class SyrofenTransitionProcessor : SyrofenInRoadsGravityNodeProcessor
    {
        public SyrofenTransitionProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        /// <summary>
        /// Same reference type value as the manhole processor returns.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 1;
        }

        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);

            var analysis = GetAlternativeId(AlternativeType.PhysicalAlternative);
            var design = GetAlternativeId(AlternativeType.DesignAlternative);
            // Ground and top elevation go to the active physical alternative, with the top
            // elevation carried in length units.
            AddAlternativeField(
                "Physical_SetTopToGroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.GravityStructureElementManager, analysis);
            AddAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, DomainElementType.GravityStructureElementManager,
                                      analysis, Units.LengthUnit);

            // The design elevation is bound to the manhole manager, while the physical fields
            // above use the gravity structure manager.
            AddAlternativeField("Design_DesignStructureElevation", AlternativeType.DesignAlternative, 
                                      DomainElementType.ManholeElementManager, design);
            // Initialized is set only after all three fields have been added.
            Initialized = true;

        }
    }
}
