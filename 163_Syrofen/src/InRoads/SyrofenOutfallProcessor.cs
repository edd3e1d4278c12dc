/*
 * Adds the boundary condition type for outfalls to the gravity node fields of the base processor,
 * stored under the boundary condition alternative id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.InRoads
{
    public class SyrofenOutfallProcessor : SyrofenInRoadsGravityNodeProcessor
    {
        public SyrofenOutfallProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        /// <summary>
        /// Reference type value for outfalls, which is passed to the base processor.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 5;
        }

        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);

            var active = GetAlternativeId(AlternativeType.BoundaryConditionAlternative);
            AddAlternativeField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, 
                                      DomainElementType.OutfallElementManager, active);

        }
    }
}
