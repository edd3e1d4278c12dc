/*
 * Writes a manhole as a SWMM junction row plus its water-quality, base-node and RTK data. The
 * constructor sets up the water-quality and headloss chunks, and ApplyNodeSpecificData adds the
 * surface storage, rim, surcharge, initial depth and invert fields to the node chunk.
 * BuildSwmmInputSections then fills the row in a fixed order. The invert is mapped first and
 * cached as BottomElevation, because MapMaxDepth measures depth from it. The base sections are
 * written after the junction fields.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Units;
using SwmmValidationValidatorLibrary = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class ManholeSwmmInputAdapter2 : WaterQualityNodeSwmmInputAdapter2, IElementExporterAdapter
    {
        /// <summary>
        /// The base constructor runs first, and InitializeDataChunks then adds the manhole's
        /// water-quality and headloss chunks.
        /// </summary>
        public ManholeSwmmInputAdapter2(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
            InitializeDataChunks();
        }

        /// <summary>
        /// Adds four groups of fields to the given chunk, using the base-node, manhole and
        /// gravity-node types. Reset clears the manager between groups so each apply call sees only
        /// its own entries.
        /// </summary>
        protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
        {
            SwmmDataHelper.DataManager manager = new SwmmDataHelper.DataManager();

            manager.AddEntry("SurfaceStorageType",
                                                  DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative,
                                                  true, DataChunkletType.Individual, MessageKeys.SwmmInputBuilder_SurfaceStorageTypis);
            manager.AddEntry("SurfaceConstantAreaType_SurfaceConstantArea",
                                                  DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative,
                                                  true, DataChunkletType.Individual, MessageKeys.SwmmInputBuilder_ReferenceNotSet);
            manager.AddEntry("Physical_SetRimToGroundElevation", DomainElementType.BaseNodeElementManager,
                             AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            manager.AddEntry("Physical_RimElevation", DomainElementType.BaseNodeElementManager,
                             AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(manager, DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, dataChunk);

            manager.Reset();
            manager.AddEntry("Physical_SurchargedDepth", DomainElementType.ManholeElementManager,
                             AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.SwmmInputBuilder_ManholeReallyHighValue);
            manager.AddEntry("Physical_IsBolted", DomainElementType.ManholeElementManager,
                             AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(manager, DomainElementType.ManholeElementManager, AlternativeType.PhysicalAlternative, dataChunk);

            manager.Reset();
            // The initial depth and the invert are held by the gravity node type.
            manager.AddEntry("InitialSettings_InitialDepth", DomainElementType.GravityNodeElementManager,
                             AlternativeType.InitialSettingsAlternative, true, DataChunkletType.Bulk, MessageKeys.SwmmInputBuilder_ManholeReallyHighValue);
            SwmmDataHelper.Instance.ApplyToDataChunk(manager, dataChunk);

            manager.Reset();
            manager.AddEntry("Physical_InvertElevation", DomainElementType.GravityNodeElementManager, AlternativeType.PhysicalAlternative,
                true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyToDataChunk(manager, dataChunk);
        }

        private void InitializeDataChunks()
        {
            InitializeWaterQuality(DomainElementType.ManholeElementManager);
            InitializeHeadloss();
        }

        /// <summary>
        /// Order matters. ResetState and a new row come first so nothing from the previous manhole
        /// carries over. The invert must be mapped before MapMaxDepth, which uses the cached bottom
        /// elevation. The water-quality row and RTK data are written after the base sections.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            ResetState();
            CurrentInputRow = GetNewInputRow();
            ApplyTopology();
            CurrentInputRow.SetValue("Name", GetSwmmElementLabel());

            // The invert is kept in the node cache as well as written to the row, and it becomes
            // the base for the maximum depth.
            CurrentNodeCache.BottomElevation = MapUnitizedValueToSection(NodeDataChunk, CurrentInputRow, "Physical_InvertElevation", "Invert", Unit.Feet);
            MapUnitizedValueToSection(NodeDataChunk, CurrentInputRow, "InitialSettings_InitialDepth", "InitialDepth", Unit.Feet);
            MapMaxDepth(CurrentNodeCache.BottomElevation);

            MapSurchargeDepth();
            MapSurfaceStorage(CurrentInputRow);
            SetCoordinatesForNode();

            ExecuteBaseBuildSwmmInputSections();

            MapBentleyNodeData(GetNewWaterQualityRow());

            SetNodeRTKUnitHydrographData();
        }

        /// <summary>
        /// Virtual, so a subclass can return a row from a section other than JUNCTIONS.
        /// </summary>
        protected virtual SwmmInputRow GetNewInputRow()
        {
            SwmmJunctionInputSection section = (SwmmJunctionInputSection)this.InputFile.GetSection("JUNCTIONS");
            return section.NewInputRow();
        }

        /// <summary>
        /// Records this manhole's ID in the builder's manhole list once per build call.
        /// </summary>
        protected virtual void ApplyTopology()
        {
            Builder.Manholes.Add(CurrentID);
        }

        protected override int ElementType
        {
            get { return (int)DomainElementType.ManholeElementManager; }
        }

        /// <summary>
        /// The top is the higher of rim and ground, and the depth is measured down to the invert.
        /// With rim 100, ground 101 and invert 90, the top is 101 and the depth is 11. A negative
        /// depth triggers a notification but is still written.
        /// </summary>
        private void MapMaxDepth(double nodeInvert)
        {
            double groundElevation = (double)NodeDataChunk.GetValue("Physical_GroundElevation", CurrentID); ;
            double rimOrRimToGround = (double)NodeDataChunk.GetValue("Physical_RimElevation", CurrentID);
            CurrentNodeCache.TopElevation = Math.Max(rimOrRimToGround, groundElevation);
            double maxDepth = CurrentNodeCache.TopElevation - nodeInvert;

            if (maxDepth < 0)
            {
                SwmmValidationValidatorLibrary.Instance[MessageKeys.SwmmInputBuilder_NodeRimToGround].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
            }

            CurrentInputRow.SetValue("MaxDepth", maxDepth, Unit.Feet, InputFile.UnitSystem);
        }

        /// <summary>
        /// A bolted manhole writes the literal "100" with no unit conversion; otherwise the stored
        /// surcharge depth is converted from feet.
        /// </summary>
        private void MapSurchargeDepth()
        {
            if ((bool)NodeDataChunk.GetValue("Physical_IsBolted", this.IDomainElement.Id))
            {
                CurrentInputRow.SetValue("SurchargeDepth", "100");
            }
            else
            {
                MapUnitizedValueToSection(NodeDataChunk, CurrentInputRow, "Physical_SurchargedDepth", "SurchargeDepth", Unit.Feet);
            }
        }

        private void MapSurfaceStorage(SwmmInputRow row)
        {
            SurfaceStorageTypeEnum sstype = (SurfaceStorageTypeEnum)NodeDataChunk.GetValueAndValidate("SurfaceStorageType", this.IDomainElement.Id, (int)DomainElementType.ManholeElementManager);
            // Only the constant-area type writes a constant ponded area, in acres. The other listed
            // types write 0, and any type not listed leaves the field unset.
            switch (sstype)        
            {
                case SurfaceStorageTypeEnum.DefaultStorageEquationType:
                case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
                case SurfaceStorageTypeEnum.NoStorageType:
                    row.SetValue("PondedArea", "0");
                    break;
                case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
                    MapUnitizedValueToSection(NodeDataChunk, row, "SurfaceConstantAreaType_SurfaceConstantArea", "PondedArea", Unit.Acres);
                    break;
            }
        }

        /// <summary>
        /// Lets a subclass that overrides BuildSwmmInputSections still reach the base class's
        /// version, which C# cannot call two levels up directly.
        /// </summary>
        protected void ExecuteBaseBuildSwmmInputSections()
        {
            base.BuildSwmmInputSections();
        }

        /// <summary>
        /// Replaced at the start of each build call and shared by the mapping steps that follow.
        /// </summary>
        protected SwmmInputRow CurrentInputRow
        {
            get;
            set;
        }
    }
}
