// Stand-in for the maker's Design Sync connection: a repository under design history. Its history
// is kept in the repository file: one <Change> a commit, with an <Entry> per written instance
// when the host asks for transaction log entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.EC.Persistence;
using Bentley.ECExchange;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Persistence;
using Bentley.ECSystem.Repository;

namespace Bentley.DesignSync
{
    public static class DesignSyncConnectionServiceFactory
    {
        public static DesignSyncConnection CreateInstance(IHostAppDesignSyncConnection hostAppConnection, RepositoryConnection connection)
        {
            return new DesignSyncConnection(hostAppConnection, connection);
        }
    }

    public class DesignSyncConnection
    {
        private readonly IHostAppDesignSyncConnection m_hostAppConnection;

        internal DesignSyncConnection(IHostAppDesignSyncConnection hostAppConnection, RepositoryConnection connection)
        {
            m_hostAppConnection = hostAppConnection;
            Connection = connection;
        }

        public RepositoryConnection Connection { get; private set; }

        public bool IsInitialized
        {
            get { return Connection.History.Attribute("Initialized") != null; }
        }

        /// <summary>Starts the design history with its first entry; does nothing when it has one.</summary>
        public void Initialize(string message)
        {
            if (IsInitialized)
                return;
            Connection.History.SetAttributeValue("Initialized", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
            Connection.History.Add(NewChange(message, false));
            Connection.Save();
        }

        /// <summary>
        /// Writes the change set to the repository as one commit of its design history and reports each
        /// written instance to the controller. The stand-in takes no schema or relationship changes,
        /// progress monitor or extended data: those are null.
        /// </summary>
        public void UpdateRepository(ChangeSet changeSet, string commitMessage, WriteModifiers writeModifiers,
            object schemaChanges, object relationshipChanges, BatchExecutionController<IECInstance> batchExecutionController,
            object progressMonitor, object extendedData, bool isMajorChange)
        {
            if (!IsInitialized)
                throw new InvalidOperationException("The repository has no design history: initialize it first.");
            if (m_hostAppConnection.MandateCommitMessages && string.IsNullOrEmpty(commitMessage))
                throw new ArgumentException("A commit message is required.", "commitMessage");

            List<IECInstance> instances = Connection.Instances;
            XElement change = NewChange(commitMessage, isMajorChange);
            foreach (IECInstance instance in changeSet)
            {
                ChangeSetElementState state = changeSet.GetElementState(instance);
                int index = instances.FindIndex(i => i.InstanceId == instance.InstanceId);
                if ((state == ChangeSetElementState.InsertNew) != (index < 0))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Instance {0} can't be written as {1}.", instance.InstanceId, state));

                if (state == ChangeSetElementState.InsertNew)
                    instances.Add(instance);
                else if (state == ChangeSetElementState.Modified)
                    instances[index] = instance;
                else
                    instances.RemoveAt(index);

                if (m_hostAppConnection.CreateTransactionLogEntries)
                    change.Add(new XElement("Entry", new XAttribute("State", state), new XAttribute("InstanceId", instance.InstanceId)));
            }
            Connection.History.Add(change);
            Connection.Save();

            foreach (IECInstance instance in changeSet)
                batchExecutionController.ReportResult(instance);
        }

        public IList<IECInstance> QueryAll(string[] schemaNames, string[] classNames)
        {
            return DesignSyncHelper.QueryAll(Connection, schemaNames, classNames);
        }

        /// <summary>Matches the changed instances with the original ones through the host's hasher and comparer.</summary>
        public ObjectSetComparer CompareModels(IList<IECInstance> changedInstances, IList<IECInstance> originalInstances)
        {
            return new ObjectSetComparer(changedInstances, originalInstances,
                m_hostAppConnection.GetInstanceHasher(), m_hostAppConnection.GetInstanceComparer());
        }

        /// <summary>
        /// A ChangeSetPreprocessor that drops the modifications and deletions of instances that are no
        /// longer in this repository.
        /// </summary>
        public object GetChangeSetPreprocessorCallback()
        {
            return new ChangeSetPreprocessor(changeSet =>
            {
                foreach (IECInstance instance in changeSet.ToList())
                {
                    if (changeSet.GetElementState(instance) != ChangeSetElementState.InsertNew
                        && !Connection.Instances.Any(i => i.InstanceId == instance.InstanceId))
                    {
                        changeSet.Remove(instance);
                    }
                }
            });
        }

        private XElement NewChange(string message, bool isMajorChange)
        {
            return new XElement("Change",
                new XAttribute("Number", Connection.History.Elements("Change").Count() + 1),
                new XAttribute("Date", DateTime.Now.ToString("s", CultureInfo.InvariantCulture)),
                new XAttribute("User", Environment.UserName),
                new XAttribute("Major", isMajorChange),
                new XAttribute("Message", message ?? string.Empty));
        }
    }
}
