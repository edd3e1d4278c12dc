/*
 * Builds a five-row in-memory list manager and an editor model over it, then limits the model to
 * the IDs 1 and 3. Applying sort and filter with none set must then show just those rows, in that
 * order. The manager answers a sort and filter query with the IDs carried in the filter context,
 * and that is how the selection reaches it.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class SelectableDisconnectedElementEditorModelBaseTests
    {
        // A table limited to a selection of rows, with no sort or filter, shows just the selected rows.
        [Fact]
        public void ASelectionWithoutSortOrFilterCountsOnlyTheSelectedRows()
        {
            var manager = new ListManager();
            for (int i = 0; i < 5; i++)
            {
                manager.Add(new object[] { "row" + i });
            }
            var model = new ListModel(manager);

            model.SelectedIds = new HmIDCollection(new int[] { 1, 3 });
            model.ApplySortFilter();

            Assert.Equal(2, model.Count);
            // Index 0 holds ID 1 and index 1 holds ID 3.
            Assert.Equal(3, model.ElementIdAt(1));
        }

        /// <summary>
        /// A list manager that is also a disconnected element manager, which is the kind the editor
        /// model's constructor takes.
        /// </summary>
        private class ListManager : SelectableObjectListManagerBase, IDisconnectedElementManager
        {
            public override FieldCollection SupportedFields() { return new FieldCollection(); }
            public override Type ElementType { get { return typeof(string); } }
            /// <summary>
            /// Each row is the single argument passed to Add, here a string, which matches
            /// ElementType.
            /// </summary>
            protected override object NewElement(object[] aarrayArgs) { return aarrayArgs[0]; }

            // The rows kept are those of the selection, as a query over the list would give them.
            public override IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
            {
                // The sort context is ignored. With 1 and 3 selected, IdsToFilter holds those two
                // IDs, so the model counts 2.
                return new GenericHmIDDelayedCollection(filterContextCollection.IdsToFilter);
            }
        }

        private class ListModel : SelectableDisconnectedElementEditorModelBase
        {
            public ListModel(IDisconnectedElementManager manager) : base("ListModel", manager, null) { }
            public override string GetRowLabelAt(int aindex) { return aindex.ToString(); }
            protected override void InitializeColumnDefinitions() { }
            protected override void InitializeFieldDefinitions() { }
            /// <summary>
            /// Reads a row from the manager's element list by position.
            /// </summary>
            protected override object ElementAt(int aiIndex) { return ((IObjectListManager)ElementManager).Elements()[aiIndex]; }
        }
    }
}
