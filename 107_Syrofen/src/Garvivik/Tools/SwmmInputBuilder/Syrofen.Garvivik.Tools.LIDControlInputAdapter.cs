/*
 * Translates one LID control support element into rows of the SWMM LID_CONTROLS input section.
 * InitalizeMapsAndFields registers the LID data fields with a DataManager to obtain one shared
 * DataChunk, then builds one LIDTypeDataHelper per LID variant that lists which fields go into
 * which layer, with their SWMM labels and units. BuildSwmmInputSections writes the control's
 * header row with a two-letter type code and picks the helper for the control's type.
 * ApplyLayerData then emits one layer row for each non-empty layer list. While each value is read,
 * CheckForNonStandardValidations runs cross-field range checks that raise user notifications, and
 * the underdrain exponent is handled specially so that the coefficient and exponent are written
 * together, with a conversion that depends on the unit system.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using Syrofen.Calculations.StormSewer.Domain;
    using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
    using static Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmGenericLessThan;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.StormSewer;
    using Syrofen.SwmmInputBuilder;
    using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
    using Syrofen.Support.User;
    using Syrofen.Support.Units;
    using Syrofen.Domain.LibraryObjects;

    #endregion

    /// <summary>
    /// SupportElement, InputFile and GetSwmmElementLabel are inherited and used throughout; this
    /// subclass supplies the LID-specific data maps and the section output.
    /// </summary>
    public class LIDControlInputAdapter : GarvivikSupportElementInputAdapter
    {
        #region Private Fields
        /// <summary>
        /// Set at the start of BuildSwmmInputSections and reused by ApplyDataForLayer, so layer
        /// rows can only be added after that method has fetched the section.
        /// </summary>
        private SwmmLIDControlInputSection _LIDInputSection; 
        /// <summary>
        /// Each helper field holds, for one LID variant, the per-layer lists of data field names,
        /// SWMM labels and units; all of them are created in InitalizeMapsAndFields and only read
        /// afterwards.
        /// </summary>
        private LIDTypeDataHelper _PorousPavementHelper;
        private LIDTypeDataHelper _RainBarrelHelper;
        private LIDTypeDataHelper _InfilitrationTrenchHelper;
        private LIDTypeDataHelper _VegeSwaleHelper;
        private LIDTypeDataHelper _BioRetentionHelper;
        private LIDTypeDataHelper _GreenRoofHelper;
        private LIDTypeDataHelper _RainGardenHelper;
        private LIDTypeDataHelper _RoofTopDisconnectionHelper;
        /// <summary>
        /// Porous pavement variant used instead of _PorousPavementHelper when the stored soil
        /// thickness is above 1E-07, which adds a SOIL layer to the output.
        /// </summary>
        private LIDTypeDataHelper _PorousPavementWithSoilHelper;
        /// <summary>
        /// Built from the DataManager in InitalizeMapsAndFields; every value lookup in this class
        /// goes through it, keyed by field name and SupportElement.Id.
        /// </summary>
        private DataChunk _LIDDataChunk;
        /// <summary>
        /// Optional; when supplied, its IdToLabelMap replaces the base adapter's map.
        /// </summary>
        private ISwmmRunoffFileBuilder _RunoffBuilder;
        #endregion

        /// <summary>
        /// runoffBuilder defaults to null, in which case label lookups fall back to the base
        /// adapter's map.
        /// </summary>
        public LIDControlInputAdapter(DynamicDomainDataSet dataSet, SwmmInputFile file, GarvivikSwmmInputBuilder  builder, ISwmmRunoffFileBuilder runoffBuilder = null)
            : base(dataSet, file, builder)
        {
            _RunoffBuilder = runoffBuilder;
        }

        #region Properties
        protected override int ElementType
        {
            // Reports the int value of SupportElementType.LIDControl, the same value passed to the
            // validators below as the element type.
            get { return (int)SupportElementType.LIDControl; }
        }
        protected override System.Collections.Hashtable IdToLabelMap 
        {
            get 
            {
                // With a runoff builder, labels come from that builder's id-to-label table;
                // without one, the base map is used.
                return _RunoffBuilder != null ? _RunoffBuilder.IdToLabelMap : base.IdToLabelMap; 
            }
        }
        #endregion

        /// <summary>
        /// Initializes all the data helpers for the different LID types
        /// and registers them with the main <see cref="DataManager"/>
        /// </summary>
        protected override void InitalizeMapsAndFields()
        {
            #region Main LID Control Data Chunk
            // Define the LID Control DataManager, which contains the data fields
            // of all LID layers.
            DataManager dataManager = new DataManager();
            // The type entry is registered without a message key; it is later read as a
            // LIDControlType to choose the variant and to switch some checks on or off.
            dataManager.AddEntry("LIDControlType", SupportElementType.LIDControl, false, DataChunkletType.Individual);
            // Each data field is registered against the LID control element type as an individual
            // chunklet; the last argument is one of two message keys, DataSource_SwmmLIDControl or
            // DataSource_SwmmLIDControl_Soil, chosen per field.
            dataManager.AddEntry("LIDControl_SurfaceStorageDepth", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_VegetativeCoverFraction", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_SurfaceManningsN", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_SurfaceSlope", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_SwaleSideSlope", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            // The soil thickness entry is also read directly in BuildSwmmInputSections for porous
            // pavement, so it must be registered even for variants that write no SOIL layer.
            dataManager.AddEntry("LIDControl_SoilThickness", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_SoilPorosity", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_FieldCapacity", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_WiltingPoint", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_SoilConductivity", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_SoilConductivitySlope", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_SuctionHead", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_StorageHeight", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_StorageVoidRatio", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_StorageConductivity", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_StorageCloggingFactor", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            // The coefficient is registered here but no helper lists it; its value reaches the
            // output only through SetDrainCoefficientAndExponent when the exponent field is
            // processed.
            dataManager.AddEntry("LIDControl_UnderdrainCoefficient", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_UnderdrainExponent", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_UnderdrainHeights", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_UnderdrainDelay", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_PavementThickness", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_PavementVoidRatio", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_ImperviousSurfaceFraction", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_PavementPermeability", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_PavementCloggingFactor", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_DrainageMatMannings", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_DrainageMatThickness", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl_Soil);
            dataManager.AddEntry("LIDControl_DrainageMatVoidFraction", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            dataManager.AddEntry("LIDControl_RoofDrainFlowCapacity", SupportElementType.LIDControl, false, DataChunkletType.Individual, MessageKeys.DataSource_SwmmLIDControl);
            // Building and validation both read from this chunk and from the helpers below, so
            // this method must have run before BuildSwmmInputSections.
            _LIDDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);
            #endregion

            // Each call below assigns a freshly built helper to its field, so running this method
            // again rebuilds all variants rather than appending to them.
            InitializeRainBarrelFields();
            InitializeVegetativeSwaleFields();
            InitializeInfiltrationTrenchFields();
            InitializePavementFields();
            InitializeBioRetentionCellFields();
            InitializeGreenRoofFields();
            InitializeRainGardenFields();
            InitializeRoofTopDisconnectionFields();
            InitializePavementWithSoilFields();
        }
        /// <summary>
        /// Initializes all the fields for the Rainbarrel LID
        /// </summary>
        private void InitializeRainBarrelFields()
        {
            // Rain barrels get only STORAGE and DRAIN layers; their surface, soil, pavement and
            // drainage mat lists stay empty and are skipped when writing.
            _RainBarrelHelper = new LIDTypeDataHelper();

            _RainBarrelHelper.AddStorage("LIDControl_StorageHeight", "Height", Unit.Feet);
            // Listing the exponent triggers SetDrainCoefficientAndExponent, which also writes the
            // coefficient, so the coefficient needs no entry of its own here.
            _RainBarrelHelper.AddDrainField("LIDControl_UnderdrainExponent", "DrainExponent", Unit.UnitlessUnit);
            _RainBarrelHelper.AddDrainField("LIDControl_UnderdrainHeights", "DrainOffsetHeight", Unit.Feet);
            // Delay is stored in hours; among the variants built here, only the rain barrel lists
            // this field.
            _RainBarrelHelper.AddDrainField("LIDControl_UnderdrainDelay", "Delay", Unit.Hours);
        }
        /// <summary>
        /// Initializes all the fields for the Vegetative Swale LID
        /// </summary>
        private void InitializeVegetativeSwaleFields()
        {
            // The swale writes only a SURFACE layer, and it is the only variant that lists the
            // side slope.
            _VegeSwaleHelper = new LIDTypeDataHelper();

            _VegeSwaleHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _VegeSwaleHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _VegeSwaleHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _VegeSwaleHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);
            _VegeSwaleHelper.AddSurfaceFields("LIDControl_SwaleSideSlope", "SwaleSideSlope", Unit.UnitlessUnit);
        }
        /// <summary>
        /// Initializes all the fields for the Infiltration Trench LID
        /// </summary>
        private void InitializeInfiltrationTrenchFields()
        {
            // Infiltration trench: SURFACE, STORAGE and DRAIN layers, with no soil or pavement.
            _InfilitrationTrenchHelper = new LIDTypeDataHelper();

            _InfilitrationTrenchHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _InfilitrationTrenchHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _InfilitrationTrenchHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _InfilitrationTrenchHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            // Within a layer, entries are written in the order they are added, so this order sets
            // the order of SetValue calls on the STORAGE row.
            _InfilitrationTrenchHelper.AddStorage("LIDControl_StorageHeight", "Height", Unit.Feet);
            _InfilitrationTrenchHelper.AddStorage("LIDControl_StorageVoidRatio", "VoidRatio", Unit.UnitlessUnit);
            _InfilitrationTrenchHelper.AddStorage("LIDControl_StorageConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _InfilitrationTrenchHelper.AddStorage("LIDControl_StorageCloggingFactor", "CloggingFactor", Unit.UnitlessUnit);

            _InfilitrationTrenchHelper.AddDrainField("LIDControl_UnderdrainExponent", "DrainExponent", Unit.UnitlessUnit);
            _InfilitrationTrenchHelper.AddDrainField("LIDControl_UnderdrainHeights", "DrainOffsetHeight", Unit.Feet);
        }
        /// <summary>
        /// Initializes all the fields for the Porous Pavement LID
        /// </summary>
        private void InitializePavementFields()
        {
            // Porous pavement without soil: SURFACE, PAVEMENT, STORAGE and DRAIN layers.
            _PorousPavementHelper = new LIDTypeDataHelper();

            _PorousPavementHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _PorousPavementHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _PorousPavementHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _PorousPavementHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            // Pavement thickness shares the "Thickness" label with the soil and drainage mat
            // layers; the Layer value on each row keeps them apart.
            _PorousPavementHelper.AddPavement("LIDControl_PavementThickness", "Thickness", Unit.Feet);
            _PorousPavementHelper.AddPavement("LIDControl_PavementVoidRatio", "VoidRatio", Unit.UnitlessUnit);
            _PorousPavementHelper.AddPavement("LIDControl_ImperviousSurfaceFraction", "ImperviousSurfaceFraction", Unit.UnitlessUnit);
            _PorousPavementHelper.AddPavement("LIDControl_PavementPermeability", "Permeability", Unit.InfiltrationRateInchesPerHour);
            _PorousPavementHelper.AddPavement("LIDControl_PavementCloggingFactor", "CloggingFactor", Unit.UnitlessUnit);

            _PorousPavementHelper.AddStorage("LIDControl_StorageHeight", "Height", Unit.Feet);
            _PorousPavementHelper.AddStorage("LIDControl_StorageVoidRatio", "VoidRatio", Unit.UnitlessUnit);
            _PorousPavementHelper.AddStorage("LIDControl_StorageConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _PorousPavementHelper.AddStorage("LIDControl_StorageCloggingFactor", "CloggingFactor", Unit.UnitlessUnit);

            _PorousPavementHelper.AddDrainField("LIDControl_UnderdrainExponent", "DrainExponent", Unit.UnitlessUnit);
            _PorousPavementHelper.AddDrainField("LIDControl_UnderdrainHeights", "DrainOffsetHeight", Unit.Feet);
        }
        /// <summary>
        /// Initializes all the fields for the Porous Pavement With Soil LID
        /// </summary>
        private void InitializePavementWithSoilFields()
        {
            // Same lists as _PorousPavementHelper plus the seven soil fields;
            // BuildSwmmInputSections picks it using the soil thickness test.
            _PorousPavementWithSoilHelper = new LIDTypeDataHelper();

            _PorousPavementWithSoilHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _PorousPavementWithSoilHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_SoilThickness", "Thickness", Unit.Feet);
            // Porosity is registered with UnitlessPercent, while field capacity and wilting point
            // use UnitlessUnit; which writing branch it takes depends on whether that unit's
            // LabelKey matches the unitless one.
            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_SoilPorosity", "Porosity", Unit.UnitlessPercent);
            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_FieldCapacity", "FieldCapacity", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_WiltingPoint", "WiltingPoint", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_SoilConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_SoilConductivitySlope", "ConductivitySlope", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddSoilField("LIDControl_SuctionHead", "SuctionHead", Unit.Feet);

            _PorousPavementWithSoilHelper.AddPavement("LIDControl_PavementThickness", "Thickness", Unit.Feet);
            _PorousPavementWithSoilHelper.AddPavement("LIDControl_PavementVoidRatio", "VoidRatio", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddPavement("LIDControl_ImperviousSurfaceFraction", "ImperviousSurfaceFraction", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddPavement("LIDControl_PavementPermeability", "Permeability", Unit.InfiltrationRateInchesPerHour);
            _PorousPavementWithSoilHelper.AddPavement("LIDControl_PavementCloggingFactor", "CloggingFactor", Unit.UnitlessUnit);

            _PorousPavementWithSoilHelper.AddStorage("LIDControl_StorageHeight", "Height", Unit.Feet);
            _PorousPavementWithSoilHelper.AddStorage("LIDControl_StorageVoidRatio", "VoidRatio", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddStorage("LIDControl_StorageConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _PorousPavementWithSoilHelper.AddStorage("LIDControl_StorageCloggingFactor", "CloggingFactor", Unit.UnitlessUnit);

            _PorousPavementWithSoilHelper.AddDrainField("LIDControl_UnderdrainExponent", "DrainExponent", Unit.UnitlessUnit);
            _PorousPavementWithSoilHelper.AddDrainField("LIDControl_UnderdrainHeights", "DrainOffsetHeight", Unit.Feet);
        }
        /// <summary>
        /// Initializes all the fields for the Bio-Retention Cell LID
        /// </summary>
        private void InitializeBioRetentionCellFields()
        {
            // Bio-retention cell: SURFACE, SOIL, STORAGE and DRAIN, the same lists as porous
            // pavement with soil but without the PAVEMENT layer.
            _BioRetentionHelper = new LIDTypeDataHelper();

            _BioRetentionHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _BioRetentionHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _BioRetentionHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _BioRetentionHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            _BioRetentionHelper.AddSoilField("LIDControl_SoilThickness", "Thickness", Unit.Feet);
            _BioRetentionHelper.AddSoilField("LIDControl_SoilPorosity", "Porosity", Unit.UnitlessPercent);
            _BioRetentionHelper.AddSoilField("LIDControl_FieldCapacity", "FieldCapacity", Unit.UnitlessUnit);
            _BioRetentionHelper.AddSoilField("LIDControl_WiltingPoint", "WiltingPoint", Unit.UnitlessUnit);
            _BioRetentionHelper.AddSoilField("LIDControl_SoilConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _BioRetentionHelper.AddSoilField("LIDControl_SoilConductivitySlope", "ConductivitySlope", Unit.UnitlessUnit);
            _BioRetentionHelper.AddSoilField("LIDControl_SuctionHead", "SuctionHead", Unit.Feet);

            _BioRetentionHelper.AddStorage("LIDControl_StorageHeight", "Height", Unit.Feet);
            _BioRetentionHelper.AddStorage("LIDControl_StorageVoidRatio", "VoidRatio", Unit.UnitlessUnit);
            _BioRetentionHelper.AddStorage("LIDControl_StorageConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _BioRetentionHelper.AddStorage("LIDControl_StorageCloggingFactor", "CloggingFactor", Unit.UnitlessUnit);

            _BioRetentionHelper.AddDrainField("LIDControl_UnderdrainExponent", "DrainExponent", Unit.UnitlessUnit);
            _BioRetentionHelper.AddDrainField("LIDControl_UnderdrainHeights", "DrainOffsetHeight", Unit.Feet);
        }
        /// <summary>
        /// Initializes all the fields for the Green Roof LID
        /// </summary>
        private void InitializeGreenRoofFields()
        {
            // Green roof: SURFACE, SOIL and DRAINMAT; it has no STORAGE or DRAIN layer, so no
            // underdrain handling runs for it.
            _GreenRoofHelper = new LIDTypeDataHelper();

            _GreenRoofHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _GreenRoofHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _GreenRoofHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _GreenRoofHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            _GreenRoofHelper.AddSoilField("LIDControl_SoilThickness", "Thickness", Unit.Feet);
            _GreenRoofHelper.AddSoilField("LIDControl_SoilPorosity", "Porosity", Unit.UnitlessPercent);
            _GreenRoofHelper.AddSoilField("LIDControl_FieldCapacity", "FieldCapacity", Unit.UnitlessUnit);
            _GreenRoofHelper.AddSoilField("LIDControl_WiltingPoint", "WiltingPoint", Unit.UnitlessUnit);
            _GreenRoofHelper.AddSoilField("LIDControl_SoilConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _GreenRoofHelper.AddSoilField("LIDControl_SoilConductivitySlope", "ConductivitySlope", Unit.UnitlessUnit);
            _GreenRoofHelper.AddSoilField("LIDControl_SuctionHead", "SuctionHead", Unit.Feet);

            // The drainage mat reuses the "Thickness" and "Roughness" style labels; the DRAINMAT
            // layer name on the row separates them from the other layers.
            _GreenRoofHelper.AddDrainageMatField("LIDControl_DrainageMatThickness", "Thickness", Unit.Feet);
            _GreenRoofHelper.AddDrainageMatField("LIDControl_DrainageMatMannings", "Roughness", Unit.UnitlessUnit);
            _GreenRoofHelper.AddDrainageMatField("LIDControl_DrainageMatVoidFraction", "VoidFraction", Unit.UnitlessUnit);
        }
        /// <summary>
        /// Initializes all the fields for the Rain Garden LID
        /// </summary>
        private void InitializeRainGardenFields()
        {
            // Rain garden: SURFACE, SOIL and a STORAGE layer that carries conductivity alone, with
            // no drain.
            _RainGardenHelper = new LIDTypeDataHelper();

            _RainGardenHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _RainGardenHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _RainGardenHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _RainGardenHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            _RainGardenHelper.AddSoilField("LIDControl_SoilThickness", "Thickness", Unit.Feet);
            _RainGardenHelper.AddSoilField("LIDControl_SoilPorosity", "Porosity", Unit.UnitlessPercent);
            _RainGardenHelper.AddSoilField("LIDControl_FieldCapacity", "FieldCapacity", Unit.UnitlessUnit);
            _RainGardenHelper.AddSoilField("LIDControl_WiltingPoint", "WiltingPoint", Unit.UnitlessUnit);
            _RainGardenHelper.AddSoilField("LIDControl_SoilConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
            _RainGardenHelper.AddSoilField("LIDControl_SoilConductivitySlope", "ConductivitySlope", Unit.UnitlessUnit);
            _RainGardenHelper.AddSoilField("LIDControl_SuctionHead", "SuctionHead", Unit.Feet);

            // Only conductivity is listed, so the other columns of this STORAGE row keep whatever
            // AddNewLayerRow put there, and ValidateStorageLayer, which is keyed on storage
            // height, does not run for rain gardens.
            _RainGardenHelper.AddStorage("LIDControl_StorageConductivity", "Conductivity", Unit.InfiltrationRateInchesPerHour);
        }
        /// <summary>
        /// Initializes all the fields for the Roof Top Disconnection LID
        /// </summary>
        private void InitializeRoofTopDisconnectionFields()
        {
            // Rooftop disconnection: a SURFACE layer and a DRAIN layer with a single entry.
            _RoofTopDisconnectionHelper = new LIDTypeDataHelper();

            _RoofTopDisconnectionHelper.AddSurfaceFields("LIDControl_SurfaceStorageDepth", "StorageDepth", Unit.Feet);
            _RoofTopDisconnectionHelper.AddSurfaceFields("LIDControl_VegetativeCoverFraction", "VegeCover", Unit.UnitlessUnit);
            _RoofTopDisconnectionHelper.AddSurfaceFields("LIDControl_SurfaceManningsN", "SurfaceRoughness", Unit.UnitlessUnit);
            _RoofTopDisconnectionHelper.AddSurfaceFields("LIDControl_SurfaceSlope", "SurfaceSlope", Unit.FootPerFoot);

            // This drain entry is not the underdrain exponent, so its value goes through the
            // unit-aware SetValue in inches per hour rather than through
            // SetDrainCoefficientAndExponent.
            _RoofTopDisconnectionHelper.AddDrainField("LIDControl_RoofDrainFlowCapacity", "DrainCoefficient", Unit.InfiltrationRateInchesPerHour);
        }

        // Building Swmm Input Files
        #region Swmm Input Builder methods
        
        public override void BuildSwmmInputSections()
        {
            // The cast expects the section registered as LID_CONTROLS to be a
            // SwmmLIDControlInputSection; the reference is kept in the field for
            // ApplyDataForLayer.
            _LIDInputSection = (SwmmLIDControlInputSection)InputFile.GetSection("LID_CONTROLS");

            // This header row carries only the label and the type code; layer data goes into
            // separate rows added for each layer.
            SwmmInputRow row = _LIDInputSection.NewInputRow();

            // The layer rows written later use the same label, which ties them to this header row.
            row.SetValue("Label", GetSwmmElementLabel());

            LIDTypeDataHelper dataHelper;
            string lidTypeString = string.Empty;
            // The stored value is cast to the enum; any value not handled by the cases below
            // reaches the default branch and throws.
            LIDControlType lidControlType =
                (LIDControlType)_LIDDataChunk.GetValue("LIDControlType", SupportElement.Id);
            switch (lidControlType)
            {
                // Each case pairs a SWMM type code with the helper that decides which layers and
                // fields are written.
                case LIDControlType.BioRetentionCell:
                    lidTypeString = "BC";
                    dataHelper = _BioRetentionHelper;
                    break;
                case LIDControlType.InfiltrationTrench:
                    lidTypeString = "IT";
                    dataHelper = _InfilitrationTrenchHelper;
                    break;
                case LIDControlType.PorousPavement:
                    lidTypeString = "PP";
                    // Soil thickness chooses between two porous pavement variants while the SWMM
                    // type code stays PP. For example, 0 or 5E-08 ft selects the plain helper with
                    // no SOIL row, while 0.5 ft selects the soil variant and adds a SOIL row.
                    double soilThickness = (double)_LIDDataChunk.GetValue("LIDControl_SoilThickness", SupportElement.Id);                    
                    if (soilThickness > 1E-07)
                    {
                        dataHelper = _PorousPavementWithSoilHelper;
                    }
                    else
                    {
                        dataHelper = _PorousPavementHelper;
                    }
                    break;
                case LIDControlType.RainBarrel:
                    lidTypeString = "RB";
                    dataHelper = _RainBarrelHelper;
                    break;
                case LIDControlType.VegetativeSwale:
                    lidTypeString = "VS";
                    dataHelper = _VegeSwaleHelper;
                    break;
                case LIDControlType.RainGarden:
                    lidTypeString = "RG";
                    dataHelper = _RainGardenHelper;
                    break;
                case LIDControlType.GreenRoof:
                    lidTypeString = "GR";
                    dataHelper = _GreenRoofHelper;
                    break;
                case LIDControlType.RooftopDisconnection:
                    lidTypeString = "RD";
                    dataHelper = _RoofTopDisconnectionHelper;
                    break;
                default:
                    // Throwing here stops the build for this element before any layer rows are
                    // added.
                    throw new ArgumentOutOfRangeException("Invalid LID Type");
            }

            // set the LID Type.
            row.SetValue("LIDType", lidTypeString);

            // dataHelper is assigned on every path that does not throw, so it is always set here.
            ApplyLayerData(dataHelper);
        }

        private void ApplyLayerData(LIDTypeDataHelper dataHelper)
        {
            // Layers are emitted in this fixed order; a layer whose list a variant leaves empty
            // produces no row.
            ApplyDataForLayer("SURFACE", dataHelper.SurfaceFields);
            ApplyDataForLayer("SOIL", dataHelper.SoilFields);
            ApplyDataForLayer("PAVEMENT", dataHelper.PavementFields);
            ApplyDataForLayer("STORAGE", dataHelper.StorageFields);
            ApplyDataForLayer("DRAIN", dataHelper.DrainFields);
            ApplyDataForLayer("DRAINMAT", dataHelper.DrainageMatFields);
        }

        private void ApplyDataForLayer(string layerType, List<LIDTypeDataHelperEntry> fields)
        {            
            // An empty list skips the layer entirely, so no row of defaulted values appears for
            // it.
            if (fields.Count > 0)
            {

                bool success;

                // Add the row of defaulted SWMM data.
                SwmmInputRow row = _LIDInputSection.AddNewLayerRow(layerType);

                // set Label & Layer.
                row.SetValue("Label", GetSwmmElementLabel());
                // Every layer row carries the element label plus the layer name, which is how rows
                // with shared column labels such as Thickness are told apart.
                row.SetValue("Layer", layerType);

                foreach (LIDTypeDataHelperEntry field in fields)
                {
                    // Retrieve value
                    double value = (double)_LIDDataChunk.GetValueAndValidate(field.FieldName, SupportElement.Id, (int)SupportElementType.LIDControl, out success);

                    // The extra cross-field checks run after the standard one and do not change
                    // value, which is written afterward in either case.
                    CheckForNonStandardValidations(field, value);

                    // The exponent entry writes both the exponent and the coefficient, so its own
                    // SwmmLabel is not used here.
                    if (field.FieldName == "LIDControl_UnderdrainExponent")
                    {
                        SetDrainCoefficientAndExponent(row, value);
                    }
                    else if (field.Unit.LabelKey == Unit.UnitlessUnit.LabelKey)
                    {
                        // Unitless values are written as invariant-culture text, so 0.25 appears
                        // as "0.25" with a dot whatever the machine's culture is.
                        row.SetValue(field.SwmmLabel, value.ToString(System.Globalization.CultureInfo.InvariantCulture));                        
                    }
                    else
                    {
                        // Other fields go through the overload that takes the field's stored unit
                        // and the input file's unit system, leaving any conversion to SetValue.
                        row.SetValue(field.SwmmLabel, value, field.Unit, InputFile.UnitSystem);
                    }
                }
            }
        }

        /// <summary>
        /// Called for each DRAIN layer whose list contains the exponent; it reads the coefficient
        /// from the chunk itself rather than taking it as a parameter.
        /// </summary>
        private void SetDrainCoefficientAndExponent(SwmmInputRow row, double exponent)
        {
            double pipeDiameter = (double)_LIDDataChunk.GetValue("LIDControl_UnderdrainCoefficient", SupportElement.Id);
            // The exponent is written unconverted, in the same way as other unitless values.
            row.SetValue("DrainExponent", exponent.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // In US customary units the stored coefficient is written as it is, with no
            // conversion.
            if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.UsCustomary)
            {
                row.SetValue("DrainCoefficient", pipeDiameter.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                // For other unit systems the coefficient is converted from the in/hr drain
                // coefficient unit to the mm/hr one.
                DrainageCoefficientUnit inchesPerHour = (DrainageCoefficientUnit)Unit.DrainCoeffInchesPerHour;
                DrainageCoefficientUnit mmPerHour = (DrainageCoefficientUnit)Unit.DrainCoeffMMPerHour;

                // Both units are given the exponent through KExp before converting, so the
                // conversion uses the same exponent that is written to the row.
                inchesPerHour.KExp = exponent;
                mmPerHour.KExp = exponent;

                // ConvertFrom takes the stored value in inches-per-hour terms and returns it in
                // millimetres-per-hour terms for the current exponent.
                double drainCoefficient = mmPerHour.ConvertFrom(pipeDiameter, inchesPerHour);

                row.SetValue("DrainCoefficient", drainCoefficient.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Some data elements have additional validations that are performed here.
        /// </summary>
        private void CheckForNonStandardValidations(LIDTypeDataHelperEntry entry, double value)
        {
            // Only the field names in the cases below trigger extra checks; any other field passes
            // through with no further action.
            string fieldName = entry.FieldName;
            switch (fieldName)
            {
                // Each check reads its sibling values directly from the chunk, so its result does
                // not depend on the order in which fields are listed in the helper.
                case "LIDControl_FieldCapacity":
                    ValidateFieldCapacityLessThanSoilPorosity(value);
                    break;                
                case "LIDControl_WiltingPoint":
                    ValidateWiltingPoint(value);
                    break;
                // Surface storage depth triggers the whole surface-layer check, which does
                // something only when the depth is above zero.
                case "LIDControl_SurfaceStorageDepth":
                    ValidateSurfaceLayer(value);
                    break;
                // Soil thickness triggers the soil-layer check, so variants without a SOIL list
                // never run it.
                case "LIDControl_SoilThickness":
                    ValidateSoilLayer(value);
                    break;
                // Storage height triggers the storage-layer check; variants that list conductivity
                // without height, such as the rain garden, skip it.
                case "LIDControl_StorageHeight":
                    ValidateStorageLayer(value);
                    break;
                case "LIDControl_UnderdrainCoefficient":
                    ValidateUnderdrainLayer(value);
                    break;                
            }
        }

        /// <summary>
        /// Runs only for a positive coefficient and notifies when the exponent falls outside 1.5 to
        /// 2.5, with both ends allowed: 1.5 and 2.5 pass, while 1.4 or 2.6 notify.
        /// </summary>
        private void ValidateUnderdrainLayer(double drainCoefficient)
        {
            if (drainCoefficient > 0.0)
            {
                double drainExponent = (double)_LIDDataChunk.GetValue("LIDControl_UnderdrainExponent", SupportElement.Id);

                if ((drainExponent < 1.5) || (drainExponent > 2.5))
                {
                    // The args carry an empty field name plus the element id and type, so the
                    // notification is tied to the element as a whole.
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);                    
                    // The range test has already been made here, so the message registered under
                    // this key is raised directly without running the validator's own test.
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_Underdrain].ApplyUserNotificationWithoutValidating(args);
                }
            }
        }

        /// <summary>
        /// Runs only for a positive storage height, and rain barrels skip the void ratio test.
        /// </summary>
        private void ValidateStorageLayer(double storageHeightFt)
        {
            if (storageHeightFt > 0.0)
            {
                LIDControlType lidType = (LIDControlType)_LIDDataChunk.GetValue("LIDControlType", SupportElement.Id);
                if (lidType != LIDControlType.RainBarrel)
                {
                    double voidRatio = (double)_LIDDataChunk.GetValue("LIDControl_StorageVoidRatio", SupportElement.Id);
                    // The void ratio must lie strictly between 0 and 1: 0 or 1 notify, while 0.75
                    // passes.
                    if ((voidRatio <= 0) || (voidRatio >= 1))
                    {
                        ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                        SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_StorageVoidRatio].ApplyUserNotificationWithoutValidating(args);
                    }
                }

                // Conductivity is tested for every type with a positive height, rain barrels
                // included; 12 notifies, while exactly 10 passes.
                double conductivity = (double)_LIDDataChunk.GetValue("LIDControl_StorageConductivity", SupportElement.Id);
                if (conductivity > 10.0)
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_StorageConductivity].ApplyUserNotificationWithoutValidating(args);
                }                
            }
        }

        /// <summary>
        /// Soil checks run only for a positive thickness; each of the six values below is tested
        /// independently and can raise its own notification.
        /// </summary>
        private void ValidateSoilLayer(double soilThicknessFt)
        {
            if (soilThicknessFt > 0.0)
            {
                double soilPorosity = (double)_LIDDataChunk.GetValue("LIDControl_SoilPorosity", SupportElement.Id);
                // Porosity, field capacity and wilting point must each lie strictly inside 0 to 1,
                // so 0.0 or 1.0 notify, while 0.45 passes.
                if ((soilPorosity <= 0.0) || (soilPorosity >= 1.0))
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);                    
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SoilPorosity].ApplyUserNotificationWithoutValidating(args);
                }

                double fieldCapacity = (double)_LIDDataChunk.GetValue("LIDControl_FieldCapacity", SupportElement.Id);
                if ((fieldCapacity <= 0.0) || (fieldCapacity >= 1.0))
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);                    
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SoilFieldCapacity].ApplyUserNotificationWithoutValidating(args);
                }

                double wiltingPoint = (double)_LIDDataChunk.GetValue("LIDControl_WiltingPoint", SupportElement.Id);
                if ((wiltingPoint <= 0.0) || (wiltingPoint >= 1.0))
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);                    
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SoilWiltingPoint].ApplyUserNotificationWithoutValidating(args);
                }

                double conductivity = (double)_LIDDataChunk.GetValue("LIDControl_SoilConductivity", SupportElement.Id);
                // Uses >=, so exactly 10 notifies here, unlike the storage conductivity test,
                // where 10 passes.
                if (conductivity >= 10.0)
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SoilConductivity].ApplyUserNotificationWithoutValidating(args);
                }

                double conductivitySlope = (double)_LIDDataChunk.GetValue("LIDControl_SoilConductivitySlope", SupportElement.Id);
                // A slope of 15 passes and 15.1 notifies.
                if (conductivitySlope > 15.0)
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SoilConductivitySlope].ApplyUserNotificationWithoutValidating(args);
                }

                double suctionHead = (double)_LIDDataChunk.GetValue("LIDControl_SuctionHead", SupportElement.Id);
                // A suction head of exactly 1.0 passes and anything above it notifies.
                if (suctionHead > 1.0)
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SoilSuctionHead].ApplyUserNotificationWithoutValidating(args);
                }
            }
        }

        private void ValidateSurfaceLayer(double surfaceStorageDepthFt)
        {
            // Runs only for a positive surface storage depth; a zero depth skips all of the
            // surface tests.
            if (surfaceStorageDepthFt > 0.0)
            {
                // Vegetative Cover
                double vegeCover = (double)_LIDDataChunk.GetValue("LIDControl_VegetativeCoverFraction", SupportElement.Id);
                // Unlike the soil fractions, vegetative cover allows both ends, so 0.0 and 1.0
                // pass and only values outside that range notify.
                if ((vegeCover < 0.0) || (vegeCover > 1.0))
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SurfaceVegeCover].ApplyUserNotificationWithoutValidating(args);
                }

                // Roughness (Manning's N)
                double roughness = (double)_LIDDataChunk.GetValue("LIDControl_SurfaceManningsN", SupportElement.Id);
                // A roughness of 0.50 passes and 0.51 notifies.
                if (roughness > 0.50)
                {
                    ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                    SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SurfaceRoughness].ApplyUserNotificationWithoutValidating(args);
                }

                LIDControlType lidType = (LIDControlType)_LIDDataChunk.GetValue("LIDControlType", SupportElement.Id);
                // Rooftop disconnection skips the slope test; every other type notifies for a
                // slope above 1.0.
                if (lidType != LIDControlType.RooftopDisconnection)
                {                    
                    // Surface Slope
                    double slope = (double)_LIDDataChunk.GetValue("LIDControl_SurfaceSlope", SupportElement.Id);
                    if (slope > 1.0)
                    {
                        ValidatorArgs args = new ValidatorArgs("", SupportElement.Id, (int)SupportElementType.LIDControl);
                        SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_SurfaceSlope].ApplyUserNotificationWithoutValidating(args);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the range tests above, this runs the validator's own Validate with
        /// SwmmGenericLessThanArgs pairing field capacity with soil porosity by field name; it runs
        /// whenever field capacity is listed, whatever the soil thickness is.
        /// </summary>
        private void ValidateFieldCapacityLessThanSoilPorosity(double fieldCapacity)
        {
            double soilPorosity = (double)_LIDDataChunk.GetValue("LIDControl_SoilPorosity", SupportElement.Id);
            SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_FieldCapacity].Validate(
                new SwmmGenericLessThanArgs("LIDControl_FieldCapacity",
                    SupportElement.Id,
                    (int)SupportElementType.LIDControl,
                    fieldCapacity,
                    "LIDControl_SoilPorosity",
                    soilPorosity));
        }

        /// <summary>
        /// Makes two separate calls with SwmmGenericLessThanArgs: the first pairs wilting point
        /// with field capacity and the second pairs it with soil porosity, each under its own
        /// message key.
        /// </summary>
        private void ValidateWiltingPoint(double wiltingPoint)
        {
            double fieldCapacity = (double)_LIDDataChunk.GetValue("LIDControl_FieldCapacity", SupportElement.Id);
            SwmmValidatorLibrary.Instance[MessageKeys.SwmmFlowMonitoring_WiltingPoint].Validate(
                new SwmmGenericLessThanArgs("LIDControl_WiltingPoint",
                    SupportElement.Id,
                    (int)SupportElementType.LIDControl,
                    wiltingPoint,
                    "LIDControl_FieldCapacity",
                    fieldCapacity));

            // Soil porosity is fetched again here rather than shared with
            // ValidateFieldCapacityLessThanSoilPorosity, so each method stands alone whatever
            // order the fields are processed in.
            double soilPorosity = (double)_LIDDataChunk.GetValue("LIDControl_SoilPorosity", SupportElement.Id);
            SwmmValidatorLibrary.Instance[MessageKeys.SwmmValidation_WiltingPoint].Validate(
                new SwmmGenericLessThanArgs("LIDControl_WiltingPoint",
                    SupportElement.Id,
                    (int)SupportElementType.LIDControl,
                    wiltingPoint,
                    "LIDControl_SoilPorosity",
                    soilPorosity));
        }
        #endregion
    }
}
