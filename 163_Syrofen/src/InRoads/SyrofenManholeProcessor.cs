/*
 * Adds the design structure elevation for manholes to the gravity surface structure fields of the
 * base processor, under the design alternative id fetched for it.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.InRoads
{
    public class SyrofenManholeProcessor : SyrofenInRoadsGravitySurfaceStructureProcessor
    {
        // InRoadsImporter.ManholeProcessor builds this one
        // with the data set and the project's units.
        public SyrofenManholeProcessor(IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        /// <summary>
        /// This reference type value is passed to the base processor, and the transition processor
        /// returns the same value.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 1;
        }

        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);

            var active = GetAlternativeId(AlternativeType.DesignAlternative);
            AddAlternativeField("Design_DesignStructureElevation", AlternativeType.DesignAlternative, 
                                      DomainElementType.ManholeElementManager, active);

        }
    }
}
