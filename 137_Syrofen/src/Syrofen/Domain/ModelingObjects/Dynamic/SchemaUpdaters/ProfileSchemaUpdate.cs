#region Using Directives
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.User;
#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class ProfileSchemaUpdate : SchemaUpdaterBase
    {
        public ProfileSchemaUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 13), dataSetType, progressIndicator)
        { }

        #region Privates and Protected
        private ProfileMap _ProfileMap = new ProfileMap();
        private IDictionary<int, PumpConnectivityObject> _NewPumpIDToPumpConnectivity;
        private IDictionary<int, int> _OldToNewIDMap;
        #endregion

        #region IDomainDataSetSchemaUpdater Members

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _ProfileMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _ProfileMap.RunPostUpdate(dataSet, _OldToNewIDMap, _NewPumpIDToPumpConnectivity);
        }

        /// <summary>
        /// Stores the caller's dictionary references rather than copies, so later changes the
        /// caller makes to them show up in the post step.
        /// </summary>
        public void SetMaps(IDictionary<int, int> oldToNewIDMap,
            IDictionary<int, PumpConnectivityObject> newPumpIDToPumpConnectivity)
        {
            _OldToNewIDMap = oldToNewIDMap;
            _NewPumpIDToPumpConnectivity = newPumpIDToPumpConnectivity;
        }
        #endregion
    }
}
