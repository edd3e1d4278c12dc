/*
 * Registers the ExtremeFlowSetup and PatternSetup support element types with the fixed ids 14 and
 * 15 during the pre-update step; the post-update step does nothing.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.GarvivikToIxsalio
{
    public class GarvivikMissingSupportElementUpdater : SchemaUpdaterBase
    {
        public GarvivikMissingSupportElementUpdater(IDomainDataSetType dataSetType, Syrofen.Support.User.IProgressIndicator progressIndicator)
            : base(new SchemaVersion(8,10,0,0), dataSetType, progressIndicator)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            AddNewSupportElementType("ExtremeFlowSetup", 14);
            AddNewSupportElementType("PatternSetup", 15);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
        }

        /// <summary>
        /// Adds the type under its label, then overwrites the id the data set type assigned with
        /// the given one, so the type ends up with exactly the requested id.
        /// </summary>
        private void AddNewSupportElementType(string label, int gemsID)
        {
            ISupportElementType setupElementType = DataSetType.AddSupportElementType(label);
            ((IElementTypeUpdatable)setupElementType).SetId(gemsID);
        }
    }
}
