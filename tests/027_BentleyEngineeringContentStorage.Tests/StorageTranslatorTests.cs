using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Xunit;

namespace Bentley.EngineeringContent.StorageTranslation.Tests
{
    public class StorageTranslatorTests
    {
        private static string NewDatabasePath()
        {
            return Path.Combine(Path.GetTempPath(), "translate_" + Path.GetRandomFileName() + ".db");
        }

        private static string[] Rows(SqlPermanentStorage permanent)
        {
            return permanent.ReadAll().Select(i => i.InstanceId + ":" + i.GetAsString("Label")).OrderBy(s => s).ToArray();
        }

        private static IECInstance Pipe(ECClass pipe, string id, string label)
        {
            IECInstance instance = pipe.CreateInstance();
            instance.InstanceId = id;
            instance.SetAsString("Label", label);
            return instance;
        }

        /// <summary>
        /// Pipes are copied from the permanent storage (SQLite through the EC SQL adapter) into the working
        /// one, edited there (one added, one relabelled, one deleted) and posted back with the controller
        /// that ignores deletes: the new pipe and the change reach the database, the deleted pipe stays.
        /// </summary>
        [Fact]
        public void CopiesBetweenStoragesIgnoringDeletes()
        {
            string path = NewDatabasePath();
            try
            {
                ECClass pipe = new ECClass("Pipe");
                using (SqlPermanentStorage permanent = new SqlPermanentStorage(path, pipe))
                {
                    permanent.InsertObject(Pipe(pipe, "1", "P-1"));
                    permanent.InsertObject(Pipe(pipe, "2", "P-2"));
                    MemoryWorkingStorage working = new MemoryWorkingStorage();
                    StorageTranslator translator = new StorageTranslator(permanent, working);
                    new IgnoreAllDeletesController().RegisterForEvents(translator);

                    translator.PermanentToWorking(new ECClassCriteria(pipe));
                    Assert.Equal(new[] { "1", "2" }, working.Instances.Keys.OrderBy(k => k));

                    working.PopulateInstance(Pipe(pipe, "3", "P-3"));
                    working.Modify(Pipe(pipe, "1", "P-1A"));
                    working.Delete(working.Instances["2"]);
                    translator.WorkingToPermanent(false);

                    Assert.Equal(new[] { "1:P-1A", "2:P-2", "3:P-3" }, Rows(permanent));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// With the controller that ignores invalid ids, a change to a pipe whose id holds a hyphen (a GUID
        /// id) is not posted, while the others are.
        /// </summary>
        [Fact]
        public void IgnoresChangesToGuidIds()
        {
            string path = NewDatabasePath();
            try
            {
                ECClass pipe = new ECClass("Pipe");
                using (SqlPermanentStorage permanent = new SqlPermanentStorage(path, pipe))
                {
                    permanent.InsertObject(Pipe(pipe, "1", "P-1"));
                    permanent.InsertObject(Pipe(pipe, "a-1", "G-1"));
                    MemoryWorkingStorage working = new MemoryWorkingStorage();
                    StorageTranslator translator = new StorageTranslator(permanent, working);
                    new IgnoreInvalidIdsController().RegisterForEvents(translator);
                    translator.PermanentToWorking(new ECClassCriteria(pipe));

                    working.Modify(Pipe(pipe, "1", "P-1A"));
                    working.Modify(Pipe(pipe, "a-1", "G-1A"));
                    translator.WorkingToPermanent(false);

                    Assert.Equal(new[] { "1:P-1A", "a-1:G-1" }, Rows(permanent));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A new pipe that the permanent storage refuses (its id is taken) goes to the translator's
        /// new-instance exception event; left unfailed there, the translation posts the other pipes.
        /// </summary>
        [Fact]
        public void RefusedInsertGoesToTheExceptionEvent()
        {
            string path = NewDatabasePath();
            try
            {
                ECClass pipe = new ECClass("Pipe");
                using (SqlPermanentStorage permanent = new SqlPermanentStorage(path, pipe))
                {
                    permanent.InsertObject(Pipe(pipe, "1", "P-1"));
                    MemoryWorkingStorage working = new MemoryWorkingStorage();
                    StorageTranslator translator = new StorageTranslator(permanent, working);
                    List<string> refused = new List<string>();
                    translator.WorkingToPermanentNewInstanceException += (sender, args) => refused.Add(args.ExceptionInstance.InstanceId);

                    working.PopulateInstance(Pipe(pipe, "1", "P-1B"));
                    working.PopulateInstance(Pipe(pipe, "2", "P-2"));
                    translator.WorkingToPermanent(false);

                    Assert.Equal(new[] { "1" }, refused);
                    Assert.Equal(new[] { "1:P-1", "2:P-2" }, Rows(permanent));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>Everything in the working storage is written to a new permanent storage, and the working storage keeps no changes.</summary>
        [Fact]
        public void WritesWorkingStorageAsNew()
        {
            string path = NewDatabasePath();
            try
            {
                ECClass pipe = new ECClass("Pipe");
                using (SqlPermanentStorage permanent = new SqlPermanentStorage(path, pipe))
                {
                    MemoryWorkingStorage working = new MemoryWorkingStorage();
                    working.PopulateInstance(Pipe(pipe, "1", "P-1"));
                    working.PopulateInstance(Pipe(pipe, "2", "P-2"));
                    new StorageTranslator(permanent, working).WorkingToPermanentAsNew();

                    Assert.Equal(new[] { "1:P-1", "2:P-2" }, Rows(permanent));
                    Assert.Null(working.ExecuteStateQuery(Bentley.EngineeringContent.Storage.ECWorkingDataStates.New).Read());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
