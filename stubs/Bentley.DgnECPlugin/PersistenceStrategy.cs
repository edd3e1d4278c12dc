// Stand-in for the maker's DGN EC plug-in: the plug-in extension point through which plug-ins
// supply persistence strategies for a DGN connection, the element and instance arguments a
// strategy is handed, and the publishing marker interface. Written from 044's callers.
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.DgnECPlugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;

namespace Bentley.DGNECPlugin
{
    /// <summary>A plug-in extension ([ECExtension]) that supplies the persistence strategies of a connection.</summary>
    public abstract class DgnECPluginExtension
    {
        public abstract IEnumerable<PersistenceStrategy> GetPersistenceStrategies(DgnRepositoryConnection repositoryConnection);
    }

    /// <summary>Reads and writes the EC instances of one kind of element data on a DGN connection.</summary>
    public abstract class PersistenceStrategy
    {
        protected PersistenceStrategy(DgnRepositoryConnection connection)
        {
            Connection = connection;
        }

        public DgnRepositoryConnection Connection { get; private set; }

        /// <summary>The schemas whose instances this strategy reads and writes.</summary>
        public virtual IEnumerable<IECSchema> SchemasBeingHandled
        {
            get { return new IECSchema[0]; }
        }

        public abstract string AppendECInstance(InstanceArgs instanceArgs);
        public abstract void ReplaceECInstance(InstanceArgs instanceArgs);
        public abstract void RemoveECInstance(InstanceArgs instanceArgs);
        public abstract void PreProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances);
        public abstract void PostProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances);
        public abstract bool ReturnedInstancesWithRelationships { get; }
    }

    /// <summary>The operations of one write to the repository.</summary>
    public class DgnECOperationsContext
    {
    }

    /// <summary>An element of a model of the connection.</summary>
    public class ElementArgs
    {
        public ElementArgs(DgnRepositoryConnection connection, DgnModelRef model, long elementRef, IExtendedParameters extendedParameters)
        {
            DGNConnection = connection;
            ElementModel = model;
            ElementRef = elementRef;
            ExtendedParameters = extendedParameters;
        }

        public DgnRepositoryConnection DGNConnection { get; private set; }
        public DgnModelRef ElementModel { get; private set; }
        public long ElementRef { get; private set; }
        public IExtendedParameters ExtendedParameters { get; private set; }
    }

    /// <summary>An EC instance held by an element, under a strategy's local key.</summary>
    public class InstanceArgs : ElementArgs
    {
        public InstanceArgs(DgnRepositoryConnection connection, DgnModelRef model, long elementRef, string localKey,
            IECInstance instance, IExtendedParameters extendedParameters)
            : base(connection, model, elementRef, extendedParameters)
        {
            LocalKey = localKey;
            Instance = instance;
        }

        public string LocalKey { get; private set; }
        public IECInstance Instance { get; private set; }
    }

    /// <summary>Adds the instance of the arguments to the list that a load is building.</summary>
    public delegate void TraverseECInstancesDelegate(InstanceArgs instanceArgs, LoadModifiers loadModifiers, object instanceList);
}

namespace Bentley.DGNECPlugin.Publishing
{
    /// <summary>Marks a persistence strategy that supports publishing.</summary>
    public interface IPublishingSupport
    {
    }
}
