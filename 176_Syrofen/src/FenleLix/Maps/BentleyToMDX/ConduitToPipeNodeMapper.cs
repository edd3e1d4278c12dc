/*
 * Converts a Bentley conduit into an MDX Pipe. Field maps copy the label, parse the label into a
 * pipe number, turn the two inverts into an upstream level and a fall, and derive a connection
 * height from the start node's invert. Length comes from one of two sources, picked by the
 * user-defined flag.
 */
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public class ConduitToPipeNodeMapper : BentleyToMDXElementMapper
    {
        public ConduitToPipeNodeMapper(FenleLixExportValidationManager validator)
            : base(validator)
        {

        }

        protected override ISchemaElement GetNewTarget()
        {
            return new Pipe();
        }

        protected override void InitializeFieldMaps()
        {
            AddFieldMap(MapLabel);
            AddFieldMap(PipeNumberGenerator);
            AddFieldMap(MapInverts);
            AddFieldMap(MapConnectionHeight);
            // Exactly one of these two length maps applies: the user-defined length when the flag
            // is true, otherwise the scaled geometric length.
            AddConditionalFieldMap("Physical_UserDefinedLength", "Length",
                (el) => (bool)el.GetValue("Physical_IsUserDefinedLength")
            );
            AddConditionalFieldMap("HMIGeometryScaledLength", "Length",
                (el) => !(bool)el.GetValue("Physical_IsUserDefinedLength")
            );
            AddFieldMap("ConduitDiameter", "Diameter", MapperHelperFunctions.DoubleToInt);
            AddFieldMap("Physical_ManningsN", "ManningsN");
        }

        private void MapInverts(ISchemaElement source, ISchemaElement target)
        {
            double usInvert = (double)source.GetValue("Physical_UpstreamInvert");
            double dsInvert = (double)source.GetValue("Physical_DownstreamInvert");

            target.SetElementValue("USIL", usInvert);
            // Fall is the upstream minus the downstream invert; for example, 10.5 and 10.2 give
            // 0.3.
            target.SetElementValue("Fall", (usInvert - dsInvert));
        }

        private void MapConnectionHeight(ISchemaElement source, ISchemaElement target)
        {
            if ((bool)source.GetValue("Physical_SetInvertToUpstream"))
            {
                target.SetElementValue("ConnectionHeight", 0);
                return;
            }

            // The source must be a Conduit with a StartNode. Height is the pipe's upstream invert
            // above the start node's invert, in millimetres and truncated: 10.35 m over 10.2 m
            // gives 150.
            Conduit conduit = source as Conduit;
            double upStreamInvert = (double)source["Physical_UpstreamInvert"];
            double manholeInvert = (double)conduit.StartNode["Physical_InvertElevation"];
            double invertRelationship = upStreamInvert - manholeInvert;
            target["ConnectionHeight"] = (int)Unit.Millimeters.ConvertFrom(invertRelationship, Unit.Meters);
        }

        private void PipeNumberGenerator(ISchemaElement source, ISchemaElement target)
        {
            // The label must parse as a number, otherwise double.Parse throws.
            target.SetElementValue("PipeNumber", double.Parse(source.Label));
        }
    }
}
