using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads
{
    /// <summary>
    /// Maps catchment area fields onto the hydraulics-modeling and SWMM method alternatives for
    /// storm area elements.
    /// </summary>
    public class InRoadsAreaProcessor : InRoadsElementProcessor
    {

        public InRoadsAreaProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {}

        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.StormAreaElement;
        }

        protected override void InitializeFields(bool useUdx)
        {
            // Base fields are registered first, and Initialized is set only after every area field
            // has been added.
            base.InitializeFields(useUdx);
            int hydroId;

            // The scaled area belongs to the hydraulics-modeling alternative, so it takes that
            // alternative's id rather than the SWMM one looked up below.
            int geoId = GetAlternativeId(AlternativeType.HydraulicsModeling);

            AddAlternativeField("HMIGeometryScaledArea",
                AlternativeType.HydraulicsModeling,
                DomainElementType.StormAreaElement,
                geoId,
                Units.AreaUnit);

            hydroId = GetAlternativeId(AlternativeType.SyrofenMethodsSWMM);

            AddAlternativeField("Hydrologic_OutflowNode",
                AlternativeType.SyrofenMethodsSWMM,
                DomainElementType.StormAreaElement,
                hydroId);

            AddAlternativeField("Hydrologic_UseScaledArea",
                AlternativeType.SyrofenMethodsSWMM,
                DomainElementType.StormAreaElement,
                hydroId);

            AddAlternativeField("Hydrologic_Area",
                AlternativeType.SyrofenMethodsSWMM,
                DomainElementType.StormAreaElement,
                hydroId,
                Units.AreaUnit);

            AddAlternativeField("Hydrologic_TimeOfConcentration",
                AlternativeType.SyrofenMethodsSWMM,
                DomainElementType.StormAreaElement,
                hydroId,
                UnitConversionManager.UnitIndex.Time90);

            Initialized = true;
        }
        
            
    }
}
