// Stand-in for the maker's differencing source: the differences that an object set comparer
// found, and the change set that accepting some of them makes.
using System;
using System.Collections.Generic;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Differencing
{
    /// <summary>Prepares a change set made from accepted differences for the repository.</summary>
    public delegate void ChangeSetPreprocessor(ChangeSet changeSet);

    public static class DifferencingSourceServiceFactory
    {
        /// <param name="classNames">The classes whose differences are shown; null shows all.</param>
        public static ISourceObjectSet CreateInstance(ObjectSetComparer objectSetComparer, IList<string> classNames)
        {
            return new DifferencingSource(objectSetComparer, classNames);
        }
    }

    internal class DifferencingSource : ISourceObjectSet
    {
        private readonly List<InstanceDifference> m_differences;

        public DifferencingSource(ObjectSetComparer objectSetComparer, IList<string> classNames)
        {
            m_differences = objectSetComparer.Differences.FindAll(d =>
                classNames == null || classNames.Contains((d.Changed ?? d.Original).ClassDefinition.Name));
        }

        public ChangeSetPreprocessor ChangeSetPreprocessHandler { get; set; }
        public bool IgnoreNullValuesDefault { get; set; }
        public bool SetGuidForNewInstanceIds { get; set; }

        public IList<InstanceDifference> Differences
        {
            get { return m_differences; }
        }

        /// <summary>
        /// New instances are copied (with a new GUID id where asked), modified ones are copied under
        /// the id of the repository's instance, deleted ones are the repository's instances.
        /// </summary>
        public ChangeSet CreateChangeSet(IEnumerable<InstanceDifference> acceptedDifferences)
        {
            var changeSet = new ChangeSet(true);
            foreach (InstanceDifference difference in acceptedDifferences)
            {
                if (difference.State == ChangeSetElementState.Deleted)
                {
                    changeSet.Add(difference.Original, difference.State);
                    continue;
                }

                var instance = new StandaloneECInstance(difference.Changed.ClassDefinition);
                foreach (IECPropertyValue value in difference.Changed)
                    instance.SetAsString(value.AccessString, value.StringValue);
                if (difference.State == ChangeSetElementState.InsertNew)
                {
                    instance.InstanceId = SetGuidForNewInstanceIds ? Guid.NewGuid().ToString() : difference.Changed.InstanceId;
                }
                else
                {
                    instance.InstanceId = difference.Original.InstanceId;
                    if (IgnoreNullValuesDefault)
                    {
                        foreach (IECPropertyValue value in difference.Original)
                        {
                            IECPropertyValue changedValue = instance.GetPropertyValue(value.AccessString);
                            if (changedValue == null || changedValue.IsNull)
                                instance.SetAsString(value.AccessString, value.StringValue);
                        }
                    }
                }
                changeSet.Add(instance, difference.State);
            }

            if (ChangeSetPreprocessHandler != null)
                ChangeSetPreprocessHandler(changeSet);
            return changeSet;
        }
    }
}
