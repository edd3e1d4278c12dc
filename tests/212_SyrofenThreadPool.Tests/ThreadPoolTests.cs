/*
 * Checks the generic thread pool's scheduling rules through its public calls: Initialize with a
 * worker count and a job delegate, then StartWorkers, AddJobItems and StopWorkers. A job that
 * returns false is queued again. A new batch replaces items that are still waiting, unless they
 * appear in it again. The tests wait with timeouts and then sleep briefly, so that any extra run
 * would show up before the assertions.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Syrofen.ThreadPool.Application;
using Xunit;

namespace Syrofen.ThreadPool.Tests
{
    public class ThreadPoolTests
    {
        [Fact]
        public void SeveralWorkersProcessEveryItemOnce()
        {
            var done = new ConcurrentDictionary<int, int>();
            var workers = new ConcurrentDictionary<string, bool>();
            var pool = new ThreadPool<ThreadPoolStorageItem<int>, int>();
            pool.Initialize(3, item =>
            {
                // Runs are counted per item, so a duplicate run shows as a value above 1.
                done.AddOrUpdate(item.Item, 1, (k, v) => v + 1);
                // Workers are told apart by their thread names, and more than one name shows the
                // work was spread out.
                workers[Thread.CurrentThread.Name] = true;
                Thread.Sleep(5);
                return true;
            });
            pool.StartWorkers();
            pool.AddJobItems(Enumerable.Range(0, 30).Select(i => new ThreadPoolStorageItem<int>(i)).ToList());
            SpinWait.SpinUntil(() => done.Count == 30, 10000);
            Thread.Sleep(50);
            pool.StopWorkers();

            Assert.Equal(Enumerable.Range(0, 30), done.Keys.OrderBy(k => k));
            Assert.All(done.Values, v => Assert.Equal(1, v));
            Assert.True(workers.Count > 1);
        }

        [Fact]
        public void UnfinishedJobIsQueuedAgainUntilItReportsDone()
        {
            int tries = 0;
            var finished = new ManualResetEventSlim();
            var pool = new ThreadPool<ThreadPoolStorageItem<string>, string>();
            pool.Initialize(1, item =>
            {
                // The job returns false on its first two tries, so it runs three times before
                // reporting done.
                if (Interlocked.Increment(ref tries) < 3) return false;
                finished.Set();
                return true;
            });
            pool.StartWorkers();
            pool.AddJobItems(new List<ThreadPoolStorageItem<string>> { new ThreadPoolStorageItem<string>("job") });
            Assert.True(finished.Wait(10000));
            pool.StopWorkers();
            Assert.Equal(3, tries);
        }
    
        [Fact]
        public void NewBatchDropsPendingItemsItDoesNotRepeat()
        {
            var order = new ConcurrentQueue<int>();
            var pool = new ThreadPool<ThreadPoolStorageItem<int>, int>();
            pool.Initialize(1, item => { order.Enqueue(item.Item); return true; });
            // Both batches are added before the worker starts, so none of 1, 2 and 3 has run when
            // 4 and 2 arrive.
            pool.AddJobItems(new[] { 1, 2, 3 }.Select(i => new ThreadPoolStorageItem<int>(i)).ToList());
            pool.AddJobItems(new[] { 4, 2 }.Select(i => new ThreadPoolStorageItem<int>(i)).ToList());
            pool.StartWorkers();
            SpinWait.SpinUntil(() => order.Count == 2, 10000);
            Thread.Sleep(100);
            pool.StopWorkers();
            // Only the second batch runs, so 1 and 3 are dropped. Item 2, which was in both
            // batches, runs before the new item 4.
            Assert.Equal(new[] { 2, 4 }, order.ToArray());
        }

        [Fact]
        public void NewBatchIsTakenAfterARetriedJobWasAlsoResubmitted()
        {
            var running = new SemaphoreSlim(0);
            var release = new SemaphoreSlim(0);
            var done = new ConcurrentQueue<string>();
            int tries = 0;
            var pool = new ThreadPool<ThreadPoolStorageItem<string>, string>();
            pool.Initialize(1, item =>
            {
                // Item y finishes at once. Every other item signals running and waits for release,
                // so the test decides when each one ends.
                if (item.Item != "y")
                {
                    running.Release();
                    release.Wait(10000);
                    // Only the first run of x asks for a retry.
                    if (item.Item == "x" && Interlocked.Increment(ref tries) == 1) return false;
                }
                done.Enqueue(item.Item);
                return true;
            });
            pool.StartWorkers();
            try
            {
                pool.AddJobItems(new List<ThreadPoolStorageItem<string>> { new ThreadPoolStorageItem<string>("x") });
                Assert.True(running.Wait(10000));
                // "x" is resubmitted while it runs, then its run asks for a retry: "x" is queued twice.
                pool.AddJobItems(new[] { "w", "x" }.Select(i => new ThreadPoolStorageItem<string>(i)).ToList());
                release.Release();
                // This wait sees the next item start, which the final assertion shows is w.
                Assert.True(running.Wait(10000));
                // Item y arrives as a new batch while w is running, which drops the x entries
                // still waiting.
                pool.AddJobItems(new List<ThreadPoolStorageItem<string>> { new ThreadPoolStorageItem<string>("y") });
                release.Release();
                SpinWait.SpinUntil(() => done.Contains("y"), 10000);
                Thread.Sleep(50);
            }
            finally
            {
                pool.StopWorkers();
            }
            // Item x, though both retried and resubmitted, never reaches done.
            Assert.Equal(new[] { "w", "y" }, done.ToArray());
        }
    }
}
