/*
 * Converts an MDX pipe into a Bentley Conduit and, through the shared factory, also creates the
 * end nodes and catchments it connects to. Fixed setters make every conduit a user-defined
 * circular one with a user-defined length, and field maps copy diameter, inverts, roughness and
 * barrel count. MapNodes picks a pond, outfall or manhole for each end. MapCatchments then hangs
 * catchments on the conduit's start node, reading the StartNode and Label that maps registered
 * before it wrote.
 */
using Syrofen.Domain;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.Xml;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    /// <summary>
    /// MDX Pipe to Bentley Conduit
    /// </summary>
    public class MDXPipeToConduitMapper : MDXToBentleyDomainElementMapper
    {
        // pipe to conduit
        private Syrofen.FenleLix.Domain.MappersFactory _MappersFactory;

        /// <summary>
        /// The factory passed in converts end nodes and catchments with its other registered
        /// mappers; MDXToBentleyMappersFactory passes itself.
        /// </summary>
        public MDXPipeToConduitMapper(Syrofen.FenleLix.Domain.MappersFactory mappers)
        {
            this._MappersFactory = mappers;
        }

        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            //Common Settings
            AddFieldMap(MapLabel);

            AddSetter("ConduitType", ConduitTypeEnum.UserDefined);
            AddSetter("ConduitShape", ConduitShapeEnum.CircularConduitType);

            //Pipe Cross-Section
            AddFieldMap("Diameter", "ConduitDiameter", MapperHelperFunctions.IntToDouble);

            //Inverts and Slope
            AddSetter("Physical_SetInvertToUpstream", false);
            AddSetter("Physical_SetInvertToDownstream", false);
            AddFieldMap(MapInverts);

            //Length
            AddSetter("Physical_IsUserDefinedLength", true);
            // With this flag true, the reverse ConduitToPipeNodeMapper reads the length back from
            // Physical_UserDefinedLength.
            AddFieldMap("Length", "Physical_UserDefinedLength");

            //Manning's N
            AddFieldMap("ManningsN", "Physical_ManningsN");
            AddFieldMap("Roughness", "Physical_DarcyWeisbachE");

            //Adjusted Barrel Count
            AddFieldMap(MapBarrelCount);

            //(USMH, DSMH)
            AddFieldMap(MapNodes);

            //Catchents
            AddFieldMap(MapCatchments);
        }

        protected override void MapLabel(ISchemaElement source, ISchemaElement target)
        {
            // A source label "1.002" gives "Pipe 1.002", which also prefixes the area catchment
            // labels.
            target.Label = "Pipe " + source.Label;
        }

        /// <summary>
        /// Handles mapping the inverts
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void MapInverts(ISchemaElement source, ISchemaElement target)
        {
            Pipe SourcePipe = source as Pipe;
            target.SetElementValue("Physical_UpstreamInvert", SourcePipe.UpstreamInvert);
            target.SetElementValue("Physical_DownstreamInvert", SourcePipe.DownStreamInvert);
        }

        private void MapNodes(ISchemaElement source, ISchemaElement target)
        {
            Pipe sourcePipe = source as Pipe;
            (target as Conduit).StartNode = MapNode(sourcePipe, false);
            (target as Conduit).StopNode = MapNode(sourcePipe, true);
        }

        private Node MapNode(Pipe sourcePipe, bool isDownstream)
        {
            // Ends are read from the USManhole and DSManhole children, and the child must be an
            // MDXNode.
            MDXNode mdxNode = sourcePipe.GetChild(isDownstream ? "DSManhole" : "USManhole") as MDXNode;

            if (mdxNode.IsAPond())
            {
                Pond ppond = _MappersFactory.ConvertElement("Pond", mdxNode) as Pond;
                // A pipe flowing into a pond ends at the pond's inflow node; a pipe leaving a pond
                // starts at its outflow node.
                if (isDownstream)
                {
                    return ppond.InflowNode;
                }
                else
                {
                    return ppond.OutflowNode;
                }
            }
            else if (isDownstream && (int)sourcePipe.GetValue("DSPipeIndex") == 0)
            {
                Node pout = _MappersFactory.ConvertElement("Outfall", mdxNode) as Node;
                pout["Physical_InvertElevation"] = sourcePipe.DownStreamInvert;
                return pout;
            }
            else if (!isDownstream)
            {
                Node pNode = _MappersFactory.ConvertElement("Manhole", mdxNode) as Node;
                int connHeight = (int)sourcePipe["ConnectionHeight"];

                //// invert is a function of the connection height
                double usil = (double)sourcePipe["USIL"];
                // The manhole invert sits the connection height below the pipe's upstream level;
                // for example, USIL 10.5 and 150 mm give 10.35, the inverse of
                // ConduitToPipeNodeMapper.
                pNode["Physical_InvertElevation"] = usil - Unit.Meters.ConvertFrom(connHeight, Unit.Millimeters);
                return pNode;
            }
            else
            {
                // The remaining case is a downstream manhole, which is converted with no invert
                // set here.
                return _MappersFactory.ConvertElement("Manhole", mdxNode) as Node;
            }
        }

        private void MapCatchments(ISchemaElement source, ISchemaElement target)
        {
            Pipe sourcePipe = source as Pipe;
            Conduit conduit = target as Conduit;

            // When the UserSpecified child's Area flag is true, the pipe itself becomes one
            // catchment; otherwise each child of Areas becomes one.
            if ((bool)sourcePipe.GetChild("UserSpecified")["Area"])
            {
                MapCatchment(sourcePipe, conduit.StartNode);
            }
            else
            {
                int counter = 0;
                foreach (Area area in sourcePipe.GetChild("Areas").GetChildren())
                {
                    // Numbering starts at 1 because of the pre-increment: two areas on "Pipe
                    // 1.002" get "CM-Pipe 1.002-1" and "CM-Pipe 1.002-2".
                    area.Label = string.Format("CM-{0}-{1}", conduit.Label, (++counter).ToString());
                    Catchment catchment = MapCatchment(area, conduit.StartNode);
                    // The Cv written here is later replaced by the network Cv in
                    // MDXToBentleyFileMapper.LoadNetwork, which writes it on every catchment new
                    // to that network.
                    catchment["Hydrologic_Cv"] = sourcePipe["IF"];
                    catchment["Hydrologic_TimeOfConcentration"] = sourcePipe["TimeOfEntry"];
                }
            }
        }

        private Catchment MapCatchment(Element item, Node outletNode)
        {
            {
                Catchment catchment = _MappersFactory.ConvertElement("Catchment", item) as Catchment;
                // Every catchment drains to the node passed in, which both callers give as the
                // conduit's start node.
                catchment.SetElementValue("Hydrologic_OutflowNode", outletNode);

                return catchment;
            }
        }

        /// <summary>
        /// This handles mapping the barrels of the pipe
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void MapBarrelCount(ISchemaElement source, ISchemaElement target)
        {
            // DoublePipe gives 2 barrels, TriplePipe gives 3, and every other section type gives
            // 1.
            switch ((SectionTypesEnum)source["SectionType"])
            {

                case SectionTypesEnum.DoublePipe:
                    target["Physical_NumberOfBarrels"] = 2;
                    break;
                case SectionTypesEnum.TriplePipe:
                    target["Physical_NumberOfBarrels"] = 3;
                    break;
                default:
                    target["Physical_NumberOfBarrels"] = 1;
                    break;
            }
        }

        protected override ISchemaElement GetNewTarget()
        {
            return new Conduit();
        }
    }
}
