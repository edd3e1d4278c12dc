using System.Collections;
using Syrofen.Domain.LibraryObjects.Dynamic;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// The library's in-memory filter and sort (the catalog conduit translater sorts the old
    /// library's entries with it) over a field whose values come as a plain table keyed by ID.
    /// </summary>
    public class SelectableTableTests
    {
        private sealed class RiseField : IField
        {
            public int Id => 1;
            public string Name => "CatalogConduitRise";
            public string Label { get; set; }
            public string Notes { get; set; }
            public string Category { get; set; }
            public FieldDataType FieldDataType => FieldDataType.Real;
            public object GetValue(int id) => GetValues()[id];
            public IDictionary GetValues() => new Hashtable { { 1, 30.0 }, { 2, 10.0 }, { 3, 20.0 } };
            public IDictionary GetValues(HmIDCollection ids) => GetValues();
        }

        [Fact]
        public void SortsEachElementByItsOwnValue()
        {
            FilterContextCollection filter = new FilterContextCollection();
            filter.IdsToFilter = new HmIDCollection(new int[] { 1, 2, 3 });
            SortContextCollection sort = new SortContextCollection();
            sort.Add(new RiseField(), SortOrder.Ascending);

            IHmIDDelayedCollection sorted = new SelectableTable().SelectElementIDsWithDataView(filter, sort);

            Assert.Equal(new[] { 2, 3, 1 }, new[] { sorted[0], sorted[1], sorted[2] });
        }
    }
}
