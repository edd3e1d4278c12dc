/*
 * Copies each element's inflow list row by row through FlowsListMapBase.SetCollection, with
 * identical source and target names.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class InflowListMap : FlowsListMapBase
    {
        #region Constructor
 
        public InflowListMap()
            : base("InflowList", "InflowList")
        {
        }
 
        #endregion
 
        #region FlowListMapBase Overrides
 
        /// <summary>
        /// Called from the base constructor; it uses only constant names, so nothing set later in
        /// this class is needed.
        /// </summary>
        protected override void InitializeCollectionFieldMaps()
        {
            this.AddFieldMap("InflowType", "InflowType");
            this.AddFieldMap("FixedLoadType_FixedLoad", "FixedLoadType_FixedLoad");
            this.AddFieldMap("HydrographLoadType_HydrographIndex", "HydrographLoadType_HydrographIndex");
        }
        #endregion
 
    }
}
