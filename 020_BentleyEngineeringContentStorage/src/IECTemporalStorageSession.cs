namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    
    /// <summary>
    /// An extension of the ECVersionedStorageSession that is constructed with  Temporal information.
    /// </summary>
    /// <remarks> An IStorageServices object like this based on a valid time session will be able to supply and return
    /// records with valid time meta-data.</remarks>
    public interface IECTemporalStorageSession : IECVersionedStorageSession
    {
        /// <summary>
        /// Gets or sets the effective datetime of the work space.
        /// </summary>
        /// <remarks> This is only effective disconnected.</remarks>
        DateTime StorageDate { get; set; }

        /// <summary>
        /// Gets or sets the effective beginning datetime of the work space.
        /// </summary>
        /// <remarks> This is only effective disconnected.</remarks>
        DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the effective ending datetime of the work space.
        /// </summary>
        /// <remarks> This is only effective disconnected.</remarks>
        DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets whether the UpdateRow is effective on edit.
        /// </summary>
        bool MakeSequencedChanges { get; set; }

        /// <summary>
        /// Sets the session dates to the specified date.  Affects subsequent WorkSpaceUpdate via Save operations.
        /// </summary>
        /// <param name="validDate">the datetime to use as the valid date</param>
        void QueryAtValidDate(DateTime validDate);

        /// <summary>
        /// Sets the transaction date of the session.
        /// </summary>
        /// <param name="transactionDate">the datetime to use as the transaction date.</param>
        void QueryAtTransactionDate(DateTime transactionDate);

        /// <summary>
        /// Loads the most current state.
        /// </summary>
        void QueryCurrentState();
    }
}
