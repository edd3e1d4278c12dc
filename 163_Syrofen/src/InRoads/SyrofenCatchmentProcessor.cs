using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;

namespace Syrofen.InRoads
{
    public class SyrofenCatchmentProcessor : InRoadsAreaProcessor
    {
        public SyrofenCatchmentProcessor( IDomainDataSet dataSet, InRoadsUnits units ) : base( dataSet, units )
        {
        }

        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.CatchmentElementManager;
        }

        protected override void InitializeFields( bool useUdx )
        {
            base.InitializeFields( useUdx );

            // The rational, SCS and runoff-method fields all go to the hydrologic alternative.
            // Only the local-rainfall flag uses the rainfall-runoff one.
            int alternativeId = GetAlternativeId( AlternativeType.HydrologicAlternative );

            // Rational Method Options
            AddAlternativeField(CatchmentSyrofenFields.RationalMethodType_RationalCCoefficient, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId, UnitConversionManager.UnitIndex.UnitlessUnit);
            // Method selectors like this one are passed no unit. The C coefficient, CN and shape
            // factor carry the unitless unit index.
            AddAlternativeField(CatchmentSyrofenFields.UnitHydrographMethodType, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId);

            // SCS Options
            AddAlternativeField(CatchmentSyrofenFields.LossMethodType, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId);
            AddAlternativeField( CatchmentSyrofenFields.ScsCnType_CN, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId, UnitConversionManager.UnitIndex.UnitlessUnit );
            AddAlternativeField(CatchmentSyrofenFields.ScsUnitHydrographMethodType, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId);
            AddAlternativeField(CatchmentSyrofenFields.TriangularType_ShapeFactor, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId, UnitConversionManager.UnitIndex.UnitlessUnit);


            AddAlternativeField(CatchmentSyrofenFields.RunoffMethodType, AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, alternativeId);


            // Rainfall-Runoff Options
            int alternativeId_RainfallRunoff = GetAlternativeId(AlternativeType.RainfallRunoffAlternative);

            // This flag belongs to the rainfall-runoff alternative, whose id is fetched separately
            // instead of reusing the hydrologic id.
            AddAlternativeField(CatchmentSyrofenFields.RainfallRunoff_UseLocalRainfall, AlternativeType.RainfallRunoffAlternative, DomainElementType.CatchmentElementManager, alternativeId_RainfallRunoff);

            // Set only after the fields of both alternatives are registered.
            Initialized = true;
        }
    }
}
