/*
 * Tells the shared element processor which catchment fields to handle and in which units.
 * InitializeFields registers the base fields first, then geometry and hydrologic alternative
 * fields, and sets Initialized only after all of them are added. Each field is bound to the id of
 * its own alternative, looked up just before that group is registered.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads
{
    public class InRoadsAreaProcessor : InRoadsElementProcessor
    {

        public InRoadsAreaProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {}

        /// <summary>
        /// Catchments are the element type this processor works on.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.CatchmentElementManager;
        }

        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);
            int hydroId;

            // The scaled area belongs to the geometry alternative, so it takes that alternative's
            // id rather than the hydrologic one looked up below.
            int geoId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            // The area importer writes the catchment's outline through this processor
            // (InRoadsAreaImporter.SetGeometryData), which did not take the field.
            AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.CatchmentElementManager, geoId, Units.LengthUnit);

            AddAlternativeField("HMIGeometryScaledArea",
                AlternativeType.HmiDataSetGeometryAlternative,
                DomainElementType.CatchmentElementManager,
                geoId,
                Units.AreaUnit);

            hydroId = GetAlternativeId(AlternativeType.HydrologicAlternative);

            // The outflow node and the use-scaled-area flag are registered without a unit, so
            // their values pass through unconverted.
            AddAlternativeField("Hydrologic_OutflowNode",
                AlternativeType.HydrologicAlternative,
                DomainElementType.CatchmentElementManager,
                hydroId);

            AddAlternativeField("Hydrologic_UseScaledArea",
                AlternativeType.HydrologicAlternative,
                DomainElementType.CatchmentElementManager,
                hydroId);

            AddAlternativeField("Hydrologic_Area",
                AlternativeType.HydrologicAlternative,
                DomainElementType.CatchmentElementManager,
                hydroId,
                Units.AreaUnit);

            // Time of concentration is always in minutes, whatever the InRoadsUnits settings are.
            AddAlternativeField("Hydrologic_TimeOfConcentration",
                AlternativeType.HydrologicAlternative,
                DomainElementType.CatchmentElementManager,
                hydroId,
                UnitConversionManager.UnitIndex.Minutes);

            // Set last, so an exception earlier in this method leaves the flag unset by this call.
            Initialized = true;
        }
        
            
    }
}
