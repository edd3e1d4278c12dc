/*
 * Turns one pressure pipe element into SWMM input. It writes a CONDUITS row with the name,
 * connectivity, Manning's n, length and inlet/outlet offsets, and an XSECTIONS row whose shape and
 * Geom2 depend on the pressure friction method read from the calculation options at construction.
 * InitializeFieldsAndMaps registers the diameter, Manning's n and Hazen-Williams C attributes in a
 * data chunk and resolves a separate Darcy-Weisbach field, and BuildSwmmInputSections reads from
 * both. Each end invert is written as an offset from its end node's invert, and the two end
 * inverts then feed an adverse-slope validation.
 */
using System;
using System.Globalization;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class PressurePipeSwmmInputAdapter : LinkSwmmInputAdapter2
    {
        #region Members

        /// <summary>
        /// Filled in InitializeFieldsAndMaps and null before that, so BuildSwmmInputSections
        /// depends on that method having run first.
        /// </summary>
        private SwmmDataHelper.DataChunk _PressurePipeDataChunk = null;

        /// <summary>
        /// Read per element directly rather than through the data chunk; its working unit is set to
        /// unitless in InitializeFieldsAndMaps.
        /// </summary>
        private IField m_DarcyWeisbachField = null;

        /// <summary>
        /// Set once in the constructor; picks the cross-section type and where Geom2 comes from for
        /// every pipe this adapter builds.
        /// </summary>
        private CivilStormDynamicEngine_PressureFrictionMethodEnum m_CurrentFrictionMethod;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PressurePipeSwmmInputAdapter"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="file">The SWMM input file.</param>
        /// <param name="hhRunner">The hydrology and hydraulics runner.</param>
        /// <param name="builder">The builder.</param>
        public PressurePipeSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder) 
            : base(domainDataSet, file, hhRunner, builder)
        {
            InitializeCurrentFrictionMethod();
        }
        #endregion

        /// <summary>
        /// Gets the type of the domain element.
        /// </summary>
        /// <value>The type of the domain element.</value>
        protected override int ElementType
        {
            get { return (int)DomainElementType.PressurePipeElementManager; }
        }

        /// <summary>
        /// Builds the SWMM input sections.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            //create a new row in the conduit section
            ResetState();
            SwmmInputTableSection tableSection = (SwmmInputTableSection)InputFile.GetSection("CONDUITS");
            SwmmInputRow row = tableSection.NewInputRow();
            // The element id is recorded in the builder's conduit list, so the pressure pipe is
            // tracked like any other conduit.
            Builder.Conduits.Add(IDomainElement.Id);

            //Add a name for the conduit
            row.SetValue("Name", GetSwmmElementLabel());

            //Map the connectivity
            EstablishConnectivity(row);

            // Manning's n is mapped as a unitless value into the ManningN column, whatever the
            // friction method.
            MapUnitizedValueToSection(_PressurePipeDataChunk, row, "Physical_ManningsN", "ManningN", Unit.UnitlessUnit);

            SwmmInputTableSection xSectionTableSection = (SwmmInputTableSection)InputFile.GetSection("XSECTIONS");

            SwmmInputRow xSectionRow = xSectionTableSection.NewInputRow();
            xSectionRow.SetValue("Link", GetSwmmElementLabel());

            // ManningsType writes a CIRCULAR section with no Geom2 and raises a user notification.
            // HazenWilliamsType and DarcyWeisbachType write FORCE_MAIN with C or the
            // Darcy-Weisbach value in Geom2. A value matching no case leaves Type unset.
            switch (m_CurrentFrictionMethod)
            {
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.ManningsType:
                    //this x-section is not supported so use circular...
                    SwmmValidatorLibrary.Instance[MessageKeys.kFrictionSlopeNotSupportedMessageKey].ApplyUserNotificationWithoutValidating(-1, -1, new string[0]);
                    xSectionRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.CIRCULAR.ToString());

                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.HazenWilliamsType:
                    xSectionRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.FORCE_MAIN.ToString());
                    MapDoubleValueToGeometryField(IDomainElement.Id, (int)DomainElementType.PressurePipeElementManager, _PressurePipeDataChunk,
                        "Physical_HazenWilliamsC", "Geom2", xSectionRow);
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.DarcyWeisbachType:
                    xSectionRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.FORCE_MAIN.ToString());
                    double darcyFactor = (double)m_DarcyWeisbachField.GetValue(IDomainElement.Id);
                    // Invariant culture keeps a '.' decimal separator in the file regardless of
                    // the machine locale.
                    xSectionRow.SetValue("Geom2", darcyFactor.ToString(CultureInfo.InvariantCulture));
                    break;
            }
            
            // The raw diameter is kept for the invert mapping. Geom1 is mapped separately below
            // and converted from feet to DimensionUnit.
            double diameter = (double)_PressurePipeDataChunk.GetValue("Physical_PipeDiameter", IDomainElement.Id);
            MapDoubleValueToGeometryField(IDomainElement.Id, (int)DomainElementType.PressurePipeElementManager, _PressurePipeDataChunk, "Physical_PipeDiameter",
                "Geom1", xSectionRow, Unit.Feet, DimensionUnit);

            // The length from MapLinkLength is reused both for the offsets and for the
            // adverse-slope check.
            double length = MapLinkLength(row);
            MapInverts(row, diameter, length);

            SetWaterQualityData();

            ApplyVertices();
        }

        /// <summary>
        /// Maps both offsets in the order start then end. It then validates the resulting end
        /// inverts, the length and the current routing method against adverse slope.
        /// </summary>
        private void MapInverts(SwmmInputRow row, double diameter, double length)
        {
            double startInvert = MapInvert("InletHeight", "HMITopologyStartNodeID", "Physical_UpstreamInvert", "Physical_SetInvertToUpstream", true, row, diameter, length);
            double endInvert = MapInvert("OutletHeight", "HMITopologyStopNodeID", "Physical_DownstreamInvert", "Physical_SetInvertToDownstream", false, row, diameter, length);

            //Check the defined invert vs what we are mapping...
            SwmmValidatorLibrary.Instance[MessageKeys.kAdverseConduitSlopeExistsKey].Validate(new AdverseSlopeValidatior.AdverseSlopeValidatorArgs(IDomainElement.Id, (int)DomainElementType.ConduitElementManager, startInvert, endInvert, length, (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod")));
        }

        /// <summary>
        /// Writes one end's offset into sectionLabel and returns the invert used for that end. That
        /// is the node invert when the offset is forced to zero, otherwise the pipe's own invert at
        /// that end.
        /// </summary>
        private double MapInvert(string sectionLabel, string nodeIDField, string invertField, string setInvertField,
            bool isStart, SwmmInputRow aRow, double diamter, double length)
        {
            int nodeID = (int)BaseLinkData.GetValue(nodeIDField, IDomainElement.Id);

            DomainElementType nodeType = (DomainElementType)DynamicDomainDataSet.DomainElementTypeID(nodeID);

            bool setInvert = (bool)PhysicalLinkData.GetValue(setInvertField, IDomainElement.Id);

            double nodeInvert;
            double nodeRimElevation;
            GarvivikLibrary.GetTopAndBottomOfNode(nodeID, DynamicDomainDataSet, UnitConversionManager.UnitIndex.Meters, out nodeInvert, out nodeRimElevation);

            //For outfall nodes see if we need to set the invert to the downstream...
            if ((nodeType == DomainElementType.OutfallElementManager) || (setInvert == true))
            {
                // An outfall end node, or a set-invert flag on the pipe, forces a zero offset. The
                // outfall adapter may then adjust the outfall elevation using the pipe diameter.
                aRow.SetValue(sectionLabel, "0");
                Builder.OutfallAdapter.ApplyElevationToOutfallIfNeeded(nodeID, diamter);

                return nodeInvert;
            }

            double dropInv = 0;

            double depth = (double)PhysicalLinkData.GetValue(invertField, IDomainElement.Id);
            // The offset is the pipe invert above the node invert. For example, a pipe invert of
            // 101.5 over a node invert of 100 gives 1.5, and 99 gives -1.
            dropInv = depth - nodeInvert;

            if (dropInv < 0)
            {
                // A negative offset only raises a notification naming the start or stop node; the
                // negative value is still written below.
                SwmmValidatorLibrary.Instance[MessageKeys.kNegativeEntryLossMessageKey].ApplyUserNotificationWithoutValidating(new ValidatorArgs(isStart ? "domainTopologyStartNodeIDLabel" : "domainTopologyStopNodeIDLabel",
                    IDomainElement.Id, (int)DomainElementType.PressurePipeElementManager, dropInv, new string[0]));
            }

            aRow.SetValue(sectionLabel, dropInv, Unit.Feet, InputFile.UnitSystem);

            // Returns the pipe invert rather than nodeInvert + dropInv, although both give the
            // same number.
            return depth;
        }

        /// <summary>
        /// Extends the base field setup with the pressure pipe attributes. The diameter is fetched
        /// in bulk, while Manning's n and Hazen-Williams C are fetched individually.
        /// </summary>
        protected override void InitializeFieldsAndMaps()
        {
            base.InitializeFieldsAndMaps();

            var dataManager = new SwmmDataHelper.DataManager();

            dataManager.AddEntry("Physical_PipeDiameter", DomainElementType.PressurePipeElementManager,
                                 AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.kPhysicalPipeDiameterAttributeDataMissingOrSuspect);

            dataManager.AddEntry("Physical_ManningsN", DomainElementType.PressurePipeElementManager,
                                 AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.kPhysicalPipeDiameterAttributeDataMissingOrSuspect);

            dataManager.AddEntry("Physical_HazenWilliamsC", DomainElementType.PressurePipeElementManager,
                                 AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.kPhysicalPipeDiameterAttributeDataMissingOrSuspect);

            _PressurePipeDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);

            m_DarcyWeisbachField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_DarcyWeisbachE", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
            UnitConversionManager.UnitIndex index = UnitConversionManager.UnitIndex.UnitlessUnit;
            if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
                index = UnitConversionManager.UnitIndex.UnitlessUnit;

            ((IUnitizedField)m_DarcyWeisbachField).WorkingUnitIndex = index;

        }

        private void InitializeCurrentFrictionMethod()
        {
            // Cast straight from the calculation option value, so it reflects the options in
            // effect when this adapter is constructed.
            m_CurrentFrictionMethod = (CivilStormDynamicEngine_PressureFrictionMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("PressureFrictionMethod");
        }
    }
}
