/*
 * Extends the base inflow list map with two collection fields that keep the same label in the
 * source and the target.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class IxsalioInflowListMap : InflowListMap
    {
        protected override void InitializeCollectionFieldMaps()
        {
            // Calls the base first so its field maps stay in place, and the two maps below are
            // added after them.
            base.InitializeCollectionFieldMaps();

            this.AddFieldMap("InflowPatternType_BaseInflow", "InflowPatternType_BaseInflow");
            this.AddFieldMap("InflowPatternType_InflowPattern", "InflowPatternType_InflowPattern");
        }
    }
}
