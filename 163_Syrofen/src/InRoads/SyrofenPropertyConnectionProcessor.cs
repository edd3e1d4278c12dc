/*
 * Sets up an InRoads node processor for property connections, reporting that element type to its
 * base class and, after the base fields, adding ground and invert elevation fields in length units
 * under the physical alternative.
 */
using System.Runtime.InteropServices;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Calculations.GravityDerived;


namespace Syrofen.InRoads
{
    public class SyrofenPropertyConnectionProcessor : InRoadsNodeProcessor
    {
        public SyrofenPropertyConnectionProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }
        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.PropertyConnectionElementManager;
        }

        /// <summary>
        /// MarshalAs U1 makes the bool cross an interop boundary as a single byte.
        /// </summary>
        protected override void  InitializeFields([MarshalAs(UnmanagedType.U1)]bool useUdx)
        {
            // Add Alternative Independent fields
 	        base.InitializeFields(useUdx);

            // PCX: Physical
            int ptSetID = GetAlternativeId(AlternativeType.PhysicalAlternative);

            AddAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.PropertyConnectionElementManager, ptSetID, Units.LengthUnit);
            AddAlternativeField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.PropertyConnectionElementManager, ptSetID, Units.LengthUnit);

            // The flag is set only once the base fields and both elevation fields exist.
            Initialized = true;
	    }
    }
}
