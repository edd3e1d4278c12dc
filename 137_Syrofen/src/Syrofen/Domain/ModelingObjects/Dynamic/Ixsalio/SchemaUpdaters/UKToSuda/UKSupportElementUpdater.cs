/*
 * Base for updaters that carry support elements of one type from an old UK data set into the
 * updated data set. Nothing happens before the update. Afterwards, RunPostUpdate stores the target
 * data set and opens a support element manager for the same type on both sides. It then hands each
 * source element ID to MapSupportElement, which subclasses implement with the value helpers here.
 * The helpers read and write by a single ID, so each source ID is expected to exist in the target
 * manager. They work only after RunPostUpdate has set the managers.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda
{
    /// <summary>
    /// A convenience class for updating support element 
    /// </summary>
    public abstract class UKSupportElementUpdater : Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.SchemaUpdaterBase
    {
        #region Constructors

        public UKSupportElementUpdater(
            SchemaVersion maxVersion,
            IDomainDataSetType dataSetType,
            IProgressIndicator progressIndicator,
            DomainFacade oldUKDataFacade,
            SupportElementType supportElementType)
            :base(maxVersion, dataSetType, progressIndicator)
        {
            // The facade's data set is read here, so the facade must already have one open when
            // the updater is built.
            _Facade = oldUKDataFacade;
            _OldUKDataSet = oldUKDataFacade.DataSet;
            _SupportElementType = supportElementType;
        }
        #endregion

        #region Private Members
        private SupportElementType _SupportElementType;
        private ISupportElementManager _TargetSupportElementManager;
        private ISupportElementManager _SourceSupportElementManager;
        private DomainFacade _Facade;
        private IDomainDataSet _OldUKDataSet;
        private IDomainDataSet _TargetDataSet;
        #endregion

        protected abstract void MapSupportElement(int sourceID);
        
        #region Overrides

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _TargetDataSet = dataSet;
            InitializeManagers();
            // Source IDs drive the loop, so target elements with no matching source are never
            // visited.
            HmIDCollection sourceIDs = _SourceSupportElementManager.ElementIDs();
            foreach (int sourceID in sourceIDs)
            {
                MapSupportElement(sourceID);
            }
        }

        /// <summary>
        /// Copies one field from the source element to the target element with the same ID and
        /// field name.
        /// </summary>
        protected void MapValue(string fieldName, int id)
        {
            SetValue(fieldName, id, GetSourceValue(fieldName, id));
        }

        protected DomainFacade DomainFacade
        {
            get { return _Facade; }
        }

        protected object GetSourceValue(string fieldName, int id)
        {
            return _SourceSupportElementManager.SupportElementField(fieldName).GetValue(id);
        }


        protected object GetTargetValue(string fieldName, int id)
        {
            return _TargetSupportElementManager.SupportElementField(fieldName).GetValue(id);
        }

        protected void SetValue(string fieldName, int id, object val)
        {
            ((IEditField)_TargetSupportElementManager.SupportElementField(fieldName)).SetValue(id, val);
        }
        #endregion

        #region Private Methods

        private void InitializeManagers()
        {
            _SourceSupportElementManager = _OldUKDataSet.SupportElementManager((int)_SupportElementType);
            _TargetSupportElementManager = _TargetDataSet.SupportElementManager((int)_SupportElementType);
        }
        #endregion
    }
}
