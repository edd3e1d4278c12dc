// Stand-in for the maker's Design Sync host interfaces: what a host program tells the library
// about itself, and the source set of differences that the differencing control shows.
using System.Collections.Generic;
using Bentley.DesignSync.Differencing;
using Bentley.EC.Persistence;
using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Interfaces
{
    public abstract class IHostAppDesignSyncConnection
    {
        /// <summary>Whether each update also records an entry for every instance it writes.</summary>
        public abstract bool CreateTransactionLogEntries { get; }

        /// <summary>Whether an update without a commit message is refused.</summary>
        public abstract bool MandateCommitMessages { get; }

        public abstract string GetWorkingDirectory();

        /// <summary>The hasher that matches the host's instances with the repository's.</summary>
        public virtual InstanceHasher GetInstanceHasher()
        {
            return new InstanceHasher();
        }

        /// <summary>The comparer that tells whether matched instances differ.</summary>
        public virtual DesignSyncInstanceComparer GetInstanceComparer()
        {
            return new DesignSyncInstanceComparer();
        }
    }

    public abstract class IHostAppDifferencingControl
    {
        /// <summary>The host's settings store.</summary>
        public abstract IApplicationSettings<string, object> Settings { get; }
    }

    public interface IApplicationSettings<TKey, TValue>
    {
        TValue this[TKey key] { get; set; }
    }

    public enum DifferencingControlDisplayMode
    {
        ShowDesignData
    }

    public interface ISourceObjectSet
    {
        /// <summary>Called with each change set made from accepted differences before it is handed on.</summary>
        ChangeSetPreprocessor ChangeSetPreprocessHandler { get; set; }

        /// <summary>Whether a null value of a changed instance leaves the repository's value as it is.</summary>
        bool IgnoreNullValuesDefault { get; set; }

        /// <summary>Whether new instances get a new GUID as their id.</summary>
        bool SetGuidForNewInstanceIds { get; set; }

        IList<InstanceDifference> Differences { get; }

        ChangeSet CreateChangeSet(IEnumerable<InstanceDifference> acceptedDifferences);
    }
}
