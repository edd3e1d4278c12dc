/*
 * Declares the conversion of pump domain elements. It has no field renamers and no plain field
 * maps, only one DynamicAlternator labeled Pump Physical. That alternator maps the pump elevation
 * and suction element fields plus a pump collection whose four fields keep the same names on both
 * sides.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpMap : DomainElementMap
    {
        #region Construtors

        public PumpMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            :base(11, 11, dataSetType, progressIndicator)
        {}

        #endregion

        #region Abstract Implementations

        protected override void InitializeFieldRenamers()
        {}

        protected override void InitializeAlternators()
        {
            DynamicAlternator mgr;

            mgr = new DynamicAlternator(DataSet, 4, 4, ProgressIndicator, "Pump Physical");
            mgr.AddFieldMap("Physical_PumpElevation");
            mgr.AddFieldMap("Physical_SuctionElementID");
            mgr.AddFieldMap(GetPumpCollectionMap());

            this.Alternators.Add(mgr);
        }

        /// <summary>
        /// Each pair is a source name then a target name; all four are identical, so collection
        /// rows are carried across without renaming.
        /// </summary>
        private DynamicAlternatorCollectionFieldMap GetPumpCollectionMap()
        {
            DynamicAlternatorCollectionFieldMap retVal = new DynamicAlternatorCollectionFieldMap("PumpCollection", "PumpCollection");
            retVal.AddFieldMap("PumpCollection_PumpDefinition", "PumpCollection_PumpDefinition");
            retVal.AddFieldMap("PumpCollection_PumpOffElevation", "PumpCollection_PumpOffElevation");
            retVal.AddFieldMap("PumpCollection_PumpOnElevation", "PumpCollection_PumpOnElevation");
            retVal.AddFieldMap("PumpInitialSetting", "PumpInitialSetting");
            return retVal;
        }

        protected override void InitializeFieldMaps()
        { }
        #endregion
    }
}
