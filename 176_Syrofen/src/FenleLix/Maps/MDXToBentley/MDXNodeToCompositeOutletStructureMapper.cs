/*
 * Builds a Bentley CompositeOutletStructure from the online control of an MDX node. The label gets
 * an OutletStructure- prefix, and the pond is obtained from the shared factory by converting the
 * same node as a Pond. The control's current choice decides which row is added to the structure's
 * OutletStructureList. Orifices and gates become orifice rows, weirs and V-notch weirs become weir
 * rows, and depth-flow controls become elevation-discharge rating curves. Choices that reach the
 * default branch add no row.
 */
using System;

using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.MDX.Controls;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXNodeToCompositeOutletStructureMapper : MDXToBentleyMapperBase
    {
        #region Fields

        /// <summary>
        /// Shared factory used to fetch the Pond converted from the same source node, which links
        /// this structure to that pond.
        /// </summary>
        private MDXToBentleyMappersFactory _Factory;

        #endregion

        #region Constructors

        public MDXNodeToCompositeOutletStructureMapper(MDXToBentleyMappersFactory factory)
        {
            _Factory = factory;
        }

        #endregion

        #region MDXPondPropertyMapper Members

        protected override ISchemaElement GetNewTarget()
        {
            return new CompositeOutletStructure();
        }

        protected override void InitializeFieldMaps()
        {
            AddFieldMap(MapLabel);
            AddFieldMap(MapSourcePond);
            AddFieldMap(MapOutletStructureData);
        }

        /// <summary>
        /// For example, a node labelled N12 gives OutletStructure-N12.
        /// </summary>
        protected override void MapLabel(ISchemaElement source, ISchemaElement target)
        {
            target.Label = String.Format("OutletStructure-{0}", source.Label);
        }

        private void MapSourcePond(ISchemaElement source, ISchemaElement target)
        {
            target["UsePondType_Pond"] = _Factory.ConvertElement("Pond", source); 
        }

        private void MapOutletStructureData(ISchemaElement source, ISchemaElement target)
        {
            // Only the choice currently selected on the node's OnlineControl child is converted.
            Domain.Xml.Element currentChoice = ((source as MDXNode).GetChild("OnlineControl") as OnlineControl).GetCurrentChoice();

            CollectionFieldDefinition targetOutletList = GetOutletList(target);

            // Each named case adds one row to the outlet list and then fills it; the default
            // branch goes to MapUnsupported, which adds nothing.
            switch (currentChoice.Name)
            {
                case "Orifice":
                    MapOrifice(currentChoice as ControlOrifice, targetOutletList.AddRow());
                    break;
                case "Weir":
                    MapWeir(currentChoice as ControlWeir, targetOutletList.AddRow());
                    break;
                case "V-NotchWeir":
                    MapVNotchWeir(currentChoice as ControlVNotchWeir, targetOutletList.AddRow());
                    break;
                case "Gate":
                    MapGate(currentChoice as ControlGate, targetOutletList.AddRow());
                    break;
                case "DepthFlow":
                    MapDepthFlow(currentChoice as ControlDepthFlow, targetOutletList.AddRow());
                    break;
                case "Pump":
                    MapDepthFlow(currentChoice as ControlDepthFlow, targetOutletList.AddRow());
                    break;
                case "Crown":
                case "Filtration":
                case "Garastor":
                case "HydroBrake":
                case "LevelPump":
                case "NonReturnValve":
                case "QBrake":
                case "Siphon":
                case "Complex":
                default:
                    MapUnsupported();
                    break;
            }

        }

        /// <summary>
        /// Looks up the OutletStructureList collection on the target, which is expected to be the
        /// CompositeOutletStructure created by GetNewTarget.
        /// </summary>
        private CollectionFieldDefinition GetOutletList(ISchemaElement target)
        {
            return (target as CompositeOutletStructure).FieldDefinitionNamed("OutletStructureList") as CollectionFieldDefinition;
        }

        /// <summary>
        /// Writes a circular orifice row with outlet ID OR, structure type 0 and orifice type 0. It
        /// copies the MDX coefficient CD, the invert level as the elevation, and the diameter
        /// unchanged.
        /// </summary>
        private void MapOrifice(ControlOrifice source, FieldDefinitionManager orifRow)
        {
            orifRow.SetFieldValue("OutletStructureList_OutletID", "OR");

            orifRow.SetFieldValue("OutletStructureType", 0);
            orifRow.SetFieldValue("OrificeType", 0);

            orifRow.SetFieldValue("OrificeType_OrificeCoefficient", source["CD"]);

            orifRow.SetFieldValue("OutletStructureList_Elevation", source["InvertLevel"]);
            orifRow.SetFieldValue("CircularOrificeType_OrificeDiameter", source["Diameter"]);

        }

        /// <summary>
        /// Treats a gate as a perpendicular (orientation 1) orifice given by area (orifice type 1).
        /// For invert 10, height 2 and width 3 it writes area 6, top elevation 12 and datum 11, the
        /// datum being the mid-height of the opening.
        /// </summary>
        private void MapGate(ControlGate source, FieldDefinitionManager orifRow)
        {
            double invertLevel = (double)source["InvertLevel"];
            double height = (double)source["Height"];
            double width = (double)source["Width"];

            orifRow.SetFieldValue("OutletStructureList_OutletID", "OR");
            orifRow.SetFieldValue("OutletStructureList_Elevation", invertLevel);
            orifRow.SetFieldValue("OutletStructureType", 0);
            orifRow.SetFieldValue("OrificeType_OrificeCoefficient", source["CoefContraction"]);

            orifRow.SetFieldValue("OrificeType", 1);
            orifRow.SetFieldValue("AreaOrificeType_OrificeArea", height * width);

            orifRow.SetFieldValue("OrificeOrientation", 1);

            orifRow.SetFieldValue("PerpendicularOrificeType_TopElevation", invertLevel + height);
            orifRow.SetFieldValue("PerpendicularOrificeType_DatumElevation", 0.5 * height + invertLevel);
        }

        /// <summary>
        /// Writes a rectangular weir row (outlet ID WR, structure type 2, weir type 2). Its length
        /// is the MDX width, its elevation is the invert level, and its weir coefficient is CD.
        /// </summary>
        private void MapWeir(ControlWeir source, FieldDefinitionManager weirRow)
        {
            weirRow.SetFieldValue("OutletStructureList_OutletID", "WR");
            weirRow.SetFieldValue("OutletStructureType", 2);
            weirRow.SetFieldValue("WeirType", 2);
            weirRow.SetFieldValue("RectangularWeirType_WeirLength", (double)source["Width"]);
            weirRow.SetFieldValue("OutletStructureList_Elevation", (double)source["InvertLevel"]);
            weirRow.SetFieldValue("WeirType_WeirCoefficient", (double)source["CD"]);
        }

        /// <summary>
        /// Uses the same row layout as MapWeir but with weir type 0. It takes the notch angle and
        /// stores CD as a discharge coefficient instead of a weir coefficient.
        /// </summary>
        private void MapVNotchWeir(ControlVNotchWeir vnotchWeir, FieldDefinitionManager weirRow)
        {
            weirRow.SetFieldValue("OutletStructureList_OutletID", "WR");
            weirRow.SetFieldValue("OutletStructureType", 2);
            weirRow.SetFieldValue("WeirType", 0);
            weirRow.SetFieldValue("VNotchWeirType_VNotchAngle", (double)vnotchWeir["Angle"]);
            weirRow.SetFieldValue("OutletStructureList_Elevation", (double)vnotchWeir["InvertLevel"]);
            weirRow.SetFieldValue("WeirType_DischargeCoefficient", (double)vnotchWeir["CD"]);
        }

        /// <summary>
        /// Writes a rating-curve row (outlet ID RC, structure type 3) and fills its
        /// ElevationFlowCurve collection with one entry per DepthFlows child, in source order.
        /// Depths become elevations by adding the invert: invert 10 with depth 0.5 and outflow 0.02
        /// gives elevation 10.5 and discharge 0.02.
        /// </summary>
        private void MapDepthFlow(ControlDepthFlow depthFlowControl, FieldDefinitionManager curveRow)
        {
            double invertLevel = (double)depthFlowControl["InvertLevel"];
            DepthFlows depthFlows = depthFlowControl.GetChild("DepthFlows") as DepthFlows;

            curveRow.SetFieldValue("OutletStructureList_OutletID", "RC");
            curveRow.SetFieldValue("OutletStructureType", 3);
            CollectionFieldDefinition curve = (CollectionFieldDefinition)curveRow.GetFieldDefinitionNamed("ElevationFlowCurve");

            foreach (Domain.Xml.Element depthFlow in depthFlows.GetChildren())
            {
                FieldDefinitionManager flowRow = curve.AddRow();
                flowRow.SetFieldValue("ElevationFlowCurve_OutletElevation", invertLevel + (double)depthFlow["Depth"]);
                flowRow.SetFieldValue("ElevationFlowCurve_OutletDischarge", depthFlow["Outflow"]);
            }
        }

        private void MapUnsupported()
        {
        }
        #endregion
    }
}
