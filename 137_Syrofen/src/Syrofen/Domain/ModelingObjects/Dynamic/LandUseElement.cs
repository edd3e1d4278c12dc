/*
 * Presents one land use support element as typed properties over values that its manager stores.
 * Each getter asks a field object on the LandUseElementManager for the value stored under this
 * element's Id and casts the result. Each setter hands the new value to the same field object, so
 * the class declares no fields of its own. The two collection counts are read-only and come from
 * their own count fields rather than from the collections.
 */
#region Imports


using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// LandUseElement.
    /// </summary>
    public class LandUseElement : SupportElementBase
    {
        #region Constructors

        /// <summary>
        /// Id selects this element's entry in every manager field. The manager must be a
        /// LandUseElementManager, because every property casts it to that type.
        /// </summary>
        public LandUseElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(id, manager, supportElementDataBroker)
        {
        }

        #endregion

        #region  Properties

        /// <summary>
        /// The cast runs on every access, so a manager of another type throws InvalidCastException
        /// on the first property read or write.
        /// </summary>
        private LandUseElementManager LandUseElementManager
        {
            get { return ((LandUseElementManager) Manager); }
        }

        #region BuildupCollection

        public ICollectionFieldListManager BuildupCollection
        {
            // Returns the stored object cast to the collection manager interface, or null when
            // nothing is stored. The field is read twice, once for the test and once for the
            // result.
            get { return ((ICollectionFieldListManager) (LandUseElementManager.BuildupCollectionField.GetValue(Id)) != null ? ((ICollectionFieldListManager) (LandUseElementManager.BuildupCollectionField.GetValue(Id))) : null); }
            set { LandUseElementManager.BuildupCollectionField.SetValue(Id, value); }
        }

        public int BuildupCollectionCount
        {
            // The stored value is unboxed, so it must be a boxed int. A null entry throws rather
            // than giving zero.
            get { return ((int) (LandUseElementManager.BuildupCollectionCountField.GetValue(Id))); }
        }

        #endregion

        #region LandUse_LastCleaned

        public double LandUse_LastCleaned
        {
            // Follows the same unboxing rule as the counts: the stored object must be a boxed
            // double.
            get { return ((double) (LandUseElementManager.LandUse_LastCleanedField.GetValue(Id))); }
            set { LandUseElementManager.LandUse_LastCleanedField.SetValue(Id, value); }
        }

        #endregion

        #region LandUse_PollutantAvailability

        public double LandUse_PollutantAvailability
        {
            get { return ((double) (LandUseElementManager.LandUse_PollutantAvailabilityField.GetValue(Id))); }
            set { LandUseElementManager.LandUse_PollutantAvailabilityField.SetValue(Id, value); }
        }

        #endregion

        #region LandUse_StreetCleaningInterval

        public double LandUse_StreetCleaningInterval
        {
            get { return ((double) (LandUseElementManager.LandUse_StreetCleaningIntervalField.GetValue(Id))); }
            set { LandUseElementManager.LandUse_StreetCleaningIntervalField.SetValue(Id, value); }
        }

        #endregion

        #region WashoffCollection

        public ICollectionFieldListManager WashoffCollection
        {
            // Works like BuildupCollection, but against the washoff collection field.
            get { return ((ICollectionFieldListManager) (LandUseElementManager.WashoffCollectionField.GetValue(Id)) != null ? ((ICollectionFieldListManager) (LandUseElementManager.WashoffCollectionField.GetValue(Id))) : null); }
            set { LandUseElementManager.WashoffCollectionField.SetValue(Id, value); }
        }

        public int WashoffCollectionCount
        {
            // Read from its own count field, separately from WashoffCollection.
            get { return ((int) (LandUseElementManager.WashoffCollectionCountField.GetValue(Id))); }
        }

        #endregion

        #endregion

    }
}
