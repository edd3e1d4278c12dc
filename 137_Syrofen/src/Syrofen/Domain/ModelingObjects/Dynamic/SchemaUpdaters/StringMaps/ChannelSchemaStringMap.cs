/*
 * Builds the channel map from the physical link base entries plus the two bounding grade line
 * result entries, tagged with the channel element type.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class ChannelSchemaStringMap : PhysicalLinkSchemaStringMap
    {
        protected override void InitializeMap()
        {
            // Base entries are added first; the two grade line entries follow them.
            base.InitializeMap();
            Add("GVFCombinedResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
        }
        public override int DomElementType
        {
            get { return (int)DomainElementType.ChannelElementManager; }
        }
    }
}
