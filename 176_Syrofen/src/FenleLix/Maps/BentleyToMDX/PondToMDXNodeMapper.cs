/*
 * Maps a Pond onto an MDX node created as a "Manhole", filling its position, storage and online
 * control. InitializeFieldMaps registers the mapping methods with the base mapper, and each one
 * takes the source pond and the target node. Volume mapping chooses elevation-area or pipe storage
 * from the pond's VolumeType, reports any other type through the validator, and writes CoverLevel
 * from the highest elevation or the pipe crown. Outlet mapping handles a composite outlet with
 * exactly one structure: a circular orifice, a rectangular orifice written as a gate, a V-notch or
 * rectangular weir, or a rating table. Elevation tables are turned into depths above their lowest
 * level.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.MDX.Controls;
using Syrofen.FenleLix.Domain.Xml;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public class PondToMDXNodeMapper : BentleyToMDXElementMapper
    {
        #region Constructors

        public PondToMDXNodeMapper(FenleLixExportValidationManager validator)
            :
            base(validator)
        { }

        #endregion Constructors

        #region Overrides

        protected override ISchemaElement GetNewTarget()
        {
            // Every pond becomes a node created with the "Manhole" name; storage and control
            // details are written into its children by the mappers below.
            MDXNode node = new MDXNode("Manhole");
            return node;
        }
        protected override void InitializeFieldMaps()
        {
            AddFieldMap(MapLabel);
            AddFieldMap(MapGeometry);
            AddFieldMap(MapVolumeData);
            AddFieldMap(MapOutletStructure);
        }

        #endregion Overrides

        #region Methods + Functions

        #region Mappers

        #region Geometry

        /// <summary>
        /// The pond's center point is the node's location: Y goes to Northing and X goes to
        /// Easting.
        /// </summary>
        private void MapGeometry(ISchemaElement sourcePond, ISchemaElement targetMDXNode)
        {
            GeometryPoint pondCenter = ((Pond)sourcePond).GetCenterPoint();
            targetMDXNode["Northing"] = pondCenter.Y;
            targetMDXNode["Easting"] = pondCenter.X;
        }

        #endregion Geometry

        #region VolumeData

        /// <summary>
        /// This expects the node to already have a StorageStructure child. CoverLevel is always
        /// written, and it is 0 when the volume type is not handled.
        /// </summary>
        private void MapVolumeData(ISchemaElement sourcePond, ISchemaElement targetMDXNode)
        {
            MDXNode node = targetMDXNode as MDXNode;
            StorageStructure target = node.GetChild("StorageStructure") as StorageStructure;
            VolumeTypeEnum sourceVolumeType = (VolumeTypeEnum)sourcePond["VolumeType"];

            double invertElevation, coverLevel;
            switch (sourceVolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    MapElevationAreaData(sourcePond as Pond, target, out invertElevation, out coverLevel);
                    break;
                case VolumeTypeEnum.PipeVolumeType:
                    MapPipeVolume(sourcePond as Pond, target, out invertElevation, out coverLevel);
                    break;
                default:
                    // The message detail is "volumetype_" followed by the enum name in lower case.
                    Validator.ApplyMessage(MessageKeys.PondTypeNotSupported, ((Pond)sourcePond).ID, (int)DomainElementType.PondElementManager, string.Format("volumetype_{0}", sourceVolumeType.ToString().ToLower()));
                    invertElevation = 0;
                    coverLevel = 0;
                    break;
            }

            targetMDXNode["CoverLevel"] = coverLevel;
        }

        #region Elevation Area

        /// <summary>
        /// Invert and cover start at the extremes so the first row replaces both. Example: rows at
        /// 100, 101.5 and 103 give invert 100, cover 103 and depths 0, 1.5 and 3. With no rows they
        /// stay at double.MaxValue and double.MinValue.
        /// </summary>
        private void MapElevationAreaData(Pond sourcePond, StorageStructure targetStorage, out double invert, out double cover)
        {
            StructurePond pond = targetStorage.GetChoiceItem("TankOrPond") as StructurePond;
            DepthAreas depthAreas = pond.GetChild("DepthAreas") as DepthAreas;
            CollectionFieldDefinition sourceelevationAreaCollection = sourcePond.FieldDefinitionNamed("ElevationAreaListItem") as CollectionFieldDefinition;
            invert = double.MaxValue;
            cover = double.MinValue;

            for (int sourceIndex = 0; sourceIndex < sourceelevationAreaCollection.Count; sourceIndex++)
            {
                FieldDefinitionManager sourceRow = sourceelevationAreaCollection.GetRowAt(sourceIndex);
                DepthArea targetRow = new DepthArea();

                double elevation = (double)sourceRow.GetFieldValue("ElevationAreaListItem_PondElevation");
                double area = (double)sourceRow.GetFieldValue("ElevationAreaListItem_PondArea");

                invert = Math.Min(invert, elevation);
                cover = Math.Max(cover, elevation);

                // Depth holds the absolute elevation for now, and Index keeps the source row
                // order.
                targetRow["Index"] = sourceIndex;
                targetRow["Depth"] = elevation;
                targetRow["Area"] = area;

                depthAreas.AddChild(targetRow);
            }

            // The depths can only be made relative in a second pass, because the lowest elevation
            // is known only after every row has been read.
            pond["InvertLevel"] = invert;

            foreach (Element depthArea in depthAreas.GetChildren())
            {
                double depth = (double)depthArea["Depth"];
                depthArea["Depth"] = depth - invert;
            }
        }

        #endregion Elevation Area

        #region Pipe Volume

        private void MapPipeVolume(Pond sourcePond, StorageStructure targetStorage, out double invert, out double cover)
        {
            StructurePipe target = null;
            // One barrel selects CircularPipe, two select DoublePipe, and any other count falls
            // back to CircularPipe.
            switch ((int)sourcePond["PipeVolumeType_NumberOfBarrels"])
            {
                case 1:
                    target = targetStorage.GetChoiceItem("CircularPipe") as StructurePipe;
                    break;
                case 2:
                    target = targetStorage.GetChoiceItem("DoublePipe") as StructurePipe;
                    break;
                default:
                    target = targetStorage.GetChoiceItem("CircularPipe") as StructurePipe;
                    break;

            }

            double inlet = (double)sourcePond["PipeVolumeType_UpstreamInvert"];
            double outlet = (double)sourcePond["PipeVolumeType_DownstreamInvert"];
            double pipeLength = (double)sourcePond["PipeVolumeType_Length"];
            double pipeDiameter = (double)sourcePond["PipeVolumeType_PipeDiameter"];

            // The storage invert is taken from the upstream invert, not the downstream one.
            target["InvertLevel"] = inlet;
            target["Length"] = pipeLength;
            target["Slope"] = pipeLength / (inlet - outlet);
            target["Diameter"] = pipeDiameter;

            invert = inlet;
            // Cover is the pipe crown at the upstream end; for example an invert of 98.0 with a
            // 0.9 diameter gives 98.9.
            cover = inlet + pipeDiameter;
        }

        #endregion Pipe Volume

        #endregion VolumeData

        #region Outlet Structure

        /// <summary>
        /// Nothing is written when the pond's outflow node has no outlet data. Otherwise the node
        /// must already have an OnlineControl child.
        /// </summary>
        private void MapOutletStructure(ISchemaElement source, ISchemaElement target)
        {
            Pond sourcePond = source as Pond;

            PondOutletDataTypeEnum outletDataType = (PondOutletDataTypeEnum)sourcePond.OutflowNode["PondOutletDataType"];

            if (sourcePond.OutflowNode.OutletData != null)
            {
                Element targetControl = ((Element)target).GetChild("OnlineControl");
                MapCompositeOutletStructure(sourcePond.OutflowNode.OutletData, targetControl as OnlineControl);
            }
        }

        private void MapCompositeOutletStructure(CompositeOutletStructure outletStructure, OnlineControl targetControl)
        {
            // Only a list with exactly one row is mapped. Empty or multi-row lists, and structure
            // types other than orifice, weir and rating table, leave the control untouched.
            CollectionFieldDefinition outletStructureList = (CollectionFieldDefinition)outletStructure.FieldDefinitionNamed("OutletStructureList");

            // Currently only handles a single outlet structure.
            if (outletStructureList.Count == 1)
            {
                // Map the single outlet structure.
                FieldDefinitionManager sourceRow = outletStructureList.GetRowAt(0);

                OutletStructureType structureType = (OutletStructureType)sourceRow.GetFieldValue("OutletStructureType");

                // Map the outlet data to the appropriate structure
                switch (structureType)
                {
                    case OutletStructureType.Orifice:
                        MapOrificeData(sourceRow, targetControl);
                        break;
                    case OutletStructureType.Weir:
                        MapWeirData(sourceRow, targetControl);
                        break;
                    case OutletStructureType.RatingTable:
                        MapRatingTable(sourceRow, targetControl);
                        break;
                }
            }
        }

        #region FixedElementDefinitions

        private void MapOrificeData(FieldDefinitionManager orificeRow, OnlineControl onlineControl)
        {
            // A circular orifice fills the Orifice choice, and a rectangular one fills the Gate
            // choice. Any other orifice type writes nothing.
            OrificeType orificeType = (OrificeType)orificeRow.GetFieldValue("OrificeType");
            switch (orificeType)
            {
                case OrificeType.Circular:
                    Element orifice = onlineControl.GetChoiceItem("Orifice");
                    orifice["InvertLevel"] = orificeRow.GetFieldValue("OutletStructureList_Elevation");
                    orifice["Diameter"] = orificeRow.GetFieldValue("CircularOrificeType_OrificeDiameter");
                    orifice["CD"] = orificeRow.GetFieldValue("OrificeType_OrificeCoefficient");
                    break;
                case OrificeType.Rectangular:

                    // Map to the Gate online control
                    Element gate = onlineControl.GetChoiceItem("Gate");
                    double invert = (double)orificeRow.GetFieldValue("OutletStructureList_Elevation");
                    double topElevation = (double)orificeRow.GetFieldValue("PerpendicularOrificeType_TopElevation");
                    double totalOrificeArea = (double)orificeRow.GetFieldValue("AreaOrificeType_OrificeArea");

                    gate["InvertLevel"] = invert;
                    // The gate opening runs from the invert up to the top elevation, and the width
                    // keeps the opening area. Example: invert 10.0, top 10.5 and area 0.75 give a
                    // height of 0.5 and a width of 1.5.
                    gate["Height"] = topElevation - invert;
                    gate["Width"] = totalOrificeArea / (topElevation - invert);
                    gate["CoefContraction"] = orificeRow.GetFieldValue("OrificeType_OrificeCoefficient");

                    break;
            }
        }

        /// <summary>
        /// Only V-notch and rectangular weirs select a target. For any other weir type, weir stays
        /// null and nothing is written.
        /// </summary>
        private void MapWeirData(FieldDefinitionManager weirRow, OnlineControl onlineControl)
        {
            Element weir = null;

            // The two weir types take their coefficient from different fields: the discharge
            // coefficient for V-notch and the weir coefficient for rectangular. The rectangular
            // weir length becomes Width.
            WeirType weirType = (WeirType)weirRow.GetFieldValue("WeirType");
            switch (weirType)
            {
                case WeirType.VNotch:
                    weir = onlineControl.GetChoiceItem("V-NotchWeir");
                    weir["Angle"] = weirRow.GetFieldValue("VNotchWeirType_VNotchAngle");
                    weir["CD"] = weirRow.GetFieldValue("WeirType_DischargeCoefficient");
                    break;
                case WeirType.Rectangular:
                    weir = onlineControl.GetChoiceItem("Weir");
                    weir["Width"] = weirRow.GetFieldValue("RectangularWeirType_WeirLength");
                    weir["CD"] = weirRow.GetFieldValue("WeirType_WeirCoefficient");
                    break;
            }

            if (weir != null)
                weir["InvertLevel"] = weirRow.GetFieldValue("OutletStructureList_Elevation");
        }

        /// <summary>
        /// The first curve row's elevation is the control's invert, and every row's depth is
        /// measured from it. Example: elevations 50.0, 50.4 and 51.0 become depths 0, 0.4 and 1.0,
        /// each with its source row index and discharge.
        /// </summary>
        private void MapRatingTable(FieldDefinitionManager ratingTableRow, OnlineControl onlineControl)
        {
            Element node = onlineControl.GetChoiceItem("DepthFlow");
            DepthFlows depthFlows = node.GetChild("DepthFlows") as DepthFlows;
            CollectionFieldDefinition depthFlowsCollection = ratingTableRow.GetFieldDefinitionNamed("ElevationFlowCurve") as CollectionFieldDefinition;

            // Determine inlet level
            double inletLevel = (double)depthFlowsCollection.GetRowAt(0).GetFieldValue("ElevationFlowCurve_OutletElevation");

            node["InvertLevel"] = inletLevel;

            for (int rowIndex = 0; rowIndex < depthFlowsCollection.Count; rowIndex++)
            {
                FieldDefinitionManager sourceRow = depthFlowsCollection.GetRowAt(rowIndex);

                // ApplyNewElement supplies a new entry in the DepthFlows list for each source row,
                // in source order.
                Element targetDepthFlow = depthFlows.ApplyNewElement();
                targetDepthFlow["Index"] = rowIndex;
                targetDepthFlow["Depth"] = (double)sourceRow.GetFieldValue("ElevationFlowCurve_OutletElevation") - inletLevel;
                targetDepthFlow["Outflow"] = sourceRow.GetFieldValue("ElevationFlowCurve_OutletDischarge");
            }
        }

        #endregion FixedElementDefinitions

        #endregion Outlet Structure

        #endregion Mappers

        #endregion Methods + Functions
    }
}
