using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;
using Xunit;

namespace Bentley.EngineeringContent.StorageTranslation.Tests
{
    public class StorageTranslatorTests
    {
        /// <summary>A permanent storage that keeps its rows in memory.</summary>
        private class MemoryPermanentStorage : PermanentStorage
        {
            public readonly Dictionary<string, IECInstance> Rows = new Dictionary<string, IECInstance>();
            protected override void Insert(IECInstance instance) { Rows.Add(instance.InstanceId, instance); }
            protected override void Update(IECInstance instance) { Rows[instance.InstanceId] = instance; }
            protected override void Delete(IECInstanceReference reference) { Rows.Remove(reference.InstanceId); }
            protected override IList<IECInstance> ReadAll() { return Rows.Values.ToList(); }
        }

        private static IECInstance Pipe(ECClass pipe, string id, string label)
        {
            IECInstance instance = pipe.CreateInstance();
            instance.InstanceId = id;
            instance.SetAsString("Label", label);
            return instance;
        }

        /// <summary>
        /// Pipes are copied from the permanent storage into the working one, edited there (one added, one
        /// relabelled, one deleted) and posted back with the controller that ignores deletes: the new pipe and
        /// the change reach the permanent storage, the deleted pipe stays.
        /// </summary>
        [Fact]
        public void CopiesBetweenStoragesIgnoringDeletes()
        {
            ECClass pipe = new ECClass("Pipe");
            MemoryPermanentStorage permanent = new MemoryPermanentStorage();
            permanent.InsertObject(Pipe(pipe, "1", "P-1"));
            permanent.InsertObject(Pipe(pipe, "2", "P-2"));
            MemoryWorkingStorage working = new MemoryWorkingStorage();
            StorageTranslator translator = new StorageTranslator(permanent, working);
            new IgnoreAllDeletesController().RegisterForEvents(translator);

            translator.PermanentToWorking(new ECClassCriteria(pipe));
            Assert.Equal(new[] { "1", "2" }, working.Instances.Keys.OrderBy(k => k));

            working.PopulateInstance(Pipe(pipe, "3", "P-3"));
            IECInstance first = Pipe(pipe, "1", "P-1A");
            working.Modify(first);
            working.Delete(working.Instances["2"]);
            translator.WorkingToPermanent(false);

            Assert.Equal(new[] { "1", "2", "3" }, permanent.Rows.Keys.OrderBy(k => k));
            Assert.Equal("P-1A", permanent.Rows["1"].GetAsString("Label"));
        }
    }
}
