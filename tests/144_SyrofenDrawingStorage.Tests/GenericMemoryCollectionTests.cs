/*
 * Exercises a collection that keeps its items in memory taken from the memory manager. It covers
 * adding past capacity, inserting and removing in place, removing by an unsorted index list,
 * filling from a reader delegate, and giving memory back on Clear and Dispose. The Items helper
 * copies the items out by index so whole contents can be compared.
 */
using System.Linq;
using Syrofen.DrawingStorage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.DrawingStorage.Tests
{
    public class GenericMemoryCollectionTests
    {
        /// <summary>
        /// Reads each index from 0 to Count - 1 into a new array.
        /// </summary>
        static int[] Items(GenericMemoryCollection<int> collection)
        {
            return Enumerable.Range(0, collection.Count).Select(i => collection[i]).ToArray();
        }

        [Fact]
        public void AddInsertAndRemoveItemsInNativeMemory()
        {
            using (GenericMemoryCollection<GeometryPoint> points = new GenericMemoryCollection<GeometryPoint>())
            {
                // 300 items outgrow the default 256 and make the memory double.
                for (int i = 0; i < 300; ++i)
                {
                    // Add returns the index of the new item, which equals the count before the
                    // add.
                    Assert.Equal(i, points.Add(new GeometryPoint(i, -i)));
                }
                // Trace: inserting at 1 gives (0,0), (0.5,0.5), (1,-1) and so on. Removing index 0
                // moves (0.5,0.5) to index 0 and (1,-1) to index 1, and the setter then replaces
                // (2,-2) at index 2. The count is back to 300.
                points.Insert(1, new GeometryPoint(0.5, 0.5));
                points.RemoveAt(0);
                points[2] = new GeometryPoint(7, 7);

                Assert.Equal(300, points.Count);
                Assert.Equal(0.5, points[0].x);
                Assert.Equal(1.0, points[1].x);
                Assert.Equal(7.0, points[2].y);
                Assert.Equal(-299.0, points[299].y);
                // At 16 bytes per point (two doubles), used bytes follow the count, while the
                // allocation is at least the doubled capacity of 512 points.
                Assert.Equal(300 * 16, points.GetUsedByteCount());
                Assert.True(points.GetTotalAllocatedByteCount() >= 512 * 16);
            }
        }

        [Fact]
        public void RemoveAtIndicesClosesEveryGapAndLeavesTheCallersArray()
        {
            using (GenericMemoryCollection<int> collection = new GenericMemoryCollection<int>())
            {
                collection.AddRange(Enumerable.Range(0, 8).ToArray());
                // The indices are unsorted. Removing 5, 1 and 2 from 0..7 leaves 0, 3, 4, 6, 7,
                // and the caller's array keeps its given order.
                int[] indices = { 5, 1, 2 };

                collection.RemoveAtIndices(indices, false);

                Assert.Equal(new[] { 0, 3, 4, 6, 7 }, Items(collection));
                Assert.Equal(new[] { 5, 1, 2 }, indices);

                // A run at the end only cuts the count.
                collection.RemoveAtIndices(new[] { 3, 4 }, true);
                Assert.Equal(new[] { 0, 3, 4 }, Items(collection));

                // Removes the first two items, 0 and 3.
                collection.RemoveRange(0, 2);
                Assert.Equal(new[] { 4 }, Items(collection));
            }
        }

        [Fact]
        public void ReadingConstructorLoadsEveryItemAndInsertRangeMakesRoom()
        {
            int next = 0;
            // The reader delegate is called once per item, so items 0 to 2499 come out in order.
            using (GenericMemoryCollection<int> collection = new GenericMemoryCollection<int>(2500, () => next++))
            {
                Assert.Equal(2500, collection.Count);
                Assert.Equal(Enumerable.Range(0, 2500).ToArray(), Items(collection));

                // Inserting two items at 1 shifts every later item by 2, so 2499 moves to index
                // 2501. AddRange(9, 3) then appends three copies of 9, for 2505 items in all.
                collection.InsertRange(1, new[] { -1, -2 });
                collection.AddRange(9, 3);

                Assert.Equal(2505, collection.Count);
                Assert.Equal(new[] { 0, -1, -2, 1 }, Items(collection).Take(4).ToArray());
                Assert.Equal(new[] { 2499, 9, 9, 9 }, Items(collection).Skip(2501).ToArray());
            }
        }

        [Fact]
        public void DisposeAndClearGiveTheMemoryBack()
        {
            MemoryManager manager = (MemoryManager)MemoryManager.Current;
            int before = manager.AllocatedByteCount();

            GenericMemoryCollection<double> collection = new GenericMemoryCollection<double>();
            collection.AddRange(1.0, 1000);
            // 1000 doubles need at least 8000 more bytes than before.
            Assert.True(manager.AllocatedByteCount() >= before + 1000 * sizeof(double));

            collection.Clear();
            Assert.Equal(0, collection.Count);
            // Clear drops the items but keeps a block for the default 256 doubles, 2048 bytes.
            // Only Dispose returns everything.
            Assert.Equal(before + 256 * sizeof(double), manager.AllocatedByteCount());

            collection.Dispose();
            Assert.Equal(before, manager.AllocatedByteCount());
        }

        /// <summary>
        /// An item larger than the smallest block the memory manager hands out.
        /// </summary>
        struct Matrix4
        {
            /// <summary>
            /// Sixteen doubles, 128 bytes per item.
            /// </summary>
            public double M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;
        }

        [Fact]
        public void AddingToACollectionWithoutCapacityGrowsTheMemoryToHoldTheItem()
        {
            // Capacity 0, so the first Add has to allocate room for the 128-byte item.
            using (GenericMemoryCollection<Matrix4> matrices = new GenericMemoryCollection<Matrix4>(0))
            {
                matrices.Add(new Matrix4 { M11 = 1, M44 = 4 });

                Assert.True(matrices.GetTotalAllocatedByteCount() >= matrices.GetUsedByteCount());
                Assert.Equal(4.0, matrices[0].M44);
            }
        }
    }
}
