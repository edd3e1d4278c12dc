/*
 * Creates the adapters that write each kind of network element (conduits, manholes, catchments,
 * outfalls, laterals and headwalls) into a SWMM input file. Every method takes the same domain
 * data set, target input file, hydrology/hydraulics runner and builder, and hands them straight to
 * the adapter's constructor, so all adapters from one factory call share that state. The methods
 * are virtual so a subclass can return different adapters.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;

namespace Syrofen.Calculations.SWMM.InputBuilder
{
    /// <summary>
    /// Base factory; a caller asks it for one adapter per element kind while assembling an input
    /// file.
    /// </summary>
    public class SwmmOutputAdapterFactory
    {
        public virtual IConduitExportAdapter GetConduitInputAdapter(
            DynamicDomainDataSet domainDataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
        {
            // The conduit adapter needs only the four shared arguments.
            return new ConduitSwmmInputAdapter2(domainDataSet, file, hhRunner, builder);
        }

        public virtual GarvivikElementSwmmInputAdapter GetManholeInputAdapter(
            DynamicDomainDataSet dataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder, 
            ConduitInfiltrationConsolidater infiltrationConsolidator)
        {
            // The infiltration consolidator is not a constructor argument of the manhole adapter.
            ManholeSwmmInputAdapter2 managementObj =
                new ManholeSwmmInputAdapter2(dataSet, file, hhRunner, builder);
            // The consolidator is set as a property after construction but before the adapter is
            // returned, so callers always receive an adapter that already has it attached.
            managementObj.InfiltrationConsolidater = infiltrationConsolidator;
            return managementObj;
        }

        public virtual IEpaCatchmentExportAdapter GetCatchmentInputAdapter(
            DynamicDomainDataSet dataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder,
            SWMMRainfallDataMap rainfallData,
            LossMethodTypeEnum globalLossMethod)
        {
            // Besides the shared arguments, the catchment adapter receives the rainfall map and
            // the global loss method; its seventh argument is passed as null.
            return new EpaSwmmCatchmentSwmmInputAdapter2(
                dataSet, file, hhRunner, builder, rainfallData, globalLossMethod, null);
        }

        public virtual IOutfallBuilder GetOutfallInputBuilder(
            DynamicDomainDataSet dataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
        {
            // Passing OutfallElementManager for both element-type arguments limits this builder to
            // true outfalls. The headwall method below uses the same pattern with Headwall.
            return new OutfallSwmmInputAdapter2(dataSet, file, hhRunner, builder,
                DomainElementType.OutfallElementManager, DomainElementType.OutfallElementManager);
        }

        public virtual IElementExporterAdapter GetLateralInputBuilder(
            DynamicDomainDataSet dataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
        {
            // Laterals use LateralSwmmInputAdapter3, unlike the other element kinds, which use the
            // "2" adapters.
            return new LateralSwmmInputAdapter3(dataSet, file, hhRunner, builder);
        }

        /// <summary>
        /// Headwalls are exported as outfalls by passing Headwall for both element types, so
        /// only headwalls are picked up through this builder.
        /// </summary>
        public virtual IOutfallBuilder GetHeadwallAsOutfallInputBuilder(
            DynamicDomainDataSet dataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
        {
            return new OutfallSwmmInputAdapter2(dataSet, file, hhRunner,
                builder, DomainElementType.Headwall, 
                DomainElementType.Headwall);
        }
    }

    /// <summary>
    /// Overrides every method except GetHeadwallAsOutfallInputBuilder, which it inherits. Each
    /// override builds the same adapter type with the same arguments as the base method, so both
    /// factories hand out the same adapters for these element kinds.
    /// </summary>
    public class SwmmOutputAdapterFactory2 : SwmmOutputAdapterFactory
    {
        public override IConduitExportAdapter GetConduitInputAdapter(
            DynamicDomainDataSet domainDataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner, 
            GarvivikSwmmInputBuilder builder)
        {
            return new ConduitSwmmInputAdapter2(domainDataSet, file, hhRunner, builder);
        }

        public override GarvivikElementSwmmInputAdapter GetManholeInputAdapter(
            DynamicDomainDataSet dataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder,
            ConduitInfiltrationConsolidater infiltrationConsolidator)
        {
            // As in the base method, the consolidator is attached before the manhole adapter is
            // returned.
            ManholeSwmmInputAdapter2 managementObj =
                new ManholeSwmmInputAdapter2(dataSet, file, hhRunner, builder);
            managementObj.InfiltrationConsolidater = infiltrationConsolidator;
            return managementObj;
        }

        public override IEpaCatchmentExportAdapter GetCatchmentInputAdapter(
            DynamicDomainDataSet dataSet, 
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder, 
            SWMMRainfallDataMap rainfallData,
            LossMethodTypeEnum globalLossMethod)
        {
            return new EpaSwmmCatchmentSwmmInputAdapter2(
                dataSet, file, hhRunner, builder, rainfallData, globalLossMethod, null);
        }

        public override IOutfallBuilder GetOutfallInputBuilder(
            DynamicDomainDataSet dataSet, 
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner, 
            GarvivikSwmmInputBuilder builder)        
        {
            // As in the base method, OutfallElementManager is given for both element types.
            return new OutfallSwmmInputAdapter2(dataSet, file, hhRunner, builder, 
                DomainElementType.OutfallElementManager, DomainElementType.OutfallElementManager);
        }

        public override IElementExporterAdapter GetLateralInputBuilder(
            DynamicDomainDataSet dataSet, 
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner, 
            GarvivikSwmmInputBuilder builder)
        {
            return new LateralSwmmInputAdapter3(dataSet, file, hhRunner, builder);
        }
    }
}
